/// <summary>
/// A player's app rating and suggestion, saved through UserObject. The constructor fills in
/// identity from FacebookUserProfile and the version from Global.Version, and GameRate starts at -1
/// until it is set. SetParseObjectKeys lists the seven members that GetDataObject copies into the
/// remote record alongside UserName.
/// </summary>
public class UserRateAPP : UserObject<UserRateAPP>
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
    public string GAVersion = string.Empty;

    public long GameRate = -1;
    public string Suggestion = string.Empty;
    #endregion Properties

    #region Methods
    public UserRateAPP()
        : base()
    {
        FacebookID = FacebookUserProfile.ID;
        FullName = FacebookUserProfile.UserFullName;
        Gender = FacebookUserProfile.Gender;
        PictureUrl = FacebookUserProfile.PictureUrl;
        GAVersion = Global.Version.AppVersion;
    }

    protected override void SetParseObjectKeys()
    {
        ParseObjectKeys = new[] { "FullName", 
                                  "Gender", 
                                  "PictureUrl",  
                                  "FacebookID", 
                                  "GameRate",
                                  "Suggestion",
                				  "GAVersion"
                                };
    }

    #endregion Methods

}
