/*
 * Sends invites to selected friends and, for gift invites, records a gift for each invited friend.
 * InviteNewFriends turns the invite dialog's outcome into a bool task that is true only on
 * success, and it logs an analytics event for success, cancel or any other result.
 * InviteNewFriendsWithGifts chains on it: after a successful invite it looks up each friend's
 * latest invite record by name. It then creates a gift record when none exists or the latest one
 * is more than 24 hours old, and it retries lookups or creations that fail.
 */
using UnityEngine;
using System.Linq;

public class InviteFriendManager
{
	public MyTask< bool > InviteNewFriends( FacebookUserInfo[] facebookUserInfos )
	{
		var inviteTask = new MyTaskCompletionSource< bool >();

		// User IDs are passed in input order.
		var facebookIDs = facebookUserInfos.Select( info => info.UserID ).ToArray();
		FacebookHelper.InviteFriendsAsync( "I enjoy this game a lot.  Come take a look!",
		                                   facebookIDs,
		                                   null,
		                                   null,
		                                   null,
		                                   "Data",
		                                   "I enjoy this game a lot.  Come take a look!" )
		.ContinueWith( t =>
		{
			// Only FB_InviteFriendSuccess yields true; cancel and every other event both yield
			// false and are told apart only in logs and analytics.
			if ( t.Result == NetworkingEvent.FB_InviteFriendSuccess )
			{
				inviteTask.SetResult( true );
				
				Logger.LogVerbose( "Invite friends successfully" );
				
				GAEventHelper.CreateGAEvent( GAEvent.Social.Invite2_Result, "Success", GAEventHelper.InviteEntryPoint_Type );
			}
			else if ( t.Result == NetworkingEvent.FB_InviteFriendCanceled )
			{
				inviteTask.SetResult( false );


				
				Logger.Log( "User canceled invite." );
				
				GAEventHelper.CreateGAEvent( GAEvent.Social.Invite2_Result, "Cancel", GAEventHelper.InviteEntryPoint_Type );
			}
			else
			{
				inviteTask.SetResult( false );
				
				Logger.LogVerbose( "Invite friends failed" );
				
				GAEventHelper.CreateGAEvent( GAEvent.Social.Invite2_Result, "Failed", GAEventHelper.InviteEntryPoint_Type );
			}
		} );

		return inviteTask.Task;
	}


	public MyTask< bool > InviteNewFriendsWithGifts( FacebookUserInfo[] facebookUserInfos, int sendCredits, System.Action< bool > onFacebookInviteCallback )
	{
		var inviteTask = new MyTaskCompletionSource< bool >();
		InviteNewFriends( facebookUserInfos ).ContinueWith( t =>
		{
			if ( onFacebookInviteCallback != null )
			{
				// The callback receives the raw invite result before any gift records are touched.
				onFacebookInviteCallback( t.Result );
			}

			if ( t.Result )
			{
				foreach ( var info in facebookUserInfos )
				{
					var friendName = info.UserFullName;

					// The lookup is keyed by full name, so friends sharing a name share one invite
					// history.
					ParseHelper.GetLatestInviteDynamicInfoAsync( friendName )
					.ContinueWith( getTask =>
					{
						if ( getTask.IsSuccess )
						{
							Logger.LogVerbose( "Successfully to get latest invite dynamic info, friend name: " + friendName );
							
							bool _canSendInvite = false;
							if ( getTask.Result == null )
							{
								Logger.Log( "There is no latest invite dynamic info" );
								_canSendInvite = true;
							}
							else
							{
								var latestInviteDynamicInfo = UserObject< DynamicInfo >.GetUserObject( getTask.Result );
								
								var now = System.DateTime.UtcNow;
								var latestInviteCreatedAt = latestInviteDynamicInfo.CreatedAt.ToUniversalTime();
								
								// Created 25 hours ago gives 25 > 24, so a new gift is made; 23
								// hours gives none. A createdAt later than now never counts as
								// over.
								var isInviteInfoOver24Hours= now > latestInviteCreatedAt && ( now - latestInviteCreatedAt ).TotalHours > 24;	
								
								Logger.Log( "Current UTC time: " + now );
								Logger.Log( "Latest invite dynamic info createdAt: " + latestInviteCreatedAt );
								Logger.Log( "isInviteInfoOver24Hours: " + isInviteInfoOver24Hours );
								
								if ( isInviteInfoOver24Hours )
								{
									_canSendInvite = true;
								}
							}
							
							
							if ( _canSendInvite )
							{
								// The gift is addressed by name and carries sendCredits for the
								// friend.
								var newInviteDynamicInfo = new DynamicInfo( DynamicInfoType.InviteNewFriendWithGifts )
								{
									To = friendName,
									Info = "Invite",
									CreditsForFriend = sendCredits,
									IsInviteNewUser = true
								};
								
								DynamicInfo.CreateDynamicInfo( newInviteDynamicInfo )
								.ContinueWith( createTask =>
								{
									if ( createTask.Result )
									{
										Logger.LogVerbose( "Create invite friend dynamic info successfully, friend name: " + friendName );
									}
									else
									{
										Logger.LogWarning( "Failed to create invite friend dynamic info, friend name: " + friendName + ", retry..." );
										
										// Re-creates the same record object on failure.
										createTask.Retry( () => DynamicInfo.CreateDynamicInfo( newInviteDynamicInfo ), null, 1f );
									}
								} );
							}
						}
						else
						{
							Logger.LogWarning( "Failed to get latest invite dynamic info, friend name: " + friendName + ", retry..." );
							
							// Re-issues the lookup for the same friend name.
							getTask.Retry( () =>
							              { return ParseHelper.GetLatestInviteDynamicInfoAsync( friendName ); },
							              null, 1f );
						}
					});
				}
				
				// Resolves true right after the per-friend lookups start, without waiting for them
				// or for the record creation.
				inviteTask.SetResult( true );
			}
			else
			{
				inviteTask.SetResult( false );
			}
		});

		return inviteTask.Task;
	}
}
