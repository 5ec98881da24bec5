/*
 * A row in the friend-help list. Its help button hides the list, clears the help data and points
 * the strike-back game's finish callback at this row. When that game ends, the friend's request is
 * marked done both on the saved record and in the cached friend lists. A new record then tells the
 * friend how many chips were earned, and a share post is opened. Closing or answering that post
 * returns to the help list unless Global.isDaliyBonusGame is set.
 */
using UnityEngine;
using System.Linq;

public class HelpFriendInfoRow : MonoBehaviour
{
	public GameObject FriendPicture;
	public UILabel FriendName;
	public GameObject HelpButton;
	public UILabel UpdateTime;
	
	/// <summary>
	/// Must be set before the game finishes: OnGameFinished returns early when it is null, and its
	/// ObjectId, From, UserFullName and Gender feed the cache update, the reply record and the
	/// post.
	/// </summary>
	public DynamicInfo HelpFriendInfo{ set; get; }
	
	// Use this for initialization
	void Start ()
	{
		// The click only sets up the handoff; the chips are processed later, when the animation
		// manager invokes OnGameFinished with the amount earned.
		UIEventListener.Get( HelpButton ).onClick = delegate(GameObject gameObj)
		{
			AnimationManager.Instance.mOnStrikeBackKingGameFinished = OnGameFinished;
			FriendHelpManager.Instance.Main.SetActive( false );
			FriendHelpManager.Instance.ClearHelpFriendInfo();
		};
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	void OnGameFinished( int earnedChips )
	{
		if ( HelpFriendInfo != null )
		{
			bool isFinishedDynamicInfoUpdated = false;
			// Searches every cached friend entry for the first dynamic info with the same ObjectId
			// and sets its Done, so the cached lists match the saved record; the flag records that
			// a match was found.
			System.Action updateDynamicInfo = () =>
			{
				if ( User.FriendUserInfoList.Any() )
				{
					foreach ( var info in User.FriendUserInfoList )
					{
						var myDynamicInfo = info.GetDynamicInfos().FirstOrDefault( d => d.ObjectId.Equals( HelpFriendInfo.ObjectId ) );
						if ( myDynamicInfo != null )
						{
							myDynamicInfo.Done = true;
							isFinishedDynamicInfoUpdated = true;
							break;
						}
					}
				}
			};
			updateDynamicInfo(); 
			HelpFriendInfo.Done = true;
			// Once the save task completes, the cache search runs a second time only if the first
			// pass found nothing, for example when the friend list was still empty; t is not
			// inspected, so this runs on a failed save too.
			HelpFriendInfo.SaveAsync().ContinueWith( t =>
			{
				if ( !isFinishedDynamicInfoUpdated )
				{
					updateDynamicInfo();
				}
			});
		}
		else
		{
			Logger.LogError ("mSelectedDynamicInfo should NOT be null in PlayStrikeBackGameForFriend");
			return;
		}

		// Reply record of type HelpedMeEarn, addressed to the helped friend's From, carrying the
		// chips as CreditsForFriend; earnedChips 500 yields "...earned you 500 chips, take it!".
		DynamicInfo gotHelpInfo = new DynamicInfo( DynamicInfoType.HelpedMeEarn );
		gotHelpInfo.Info = string.Format( "I've helped you strike back at the king, and earned you {0} chips, take it!", earnedChips );
		gotHelpInfo.To = HelpFriendInfo.From;
		gotHelpInfo.CreditsForFriend = earnedChips;
		DynamicInfo.CreateDynamicInfo( gotHelpInfo );

		string feedContent = string.Format( "You helped your friend {0} to strike back at the king and earned your friend {1} chips!", 
			                                HelpFriendInfo.UserFullName, earnedChips );
				
		string bonus = "Friends: join me to earn chips for each other - no limit!";
				
		// Button-label pronoun: a null or empty gender gives "friend", exactly "male" gives "him",
		// and any other value gives "her", so the label reads "Tell him", for example.
		string gender = string.IsNullOrEmpty( HelpFriendInfo.Gender ) ? "friend" : HelpFriendInfo.Gender.Equals( "male" ) ? "him" : "her";
		FacebookUIHelper.Instance.FeedAsync( true,
		                                    FeedType.HelpedMeEarn,
		                                    feedContent,
		                                    "Tell " + gender,
		                                    null,
		                                    OnPopupWindowClosed,
		                                    OnPostResult,
		                                    0, HelpFriendInfo.From,
		                                    "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=zenteliofeed&fbid=YOUR_FACEBOOK_APP_ID", 
		                                    string.Format( "KING BLING'S CASINO: Done! I have earned you {0} chips! Go get it!", earnedChips ),
		                                    bonus,
		                                    " ",
		                                    "https://www.casino-studio.example/facebook/postpicture/1200x630/slots.png" );
	}
	
	
	void OnPopupWindowClosed()
	{
		if ( !Global.isDaliyBonusGame )
		{
			FriendHelpManager.Instance.ShowHelpFriendInfoList();
		}
	}
	
	
	/// <summary>
	/// Behaves the same as a closed popup; success is ignored.
	/// </summary>
	void OnPostResult( bool success )
	{
		if ( !Global.isDaliyBonusGame )
		{
			FriendHelpManager.Instance.ShowHelpFriendInfoList();
		}
	}
}
