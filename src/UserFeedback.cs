/*
 * Holds a player's survey answers and sends them to the backend through UserObject. The
 * constructor copies the player's identity from FacebookUserProfile after the base constructor has
 * set UserName and the key list. SetParseObjectKeys names every field that GetDataObject copies
 * into the remote record.
 */
#region Using Directives


using UnityEngine;
#endregion
public class UserFeedback : UserObject<UserInfo>
{
    #region Properties
    public string FacebookID
    {
        get; 
        private set;
    }

    public string FullName = string.Empty;
    public string Gender = string.Empty;
    public string PictureUrl = string.Empty;

    public string KingComments = string.Empty;
    /// <summary>
    /// Numeric answers start at -1, which stays in place for any question the caller does not set.
    /// </summary>
    public long IsKingFunny = -1;
    public string BonusGameComments = string.Empty;
    public long IsBonusGameFunny = -1;
    
    public string GeneralComments = string.Empty;
    public long GameRate = -1;
    public long UserComeFrom = -1;
    
    public long ThinkBackgroundStoryFun = -1;
    public long ThinkKingRemarksFunny = -1;
    public string RemarksNotFunnyOtherReason = string.Empty;
    
    public long LikeStrikeGame = -1;
    public long LikePuppyAsCompanion = -1;
    public long LikePlayOffine = -1;
    public long WouldInviteFBFriend = -1;
    #endregion Properties
    #region Methods
    /// <summary>
    /// By the time these assignments run, the base constructor has already called
    /// SetParseObjectKeys and chosen UserName.
    /// </summary>
    public UserFeedback()
        : base()
    {
        FacebookID = FacebookUserProfile.ID;
        FullName = FacebookUserProfile.UserFullName;
        Gender = FacebookUserProfile.Gender;
        PictureUrl = FacebookUserProfile.PictureUrl;
    }

    protected override void SetParseObjectKeys()
    {
        // A key reaches the remote record only when this object's serialized JSON has a member of
        // the same name, so renaming a field without updating this list drops it from uploads.
        ParseObjectKeys = new[] { "FullName", 
                                  "Gender", 
                                  "PictureUrl",  
                                  "FacebookID", 
                                  "KingComments", 
                                  "IsKingFunny",
                                  "BonusGameComments", 
                                  "IsBonusGameFunny", 
                                  "GeneralComments",
                                  "GameRate",
                                  "UserComeFrom",
                                  "ThinkBackgroundStoryFun", 
                                  "ThinkKingRemarksFunny",
                                  "RemarksNotFunnyOtherReason",
                                  "LikeStrikeGame", 
                                  "LikePuppyAsCompanion", 
                                  "LikePlayOffine",
                                  "WouldInviteFBFriend"
                                };
    }

    #endregion Methods

}
