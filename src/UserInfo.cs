/*
 * Keeps a player's profile fields for the backend, plus a growing local list of DynamicInfo
 * records fetched for FacebookID. GetDynamicInfosAsync converts each fetched DataObject through
 * GetUserObject, labels its age, merges it into the list by ObjectId and reports new data through
 * optional callbacks, which must be set beforehand to receive anything. mIsGettingFirstDynamicInfo
 * marks the first fetch, the only one that may fire the no-data callback. Save replaces the base
 * version so the local file and the remote lookup are keyed by FacebookID instead of UserName.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#endregion

public class UserInfo : UserObject<UserInfo>
{
    #region Fields

    /// <summary>
    /// The first non-empty fetch replaces this list with a new one; later fetches append only
    /// records whose ObjectId is not yet present.
    /// </summary>
    private List<DynamicInfo> mDynamicInfos;

    private int mSkipDynamicInfosCount;

    private Action<IEnumerable<DynamicInfo>> mOnNewDynamicInfosGot;
    private Action mOnNoDynamicInfoGot;

    #endregion Fields

    #region Properties
    public string UserFullName = string.Empty;
    public string FacebookID = string.Empty;
    public string Gender = string.Empty;

    public string GAVersion = Global.Version.AppVersion;

    public DateTime DailyBonusTime = new DateTime(2, 2, 2, 2, 2, 2, 2);

    /// <summary>
    /// Stays true until the first GetDynamicInfosAsync call completes, whether that call succeeded
    /// or failed.
    /// </summary>
    private bool mIsGettingFirstDynamicInfo = true;

    #endregion Properties

    #region Methods

    public UserInfo()
        : base()
    {
        mDynamicInfos = new List<DynamicInfo>();
    }

    protected override void SetParseObjectKeys()
    {
        ParseObjectKeys = new[]
                              {
                                  "UserFullName",
                                  "FacebookID",
                                  "Gender",
                                  "DailyBonusTime",
                                  "GAVersion",
                              };
    }

    public void SetOnNewDynamicInfosGotCallback(Action<IEnumerable<DynamicInfo>> onNewDynamicInfosGot)
    {
        mOnNewDynamicInfosGot = onNewDynamicInfosGot;
    }

    public void SetOnNoDynamicInfoGotCallback(Action onNoDynamicInfoGot)
    {
        mOnNoDynamicInfoGot = onNoDynamicInfoGot;
    }

    public bool GetIsGettingFirstDynamicInfo()
    {
        return mIsGettingFirstDynamicInfo;
    }

    /// <summary>
    /// Returns the live field rather than a copy; a reference taken before the first non-empty
    /// fetch keeps pointing at the old empty list, because that fetch replaces the field.
    /// </summary>
    public List<DynamicInfo> GetDynamicInfos()
    {
        return mDynamicInfos;
    }

    /// <summary>
    /// The returned task resolves with the records fetched by this call only, including ones
    /// already held; the list is empty when the fetch fails or returns nothing.
    /// </summary>
    public MyTask<IEnumerable<DynamicInfo>> GetDynamicInfosAsync()
    {
        Logger.Log("UserInfo:GetDynamicInfosAsync");

        var taskSource = new MyTaskCompletionSource<IEnumerable<DynamicInfo>>();

        var newGotDynamicInfos = new List<DynamicInfo>();

        ParseHelper.GetDynamicInfosAsync(FacebookID).ContinueWith(task =>
        {
            var hasNewDataGot = false;

            if (task.IsSuccess)
            {
                taskSource.SetSuccess();

                var retrievedDynamicInfoObjects = task.Result;

                if (retrievedDynamicInfoObjects != null
                    && retrievedDynamicInfoObjects.Any())
                {
                    foreach (var dataObject in task.Result)
                    {
                        newGotDynamicInfos.Add(DynamicInfo.GetUserObject(dataObject));
                    }

                    if (mDynamicInfos.Any())
                    {
                        // Labels are computed for the fetched records and only the new ones are
                        // added, so entries already in the list keep their earlier labels.
                        SetDynamicInfoUpdateTime(newGotDynamicInfos);

                        foreach (var dynamicInfo in newGotDynamicInfos)
                        {
                            // Example: when A and B are held, a fetch of B and C appends C and
                            // fires the callback, while a fetch of A and B adds nothing and fires
                            // nothing.
                            if (!mDynamicInfos.Any(info => info.ObjectId.Equals(dynamicInfo.ObjectId)))
                            {
                                mDynamicInfos.Add(dynamicInfo);

                                hasNewDataGot = true;
                            }
                        }
                    }
                    else // first time
                    {
                        SetDynamicInfoUpdateTime(newGotDynamicInfos);

                        // ToList makes a separate copy, so later appends to the held list do not
                        // change the list this call resolves with.
                        mDynamicInfos = newGotDynamicInfos.ToList();

                        hasNewDataGot = true;
                    }

                    if (hasNewDataGot && mOnNewDynamicInfosGot != null)
                    {
                        // The callback receives the whole merged list and runs on the
                        // continuation's thread, unlike the no-data callback below, which is
                        // handed to ExecuteTimer.ExecuteInMainThread.
                        mOnNewDynamicInfosGot(mDynamicInfos);
                    }
                }
                else
                {
                    if (mIsGettingFirstDynamicInfo && mOnNoDynamicInfoGot != null)
                    {
                        ExecuteTimer.ExecuteInMainThread(mOnNoDynamicInfoGot);
                    }

                    Logger.Log("Do NOT get any dynamic infos of friend, facebookID: " + FacebookID);
                }
            }
            else
            {
                Logger.LogError("UserInfo:GetDynamicInfosAsync failed");
            }

            if (mIsGettingFirstDynamicInfo)
            {
                mIsGettingFirstDynamicInfo = false;
            }

            taskSource.SetResult(newGotDynamicInfos);
        });

        return taskSource.Task;
    }

    /// <summary>
    /// Sorts each record's age, Global.CurrentTime minus UpdatedAt, into a label: 45 minutes gives
    /// "10 mins ago", 3 hours gives "1 hour ago", 30 hours gives "24 hour ago", and 3 days gives
    /// the UpdatedAt value itself. A negative age is below 10 minutes, so it reads "Just Now".
    /// </summary>
    private void SetDynamicInfoUpdateTime(IEnumerable<DynamicInfo> dynamicInfos)
    {
        if (dynamicInfos != null && dynamicInfos.Any())
        {
            foreach (var dynamicInfo in dynamicInfos)
            {
                var createdTimeSpan = Global.CurrentTime - dynamicInfo.UpdatedAt;

                if (createdTimeSpan.TotalMinutes < 10.0D)
                {
                    dynamicInfo.InfoUpdateTime = "Just Now";
                }
                else if (createdTimeSpan.TotalHours < 1.0D)
                {
                    dynamicInfo.InfoUpdateTime = "10 mins ago";
                }
                else if (createdTimeSpan.TotalHours < 6.0D)
                {
                    dynamicInfo.InfoUpdateTime = "1 hour ago";
                }
                else if (createdTimeSpan.TotalDays < 1.0D)
                {
                    dynamicInfo.InfoUpdateTime = "6 hour ago";
                }
                else if (createdTimeSpan.TotalDays < 2.0D)
                {
                    dynamicInfo.InfoUpdateTime = "24 hour ago";
                }
                else
                {
                    dynamicInfo.InfoUpdateTime = dynamicInfo.UpdatedAt.ToString();
                }
            }
        }
    }

    public Texture2D GetFriendPicture()
    {
        Texture2D thePicture = null;

        // The first friend whose UserID equals FacebookID supplies the picture; with no match the
        // method returns null.
        var friend = FacebookUserProfile.FriendList.FirstOrDefault(f => f.UserID.Equals(FacebookID));

        if (friend != null)
        {
            thePicture = friend.Picture;
        }

        return thePicture;
    }

    public override MyTask<bool> Save()
    {
        var taskSource = new MyTaskCompletionSource<bool>();

        // Unlike the base Save, this writes the local file both before and after the remote save
        // whatever its outcome, and the result is the remote save's success.
        SaveLocally(FacebookID);

        // ToString is not overridden, so it yields the type name "UserInfo" as the remote class
        // name; looking up by FacebookID lets an existing record lend its ObjectId to this save.
        ParseHelper.GetParseObjectAsync(ToString(), "FacebookID", FacebookID)
            .ContinueWith(task =>
            {
                if (task.IsSuccess && task.Result != null && !string.IsNullOrEmpty(task.Result.ObjectId))
                {
                    ObjectId = task.Result.ObjectId;
                }

                var parseObject = GetDataObject(this);

                ParseHelper.SaveParseObjectAsync(parseObject).ContinueWith(
                    voidTask =>
                        {
                            SaveLocally(FacebookID);
                            taskSource.SetResult(voidTask.IsSuccess);
                        });
            });

        return taskSource.Task;
    }

    #endregion Methods
}
