/// <summary>
/// DynamicInfo "Type" values used by the REST Parse helper, mapped to the DynamicInfoType values
/// the Unity SDK helper queries for the same lists.
/// </summary>
public enum TYPE_UPDATE_STATUS
{
    LIKE = (int)DynamicInfoType.HelpMeEarn,
    SEND_GRADE = (int)DynamicInfoType.HelpedMeEarn,
    INVITE_FRIEND = (int)DynamicInfoType.InviteNewFriendWithGifts,
    INVITE_FRIEND_GET_BLADE = (int)DynamicInfoType.FriendJoiningGameBonus,
    INVITE = (int)DynamicInfoType.InviteNewFriendWithGifts
}
