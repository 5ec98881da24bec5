/*
 * Wraps the Parse SDK for login, sign-up, fetching, saving and deleting the user, generic object
 * reads and writes, feed-style queries and log uploads, and exposes each as a MyTask driven by a
 * MyTaskCompletionSource. Most asynchronous calls follow one pattern. They register a
 * CancellationTokenSource in mRunningTaskList and start the Parse call with its token. Inside
 * ExecuteTimer.ExecuteInMainThread they then remove the source and map cancellation to
 * SetCanceled. On success they call SetSuccess before SetResult, while failures only set a
 * fallback result such as null, false or an empty list. User data moves between
 * ParseUser.CurrentUser and UserAccount through JSON dictionaries, and other Parse objects become
 * DataObject dictionaries with createdAt, updatedAt and objectId added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facebook.MiniJSON;
using LitJson;
using Parse;
using UnityEngine;

public class ParseUnitySdkHelper : IParseHelper
{
	/// <summary>
	/// Token sources of calls still in flight. Each tracked call adds its source before starting
	/// and removes it in its callback, and CancelAllRunningTasks empties the list and cancels every
	/// source it held. The two Version lookups and UploadLogAsync never add theirs, so this list
	/// cannot cancel them.
	/// </summary>
	private List<CancellationTokenSource> mRunningTaskList = new List<CancellationTokenSource>();

	public MyTask<UserAccount> LoginParseAsync (string facebookId, string accessToken, DateTime accessTokenExpiresAt)
	{
		MyTaskCompletionSource<UserAccount> taskSource = new MyTaskCompletionSource<UserAccount> ();
		var cancellationTokenSouce = new CancellationTokenSource ();
		// The source is registered before the call starts so CancelAllRunningTasks can reach it
		// while it runs, and the callback removes it whatever the outcome.
		mRunningTaskList.Add (cancellationTokenSouce);
		ParseFacebookUtils.LogInAsync (facebookId, accessToken, accessTokenExpiresAt, cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("LoginParseAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				// A "code" field read from the current user counts as failure when it is non-zero,
				// even if the task itself finished; 0 also covers a missing user or a missing
				// field.
				int errCode = TryGetErrorCode (ParseUser.CurrentUser);
				if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
					Logger.LogVerbose ("Login Parse with facebook successfully.");
					// SetSuccess comes before SetResult on every success path, so consumers can
					// tell a real result from the null set on failure.
					taskSource.SetSuccess ();

					UserAccount userAccount = NewUserAccount (t.Result);
					// Equal creation and update times mark an account never saved since it was
					// created, so the first login reports IsNewUser true; any later save moves
					// UpdatedAt and the flag turns false.
					userAccount.IsNewUser = t.Result.CreatedAt == t.Result.UpdatedAt;
					userAccount.IsFacebookLogined = true;

					// When the stored user has no email, one is built from facebookId and a fixed
					// domain so later code always sees a non-empty email here.
					if (string.IsNullOrEmpty (userAccount.email)) {
						Logger.LogVerbose ("This maybe a undefine user, may caused by last login facebook issue.");
						userAccount.email = facebookId + "@facebook.com";
					}

					taskSource.SetResult (userAccount);
				} else {
					// Failure resolves with null and without SetSuccess; the log line combines the
					// task exception with the current user's code and error fields.
					taskSource.SetResult (null);
					LogErrorResult ("LoginParseAsync(facebookId, accessToken, accessTokenExpiresAt)", t);
				}
			});
		});

		return taskSource.Task;
	}

	/// <summary>
	/// Saves a record naming the merged-away anonymous user in the UserDeletedByMerge class. The
	/// save is started without a token and is not awaited, so the log below runs before its outcome
	/// is known and regardless of it.
	/// </summary>
	public void RecordDeletedAnonymousAccountOnParse (UserAccount anonymousAccount)
	{
		string deletedUserClassName = "UserDeletedByMerge";
		string deletedUserName = anonymousAccount.username;

		ParseObject parseObject = new ParseObject (deletedUserClassName);
		parseObject ["UserName"] = deletedUserName;
		parseObject.SaveAsync ();

		Logger.Log ("Record the deleted user on Parse UserDeletedByMerge for: " + deletedUserName);
	}

	/// <summary>
	/// Follows the same flow as the Facebook overload but sets neither IsFacebookLogined nor a
	/// fallback email.
	/// </summary>
	public MyTask<UserAccount> LoginParseAsync (string userName, string password)
	{
		MyTaskCompletionSource<UserAccount> taskSource = new MyTaskCompletionSource<UserAccount> ();		
		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		ParseUser.LogInAsync (userName, password, cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("LoginParseAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				int errCode = TryGetErrorCode (ParseUser.CurrentUser);
				if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
					Logger.LogVerbose ("Login Parse successfully.");
					taskSource.SetSuccess ();

					UserAccount userAccount = NewUserAccount (t.Result);
					userAccount.IsNewUser = t.Result.CreatedAt == t.Result.UpdatedAt;
					taskSource.SetResult (userAccount);
				} else {
					taskSource.SetResult (null);
					LogErrorResult ("LoginParseAsync(userName, password)", t);
				}
			});
		});

		return taskSource.Task;
	}

	public MyTask<UserAccount> SignUpParseAsync (string userName, string password, string email)
	{
		Logger.Log ("SignUpParseAsync(string userName, string password, string email)");
		MyTaskCompletionSource<UserAccount> signUpTask = new MyTaskCompletionSource<UserAccount> ();

		// The user is built locally from the three credentials. SignUpAsync yields a plain Task
		// with no result, so on success the account is read from ParseUser.CurrentUser, which the
		// SDK sets on sign-up.
		ParseUser user = new ParseUser () {
			Username = userName,
			Password = password,
			Email = email
		};
				
		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		user.SignUpAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("SignUpParseAsync task canceled");
					signUpTask.SetCanceled ();
					return;
				}

				int errCode = TryGetErrorCode (ParseUser.CurrentUser);
				if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
					Logger.LogVerbose ("SignUpParseAsync successfully.");
					UserAccount userAccount = NewUserAccount (ParseUser.CurrentUser);
					// A successful sign-up always creates the account, so IsNewUser is set
					// directly rather than by comparing timestamps.
					userAccount.IsNewUser = true;
					signUpTask.SetSuccess ();
					signUpTask.SetResult (userAccount);
				} else {
					signUpTask.SetResult (null);
					LogErrorResult ("SignUpParseAsync", t);
				}
			});
		});

		return signUpTask.Task;
	}

	public MyTask<bool> IsUserExistOnParse (string userName)
	{
		MyTaskCompletionSource<bool> checkTask = new MyTaskCompletionSource<bool> ();
				
		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		// Matches users whose username equals userName exactly; a null or empty result list gives
		// false.
		ParseUser.Query.WhereEqualTo ("username", userName).FindAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("IsUserExistOnParse task canceled");
					checkTask.SetCanceled ();
					return;
				}

				if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted) {
					checkTask.SetSuccess ();
					if (t.Result == null || !t.Result.Any ()) {
						Logger.Log ("Did not find user on parse");
						checkTask.SetResult (false);
					} else {
						Logger.Log ("User exist on parse");
						checkTask.SetResult (true);
					}
				} else {
					// A failed query also resolves false, but without SetSuccess, so a caller
					// reading only the bool cannot tell "not found" from "query failed".
					checkTask.SetResult (false);
					string taskException = string.Empty;
					if (t.Exception != null) {
						taskException = t.Exception.ToString ();
					}
					Logger.LogError ("IsUserExistOnParse failed, error: " + taskException);
				}
			});
		});

		return checkTask.Task;
	}

	public MyTask<bool> DeleteRemoteUserAsync ()
	{
		MyTaskCompletionSource<bool> taskSource = new MyTaskCompletionSource<bool> ();

		// Needs an authenticated current user. Otherwise the task resolves false at once, before
		// it is returned, and nothing is added to mRunningTaskList.
		if (ParseUser.CurrentUser == null || !ParseUser.CurrentUser.IsAuthenticated) {
			Logger.LogError ("ParseUser.CurrentUser is null or not authenticated in DeleteRemoteUserAsync");
			taskSource.SetResult (false);
		} else {
			var cancellationTokenSouce = new CancellationTokenSource ();
			mRunningTaskList.Add (cancellationTokenSouce);
			ParseUser.CurrentUser.DeleteAsync (cancellationTokenSouce.Token).ContinueWith (t => {
				ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("DeleteRemoteUserAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				int errCode = TryGetErrorCode (ParseUser.CurrentUser);
				if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
					Logger.LogVerbose ("DeleteRemoteUserAsync successfully");
					taskSource.SetResult (true);
				} else {
					taskSource.SetResult (false);
					LogErrorResult ("DeleteRemoteUserAsync", t);
				}
				});
			});
		}

		return taskSource.Task;
	}

	public void LogoutParse ()
	{
		// After logout the current user is null, so GetCachedUserAccount returns null and the
		// fetch, save and delete calls here resolve to null or false.
		ParseUser.LogOut ();
	}

	public MyTask<UserAccount> GetRemoteUserAsync ()
	{
		MyTaskCompletionSource<UserAccount> taskSource = new MyTaskCompletionSource<UserAccount> ();

		// Three outcomes: no current user resolves null without logging, an authenticated user
		// with loaded data is refreshed from the server, and any other state resolves null with an
		// error log.
		if (ParseUser.CurrentUser == null) {
			taskSource.SetResult (null);
		} else if (ParseUser.CurrentUser.IsAuthenticated && ParseUser.CurrentUser.IsDataAvailable) {
			var cancellationTokenSouce = new CancellationTokenSource ();
			mRunningTaskList.Add (cancellationTokenSouce);
			// Revert drops unsaved local edits on the current user before the fetch, so the
			// returned account reflects only server data.
			ParseUser.CurrentUser.Revert ();
			ParseUser.CurrentUser.FetchAsync (cancellationTokenSouce.Token).ContinueWith (t => {
				ExecuteTimer.ExecuteInMainThread (() => {
					mRunningTaskList.Remove (cancellationTokenSouce);
					if (t.IsCanceled) {
						Logger.Log ("GetRemoteUserAsync task canceled");
						taskSource.SetCanceled ();
						return;
					}

					int errCode = TryGetErrorCode (ParseUser.CurrentUser);
					if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
						taskSource.SetSuccess ();
						taskSource.SetResult (NewUserAccount (t.Result));
					} else {
						taskSource.SetResult (null);
						LogErrorResult ("GetRemoteUserAsync", t);
					}
				});
			});
		} else {
			taskSource.SetResult (null);
			Logger.LogError ("ParseUser.CurrentUser is not authenticated or data not available");
		}

		return taskSource.Task;
	}

	public MyTask<bool> SaveRemoteUserAsync (UserAccount remoteUserAccount)
	{
		MyTaskCompletionSource<bool> taskSource = new MyTaskCompletionSource<bool> ();

		// SetCurrentParseUser copies the account's fields onto CurrentUser. The && short-circuit
		// means it only runs once CurrentUser is known to be non-null, which it depends on.
		if (ParseUser.CurrentUser != null && SetCurrentParseUser (remoteUserAccount)) {
			if (ParseUser.CurrentUser.IsAuthenticated && ParseUser.CurrentUser.IsDataAvailable) {
				Logger.Log ("[IsAuthenticated = true, IsDataAvailable = true]");
				var cancellationTokenSouce = new CancellationTokenSource ();
				mRunningTaskList.Add (cancellationTokenSouce);
				Logger.Log ("SaveRemoteUserAsync, value changed, start to save remote async");
				ParseUser.CurrentUser.SaveAsync (cancellationTokenSouce.Token).ContinueWith (t => {					
					ExecuteTimer.ExecuteInMainThread (() => {
						mRunningTaskList.Remove (cancellationTokenSouce);
						if (t.IsCanceled) {
							Logger.Log ("SaveRemoteUserAsync task canceled");
							taskSource.SetCanceled ();
							return;
						}

						int errCode = TryGetErrorCode (ParseUser.CurrentUser);
						if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && errCode == 0) {
							if (ParseUser.CurrentUser != null) {
								// On success the server's new update time is written back into the
								// caller's remoteUserAccount so that object stays in step with
								// Parse.
								if (ParseUser.CurrentUser.UpdatedAt.HasValue) {
									remoteUserAccount.updatedAt = ParseUser.CurrentUser.UpdatedAt.Value;
								}
							}

							taskSource.SetResult (true);
							Logger.LogVerbose ("SaveRemoteUserAsync successfully");
						} else {
							taskSource.SetResult (false);

							// For error code 101 the stored Parse.settings entry is removed
							// through DataAccess so it is absent on the next start; the task
							// result is still false.
							if (errCode == 101) {								
								if (DataAccess.Exists ("Parse.settings")) {
									DataAccess.Delete ("Parse.settings");
								}
								Logger.LogError ("Parse user was deleted on Parse, \nthis means ParseUser.CurrentUser exist locally, but the user was deleted on Parse. \nthis is not a normal case, normally it's caused by developer or tester. \nAlready delete [Parse.settings] under 'King Bling' folder, please restart the game to see if this error exist.");
							}

							LogErrorResult ("SaveRemoteUserAsync", t);
						}
					});
				});
			} else {
				taskSource.SetResult (false);
				Logger.LogError ("ParseUser.CurrentUser is not authenticated or data not available");
			}
		} else {
			taskSource.SetResult (false);
			Logger.LogError ("ParseUser.CurrentUser is null or SetCurrentParseUser failed");
		}

		return taskSource.Task;
	}

	public MyTask<DataObject> GetParseObjectAsync (string className, string key, string value)
	{
		MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject> ();

		// Finds the first object of className whose key field equals value and returns it as a
		// DataObject.
		var query = ParseObject.GetQuery (className)
		          .WhereEqualTo (key, value);

		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		query.FirstAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("GetParseObjectAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				// The object must be non-null and have at least one field, since ParseObject
				// enumerates key/value pairs and Any checks for one. A fault, a missing match or a
				// field-less object all resolve null without SetSuccess.
				if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted && t.Result != null && t.Result.Any ()) {
					var parseObject = t.Result;
					Logger.Log (string.Format ("Successfullly to find object on Parse, ClassName: {0}, Values: {1}", className, JsonMapper.ToJson (parseObject)));
					// Unlike ConvertToDataObject, this path does not call DealWithSpecialType, so
					// ParseFile values stay as ParseFile objects.
					Dictionary<string, object> results = parseObject.ToDictionary (obj => obj.Key, obj => obj.Value);
					results.Add ("createdAt", parseObject.CreatedAt);
					results.Add ("updatedAt", parseObject.UpdatedAt);
					results.Add ("objectId", parseObject.ObjectId);
					DataObject dataObject = new DataObject (className, results);
					taskSource.SetSuccess ();
					taskSource.SetResult (dataObject);
				} else {
					Logger.LogWarning (string.Format ("Do NOT find object on Parse, ClassName: {0}, UserName: {1}.", className, value));
					taskSource.SetResult (null);
				}
			});
		});

		return taskSource.Task;
	}

	public MyTask<DataObject> SaveParseObjectAsync (DataObject dataObject)
	{
		MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject> ();

		// Resolves with the server's version on success, or with the unchanged input and no
		// SetSuccess on failure.
		ParseObject parseObject = ConvertToParseObject (dataObject);

		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		parseObject.SaveAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
			mRunningTaskList.Remove (cancellationTokenSouce);
			if (t.IsCanceled) {
				Logger.Log ("SaveParseObjectAsync task canceled");
				taskSource.SetCanceled ();
				return;
			}

			if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted) {
				// Converting back from parseObject picks up the objectId and timestamps after the
				// save and turns ParseFile fields into URL strings.
				dataObject = ConvertToDataObject (parseObject);
				taskSource.SetSuccess ();
			}
			taskSource.SetResult (dataObject);
			});
		});

		return taskSource.Task;
	}

	private ParseObject ConvertToParseObject (DataObject dataObject)
	{
		// Copies every pair of the DataObject onto a new ParseObject of the same class. ObjectId
		// is set afterwards so a present id ties the object to that existing row.
		ParseObject parseObject = new ParseObject (dataObject.ClassName);
		foreach (KeyValuePair<string, object> pair in dataObject) {
			parseObject [pair.Key] = pair.Value;
		}
		parseObject.ObjectId = dataObject.ObjectId;

		return parseObject;
	}

	private DataObject ConvertToDataObject (ParseObject parseObject)
	{
		// Flattens a ParseObject into its fields plus createdAt, updatedAt and objectId under
		// those names, then replaces ParseFile values with URL strings.
		Dictionary<string, object> results = parseObject.ToDictionary (obj => obj.Key, obj => obj.Value);
		results.Add ("createdAt", parseObject.CreatedAt);
		results.Add ("updatedAt", parseObject.UpdatedAt);
		results.Add ("objectId", parseObject.ObjectId);
		DealWithSpecialType (results);

		return new DataObject (parseObject.ClassName, results);
	}

	private static void DealWithSpecialType (Dictionary<string, object> data)
	{
		// Iterates a copy because assigning into data while enumerating data itself would
		// invalidate the enumerator. For a field "Avatar" holding a ParseFile, data["Avatar"]
		// becomes that file's absolute URL string.
		Dictionary<string, object> tempData = new Dictionary<string, object> (data);
		foreach (var pair in tempData) {
			if (pair.Value is ParseFile) {
				var file = pair.Value as ParseFile;
				data [pair.Key] = file.Url.AbsoluteUri;
			}
		}
	}

	private bool SetCurrentParseUser (UserAccount userAccount)
	{
		Logger.Log ("SetCurrentParseUser");
		// Returns true only after the loop handles all keys. A null account, a dictionary that
		// fails to parse, or any exception returns false, and an exception midway leaves the
		// fields written so far on CurrentUser.
		bool success = false;

		if (userAccount == null) {
			Logger.LogError ("userAccount should not be null in ParseUnitySdkHelper.SetCurrentParseUser()");
			return false;
		}

		try {
			string userAccountString = JsonMapper.ToJson (userAccount);
			// LitJson serializes the account and MiniJSON parses it back, giving a plain
			// dictionary keyed by the serialized field names.
			var userAccountDict = Json.Deserialize (userAccountString) as Dictionary<string, object>;
			if (userAccountDict == null) {
				Logger.Log (string.Format ("Deserialize json from class failed! ClassName: {0}", typeof(UserAccount).Name));
			} else {
				// Keys are copied to an array because the loop replaces values in userAccountDict,
				// which would break an enumeration over its live Keys collection.
				var keys = new string[userAccountDict.Keys.Count];
				userAccountDict.Keys.CopyTo (keys, 0);

				foreach (var key in keys) {
					// username is skipped so this path never changes the username, the two
					// timestamp keys are left to Parse, and null values are skipped so they never
					// overwrite a remote field.
					if (key.Equals ("username")) {
						continue;
					}

					if (key.Equals ("createdAt") || key.Equals ("updatedAt")) {
						continue;
					}

					if (userAccountDict [key] == null) {
						continue;
					}

					if (userAccountDict.ContainsKey (key)) {
						DateTime dateTimeValue;
						// The JSON round trip turns DateTime fields into strings, so fields that
						// ParseHelper.IsDateTimeType reports as dates are parsed back into
						// DateTime before they are compared and assigned.
						if (ParseHelper.IsDateTimeType (userAccount, key) &&
						    DateTime.TryParse (userAccountDict [key].ToString (), out dateTimeValue)) {
							userAccountDict [key] = dateTimeValue;
						}

						// A key is written only when the user lacks it or holds an unequal value,
						// so unchanged fields are not reassigned.
						if (!ParseUser.CurrentUser.ContainsKey (key) || !userAccountDict [key].Equals (ParseUser.CurrentUser [key])) {
							ParseUser.CurrentUser [key] = userAccountDict [key];
						}
					}
				}
				success = true;
				Logger.Log ("SetCurrentParseUser successfully");
			}
		} catch (Exception e) {
			Logger.LogError ("Throw exception in ParseUnitySdkHelper.SetCurrentParseUser(), exception: " + e);
		}

		return success;
	}

	private UserAccount NewUserAccount (ParseUser parseUser)
	{
		// A default account's serialized keys act as the field list. Each key the ParseUser also
		// has takes the user's value, and the dictionary is deserialized back into a UserAccount,
		// so Parse fields with no matching UserAccount key are dropped.
		UserAccount userAccount = new UserAccount ();
		string userAccountString = JsonMapper.ToJson (userAccount);
		var userAccountDict = (Dictionary<string, object>)Json.Deserialize (userAccountString);

		var keys = new string[userAccountDict.Keys.Count];
		userAccountDict.Keys.CopyTo (keys, 0);

		foreach (var key in keys) {
			if (parseUser.ContainsKey (key)) {
				userAccountDict [key] = parseUser [key];
			}
		}

		try {
			// If deserialization throws, the error is logged and the default account built above
			// is returned, without Parse values or timestamps.
			userAccount = JsonMapper.ToObject<UserAccount> (Json.Serialize (userAccountDict));
			// Timestamps are taken from CreatedAt and UpdatedAt and keep their deserialized values
			// when those are null.
			if (parseUser.CreatedAt.HasValue) {
				userAccount.createdAt = parseUser.CreatedAt.Value;
			}
			if (parseUser.UpdatedAt.HasValue) {
				userAccount.updatedAt = parseUser.UpdatedAt.Value;
			}
		} catch (Exception e) {
			Logger.LogError (e);
		}

		return userAccount;
	}

	public MyTask<List<DataObject>> GetHelpMeListAsync (bool isNewUser, string[] allFriendIds)
	{
		Logger.Log ("GetHelpMeListAsync");

		string[] toIdList;
		if (isNewUser) {
			// A new user is also matched when To holds the full name, and everyone is matched
			// through "All".
			toIdList = new string[] { FacebookUserProfile.ID, FacebookUserProfile.UserFullName, "All" };
		} else {
			toIdList = new string[]{ FacebookUserProfile.ID, "All" };
		}

		// Up to 50 open HelpMeEarn entries sent by any of the given friends, newest update first.
		var parseQuery = ParseObject.GetQuery (typeof(DynamicInfo).Name)
			.WhereContainedIn (@"From", allFriendIds)
			.WhereContainedIn (@"To", toIdList)
			.WhereEqualTo ("Type", (int)DynamicInfoType.HelpMeEarn)
			.WhereEqualTo ("Done", false)
			.OrderByDescending (@"updatedAt")
			.Limit (50);

		return GetDataFromQueryAsync (parseQuery);
	}

	public MyTask<List<DataObject>> GetDynamicInfosAsync (string facebookId)
	{
		Logger.Log ("GetDynamicInfosAsync");

		// Up to 50 HelpMeEarn or HelpedMeEarn entries sent by facebookId to the current profile ID
		// or "All". The From filter is added last but narrows the query like the others.
		var parseQuery = ParseObject.GetQuery (typeof(DynamicInfo).Name)
		                            .WhereContainedIn (@"To", new string[]{ FacebookUserProfile.ID, "All" })
		                            .WhereContainedIn (@"Type", new int[] {
				(int)DynamicInfoType.HelpMeEarn,
				(int)DynamicInfoType.HelpedMeEarn
			})
		                            .OrderByDescending (@"updatedAt")
		                            .Limit (50)
		                            .WhereEqualTo ("From", facebookId);
		return GetDataFromQueryAsync (parseQuery);
	}

	public MyTask<List<DataObject>> GetFriendUserInfoListAsync (string[] friendIds)
	{
		Logger.Log ("GetFriendUserInfoListAsync");

		var parseQuery = ParseObject.GetQuery (typeof(UserInfo).Name)
		                            .WhereContainedIn ("FacebookID", friendIds)
		                            .OrderByDescending (@"updatedAt");

		return GetDataFromQueryAsync (parseQuery);
	}

	public MyTask<List<DataObject>> GetInboxItemsAsync (bool isNewUser, string[] friendIds)
	{
		Logger.Log ("GetInboxItemsAsync");

		string[] toIdList = new string[] { FacebookUserProfile.ID, FacebookUserProfile.UserFullName };
		int[] type = new int[] { (int)DynamicInfoType.InviteNewFriendWithGifts, (int)DynamicInfoType.FriendJoiningGameBonus };		

		// Open invite-with-gift and joining-bonus entries from the given friends addressed to this
		// user's ID or full name, newest update first.
		var parseQuery = ParseObject.GetQuery (typeof(DynamicInfo).Name)
		                            .WhereContainedIn (@"From", friendIds)
		                            .WhereContainedIn (@"To", toIdList)
		                            .WhereContainedIn (@"Type", type)
		                            .WhereEqualTo ("Done", false)
		                            .OrderByDescending (@"updatedAt");

		return GetDataFromQueryAsync (parseQuery);
	}

	public MyTask<DataObject> GetLatestInviteDynamicInfoAsync (string friendName)
	{
		MyTaskCompletionSource<DataObject> getTask = new MyTaskCompletionSource<DataObject> ();

		Logger.Log ("GetLatestInviteDynamicInfoAsync");
		// Only the newest invite this profile sent to friendName is requested, by createdAt
		// descending with a limit of 1.
		var parseQuery = ParseObject.GetQuery (typeof(DynamicInfo).Name)
			.WhereEqualTo ("From", FacebookUserProfile.ID)
			.WhereEqualTo ("To", friendName)
			.WhereEqualTo ("Type", (int)DynamicInfoType.InviteNewFriendWithGifts)
			.OrderByDescending (@"createdAt")
			.Limit (1);

		GetDataFromQueryAsync (parseQuery).ContinueWith (t => {
			if (t.IsSuccess) {
				getTask.SetSuccess ();
			}
			// GetDataFromQueryAsync sets a list even on failure, so FirstOrDefault gives null both
			// for no match and for a failed query; SetSuccess mirrors the inner task.
			getTask.SetResult (t.Result.FirstOrDefault ());
		});

		return getTask.Task;
	}

	/// <summary>
	/// Get asset bundle version Info.
	/// </summary>
	public MyTask<DataObject> GetAssetBundleVersionAsync (string typeName)
	{
		// Reads the first Version row whose Type equals typeName. Its token source is never added
		// to mRunningTaskList, so CancelAllRunningTasks does not stop it.
		MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject> ();

		ParseQuery<ParseObject> parseQuery = ParseObject.GetQuery ("Version")
                                                         .WhereEqualTo ("Type", typeName);
        var cancellationTokenSouce = new CancellationTokenSource ();
        parseQuery.FirstOrDefaultAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				if (t.IsCanceled) {
					Logger.Log ("GetAssetBundleVersionAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				// A fault, no matching row or a row with no fields resolves null without
				// SetSuccess.
				if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted && t.Result != null && t.Result.Any ()) {
					Logger.LogVerbose ("GetAssetBundleVersionAsync successfully.");
					var parseObject = t.Result;
					Dictionary<string, object> results = parseObject.ToDictionary (obj => obj.Key, obj => obj.Value);
					results.Add ("createdAt", parseObject.CreatedAt);
					results.Add ("updatedAt", parseObject.UpdatedAt);
					results.Add ("objectId", parseObject.ObjectId);
					DataObject dataObject = new DataObject ("Version", results);

					taskSource.SetSuccess ();
					taskSource.SetResult (dataObject);
				} else {
					Logger.LogVerbose ("GetAssetBundleVersionAsync failed.");
					taskSource.SetResult (null);
				}
			});
		});

		return taskSource.Task;
	}

	public MyTask<DataObject> GetAppVersionAsync (string typeName)
	{
		// Performs the same Version lookup as GetAssetBundleVersionAsync; only the log text
		// differs.
		MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject> ();

		ParseQuery<ParseObject> parseQuery = ParseObject.GetQuery ("Version")
                                                         .WhereEqualTo ("Type", typeName);
        var cancellationTokenSouce = new CancellationTokenSource ();
        parseQuery.FirstOrDefaultAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				if (t.IsCanceled) {
					Logger.Log ("GetAppVersionAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted && t.Result != null && t.Result.Any ()) {
					Logger.LogVerbose ("GetAppVersionAsync successfully.");
					var parseObject = t.Result;
					Dictionary<string, object> results = parseObject.ToDictionary (obj => obj.Key, obj => obj.Value);
					results.Add ("createdAt", parseObject.CreatedAt);
					results.Add ("updatedAt", parseObject.UpdatedAt);
					results.Add ("objectId", parseObject.ObjectId);
					DataObject dataObject = new DataObject ("Version", results);

					taskSource.SetSuccess ();
					taskSource.SetResult (dataObject);
				} else {
					Logger.LogVerbose ("GetAppVersionAsync failed.");
					taskSource.SetResult (null);
				}
			});
		});

		return taskSource.Task;
	}

	public MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync ()
	{
		Logger.Log ("GetAllLimitedTimeOffersAsync");

		// AppVersion "3.12.0" splits to "3", giving the pattern ^3(\.|$), which matches GAVersion
		// "3" or "3.4" but not "31.0", so offers are picked by the leading version number.
		var gaVersionArray = Global.Version.AppVersion.Split ('.');
		var maPrefixVersion = gaVersionArray.First ();
		ParseQuery<ParseObject> query = ParseObject.GetQuery ("LimitedTimeOffers")
            .WhereMatches ("GAVersion", "^" + maPrefixVersion + "(\\.|$)");
		return GetDataFromQueryAsync (query);
	}

	public UserAccount GetCachedUserAccount ()
	{
		// Built from the locally cached current user without a network call and marked not new;
		// null when no user is cached.
		UserAccount cachedUserAccount = null;

		if (ParseUser.CurrentUser != null) {
			cachedUserAccount = NewUserAccount (ParseUser.CurrentUser);
			cachedUserAccount.IsNewUser = false;
		}

		return cachedUserAccount;
	}

	public void CancelAllRunningTasks ()
	{
		if (mRunningTaskList.Any ()) {
			// The list is copied and cleared first, so the callbacks' Remove calls find nothing.
			// Each cancelled call then resolves through SetCanceled in its own callback.
			var taskList = new List<CancellationTokenSource> (mRunningTaskList);
			mRunningTaskList.Clear ();
			foreach (var task in taskList) {
				try {
					task.Cancel ();
				} catch (Exception e) {
					// An exception from one Cancel is logged so the remaining sources are still
					// cancelled.
					Logger.LogError ("Try cancel task in ParseUnitySdkHelper, exception: " + e);
				}
			}
		}
	}

	public MyTask<bool> UploadLogAsync (string fileName, byte[] data)
	{
		Logger.Log ("UploadLogAsync in ParseUnitySdkHelper");
		MyTaskCompletionSource<bool> taskSource = new MyTaskCompletionSource<bool> ();
		var ct = new CancellationTokenSource ();
		ParseFile file = new ParseFile (fileName, data);
		// The bytes go up as a ParseFile attached to a new Log object with the username, Uuid and
		// device details. The result is true on a completed save and false on a fault, and the
		// token is not tracked.
		ParseObject logObj = new ParseObject ("Log");
		logObj ["File"] = file;
		logObj ["username"] = LocalUserAccount.GetInstance ().username;
        logObj ["UUID"] = Global.Uuid;
        logObj ["DeviceName"] = Global.SystemInfo.DeviceName;
        logObj ["OperationSystem"] = Global.SystemInfo.operatingSystem;
        logObj ["DeviceModel"] = Global.SystemInfo.deviceModel;
        logObj.SaveAsync (ct.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				if (t.IsCanceled) {
					Logger.Log ("UploadLogAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted) {
					taskSource.SetResult (true);
				} else {
					taskSource.SetResult (false);
				}
			});
		});
		return taskSource.Task;
	}

	private MyTask<List<DataObject>> GetDataFromQueryAsync (ParseQuery<ParseObject> parseQuery)
	{
		MyTaskCompletionSource<List<DataObject>> taskSource = new MyTaskCompletionSource<List<DataObject>> ();
		// Shared runner for list queries: each result passes through ConvertToDataObject. Unless
		// cancelled, a list is always set, empty on failure or no match, and SetSuccess marks only
		// a successful query.
		List<DataObject> dataObjectList = new List<DataObject> ();

		var cancellationTokenSouce = new CancellationTokenSource ();
		mRunningTaskList.Add (cancellationTokenSouce);
		parseQuery.FindAsync (cancellationTokenSouce.Token).ContinueWith (t => {
			ExecuteTimer.ExecuteInMainThread (() => {
				mRunningTaskList.Remove (cancellationTokenSouce);
				if (t.IsCanceled) {
					Logger.Log ("GetDataFromQueryAsync task canceled");
					taskSource.SetCanceled ();
					return;
				}

				if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted) {
					Logger.Log ("ParseUnitySdkHelper:GetAsyncFromQuery Successfullly.");
					if (t.Result != null && t.Result.Any ()) {
						foreach (ParseObject parseObject in t.Result) {
							dataObjectList.Add (ConvertToDataObject (parseObject));
						}
					} else {
						Logger.Log ("ParseUnitySdkHelper:GetAsyncFromQuery empty");
					}
					taskSource.SetSuccess ();
				} else {
					Logger.Log ("ParseUnitySdkHelper:GetAsyncFromQuery failed");
					LogErrorResult ("GetDataFromQueryAsync", t);
				}
				// Reached on both success and failure, so an empty list is also the failure value
				// and callers need IsSuccess to tell the two apart.
				taskSource.SetResult (dataObjectList);
			});
		});

		return taskSource.Task;
	}

	private int TryGetErrorCode (ParseObject parseObject)
	{
		// Reads an integer "code" field, returning 0 when the object is null, the field is missing
		// or reading throws; callers treat 0 as no error.
		int errCode = 0;
		try {
			if (parseObject != null) {
				if (parseObject.ContainsKey ("code")) {
					parseObject.TryGetValue ("code", out errCode);
				}
			}
		} catch (Exception e) {
			Logger.LogWarning ("TryGetErrorCode, exception: " + e);
		}

		return errCode;
	}

	private string TryGetErrorMessage (ParseObject parseObject)
	{
		// Reads an "error" string field the same way, returning an empty string when it is absent
		// or unreadable.
		string errMsg = string.Empty;
		try {
			if (parseObject != null) {
				if (parseObject.ContainsKey ("error")) {
					parseObject.TryGetValue ("error", out errMsg);
				}
			}
		} catch (Exception e) {
			Logger.LogWarning ("TryGetErrorMessage, exception: " + e);
		}
		
		return errMsg;
	}

	private void LogErrorResult (string taskName, Task task)
	{
		// Builds one line from the task exception and the current user's error message and code.
		// Text containing "SSL connection timeout" is logged as a warning, and everything else as
		// an error.
		string taskException = task.Exception != null ? task.Exception.ToString () : string.Empty;
		int errCode = TryGetErrorCode (ParseUser.CurrentUser);
		string errMsg = TryGetErrorMessage (ParseUser.CurrentUser);
		string errString = string.Format ("{0} failed, error: {1}, code: {2}, exception: {3}", taskName, errMsg, errCode, taskException);
		if (taskException.Contains ("SSL connection timeout")) {
			Logger.LogWarning (errString);
		} else {
			Logger.LogError (errString);
		}
	}
}
