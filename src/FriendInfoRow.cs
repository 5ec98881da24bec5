/*
 * One row in a friend list, showing a friend's picture, name and selection checkbox, and switching
 * between the action buttons of an existing friend and the plain look of a friend who can only be
 * invited.
 */
using UnityEngine;
public class FriendInfoRow : MonoBehaviour
{
    public UISprite FriendImage;

    public UILabel FriendName;

    public GameObject SelectBox;

    public GameObject Action_HelpStikeKing;

    public GameObject Action_HelpedStrikeKing;

    public GameObject Action_TakeMyDailyBonus;

    public GameObject Action_SendMeGift;

    public GameObject Action_SendMessage;

    public GameObject Action_DailyBonusCountDown;

    public UserInfo FriendInfo
    {
        get;
        set;
    }

    public FacebookUserInfo InvitableFriendInfo
    {
        get;
        set;
    }

    public bool IsSelected { get; set; }

    private bool mIsInvitableFriend = false;

    /// <summary>
    /// Setting true hides all six action objects and disables the name's collider so it can't be
    /// clicked; false shows them all again.
    /// </summary>
    public bool IsInvitableFriend
    {
        get
        {
            return mIsInvitableFriend;
        }
        set
        {
            mIsInvitableFriend = value;
            Action_HelpStikeKing.SetActive(!value);
            Action_HelpedStrikeKing.SetActive(!value);
            Action_TakeMyDailyBonus.SetActive(!value);
            Action_SendMeGift.SetActive(!value);
            Action_SendMessage.SetActive(!value);
            Action_DailyBonusCountDown.SetActive(!value);
            FriendName.GetComponent<BoxCollider>().enabled = !value;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The sprite and flag change only when the state differs, so repeated calls with the same
    /// value do nothing.
    /// </summary>
    public void SelectItem(bool select)
    {
        if (select != IsSelected)
        {
            SelectBox.GetComponent<UISprite>().spriteName = select ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
            IsSelected = select;
        }
    }
}
