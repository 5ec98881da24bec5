/*
 * Shows the panel listing friends' help requests that are not yet done, building one row per
 * request from a hidden template. In the StrikeBackKing scene the list appears at start and
 * closing returns to the previous scene; elsewhere ShowHelpFriendInfoList must be called to open
 * it over a mask, and closing just hides it again.
 */
using UnityEngine;

using System.Linq;


public class FriendHelpManager : MonoBehaviour
{
    public static FriendHelpManager Instance;

    public GameObject CloseButton;
    public UITable ScrollTable;

    public GameObject HelpFriendInfoRowTemplate;

    public GameObject EnterMyCasino;

    public GameObject ExplainLabel;

    public GameObject CongratulationLabel;

    private bool mIsInStrikeBackScene = false;

    public GameObject Main;

    void Awake()
    {
        Instance = this;
        // Read once here, so close and mask behaviour follow the scene being loaded when this
        // object wakes.
        mIsInStrikeBackScene = SceneManager.TargetScene.SceneName.Equals("StrikeBackKing");
    }

    void Start()
    {
        // The template is kept under this object and inactive, so it never shows in the table and
        // serves only as the clone source.
        HelpFriendInfoRowTemplate.transform.parent = transform;
        HelpFriendInfoRowTemplate.SetActive(false);
        if (mIsInStrikeBackScene)
        {
            ShowHelpFriendInfoList();
        }
        RegistListener();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ClearHelpFriendInfo()
    {
        // Only active rows are found, which covers every row built below since each one is
        // activated.
        var helpRows = ScrollTable.transform.GetComponentsInChildren<HelpFriendInfoRow>();
        if (helpRows != null && helpRows.Any())
        {
            foreach (var helpRow in helpRows)
            {
                DestroyImmediate(helpRow.gameObject, true);
            }
        }
    }

    public void ShowHelpFriendInfoList()
    {
        if (!mIsInStrikeBackScene)
        {
            MaskManager.Instance.ShowMask(MaskManager.KingRandomRunTransparency);
        }

        Main.SetActive(true);
        // Clearing first keeps repeated calls from stacking duplicate rows.
        ClearHelpFriendInfo();

        var helpMeList = User.HelpMeList.Where(info => !info.Done);
        if (!helpMeList.Any())
        {
            CongratulationLabel.SetActive(true);
            ExplainLabel.SetActive(false);
        }
        else
        {
            CongratulationLabel.SetActive(false);
            ExplainLabel.SetActive(true);
            foreach (var helpMeInfo in helpMeList)
            {
                var row = Instantiate(HelpFriendInfoRowTemplate).GetComponent<HelpFriendInfoRow>();
                if (row != null)
                {
                    row.gameObject.SetActive(true);
                    row.gameObject.transform.parent = ScrollTable.transform;
                    // Reset because reparenting keeps the world scale, which would otherwise leave
                    // the clone with an adjusted local scale.
                    row.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    row.UpdateTime.text = helpMeInfo.InfoUpdateTime;
                    row.FriendName.text = helpMeInfo.UserFullName;
                    row.HelpFriendInfo = helpMeInfo;
                }
            }
            // Lays out the newly added rows; not needed when the list is empty since no rows were
            // added.
            ScrollTable.Reposition();
        }
    }

    private void RegistListener()
    {
        if (EnterMyCasino != null)
        {
            UIEventListener.Get(EnterMyCasino).onClick = ClickHandler;
        }
        UIEventListener.Get(CloseButton).onClick = ClickHandler; ;
    }

    private void ClickHandler(GameObject gameObj)
    {
        if (gameObj == EnterMyCasino)
        {
            EnterCasino();
        }
        else if (gameObj == CloseButton)
        {
            if (mIsInStrikeBackScene)
            {
                EnterCasino();
            }
            else
            {
                Main.SetActive(false);
                MaskManager.Instance.HideMask();
            }
        }
    }

    private void EnterCasino()
    {
        SceneManager.LoadScene(SceneManager.PreviousScene);
    }
}
