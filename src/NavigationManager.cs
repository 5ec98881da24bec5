/*
 * Drives a six-page horizontal slide show. Pages sit 1920 units apart on ContentPanel, and
 * mCurrentChapter (1 to 6) decides where the panel rests, which navigation dot is lit and which of
 * the Pre, Next and Go buttons show. In the web player, pages change only through the Pre and Next
 * buttons. Elsewhere those buttons are hidden, and swipes read in OnGUI pick the target page. Both
 * paths first update mCurrentChapter and button visibility, then start MoveForward or
 * MoveBackward, which animate the panel and snap it to that chapter's position. isPageMoving
 * blocks clicks and swipes while a slide runs; Skip and Go leave the scene.
 */
using UnityEngine;
using System.Collections;

public class NavigationManager : MonoBehaviour {

    /// <summary>
    /// Width of one page in panel units. Page n rests at x = slideSpace * (1 - n), so page 1 is at
    /// 0, page 2 at -1920 and page 6 at -9600.
    /// </summary>
    const int slideSpace = 1920;

    public GameObject ContentPanel;
    public GameObject SkipBtn;
    public GameObject NextBtn;
    public GameObject PreBtn;
    public GameObject GoBtn;
    /// <summary>
    /// Current page, 1 to 6. It is read from Global.CurrentSlidePage in Start and changed before
    /// each slide animation starts, because the animations snap to this value's position.
    /// </summary>
    private int mCurrentChapter = 1;
    private bool isPress = true;
	/// <summary>
	/// Set while a slide coroutine runs, and by ClickHandler just before starting one. ClickHandler
	/// and UpdateUIAnimation ignore input while it is true.
	/// </summary>
	private bool isPageMoving = false;

    // HelpMe system
    public GameObject HelpMePopupWindow;
    public GameObject HelpMeOKButton;
    public GameObject HelpMeNotNowButton;
    public GameObject PopupWindowManagerPrefab;
    public GameObject WaitRemindPanel;
    public GameObject mNavigationPoints;

    /// <summary>
    /// After Start this holds the inner remindWindow child, not the instantiated panel root.
    /// </summary>
    private GameObject RemindWindow;

    void Start ()
    {
        // Logs the start of the scene transition to analytics with the target scene name and the
        // scene it came from.
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName, "start", SceneManager.PreviousScene.SceneName);

        // Outside the web player, Pre and Next stay hidden and pages change by swiping.
        if (!Global.IsWebPlayer){
            PreBtn.SetActive(false);
            NextBtn.SetActive(false);
        }
        mCurrentChapter = Global.CurrentSlidePage;

        // Support resume after HelpMe session
        JumpToSpecifiedPage(mCurrentChapter);

        Instantiate(PopupWindowManagerPrefab);
        // The instantiated panel is placed next to this object with unit scale and its root left
        // active, while only its remindWindow child is hidden.
        RemindWindow = Instantiate(WaitRemindPanel);
        RemindWindow.transform.parent = transform.parent;
        RemindWindow.transform.localScale = new Vector3(1, 1, 1);
        RemindWindow.SetActive(true);
        RemindWindow = RemindWindow.transform.FindChild("remindWindow").gameObject;
        RemindWindow.SetActive(false);

        if (!Global.IsWebPlayer){
            NextBtn.SetActive(false);
        } else {
            // In the web player the drag scroll view and its collider are switched off and no path
            // here turns them back on, so the panel moves only through Pre and Next.
            ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = false;
            ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = false;
        }

        RegistListner();
    }

    /// <summary>
    /// Places the panel at mCurrentChapter's rest position without animation and sets dots and
    /// buttons for that page. The position comes from mCurrentChapter, so that field must be set
    /// first. GoBtn is only switched on here, for page 6, and Pre and Next are touched only in the
    /// web player.
    /// </summary>
    private void JumpToSpecifiedPage(int targetPage) {
        ContentPanel.transform.localPosition = new Vector3(slideSpace * (1 - mCurrentChapter), 0, 0);

        UpdateNavigationPoints();

        if (mCurrentChapter == 1) {
            if (Global.IsWebPlayer){
                PreBtn.SetActive(false);
                NextBtn.SetActive(true);
            }
        } else if (mCurrentChapter == 6) { // Last page
            GoBtn.SetActive(true);

            if (Global.IsWebPlayer){
                PreBtn.SetActive(true);
                NextBtn.SetActive(false);
            }
        } else {
            if (Global.IsWebPlayer){
                PreBtn.SetActive(true);
                NextBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles the colliders of all three navigation buttons, Go included. The enable variant below
    /// also resets each UIButton to its Normal look.
    /// </summary>
    private void setControlsDisable() {
        PreBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        NextBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        GoBtn.gameObject.GetComponent<BoxCollider>().enabled=false;
    }
    private void setControlsEnable() {
        PreBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        NextBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        GoBtn.gameObject.GetComponent<BoxCollider>().enabled=true;

        PreBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        NextBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        GoBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;

    }

    void update() {

    }

    /// <summary>
    /// Slides the panel leftward, toward higher pages, at 3000 units per second until it has
    /// travelled deltaDistance, then snaps it to mCurrentChapter's rest position. deltaDistance
    /// only sets how long the slide lasts; the end position comes from mCurrentChapter, so it must
    /// already hold the target page. Example: from page 1 with deltaDistance 1920, the slide takes
    /// about 0.64 s and ends at x = -1920.
    /// </summary>
    IEnumerator MoveBackward (float deltaDistance)
    {
		isPageMoving = true;
		SetNavigationButtonsDisabled();

        // Outside the web player the drag scroll view is paused, so a drag cannot move the panel
        // while the coroutine does.
        if (!Global.IsWebPlayer){
            ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = false;
            ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = false;
        }



		Vector3 startPosition = ContentPanel.transform.localPosition;
		while (true) {
		    // Steps by elapsed time rather than per frame, so speed does not depend on frame rate;
		    // the last step can overshoot, and the snap below corrects it.
		    ContentPanel.transform.localPosition = ContentPanel.transform.localPosition - new Vector3(3000 * Time.deltaTime, 0, 0);
		    ContentPanel.GetComponent<UIPanel>().clipOffset += new Vector2(3000*Time.deltaTime*-1f, 0);

		    // A deltaDistance of zero or less ends on the first frame after a single step.
		    if (startPosition.x - ContentPanel.transform.localPosition.x >= deltaDistance) {
			    ContentPanel.transform.localPosition = new Vector3(slideSpace * (1 - mCurrentChapter), 0, 0);
			    // The clip offset is set to the negated rest position so the clip region lines up
			    // with the page the panel now rests on.
			    ContentPanel.GetComponent<UIPanel>().clipOffset = new Vector2(ContentPanel.transform.localPosition.x*-1, 0);

			    SetNavigationButtonsEnabled();
				UpdateNavigationPoints();
				// Reaching page 6 shows Go and makes it clickable in its normal look.
				if(mCurrentChapter == 6)
				{
					GoBtn.SetActive(true);
					GoBtn.GetComponent<BoxCollider>().enabled=true;
					GoBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
				}
				
				// Clearing the swipe flags lets the next press and release start a new swipe.
				isDownStart = false;
				isUpStart = false;
		        break;
		    }
		    yield return null;
		}

		isPageMoving = false;
		SetNavigationButtonsEnabled();

        // Drag is given back only outside the web player, matching where it was paused above.
        if (!Global.IsWebPlayer){
            ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = true;
            ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = true;
        }

    }
	
    /// <summary>
    /// Mirror of MoveBackward: slides the panel rightward, toward lower pages, until it has
    /// travelled deltaDistance, then snaps to mCurrentChapter's rest position. It does not touch
    /// GoBtn, because UpdateForwardUI hides Go before a move to a lower page starts.
    /// </summary>
    IEnumerator MoveForward (float deltaDistance)
    {
		isPageMoving = true;
		SetNavigationButtonsDisabled();

        if (!Global.IsWebPlayer){
            ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = false;
            ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = false;
        }
		

        Vector3 startPosition = ContentPanel.transform.localPosition;
        while (true) {
            ContentPanel.transform.localPosition = ContentPanel.transform.localPosition + new Vector3(3000 * Time.deltaTime, 0, 0);
            ContentPanel.GetComponent<UIPanel>().clipOffset -= new Vector2(3000*Time.deltaTime*-1f, 0);

            if (ContentPanel.transform.localPosition.x - startPosition.x >= deltaDistance) {
			    ContentPanel.transform.localPosition = new Vector3(slideSpace * (1 - mCurrentChapter), 0, 0);
			    ContentPanel.GetComponent<UIPanel>().clipOffset = new Vector2(ContentPanel.transform.localPosition.x*-1, 0);
			    
			    SetNavigationButtonsEnabled();
				UpdateNavigationPoints();
				isDownStart = false;
				isUpStart = false;
                break;
            }
            yield return null;
        }
		
		isPageMoving = false;
		SetNavigationButtonsEnabled();

        if (!Global.IsWebPlayer){
            ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = true;
            ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = true;
        }
    }

	/// <summary>
	/// Restores clicks on Pre and Next and resets their UIButton look to Normal, clearing any
	/// pressed or hover tint. GoBtn is left alone.
	/// </summary>
	public void SetNavigationButtonsEnabled()
	{
		PreBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		PreBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
		
		NextBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		NextBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
	}

	/// <summary>
	/// Blocks clicks on Pre and Next only; their visibility and GoBtn are unchanged.
	/// </summary>
	public void SetNavigationButtonsDisabled()
	{
		PreBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		NextBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
	}

    /// <summary>
    /// Called after mCurrentChapter was increased. Page 6 hides Next, and in the web player Pre is
    /// shown because the page can no longer be 1.
    /// </summary>
    void UpdateBackwardUI()
	{
		if (mCurrentChapter == 6)
		{
			NextBtn.SetActive(false);
		}
		
		if(Global.IsWebPlayer){
			PreBtn.SetActive(true);
		}
		
		
	}
	
	/// <summary>
	/// Called after mCurrentChapter was decreased. Page 1 hides Pre, the web player shows Next, and
	/// Go is hidden because the page can no longer be 6.
	/// </summary>
	void UpdateForwardUI()
	{
		if (mCurrentChapter == 1)
		{
			PreBtn.SetActive(false);
		}
		
		if(Global.IsWebPlayer){
			NextBtn.SetActive(true);
		}
		GoBtn.SetActive(false);
	}

    /// <summary>
    /// Shared click handler for every registered button, telling them apart by object identity. Pre
    /// and Next are disabled first. They are enabled again when a slide ends or, for buttons no
    /// branch matches, at the end.
    /// </summary>
    void ClickHandler(GameObject button)
    {
        if (isPageMoving) return;
        SetNavigationButtonsDisabled();
        if (button == SkipBtn)
        {
            if (Global.IsWebPlayer)
            {
                SceneManager.LoadSceneInWebPlayer("MainGame");
            }
            else
            {
                SceneManager.LoadScene(new Scene("MainGame"));
            }
        }
        else if (button == NextBtn)
        {

            // Marked before the coroutine starts, so a second click in the same frame is refused.
            isPageMoving = true;

            if (!Global.IsWebPlayer){
                ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = false;
                ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = false;
            }

            // There is no range check here: the page stays within 1 to 6 because Next is hidden on
            // page 6 and Pre on page 1.
            mCurrentChapter++;
            UpdateBackwardUI();
            // Coroutines are started and stopped by name so that StopCoroutine(string) can find
            // them; a slide already running in either direction is cancelled first.
            StopCoroutine("MoveForward");
            StopCoroutine("MoveBackward");
            // Moving to a higher page slides the panel left by one page width.
            StartCoroutine("MoveBackward", slideSpace);
        }
        else if (button == PreBtn)
        {
           
            isPageMoving = true;
            
            if (!Global.IsWebPlayer){
                ContentPanel.gameObject.GetComponentInParent<UIDragScrollView>().enabled = false;
                ContentPanel.gameObject.GetComponentInParent<BoxCollider>().enabled = false;
            }
            
            mCurrentChapter--;
            UpdateForwardUI();
            StopCoroutine("MoveBackward");
            StopCoroutine("MoveForward");
            // Moving to a lower page slides the panel right by one page width.
            StartCoroutine("MoveForward", slideSpace);
       
        }
        else if (button == GoBtn)
        {
            // The Go collider is turned off so that a second click cannot start another load.
            GoBtn.GetComponent<BoxCollider>().enabled = false;
            // Global.IsNomalEnter picks between opening MainGame and loading the level at
            // Global.currentLevelIndex.
            if (Global.IsNomalEnter)
            {
                if (Global.IsWebPlayer)
                {
                    SceneManager.LoadSceneInWebPlayer("MainGame");
                }
                else
                {
                    SceneManager.LoadScene(new Scene("MainGame"));
                }
            }
            else
            {
                LevelManager.Instance.LoadLevel(Global.currentLevelIndex);
            }
        }
        else
        {
            // Buttons no branch matches, such as the HelpMe buttons, only get Pre and Next back.
            SetNavigationButtonsEnabled();
        }
    }

    void RegistListner()
    {
        // Every button gets the same ClickHandler, and assigning onClick replaces any handler set
        // before.
        UIEventListener.Get(SkipBtn).onClick = ClickHandler;
        UIEventListener.Get(NextBtn).onClick = ClickHandler;
        UIEventListener.Get(PreBtn).onClick = ClickHandler;
        UIEventListener.Get(GoBtn).onClick = ClickHandler;

        UIEventListener.Get(HelpMeOKButton).onClick = ClickHandler;
        UIEventListener.Get(HelpMeNotNowButton).onClick = ClickHandler;

    }
	void OnDrag(Vector2 delta)
	{
	}
	void OnPress()
	{}


    /// <summary>
    /// OnGUI runs once for each GUI event, which is why UpdateUIAnimation checks Event.current.type
    /// to see presses and releases.
    /// </summary>
    private void OnGUI()
    {
        // disable drag moving; enable touch moving
        if (!Global.IsWebPlayer) {
            UpdateUIAnimation();
        }
    }

    /// <summary>
    /// Lights the dot child named pointN for the current page and dims the other five; a page
    /// outside 1 to 6 leaves all dots as they were.
    /// </summary>
    private void UpdateNavigationPoints() {
        string litSprit = "Dot_Lit";
        string unlitSprit = "Dot_Unlit";

        switch (mCurrentChapter) {
            case 1:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = litSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = unlitSprit;
                break;
            case 2:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = litSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = unlitSprit;
                break;
            case 3:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = litSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = unlitSprit;
                break;
            case 4:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = litSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = unlitSprit;
                break;
            case 5:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = litSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = unlitSprit;
                break;
            case 6:
                mNavigationPoints.transform.FindChild("point1").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point2").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point3").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point4").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point5").GetComponent<UISprite>().spriteName = unlitSprit;
                mNavigationPoints.transform.FindChild("point6").GetComponent<UISprite>().spriteName = litSprit;
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// Set on the first press and first release of a swipe so that each is handled once. Both are
    /// cleared when a slide ends or when a release starts no slide.
    /// </summary>
    bool isDownStart;
    bool isUpStart;
    /// <summary>
    /// Horizontal mouse position at the press, compared with the release position to get swipe
    /// direction and length.
    /// </summary>
    float downPos;
    float currentPos;
    /// <summary>
    /// Counts presses; used only in log messages.
    /// </summary>
    int i;
    /// <summary>
    /// Turns a press and release pair into a page change or a snap back. The drag scroll view may
    /// have moved the panel during the drag. On release, the band that the panel's x lies in picks
    /// the page, and the slide distance is what remains to reach it.
    /// </summary>
    private void UpdateUIAnimation()
    {
        if (isPageMoving) return;
        if (!Input.GetMouseButtonDown(0) && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {


            }

        }
        if (Event.current.type == EventType.MouseDrag)
        {
            Debug.Log("EventType.MouseDrag +" + (i + 1));
        }
        if (Event.current.type == EventType.MouseDown)
        {
            i++;
            Debug.Log("EventType.MouseDown +" + (i + 1));
            if (!isDownStart && !isPageMoving)
            {
                isDownStart = true;
                downPos = Event.current.mousePosition.x;
            }
        }
        if (Event.current.type == EventType.MouseUp)
        {
            Debug.Log("EventType.MouseUp +" + (i + 1));
            if (!isUpStart && !isPageMoving)
            {
                isUpStart = true;
                
                float diffPos = Event.current.mousePosition.x - downPos;
                StopCoroutine("MoveForward");
                StopCoroutine("MoveBackward");
                
                Vector3 currentPanelPosition = ContentPanel.transform.localPosition;
                // A negative difference is a swipe to the left, toward a higher page, and is
                // ignored on page 6.
                if (diffPos < 0   &&   mCurrentChapter != 6)
                {
                    Debug.Log("IsLeft +" + (i + 1));
										
                    // Each band spans one page width. The first band includes both edges, -1920
                    // and 0; later ones exclude their upper edge, so x = -2500 lies in [-3840,
                    // -1920) and leads to page 3.
                    if (currentPanelPosition.x >= -1 * slideSpace && currentPanelPosition.x <= 0) {
                        // A swipe counts when it is longer than a ninth of the screen width,
                        // computed in integer maths, so a 1080-pixel screen needs more than 120
                        // pixels. Example on page 1 at x = -500: a 300-pixel swipe sets page 2 and
                        // slides 1420 more units left, while a 50-pixel swipe slides 500 units
                        // right, back to x = 0.
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 2;
                            UpdateBackwardUI();
                            Debug.Log("IsLeft " + (i + 1) + "-11 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-1 * slideSpace));
                        } else {
                            Debug.Log("IsLeft " + (i + 1) + "-12 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveForward", 0 - currentPanelPosition.x);
                        }

                    } else if (currentPanelPosition.x >= -2 * slideSpace && currentPanelPosition.x < -1 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 3;
                            UpdateBackwardUI();
                            Debug.Log("IsLeft " + (i + 1) + "-21 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-2 * slideSpace));
                        } else {
                            Debug.Log("IsLeft " + (i + 1) + "-22 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveForward", -1 * slideSpace - currentPanelPosition.x);
                        }
                    }else if (currentPanelPosition.x >= -3 * slideSpace && currentPanelPosition.x < -2 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 4;
                            UpdateBackwardUI();
                            Debug.Log("IsLeft " + (i + 1) + "-31 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-3 * slideSpace));
                        } else {
                            Debug.Log("IsLeft " + (i + 1) + "-32 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveForward", -2 * slideSpace - currentPanelPosition.x);
                        }
                    }else if (currentPanelPosition.x >= -4 * slideSpace && currentPanelPosition.x < -3 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 5;
                            UpdateBackwardUI();
                            Debug.Log("IsLeft " + (i + 1) + "-41 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-4 * slideSpace));
                        } else {
                            Debug.Log("IsLeft " + (i + 1) + "-42 currentPanelPosition.x = " + currentPanelPosition.x);
                            StartCoroutine("MoveForward", -3 * slideSpace - currentPanelPosition.x);
                        }
                    } else if (currentPanelPosition.x >= -5 * slideSpace && currentPanelPosition.x < -4 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 6;
                            UpdateBackwardUI();
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-5 * slideSpace));
                        } else {
                            StartCoroutine("MoveForward", -4 * slideSpace - currentPanelPosition.x);
                        }
                    }
					else {
						isDownStart = false;
						isUpStart = false;
					}
                    
                }
                else if (diffPos > 0   && mCurrentChapter != 1)
                {
                    
                    if (currentPanelPosition.x >= -1 * slideSpace && currentPanelPosition.x < 0) {
                        // Example on page 2 at x = -1500: a long swipe sets page 1 and slides 1500
                        // units right, while a short one slides 420 units left, back to -1920.
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 1;
                            UpdateForwardUI();
                            StartCoroutine("MoveForward", 0 - currentPanelPosition.x);
                        } else {
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-1 * slideSpace));
                        }

                    }  else if (currentPanelPosition.x >= -2 * slideSpace && currentPanelPosition.x < -1 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 2;
                            UpdateForwardUI();
                            StartCoroutine("MoveForward", -1 * slideSpace - currentPanelPosition.x);
                        } else {
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-2 * slideSpace));
                        }
                    }else if (currentPanelPosition.x >= -3 * slideSpace && currentPanelPosition.x < -2 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 3;
                            UpdateForwardUI();
                            StartCoroutine("MoveForward", -2 * slideSpace - currentPanelPosition.x);
                        } else {
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-3 * slideSpace));
                        }
                    }else if (currentPanelPosition.x >= -4 * slideSpace && currentPanelPosition.x < -3 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 4;
                            UpdateForwardUI();
                            StartCoroutine("MoveForward", -3 * slideSpace - currentPanelPosition.x);
                        } else {
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-4 * slideSpace));
                        }
                    }else if (currentPanelPosition.x >= -5 * slideSpace && currentPanelPosition.x < -4 * slideSpace) {
                        if (System.Math.Abs(diffPos) > Screen.width * 1 / 9) {
                            mCurrentChapter = 5;
                            UpdateForwardUI();
                            StartCoroutine("MoveForward", -4 * slideSpace - currentPanelPosition.x);
                        } else {
                            StartCoroutine("MoveBackward", currentPanelPosition.x - (-5 * slideSpace));
                        }
                    }
					else {
						isDownStart = false;
						isUpStart = false;
					}
                    
                }
                else
                {
                    // No horizontal movement, or a swipe past the first or last page: nothing
                    // moves and the flags are cleared.
                    Debug.Log("else" + (i + 1) + " currentPanelPosition.x = " + currentPanelPosition.x);
                    isDownStart = false;
                    isUpStart = false;
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Sends the analytics end event that pairs with the start event sent in Start.
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.PreviousScene.SceneName, "end", SceneManager.PrePreScene.SceneName);
        ExecuteTimer.StopAll();
    }
}
