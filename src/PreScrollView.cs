/*
 * Drives a horizontal level picker built on an NGUI scroll view. Ten fixed x positions are the
 * snap points, from -677 for level 1 to -6481 for level 10, and x is clamped between those two
 * ends. On each OnGUI pass the code maps the current x to currentLevelIndex and its description
 * text, sets every icon's sprites back to white, and tracks press and drag so the icons' child
 * sprites lean up to 30 units with the drag. Update watches how far x has moved; once the view
 * settles after a release, it snaps to currentLevelIndex's position, plays a short two-step nudge
 * on every icon through ExecuteTimer, and sets the end arrows. MoveIconToCenter instead glides the
 * view to a chosen level in 50 steps and then writes the index to Global. The x table is repeated
 * in Update, UsingLevelSetIconPosition and StartMoveIcon, and the child rest offsets in each
 * animation method, so a layout change must touch all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Every entry in levelArray must have children named background, front, statusText, middle,
/// RSlotsIcon and LSlotsIcon, and entries from index 2 on also need downloadProgress and locker; a
/// missing child makes the .gameObject access throw.
/// </summary>
public class PreScrollView : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; with several instances, the last one to wake holds it.
    /// </summary>
    public static PreScrollView Instance;
    /// <summary>
    /// Its local x is the one value that selects the level; y is written as 42 and z as 0, except
    /// in StartMoveIcon, which keeps the existing y and z.
    /// </summary>
    public GameObject scrollView;
    /// <summary>
    /// Its UILabel receives the text for the band that x falls in.
    /// </summary>
    public GameObject gameDescription;
    /// <summary>
    /// Icons in level order; position i here is the index passed to the animation methods, so
    /// entries 0 and 1 are the ones never asked for downloadProgress or locker.
    /// </summary>
    public GameObject[] levelArray;
    /// <summary>
    /// Arrow sprites whose spriteName Update switches between Arrow_null and Arrow_highlighted.
    /// </summary>
    public GameObject LeftIndication;
    public GameObject RightIndication;
    /// <summary>
    /// Rewritten on every OnGUI pass by UpdateGameDescription from the scroll x; Update uses it to
    /// pick the snap position, and ShowLevelIcons uses it to pick icons.
    /// </summary>
    public int currentLevelIndex = 0;

    public static int viewNum = 1;
    /// <summary>
    /// Recorded only when Update takes its moving branch, so later frames compare against that
    /// stored value rather than the previous frame; drifts under 1 add up until they pass it.
    /// </summary>
    float lastScrollViewPosition;
    /// <summary>
    /// True once the snap and nudge have run for the current stop; Update clears it whenever it
    /// sees movement or a held pointer, which arms the next snap.
    /// </summary>
    bool isPlayingAnimation = true;
    /// <summary>
    /// Set false on press and during in-range drags, set true by the GUI MouseUp event, and cleared
    /// again by Update after it snaps.
    /// </summary>
    bool isMouseUp = true;
    bool isScrollViewMoving = false;

    /// <summary>
    /// Pointer x in GUI coordinates at press and at the latest in-range drag; PingPongAnimation
    /// takes its nudge direction from their difference.
    /// </summary>
    float firstPosition;
    float secondPosition;

    /// <summary>
    /// Set by MoveIconToCenter and read once by StartMoveIcon when the coroutine begins.
    /// </summary>
    int targetIconIndex;

    /// <summary>
    /// Scroll x at press and at the latest in-range drag; DargIconsAnimation offsets icons by their
    /// difference, and MouseUp resets both to 0.
    /// </summary>
    float firstScorllViewPosition;
    float secondScorllViewPosition;

    void Start()
    {
        // LevelManager.Instance and its CurrentLevel must exist by the time Start runs.
        UsingLevelSetIconPosition();
    }

    void Awake()
    {
        Instance = this;
    }

    public void OnDestroy()
    {
        // The delayed callbacks queued by PingPongAnimation act on this view's child objects, and
        // this call stops ExecuteTimer's work when the view is destroyed.
        ExecuteTimer.StopAll();
    }

    /// <summary>
    /// Puts one icon's child sprites back at their rest offsets: background, front and middle at
    /// the origin, statusText at (10, -266), and for index 2 and up, downloadProgress at (10, -266)
    /// and locker at (-160, -266). The same rest values reappear in the second PingPongAnimation
    /// step.
    /// </summary>
    void ResetIconsAnmiation(int index, GameObject gameObject)
    {
        GameObject background = gameObject.transform.FindChild("background").gameObject;
        GameObject front = gameObject.transform.FindChild("front").gameObject;
        GameObject statusText = gameObject.transform.FindChild("statusText").gameObject;
        GameObject middle = gameObject.transform.FindChild("middle").gameObject;

        GameObject downloadProgress = null;
        GameObject locker = null;

        // For icons 0 and 1 these two stay null, and every later use is behind the same index
        // test.
        if (index > 1)
        {
            downloadProgress = gameObject.transform.FindChild("downloadProgress").gameObject;
            locker = gameObject.transform.FindChild("locker").gameObject;
        }

        background.transform.localPosition = new Vector3(0, 0, 0);
        // The off-then-on toggle, repeated after each move in this file, leaves the sprite enabled
        // and makes NGUI handle it as a newly enabled widget.
        background.GetComponent<UISprite>().enabled = false;
        background.GetComponent<UISprite>().enabled = true;

        front.transform.localPosition = new Vector3(0, 0, 0);
        front.GetComponent<UISprite>().enabled = false;
        front.GetComponent<UISprite>().enabled = true;

        statusText.transform.localPosition = new Vector3(10, -266, 0);
        statusText.GetComponent<UISprite>().enabled = false;
        statusText.GetComponent<UISprite>().enabled = true;

        middle.transform.localPosition = new Vector3(0, 0, 0);
        middle.GetComponent<UISprite>().enabled = false;
        middle.GetComponent<UISprite>().enabled = true;

        if (index > 1)
        {
            downloadProgress.transform.localPosition = new Vector3(10, -266, 0);
            locker.transform.localPosition = new Vector3(-160, -266, 0);

            // downloadProgress is cycled with SetActive on the whole GameObject, not through a
            // UISprite component.
            downloadProgress.SetActive(false);
            downloadProgress.SetActive(true);

            locker.GetComponent<UISprite>().enabled = false;
            locker.GetComponent<UISprite>().enabled = true;
        }
    }

    /// <summary>
    /// Leans one icon's child sprites against the drag: they shift by minus the scroll travel since
    /// the press, capped at 30 units either way. statusText and downloadProgress stay 10 to the
    /// right of that base and locker 160 to its left; middle is only toggled, never moved here.
    /// </summary>
    void DargIconsAnimation(int index, GameObject gameObject)
    {
        GameObject background = gameObject.transform.FindChild("background").gameObject;
        GameObject front = gameObject.transform.FindChild("front").gameObject;
        GameObject statusText = gameObject.transform.FindChild("statusText").gameObject;
        GameObject middle = gameObject.transform.FindChild("middle").gameObject;

        GameObject downloadProgress = null;
        GameObject locker = null;

        if (index > 1)
        {
            downloadProgress = gameObject.transform.FindChild("downloadProgress").gameObject;
            locker = gameObject.transform.FindChild("locker").gameObject;
        }

        // Example: pressed at -1341 and now at -1355 gives distance 14, so background and front go
        // to x -14, statusText to -4 and locker to -174.
        float distance = firstScorllViewPosition - secondScorllViewPosition;

        if (Mathf.Abs(distance) < 30)
        {
            background.transform.localPosition = new Vector3(-distance, 0, 0);
            front.transform.localPosition = new Vector3(-distance, 0, 0);
            statusText.transform.localPosition = new Vector3(-distance + 10, -266, 0);

            if (index > 1)
            {
                downloadProgress.transform.localPosition = new Vector3(-distance + 10, -266, 0);
                locker.transform.localPosition = new Vector3(-distance + 10 - 170, -266, 0);
            }

        }
        else
        {
            // Past the cap only the sign counts: a distance of 30 or more pins the base at -30,
            // and -30 or less pins it at +30.
            if (distance > 0)
            {
                background.transform.localPosition = new Vector3(-30, 0, 0);
                front.transform.localPosition = new Vector3(-30, 0, 0);
                statusText.transform.localPosition = new Vector3(-20, -266, 0);
                if (index > 1)
                {
                    downloadProgress.transform.localPosition = new Vector3(-20, -266, 0);
                    locker.transform.localPosition = new Vector3(-190, -266, 0);
                }

            } else
            {
                background.transform.localPosition = new Vector3(30, 0, 0);
                front.transform.localPosition = new Vector3(30, 0, 0);
                statusText.transform.localPosition = new Vector3(40, -266, 0);
                if (index > 1)
                {
                    downloadProgress.transform.localPosition = new Vector3(40, -266, 0);
                    locker.transform.localPosition = new Vector3(-130, -266, 0);
                }

            }

        }

        background.GetComponent<UISprite>().enabled = false;
        background.GetComponent<UISprite>().enabled = true;

        front.GetComponent<UISprite>().enabled = false;
        front.GetComponent<UISprite>().enabled = true;

        statusText.GetComponent<UISprite>().enabled = false;
        statusText.GetComponent<UISprite>().enabled = true;


        middle.GetComponent<UISprite>().enabled = false;
        middle.GetComponent<UISprite>().enabled = true;

        if (index > 1)
        {
            downloadProgress.SetActive(false);
            downloadProgress.SetActive(true);

            locker.GetComponent<UISprite>().enabled = false;
            locker.GetComponent<UISprite>().enabled = true;
        }
    }

    /// <summary>
    /// Two-step nudge on one icon through ExecuteTimer. After 0.1 s the child sprites shift 4 units
    /// (middle 20) in a direction set by the last drag, and 0.1 s later they return to rest. Both
    /// callbacks capture the child objects looked up here.
    /// </summary>
    void PingPongAnimation(int index, GameObject gameObject)
    {
        GameObject backgroundGameObject = gameObject.transform.FindChild("background").gameObject;
        GameObject frontGameObject = gameObject.transform.FindChild("front").gameObject;
        GameObject statusTextGameObject = gameObject.transform.FindChild("statusText").gameObject;
        GameObject middleGameObject = gameObject.transform.FindChild("middle").gameObject;

        GameObject downloadProgressGameObject = null;
        GameObject lockerGameObject = null;

        if (index > 1)
        {
            downloadProgressGameObject = gameObject.transform.FindChild("downloadProgress").gameObject;
            lockerGameObject = gameObject.transform.FindChild("locker").gameObject;
        }

        // Captured by the delayed callback and decided only when it fires, from firstPosition and
        // secondPosition at that moment; equal positions leave it 0, so the first step places
        // everything at rest.
        int direction = 0;

        ExecuteTimer.ExecuteAfterSeconds(0.1f, delegate
        {

                // from origin position to ping pong position
                if (firstPosition - secondPosition > 0)
                {
                    // A first position greater than the second means the pointer ended left of the
                    // press, giving +4 (a shift right); a rightward drag gives -4.
                    direction = 4;
                }
                else if (firstPosition - secondPosition < 0)
                {
                    direction = -4;
                }

                // Example: direction 4 puts middle at 20, background and front at 4, statusText at
                // 14 and locker at -156.
                middleGameObject.transform.localPosition = new Vector3(direction * 5, 0, 0);
                middleGameObject.GetComponent<UISprite>().enabled = false;
                middleGameObject.GetComponent<UISprite>().enabled = true;

                backgroundGameObject.transform.localPosition = new Vector3(direction, 0, 0);
                frontGameObject.transform.localPosition = new Vector3(direction, 0, 0);
                statusTextGameObject.transform.localPosition = new Vector3(direction + 10, -266, 0);

                if (index > 1)
                {
                    downloadProgressGameObject.transform.localPosition = new Vector3(direction + 10, -266, 0);
                    lockerGameObject.transform.localPosition = new Vector3(direction + 10 - 170, -266, 0);
                }

                backgroundGameObject.GetComponent<UISprite>().enabled = false;
                backgroundGameObject.GetComponent<UISprite>().enabled = true;

                frontGameObject.GetComponent<UISprite>().enabled = false;
                frontGameObject.GetComponent<UISprite>().enabled = true;

                statusTextGameObject.GetComponent<UISprite>().enabled = false;
                statusTextGameObject.GetComponent<UISprite>().enabled = true;

                if (index > 1)
                {
                    downloadProgressGameObject.SetActive(false);
                    downloadProgressGameObject.SetActive(true);

                    lockerGameObject.GetComponent<UISprite>().enabled = false;
                    lockerGameObject.GetComponent<UISprite>().enabled = true;
                }

            // Nested, so the return to rest runs 0.1 s after the first step fires, about 0.2 s
            // after the call.
            ExecuteTimer.ExecuteAfterSeconds(0.1f, delegate
            {
                // back to origin position
                middleGameObject.transform.localPosition = new Vector3(0, 0, 0);
                middleGameObject.GetComponent<UISprite>().enabled = false;
                middleGameObject.GetComponent<UISprite>().enabled = true;

                backgroundGameObject.transform.localPosition = new Vector3(0, 0, 0);
                frontGameObject.transform.localPosition = new Vector3(0, 0, 0);
                statusTextGameObject.transform.localPosition = new Vector3(10, -266, 0);

                if (index > 1)
                {
                    downloadProgressGameObject.transform.localPosition = new Vector3(10, -266, 0);
                    lockerGameObject.transform.localPosition = new Vector3(-160, -266, 0);
                }

                backgroundGameObject.GetComponent<UISprite>().enabled = false;
                backgroundGameObject.GetComponent<UISprite>().enabled = true;

                frontGameObject.GetComponent<UISprite>().enabled = false;
                frontGameObject.GetComponent<UISprite>().enabled = true;

                statusTextGameObject.GetComponent<UISprite>().enabled = false;
                statusTextGameObject.GetComponent<UISprite>().enabled = true;

                if (index > 1)
                {
                    downloadProgressGameObject.SetActive(false);
                    downloadProgressGameObject.SetActive(true);

                    lockerGameObject.GetComponent<UISprite>().enabled = false;
                    lockerGameObject.GetComponent<UISprite>().enabled = true;
                }
            });
        });            
    }

    /// <summary>
    /// Each frame this decides whether the view is still moving, snaps and nudges once it has
    /// settled, then clamps x to the level range and updates the arrows.
    /// </summary>
    void Update()
    {
        // Counts as moving when x is more than 2.5 from the recorded value, when isMouseUp is
        // false, or while a first touch is present and not ended; only this branch records the new
        // x.
        if (Mathf.Abs(lastScrollViewPosition - scrollView.gameObject.transform.localPosition.x) > 2.5 || (!isMouseUp || (Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended)))
        {
            isPlayingAnimation = false;
            isScrollViewMoving = true;
            lastScrollViewPosition = scrollView.gameObject.transform.localPosition.x;
        }
        else if (Mathf.Abs(lastScrollViewPosition - scrollView.gameObject.transform.localPosition.x) < 1)
        {
        }
        else if (isMouseUp || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            // Reached only with x between 1 and 2.5 from the recorded value and the pointer
            // released, which counts as settled. Clearing isMouseUp sends the next frames back
            // into the moving branch until another MouseUp event.
            isMouseUp = false;
            isScrollViewMoving = false;
        }

        if (!isScrollViewMoving)
        {
            if (!isPlayingAnimation)
            {
                // Index 0 has no case here and leaves x alone; the clamp below then holds it at
                // -677.
                switch (currentLevelIndex)
                {
                    case 1:
                        // Example: x = -1500 is in UpdateGameDescription's band for 2, so the view
                        // snaps to -1341.
                        scrollView.gameObject.transform.localPosition = new Vector3(-677, 42, 0);
                        break;
                    case 2:
                        scrollView.gameObject.transform.localPosition = new Vector3(-1341, 42, 0);
                        break;
                    case 3:
                        scrollView.gameObject.transform.localPosition = new Vector3(-1980, 42, 0);
                        break;
                    case 4:
                        scrollView.gameObject.transform.localPosition = new Vector3(-2622, 42, 0);
                        break;
                    case 5:
                        scrollView.gameObject.transform.localPosition = new Vector3(-3257, 42, 0);
                        break;
                    case 6:
                        scrollView.gameObject.transform.localPosition = new Vector3(-3922, 42, 0);
                        break;
                    case 7:
                        scrollView.gameObject.transform.localPosition = new Vector3(-4568, 42, 0);
                        break;
                    case 8:
                        scrollView.gameObject.transform.localPosition = new Vector3(-5206, 42, 0);
                        break;
                    case 9:
                        scrollView.gameObject.transform.localPosition = new Vector3(-5842, 42, 0);
                        break;
                    case 10:
                        scrollView.gameObject.transform.localPosition = new Vector3(-6481, 42, 0);
                        break;

                }

                // Every icon gets its own nudge, and all of them read the shared drag positions
                // when their timers fire.
                for (int i = 0; i < levelArray.Length; i++)
                {
                    GameObject gameObject = levelArray[i];
                    PingPongAnimation(i, gameObject);
                }

                // Blocks further snaps until Update next sees movement.
                isPlayingAnimation = true;
            }

        }

        // Clamps to the level-1 and level-10 ends. At either end, that side's arrow becomes
        // Arrow_null and the other Arrow_highlighted; in between, both are highlighted.
        if (scrollView.gameObject.transform.localPosition.x >= -677)
        {
            scrollView.gameObject.transform.localPosition = new Vector3(-677, 42, 0);
            LeftIndication.GetComponent<UISprite>().spriteName = "Arrow_null";
            RightIndication.GetComponent<UISprite>().spriteName = "Arrow_highlighted";
        }
        else if (scrollView.gameObject.transform.localPosition.x <= -6481)
        {
            scrollView.gameObject.transform.localPosition = new Vector3(-6481, 42, 0);
            LeftIndication.GetComponent<UISprite>().spriteName = "Arrow_highlighted";
            RightIndication.GetComponent<UISprite>().spriteName = "Arrow_null";
        }
        else
        {
            LeftIndication.GetComponent<UISprite>().spriteName = "Arrow_highlighted";
            RightIndication.GetComponent<UISprite>().spriteName = "Arrow_highlighted";
        }

    }

    /// <summary>
    /// Index 0 shares level 1's position, and 10 plus any value outside 0 to 10 falls to level 10's
    /// -6481.
    /// </summary>
    void UsingLevelSetIconPosition()
    {
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 0:
            case 1:
                scrollView.gameObject.transform.localPosition = new Vector3(-677, 42, 0);
                break;
            case 2:
                scrollView.gameObject.transform.localPosition = new Vector3(-1341, 42, 0);
                break;
            case 3:
                scrollView.gameObject.transform.localPosition = new Vector3(-1980, 42, 0);
                break;
            case 4:
                scrollView.gameObject.transform.localPosition = new Vector3(-2622, 42, 0);
                break;
            case 5:
                scrollView.gameObject.transform.localPosition = new Vector3(-3257, 42, 0);
                break;
            case 6:
                scrollView.gameObject.transform.localPosition = new Vector3(-3922, 42, 0);
                break;
            case 7:
                scrollView.gameObject.transform.localPosition = new Vector3(-4568, 42, 0);
                break;
            case 8:
                scrollView.gameObject.transform.localPosition = new Vector3(-5206, 42, 0);
                break;
            case 9:
                scrollView.gameObject.transform.localPosition = new Vector3(-5842, 42, 0);
                break;
            case 10:
            default:
                scrollView.gameObject.transform.localPosition = new Vector3(-6481, 42, 0);
                break;

        }
    }

    /// <summary>
    /// Activates the icon at currentLevelIndex and its neighbours: two at either end, three
    /// otherwise. It never deactivates an icon, and the loops stay inside levelArray. Example:
    /// index 4 turns on icons 3, 4 and 5.
    /// </summary>
    void ShowLevelIcons()
    {
        if (currentLevelIndex == 0)
        {
            for (int i = 0; i < levelArray.Length; i++)
            {
                if (i == currentLevelIndex + 1 || i == currentLevelIndex)
                {
                    levelArray[i].gameObject.SetActive(true);
                }
            }
        } else if (currentLevelIndex == 10)
        {
            for (int i = 0; i < levelArray.Length; i++)
            {
                if (i == currentLevelIndex - 1 || i == currentLevelIndex)
                {
                    levelArray[i].gameObject.SetActive(true);
                }
            }
        } else
        {
            for (int i = 0; i < levelArray.Length; i++)
            {
                if (i == currentLevelIndex - 1 || i == currentLevelIndex || i == currentLevelIndex + 1)
                {
                    levelArray[i].gameObject.SetActive(true);
                }
            }
        }



    }
    /// <summary>
    /// Unity calls OnGUI once per GUI event, often several times a frame, so all three steps run at
    /// least that often.
    /// </summary>
    void OnGUI()
    {
        UpdateGameDescription();
        UpdateUiMask();
        UpdateUIAnimation();
    }

    /// <summary>
    /// Records the press, offsets icons during drags and marks the release.
    /// Input.GetMouseButtonDown stays true for the whole frame, so every OnGUI pass in that frame
    /// rewrites the press values, while Event.current says which GUI event this pass handles.
    /// </summary>
    void UpdateUIAnimation()
    {
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            firstPosition = Event.current.mousePosition.x;
            firstScorllViewPosition = scrollView.gameObject.transform.localPosition.x;
            isMouseUp = false;
        }

        if (Event.current.type == EventType.MouseDrag)
        {
            // At or past either end the view is clamped and the icons keep their last drag
            // offsets, since neither secondPosition nor the icons are updated.
            if (scrollView.gameObject.transform.localPosition.x >= -677)
            {
                scrollView.gameObject.transform.localPosition = new Vector3(-677, 42, 0);
            }
            else if (scrollView.gameObject.transform.localPosition.x <= -6481)
            {
                scrollView.gameObject.transform.localPosition = new Vector3(-6481, 42, 0);
            }
            else
            {
                secondPosition = Event.current.mousePosition.x;
                secondScorllViewPosition = scrollView.gameObject.transform.localPosition.x;

                isMouseUp = false;

                for (int i = 0; i < levelArray.Length; i++)
                {
                    GameObject gameObject = levelArray[i];
                    DargIconsAnimation(i, gameObject);
                }
            }

        }

        if (Event.current.type == EventType.MouseUp)
        {
            isMouseUp = true;
            // Both reset together; the next press sets firstScorllViewPosition again.
            firstScorllViewPosition = secondScorllViewPosition = 0;
        }
    }

    /// <summary>
    /// Starts a glide of the view to level clickIconIndex (1 to 10). Global.isPreIconsMoving stays
    /// true until a run finishes. Stopping by name and then starting by name restarts the glide
    /// from the current x if one is already running.
    /// </summary>
    public void MoveIconToCenter(int clickIconIndex)
    {
        Global.isPreIconsMoving = true;
        targetIconIndex = clickIconIndex;
        StopCoroutine("StartMoveIcon");
        StartCoroutine("StartMoveIcon");
    }

    IEnumerator StartMoveIcon()
    {
        // An index outside 1 to 10 matches no case and leaves the target at 0, so the glide heads
        // toward x 0 and Update's clamp holds it at -677.
        float targetPositionX = 0.0f;
        float currentPositionX = scrollView.gameObject.transform.localPosition.x;

        switch (targetIconIndex)
        {
            case 1:             
                targetPositionX = -677;
                break;
            case 2:
                targetPositionX = -1341;
                break;
            case 3:
                targetPositionX = -1980;
                break;
            case 4:
                targetPositionX = -2622;
                break;
            case 5:
                targetPositionX = -3257;
                break;
            case 6:
                targetPositionX = -3922;
                break;
            case 7:
                targetPositionX = -4568;
                break;
            case 8:
                targetPositionX = -5206;
                break;
            case 9:
                targetPositionX = -5842;
                break;
            case 10:
                targetPositionX = -6481;
                break;
        }

        // Fixed step for 50 moves. Example: from -677 to level 3 at -1980, the step is -1303 / 50
        // = -26.06.
        float changedValue = (targetPositionX - currentPositionX) / 50;

        for (int i = 0; i < 50; i++)
        {
            scrollView.gameObject.transform.localPosition = new Vector3(scrollView.gameObject.transform.localPosition.x + changedValue, scrollView.gameObject.transform.localPosition.y, scrollView.gameObject.transform.localPosition.z);
            // The panel's clipOffset moves by the opposite amount, so the clip window stays in
            // place on screen while the content slides under it.
            scrollView.transform.GetComponent<UIPanel>().clipOffset = scrollView.transform.GetComponent<UIPanel>().clipOffset - new Vector2(changedValue, 0);
            // Each wait lasts at least one frame, so the glide takes at least 50 frames.
            yield return new WaitForSeconds(0.01f);
        }

        // Set only after the last step; ShowLevelIcons uses currentLevelIndex, which OnGUI derives
        // from x, not targetIconIndex.
        Global.currentLevelIndex = targetIconIndex;
        Global.isPreIconsMoving = false;
        ShowLevelIcons();
    }

    /// <summary>
    /// Sets six named child sprites of every icon to opaque white on each OnGUI pass, so a colour
    /// set on them elsewhere lasts only until the next GUI event; icons 0 and 1 also need
    /// RSlotsIcon and LSlotsIcon.
    /// </summary>
    void UpdateUiMask()
    {
        for (int i = 0; i < levelArray.Length; i++)
        {
            GameObject gameObject = levelArray[i];

            GameObject background = gameObject.transform.FindChild("background").gameObject;
            GameObject statusText = gameObject.transform.FindChild("statusText").gameObject;
            GameObject middle = gameObject.transform.FindChild("middle").gameObject;
            GameObject front = gameObject.transform.FindChild("front").gameObject;
            GameObject RSlotsIcon = gameObject.transform.FindChild("RSlotsIcon").gameObject;
            GameObject LSlotsIcon = gameObject.transform.FindChild("LSlotsIcon").gameObject;

            background.GetComponent<UISprite>().color = new Color(1, 1, 1);
            statusText.GetComponent<UISprite>().color = new Color(1, 1, 1);
            middle.GetComponent<UISprite>().color = new Color(1, 1, 1);
            front.GetComponent<UISprite>().color = new Color(1, 1, 1);
            RSlotsIcon.GetComponent<UISprite>().color = new Color(1, 1, 1);
            LSlotsIcon.GetComponent<UISprite>().color = new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// Maps scroll x to currentLevelIndex and the label text. The bands are contiguous, each
    /// including its lower edge, so every x selects exactly one case. Example: x = -3000 is below
    /// -2990 and at least -3610, giving 5, whose snap position is -3257.
    /// </summary>
    void UpdateGameDescription()
    {
        // Update clamps x to at most -677, so this band matches only if x goes above -345 before
        // the next clamp.
        if (scrollView.gameObject.transform.localPosition.x >= -345)
        {
            currentLevelIndex = 0;
            gameDescription.GetComponent<UILabel>().text = "It was a dark and stormy night which brought you to this mysterious island." +
                " With nothing but the clothes on your back and your trusty puppy at your side, you journey into the jungle only to stumble upon, a casino?" +
                " This is a strange place indeed...";
        }

        if (scrollView.gameObject.transform.localPosition.x < -345 && scrollView.gameObject.transform.localPosition.x >= -989)
        {
            currentLevelIndex = 1;
            gameDescription.GetComponent<UILabel>().text = "King Bling believes luck should determine everyone's fate -- except his own! He invites you to gamble in his opulent casino, supposedly giving you a chance to earn wealth and freedom." +
                " The catch is, King Bling is a stingy and a sore loser; no one has managed to beat him yet!";
        }

        if (scrollView.gameObject.transform.localPosition.x < -989 && scrollView.gameObject.transform.localPosition.x >= -1633)
        {
            currentLevelIndex = 2;
            gameDescription.GetComponent<UILabel>().text = "Pets are an islander's only comfort. Without their loyalty and friendship, life would be even harder. You will do anything to protect them and keep them from going hungry.";

        }

        if (scrollView.gameObject.transform.localPosition.x < -1633 && scrollView.gameObject.transform.localPosition.x >= -2277)
        {
            currentLevelIndex = 3;
            gameDescription.GetComponent<UILabel>().text = "Deep in the jungles of Casino Island are many good things to eat. But there's a problem: the jungle also contains plenty of dangerous animals out there looking for a snack like you!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -2277 && scrollView.gameObject.transform.localPosition.x >= -2990)
        {
            currentLevelIndex = 4;
            gameDescription.GetComponent<UILabel>().text = "The ocean floor is full of delicious shellfish, but diving right in can be perilous! Are you a strong enough swimmer to escape a shark attack?";

        }

        if (scrollView.gameObject.transform.localPosition.x < -2990 && scrollView.gameObject.transform.localPosition.x >= -3610)
        {
            currentLevelIndex = 5;
            gameDescription.GetComponent<UILabel>().text = "King Bling's garish display of wealth has attracted the attention of thieving pirates! They don't care how hard you've had to struggle to get your winnings. Fight back, or they'll steal your only chance at escape!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -3610 && scrollView.gameObject.transform.localPosition.x >= -4270)
        {
            currentLevelIndex = 6;
            gameDescription.GetComponent<UILabel>().text = "A feast fit for a King! Or one very hungry islander. You and your puppy eat delicacies from around the island all day long... Wake up! It was just a dream - a very tasty dream. Sigh!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -4270 && scrollView.gameObject.transform.localPosition.x >= -4920)
        {
            currentLevelIndex = 7;
            gameDescription.GetComponent<UILabel>().text = "What will you do with all your winnings? Buy a fancy boat or plane to escape in? Endless shopping sprees and parties? But -- oh, no! -- it's just another dream. Sigh!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -4920 && scrollView.gameObject.transform.localPosition.x >= -5560)
        {
            currentLevelIndex = 8;
            gameDescription.GetComponent<UILabel>().text = "What's life on a beautiful tropical island without a little fun in the sun? You and your puppy spend a fun filled day frolicking in the ocean breeze. But then you wake again and realize -- not again! -- it's just another dream. Groan!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -5560 && scrollView.gameObject.transform.localPosition.x >= -6200)
        {
            currentLevelIndex = 9;
            gameDescription.GetComponent<UILabel>().text = "Life on the island is a struggle. Outside the casino, the islanders work in poor conditions for almost no pay. So if you want to eat and feed your puppy, you have to win at the games!";

        }

        if (scrollView.gameObject.transform.localPosition.x < -6200)
        {
            currentLevelIndex = 10;
            gameDescription.GetComponent<UILabel>().text = "Revolt! The people of Casino Island have had enough! Overthrow the tyrant King Bling and make a better life for all!";

        }

    }
}
