/*
 * A singleton panel lists unread inbox messages of two types, invite gifts and friend-joined
 * bonuses, and shows their unread count on badges on the settings and inbox buttons. Both the
 * badges and the list read User.AllInboxItemList, which may still be loading. In that case a
 * callback is stored in User.OnAllInboxItemListGot, a single slot that Start, ShowInboxPanel,
 * CloseInboxPanel and OnDestroy each overwrite. Each message row is cloned from a template;
 * clicking it credits the chips once, saves the record, flies coins and removes the row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InboxUIManager : MonoBehaviour 
{
	#region Public instance

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static InboxUIManager Instance;

	#endregion



	[SerializeField]
	GameObject mPanel;
	[SerializeField]
	GameObject mCloseBtn;
	[SerializeField]
	GameObject mInboxItemTemplate;
	[SerializeField]
	UITable mUITable;
	[SerializeField]
	GameObject mWaitProgress;
	[SerializeField]
	UIProgressBar mVerticalScrollBar;
	[SerializeField]
	GameObject mNoMessageLabel;
	[SerializeField]
	GameObject mMask;

	[SerializeField]
	GameObject mUnreadInbox_OnSetting;
	[SerializeField]
	UILabel mUnreadMessageCount_OnSetting;

	[SerializeField]
	GameObject mUnreadInbox_OnInbox;
	[SerializeField]
	UILabel mUnreadMessageCount_OnInbox; 


	void Awake()
	{
		Instance = this;
	}


	void Start() 
	{
		RegistListner();

		// The template is moved out of the table and hidden so that the table's children, which
		// closing, scrolling and layout rely on, are only cloned rows.
		mInboxItemTemplate.transform.parent = mPanel.transform;
		mInboxItemTemplate.SetActive( false );

		// Badges are shown at once only when the list is loaded, non-empty and not yet read; in
		// every other case the badge update waits for the load callback.
		if ( User.IsAllInboxItemListGot && User.AllInboxItemList.Count > 0 && !User.HasReadInbox  ) 
		{
   			ShowUnreadInboxNotification( true );
		}
		else
		{
			User.OnAllInboxItemListGot = list =>
			{
				ShowUnreadInboxNotification( true );
			};
		}
	}


	void ShowUnreadInboxNotification( bool show )
	{

		if ( show )
		{
			// Counts messages that are not Done and are of one of the two listed types; when the
			// count is zero, the badges are left as they were.
			int UnreadMessageCount = User.AllInboxItemList.Count( item => !item.Done && ( item.Type == DynamicInfoType.InviteNewFriendWithGifts || item.Type == DynamicInfoType.FriendJoiningGameBonus ) );

			if ( UnreadMessageCount > 0 )
			{
				mUnreadInbox_OnSetting.SetActive( true );
				mUnreadMessageCount_OnSetting.text = UnreadMessageCount.ToString();

				mUnreadInbox_OnInbox.SetActive( true );
				mUnreadMessageCount_OnInbox.text = UnreadMessageCount.ToString();
			}
		}
		else
		{
			mUnreadInbox_OnSetting.SetActive( false );
			mUnreadInbox_OnInbox.SetActive( false );
		}
	}

		
	public void ShowInboxPanel()
	{
		// Offline: only a popup is shown, and nothing else changes.
		if ( Application.internetReachability == NetworkReachability.NotReachable )
		{
			PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
			return;
		}
		
		// Opening the inbox hides both badges.
		ShowUnreadInboxNotification( false );
		// The open event is sent at most once while the Global flag stays set, and only when
		// messages are already loaded.
		if ( !Global.hasAddedFunnelInboxOpen &&
			User.IsAllInboxItemListGot &&
			User.AllInboxItemList.Any() )
		{
			GAEventHelper.CreateGAEvent( GAEvent.Inbox.InboxOpen );	
			Global.hasAddedFunnelInboxOpen = true;
		}
		
		// Without a login, a popup offers "Later" (no action) and "Log In" (closes the popup, then
		// starts the login), and the panel stays closed.
		if ( !FacebookHelper.IsFacebookLogined )
		{
			var confirmCallBack = new System.Action(() =>
		    {
				PopupWindowManager.Instance.ShowRightButton( "Later",
					                                        PopupWindowManager.ButtonColor.Red, 
					                                        null );
				PopupWindowManager.Instance.ShowMiddleButton( "Log In",
					                                         PopupWindowManager.ButtonColor.Blue,
					                                         () =>
					{
						PopupWindowManager.Instance.CloseNormalPopupWindow();
						User.LoginFacebookAsync();
					});
			} );
			
			PopupWindowManager.Instance.ShowNormalPopupWindow( "To view your inbox you must be logged in with facebook.", confirmCallBack);
			return;
		}
		

		mPanel.SetActive( true );

		PopupWindowManager.Instance.ShowOtherPopupWindow( PopupWindowManager.PopupWindowType.None );

		mMask.SetActive( true );

		mVerticalScrollBar.gameObject.SetActive( false );

		// The same action serves both the already-loaded path and the load callback, and it marks
		// the inbox as read either way.
		System.Action<List<DynamicInfo>> showInboxItemListAction = inboxList =>
		{
			User.HasReadInbox = true;
			
			mWaitProgress.SetActive( false );
				
			// Uses the same filter as the badge count; the query is deferred, so Any and the loop
			// below each evaluate it.
			var unReadInboxList = from item in inboxList
				where !item.Done && ( item.Type == DynamicInfoType.InviteNewFriendWithGifts
					                 || item.Type == DynamicInfoType.FriendJoiningGameBonus )
				select item;
			
			
			if ( unReadInboxList.Any() )
			{
				mNoMessageLabel.SetActive( false );
				foreach ( var info in unReadInboxList )
				{
					InstantiateInboxTableItem( info );
				}
					
				mUITable.Reposition();
				
				// Scroll input is enabled only for more than three rows: three rows disable the
				// three colliders, four enable them. The scrollbar object itself is shown in both
				// cases.
				var enableScrollBar = IsScrollBarNeedEnable();
                mVerticalScrollBar.gameObject.SetActive(true);
				mVerticalScrollBar.thumb.GetComponent< BoxCollider >().enabled = enableScrollBar;
				mVerticalScrollBar.GetComponent< BoxCollider >().enabled = enableScrollBar;
				mUITable.transform.parent.GetComponent< BoxCollider >().enabled = enableScrollBar;
			}
			else
			{
				mNoMessageLabel.SetActive( true );
			}
		};
		
		// Still loading: the spinner shows, and this action takes the single callback slot,
		// replacing any pending badge callback.
		if ( !User.IsAllInboxItemListGot )
		{
			mWaitProgress.SetActive( true );
			User.OnAllInboxItemListGot = showInboxItemListAction; 		
		}
		else
		{
			showInboxItemListAction(User.AllInboxItemList);
		}
	}
	
	
	
	/// <summary>
	/// Close inbox panel.
	/// </summary>
	public void CloseInboxPanel()
	{
		int childCount = mUITable.transform.childCount;
		if ( childCount > 0 )
		{
			// Children are collected first because DestroyImmediate detaches each child at once,
			// which would shift the indices of a loop over GetChild.
			List< GameObject > inboxItemList = new List< GameObject >();
			for ( int i = 0; i < childCount; i++ )
			{
				inboxItemList.Add( mUITable.transform.GetChild( i ).gameObject );
			}
			
			foreach ( var item in inboxItemList )
			{
				UnityEngine.Object.DestroyImmediate( item, true );
			}
		}
		
		mPanel.SetActive( false );
		PopupWindowManager.Instance.CloseOtherPopupWindow( PopupWindowManager.PopupWindowType.None );
		
		mMask.SetActive( false );
		
		// If loading is still pending, the slot is set back to a badge update so that a late load
		// cannot fill the closed panel; otherwise the slot is cleared.
		if ( !User.IsAllInboxItemListGot )
		{
			User.OnAllInboxItemListGot = list =>
			{
				ShowUnreadInboxNotification( true );
			};
		}
		else
		{
			User.OnAllInboxItemListGot = null;
		}
	}
	
	
	void InstantiateInboxTableItem( DynamicInfo dynamicInfo )
	{
 		// The template must contain children named "itemMessage" and "itemButton"; a clone is
 		// parented to the table at unit scale.
 		var inboxTableItem = Instantiate( mInboxItemTemplate );

		inboxTableItem.transform.parent = mUITable.transform;
		inboxTableItem.transform.localScale = new Vector3( 1, 1, 1 );

		inboxTableItem.SetActive( true );

		var message = inboxTableItem.transform.FindChild( "itemMessage" ).GetComponent< UILabel >();
		var button = inboxTableItem.transform.FindChild( "itemButton" ).gameObject;

		// Any other type keeps the template's text.
		if ( dynamicInfo.Type == DynamicInfoType.InviteNewFriendWithGifts )
		{
			message.text = string.Format( "Your friend {0} has sent you a {1} free chips.", dynamicInfo.UserFullName, dynamicInfo.CreditsForFriend );
		}
		else if ( dynamicInfo.Type == DynamicInfoType.FriendJoiningGameBonus )
		{
			message.text = string.Format( "{0} has accepted your invitation and joined the game. \nWe've added {1} free chips to your account to show our appreciation.", dynamicInfo.UserFullName, dynamicInfo.CreditsForFriend );
		}

		var info = dynamicInfo;
		UIEventListener.Get( button ).onClick = go =>
		{
			// The button is disabled immediately so repeat clicks during the coin flight do
			// nothing.
			go.GetComponent< UIButton >().defaultColor = go.GetComponent< UIButton >().disabledColor;
			go.GetComponent< UIButton >().enabled = false;
			go.GetComponent< BoxCollider >().enabled = false;

			// Done guards the credit, so an item pays out only once; the save is started but not
			// awaited.
			if ( !info.Done )
			{
				if ( info.Type == DynamicInfoType.InviteNewFriendWithGifts || info.Type == DynamicInfoType.FriendJoiningGameBonus )
				{
					GamePlayer.Instance.AddBonusCreditsToAccount( info.CreditsForFriend);
					info.Done = true;
					info.SaveAsync();
				}
			}

			// Runs after the coins land: it refreshes the slot UI, destroys this row and re-lays
			// out the table.
			System.Action flyFinishedAction = () =>
			{
				GamePlayer.UpdateSlotsUIData();

				DestroyImmediate( inboxTableItem, true );
				mUITable.Reposition();
			};

			var screenPosition = UIRootPosition.GetWolrdUIRootPositionByGameObject( go );
			var upMenuCoinPosition = Global.UpMenuCoinPosition;
			FlyAnimation.Instance.PlayCoinFlyAnimation( screenPosition, upMenuCoinPosition, 1, 5, flyFinishedAction);
		};
	}

	bool IsScrollBarNeedEnable()
	{
		// Counts the table's rows, which are only clones because the template was moved out.
		return mUITable.GetChildList().Count > 3;
	}

	void RegistListner() 
	{
		UIEventListener.Get( mCloseBtn ).onClick = ClickHandler;
	}
	
	void ClickHandler( GameObject go )
	{
		if ( go == mCloseBtn )
		{
			CloseInboxPanel();	
		}
	}

	/// <summary>
	/// Clears the shared slot so that a later load does not call into this destroyed panel.
	/// </summary>
	public void OnDestroy()
	{
		User.OnAllInboxItemListGot = null;
	}
}
