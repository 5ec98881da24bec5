/*
 * Fetches limited-time offers from the backend, picks the ones that apply to the current player,
 * caches offer data in a local JSON file, loads each offer's picture, and passes each ready offer
 * to one registered callback. StartGetLimitedTimeOffer or GetLimitedTimeOffer starts a task whose
 * callback receives the parsed list, chooses a first-time, holiday or regular deal plus any
 * out-of-chips deal, and sends each through OnRemoteLimitedTimeOfferGot. That method compares the
 * remote UpdatedAt with the cached copy to decide whether to resave the offer and whether to load
 * its picture from disk or from the remote URL. OnLimitedTimeOfferWithPicGot then stores the offer
 * in a static field and calls the callback. All state is static and shared, and both the offer
 * fetch and the picture downloads retry on failure.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LimitedTimeOfferManager
{
    #region Fields
    /// <summary>
    /// Local file that holds the JSON list of cached offers, with at most one entry per offer type;
    /// see SaveOfferLocally.
    /// </summary>
    private const string mFileName = "LimitedTimeOffers.dat";
    
    //first time deal offer, with chips discount. a few minutes duration
    private static LimitedTimeOffer mLimitedTimeOfferAll_Chips = null;
    
    //first time deal offer, with gems discount
    private static LimitedTimeOffer mLimitedTimeOffer_Gems = null;
    
    //out of chips offer
    private static LimitedTimeOffer mOutOfChipsOffer = null;
    /// <summary>
    /// Set to true when a fetch task starts, and stops GetLimitedTimeOffer from starting a second
    /// one. Only StartGetLimitedTimeOffer sets it back to false.
    /// </summary>
    private static bool mIsGettingOffer = false;
    
    //first time deal - all
    private static TaskManager.TaskState mGetLimitedTimeOfferTask = null;
    /// <summary>
    /// A single callback slot. Both SetOnLimitedTimeOfferGotCallback and GetLimitedTimeOffer
    /// overwrite it, so only the last caller is notified.
    /// </summary>
    private static Action<LimitedTimeOffer> mOnLimitedTimeOfferAllGot = null;
    private static bool mHasShown = false;
    public static bool HasShown
    {
        get
        {
            return mHasShown;
        }
        set
        {
            mHasShown = value;
            // The setter only acts when the flag is set to true and the cached chips offer is a
            // first-time chips deal. If the previous countdown window has fully elapsed, it
            // restarts the window. For example, with Duration 10 the window is 600 seconds, so
            // after 700 seconds the show time is moved to now and saved.
            if (mHasShown
                && mLimitedTimeOfferAll_Chips != null
                && mLimitedTimeOfferAll_Chips.Type == LimitedTimeOfferType.FirstTimeDeal_Chips)
            {
                double totalSeconds = (DateTime.UtcNow - LocalUserAccount.GetInstance().FirstTimeDealShowTime).TotalSeconds;
                if (totalSeconds >= mLimitedTimeOfferAll_Chips.Duration * 60)
                {
                    LocalUserAccount.GetInstance().FirstTimeDealShowTime = DateTime.UtcNow;
                    LocalUserAccount.GetInstance().SyncLocalUserAccount();
                }
            }
        }
    }
    public static bool IsLimitedTimeOfferGot_Chips = false;
    public static bool IsLimitedTimeOfferGot_Gems = false;

    //out of chips
    public static bool IsOutOfChipsOfferGot = false;
    #endregion


    #region Public APIs
    /// <summary>
    /// Clears the chips and gems offers and every "got" flag, then starts a fresh fetch.
    /// mOutOfChipsOffer is kept.
    /// </summary>
    public static void StartGetLimitedTimeOffer()
    {
        mIsGettingOffer = false;

        mLimitedTimeOfferAll_Chips = null;
        mLimitedTimeOffer_Gems = null;

        // This goes through the HasShown setter, which does nothing when the value is false.
        HasShown = false;

        IsLimitedTimeOfferGot_Chips = false;
        IsLimitedTimeOfferGot_Gems = false;

        IsOutOfChipsOfferGot = false;

        // Stops any running fetch before its handle is replaced, so two tasks are not left working
        // on the shared fields.
        if(mGetLimitedTimeOfferTask != null)
        {
            mGetLimitedTimeOfferTask.Stop();
        }

        Logger.Log("Start get offer task!");
        mGetLimitedTimeOfferTask = TaskManager.CreateTask(GetLimitedTimeOfferEnumerator());
        mGetLimitedTimeOfferTask.Start();
    }

    /// <summary>
    /// Reads the out-of-chips offer's picture back from local disk. OnRemoteLimitedTimeOfferGot
    /// drops that picture from memory once it is saved. The callback fires only if the picture file
    /// exists. The method reads mOutOfChipsOffer directly, so it expects an out-of-chips offer to
    /// have been received already.
    /// </summary>
    public static void GetOutOfChipsOffer(Action<LimitedTimeOffer> onOutOfChipsOfferGot)
    {
        if (DataAccess.Exists(mOutOfChipsOffer.PictureName))
        {
            string downloadUrl = Resource.GetLocalDownloadUrl(mOutOfChipsOffer.PictureName, Resource.Type.Remote, false);

            DownloadPicture(downloadUrl, (picture) =>
            {
                mOutOfChipsOffer.SetPicture(picture);
                if(onOutOfChipsOfferGot != null)
                {
                    onOutOfChipsOfferGot(mOutOfChipsOffer);
                }
            });
        }
    }

    public static void SetOnLimitedTimeOfferGotCallback(Action<LimitedTimeOffer> onLimitedTimeOfferGot)
    {
        mOnLimitedTimeOfferAllGot = onLimitedTimeOfferGot;
    }
    
    /// <summary>
    /// Registers the callback and then either reuses the offers already held in memory or starts a
    /// fetch. Nothing happens before the backend login.
    /// </summary>
    public static void GetLimitedTimeOffer(Action<LimitedTimeOffer> onLimitedTimeOfferGot)
    {
        mOnLimitedTimeOfferAllGot = onLimitedTimeOfferGot;
        
        if (!ParseHelper.IsParseLogined)
        {
            Logger.Log("LimitedTimeOffersManager-GetLimitedTimeOffer-!ParseHelper.IsParseLogined");
            return;
        }
        
        // At least one cached first-time offer is still allowed, so no new fetch is made.
        if ((mLimitedTimeOfferAll_Chips != null && AllowToGetOffer(mLimitedTimeOfferAll_Chips))
            || (mLimitedTimeOffer_Gems != null && AllowToGetOffer(mLimitedTimeOffer_Gems)))
        {
            // When this is not the first boot, the cached offers are kept but the callback is not
            // fired again.
            if (!Global.IsFirstBoot)
            {
                return;
            }

            //only execute this when First boot
            Logger.Log("LimitedTimeOffersManager-GetLimitedTimeOffer-mLimitedTimeOfferAll has existed.");
            if (mLimitedTimeOfferAll_Chips != null && AllowToGetOffer(mLimitedTimeOfferAll_Chips))
            {
                SetCountDownTime(mLimitedTimeOfferAll_Chips);
            }
            if (mLimitedTimeOffer_Gems != null && AllowToGetOffer(mLimitedTimeOffer_Gems))
            {
                SetCountDownTime(mLimitedTimeOffer_Gems);
            }

            // Reloads each cached offer's picture from local storage, then fires the callback
            // through OnLimitedTimeOfferWithPicGot. An offer whose picture file is missing is
            // skipped without notice.
            if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips
                && mLimitedTimeOfferAll_Chips != null 
                && DataAccess.Exists(mLimitedTimeOfferAll_Chips.PictureName))
            {
                var downloadUrl = Resource.GetLocalDownloadUrl(mLimitedTimeOfferAll_Chips.PictureName, Resource.Type.Remote, false);
                DownloadPicture(downloadUrl, picture =>
                {
                    mLimitedTimeOfferAll_Chips.SetPicture(picture);
                    OnLimitedTimeOfferWithPicGot(mLimitedTimeOfferAll_Chips);
                });
            }
            
            if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems
                && mLimitedTimeOffer_Gems != null 
                && DataAccess.Exists(mLimitedTimeOffer_Gems.PictureName))
            {
                var downloadUrl = Resource.GetLocalDownloadUrl(mLimitedTimeOffer_Gems.PictureName, Resource.Type.Remote, false);
                DownloadPicture(downloadUrl, picture =>
                {
                    mLimitedTimeOffer_Gems.SetPicture(picture);
                    OnLimitedTimeOfferWithPicGot(mLimitedTimeOffer_Gems);
                });
            }
            

            return;
        }

        // A fetch is already running, so the callback just set will be used when that fetch
        // finishes.
        if (mIsGettingOffer)
        {
            return;
        }

        mGetLimitedTimeOfferTask = TaskManager.CreateTask(GetLimitedTimeOfferEnumerator());
        mGetLimitedTimeOfferTask.Start();
    }
    
    /// <summary>
    /// Releases the in-memory pictures of the chips and out-of-chips offers, then asks the resource
    /// manager to unload unused assets. The gems offer's picture is not cleared here.
    /// </summary>
    public static void UnloadAllResources()
    {
        if (mLimitedTimeOfferAll_Chips != null && mLimitedTimeOfferAll_Chips.GetPicture() != null)
        {
            mLimitedTimeOfferAll_Chips.SetPicture(null);
        }
        
        if (mOutOfChipsOffer != null && mOutOfChipsOffer.GetPicture() != null)
        {
            mOutOfChipsOffer.SetPicture(null);
        }

        ResourcesManager.UnloadUnusedResources();
    }

    /// <summary>
    /// Passes the offer's purchase package id to PayHelper.Pay. A null offer only logs an error.
    /// After either branch, onPaid is called with -1 whenever it is not null.
    /// </summary>
    public static void BuyOffer(LimitedTimeOffer offer, Action<int> onPaid)
    {
        if(offer != null)
        {
            PayHelper.Pay(offer.PurchasePackageId, onPaid);
        }
        else
        {
            Logger.LogError("Limited time offer should not be null");
        }

        if(onPaid != null)
        {
            onPaid(-1);
        }
    }
    #endregion


    #region Private methods
    
    /// <summary>
    /// First-time deals are allowed when the account was created at most 72 hours ago and either
    /// first-time flag is set. Holiday and regular deals are allowed only strictly between
    /// CalendarStart and CalendarEnd. Any other type, including the out-of-chips deal, returns
    /// false.
    /// </summary>
    private static bool AllowToGetOffer(LimitedTimeOffer offer)
    {
        bool result = false;

        if(offer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips || offer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
        {
            var isFirstTimeDeal = LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips || LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems;
            
            var isWithin3Days = (DateTime.UtcNow - LocalUserAccount.GetInstance().createdAt).TotalHours <= 72;

            result = isWithin3Days && isFirstTimeDeal;
        }
        else if(offer.Type == LimitedTimeOfferType.HolidayDeal || offer.Type == LimitedTimeOfferType.RegularDeal)
        {
            var now = DateTime.UtcNow;
            result = now > offer.CalendarStart && now < offer.CalendarEnd;
        }

        return result;
    }

    /// <summary>
    /// The iterator itself yields nothing. All of the work happens in the callback, after the whole
    /// remote list has been parsed.
    /// </summary>
    private static IEnumerator GetLimitedTimeOfferEnumerator()
    {
        mIsGettingOffer = true;
        GetAllRemoteOffersAsync((limitedTimeOfferList) =>
                                {
                                    Logger.Log("GetAllRemoteOffersAsync-callback");
                                    var limitOfferOfGems = limitedTimeOfferList.FirstOrDefault(o => o.Type == LimitedTimeOfferType.FirstTimeDeal_Gems);
                                    var limitOfferOfChips = limitedTimeOfferList.FirstOrDefault(o => o.Type == LimitedTimeOfferType.FirstTimeDeal_Chips);
                                    var limitOfferOfHoliday = limitedTimeOfferList.FirstOrDefault(o => o.Type == LimitedTimeOfferType.HolidayDeal);
                                    var limitOfferOfRegular = limitedTimeOfferList.FirstOrDefault(o => o.Type == LimitedTimeOfferType.RegularDeal);

                                    var limitedTimeOfferOutOfChips = limitedTimeOfferList.FirstOrDefault(o => o.Type == LimitedTimeOfferType.OutOfChipsDeal);

                                    // Deals are chosen in priority order: an allowed first-time
                                    // chips deal first, then a holiday deal, then a regular deal.
                                    // The gems deal is considered only when the chips deal is
                                    // allowed, and is used only if the player still has the gems
                                    // first-time flag.
                                    if (limitOfferOfChips != null && AllowToGetOffer(limitOfferOfChips))
                                    {
                                        if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Chips)
                                        {
                                            OnRemoteLimitedTimeOfferGot(limitOfferOfChips);
                                        }
                                        if (LocalUserAccount.GetInstance().IsFirstTimeDeal_Gems && limitOfferOfGems != null)
                                        {
                                            OnRemoteLimitedTimeOfferGot(limitOfferOfGems);
                                        }
                                    }
                                    else if (limitOfferOfHoliday != null && AllowToGetOffer(limitOfferOfHoliday))
                                    {
                                        OnRemoteLimitedTimeOfferGot(limitOfferOfHoliday);
                                    }
                                    else if (limitOfferOfRegular != null && AllowToGetOffer(limitOfferOfRegular))
                                    {
                                        OnRemoteLimitedTimeOfferGot(limitOfferOfRegular);
                                    }

                                    // An out-of-chips deal is processed whenever one exists,
                                    // whichever deal was chosen above.
                                    if (limitedTimeOfferOutOfChips != null)
                                    {
                                        OnRemoteLimitedTimeOfferGot(limitedTimeOfferOutOfChips);
                                    }
                                    
                                });
        
        yield break;
    }
    
    /// <summary>
    /// Wraps the task-based fetch for callback callers. When the task does not succeed, it calls
    /// itself again with the same callback. The shown code has no delay and no attempt limit.
    /// </summary>
    private static void GetAllRemoteOffersAsync(Action<List<LimitedTimeOffer>> onAllOffersGot)
    {
        Logger.Log("GetAllRemoteOffersAsync");
        GetAllRemoteOffersAsync()
            .ContinueWith(t =>
            {
                if (t.IsSuccess)
                {
                    if (onAllOffersGot != null)
                    {
                        onAllOffersGot(t.Result);
                    }

                }
                else
                {
                    GetAllRemoteOffersAsync(onAllOffersGot);
                }
            });
    }

    /// <summary>
    /// Sets the offer's remaining display time. For a first-time deal, the countdown is the full
    /// Duration in minutes, minus the time already passed when a show time is recorded and still
    /// inside the window. For example, Duration 10 with 4 minutes passed leaves 6 minutes, and 12
    /// minutes passed gives a fresh 10. For a calendar deal, it is CalendarEnd minus now. Other
    /// types get zero.
    /// </summary>
    private static void SetCountDownTime(LimitedTimeOffer limitTimeOffer)
    {
        TimeSpan duration = new TimeSpan();
        if (limitTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips || limitTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
        {
            var passed = DateTime.UtcNow - LocalUserAccount.GetInstance().FirstTimeDealShowTime;
            duration = new TimeSpan(0, limitTimeOffer.Duration, 0);
            if (!LocalUserAccount.GetInstance().FirstTimeDealShowTime.Equals(default(DateTime)) && passed.TotalSeconds < limitTimeOffer.Duration * 60)
            {
                duration -= passed;
            }
        }
        else if (limitTimeOffer.Type == LimitedTimeOfferType.HolidayDeal || limitTimeOffer.Type == LimitedTimeOfferType.RegularDeal)
        {
            duration = limitTimeOffer.CalendarEnd - DateTime.UtcNow;
        }
        // Rebuilds the span from its whole days, hours, minutes and seconds, which drops any
        // fraction of a second.
        limitTimeOffer.SetCountDownTime(new TimeSpan(duration.Days, duration.Hours, duration.Minutes, duration.Seconds));
    }
    
    /// <summary>
    /// Converts each backend record into a LimitedTimeOffer and completes the returned task with
    /// the list. On failure the result is set to null without SetSuccess. A cancelled fetch only
    /// logs and never completes the task.
    /// </summary>
    private static MyTask<List<LimitedTimeOffer>> GetAllRemoteOffersAsync()
    {
        MyTaskCompletionSource<List<LimitedTimeOffer>> taskSource = new MyTaskCompletionSource<List<LimitedTimeOffer>>();
        
        ParseHelper.GetAllLimitedTimeOffersAsync()
            .ContinueWith(t =>
            {
                if (t.IsCanceled)
                {
                    Logger.Log("GetAllRemoteOffersAsync:GetAllLimitedTimeOffersAsync task canceled");
                }
                else if (t.IsSuccess)
                {
                    Logger.LogVerbose("Get LimitedTimeOffers successfully");
                    
                    var dataObjectList = t.Result;

                    var limitedTimeOfferList = new List<LimitedTimeOffer>();

                    foreach (DataObject dataObject in dataObjectList)
                    {
                        // When the record has no Type, it defaults to enum value 1. The picture
                        // file name comes from the type name, so each type maps to one local
                        // picture.
                        var offerType = (LimitedTimeOfferType) GetValue(dataObject, "Type", 1);
                        var limitedTimeOffer = new LimitedTimeOffer
                        {
                            ObjectId = dataObject.ObjectId,
                            UpdatedAt = dataObject.UpdatedAt.Value,
                            PictureName = offerType.ToString() + ".png",
                            PictureRemoteDownloadUrl = GetValue(dataObject, "Picture", string.Empty),
                            PurchasePackageId = GetValue(dataObject, "PurchasePackageId", string.Empty),
                            PurchasePackageOfferId = GetValue(dataObject, "PurchasePackageOfferId", string.Empty),
                            Duration = GetValue(dataObject, "Duration", 0),
                            CalendarStart = GetValue(dataObject, "CalendarStart", default(DateTime)).ToUniversalTime(),
                            CalendarEnd = GetValue(dataObject, "CalendarEnd", default(DateTime)).ToUniversalTime(),
                            GAVersion = GetValue(dataObject, "GAVersion", string.Empty),
                            Type = offerType
                        };
                        
                        limitedTimeOffer.PictureRemoteDownloadUrl = limitedTimeOffer.PictureRemoteDownloadUrl.Replace("http://", "https://s3.amazonaws.com/");
                        
                        // Sets the countdown at parse time. GetLimitedTimeOffer sets it again when
                        // it reuses a cached offer.
                        SetCountDownTime(limitedTimeOffer);
                        limitedTimeOfferList.Add(limitedTimeOffer);
                    }

                    taskSource.SetSuccess();
                    taskSource.SetResult(limitedTimeOfferList);
                }
                else
                {
                    Logger.LogError("Get LimitedTimeOffers failed");
                    taskSource.SetResult(null);
                }
            });

        return taskSource.Task;
    }

    /// <summary>
    /// Seems like if the value is integer, then stored type in DataObject is long
    /// If we get value directly, there would then be invalid cast exception
    /// </summary>
    private static T GetValue<T>(DataObject dataObject, string key, T defaultValue)
    {
        // Returns defaultValue when the key is missing.
        T result = defaultValue;

        if(dataObject.ContainsKey(key))
        {
            int intValue;
            // Integers may come back as another numeric type, so for int the value is parsed from
            // its string form and written back as an int before the cast. For example, a stored 5
            // becomes "5" and then int 5. Other types are cast directly.
            if(typeof(T) == typeof(int) && int.TryParse(dataObject[key].ToString(), out intValue))
            {
                dataObject[key] = intValue;
            }
            result = (T) dataObject[key];
        }

        return result;
    }

    /// <summary>
    /// Returns null when the file is missing or empty. A file that cannot be parsed is deleted, so
    /// the next save starts a new list.
    /// </summary>
    private static List<LimitedTimeOffer> GetOfferListLocally()
    {
        Logger.Log("GetOfferListLocally");
        List<LimitedTimeOffer> result = null;

        string limitedTimeOfferJsonStr = DataAccess.Read(mFileName);
        if (!string.IsNullOrEmpty(limitedTimeOfferJsonStr))
        {
            try
            {
                result = JsonMapper.ToObject<List<LimitedTimeOffer>>(limitedTimeOfferJsonStr);
            }
            catch (Exception)
            {
                Logger.LogWarning("Read data LimitedTimeOffers.dat failed");
                DataAccess.Delete(mFileName);
            }
        }

        return result;
    }

    /// <summary>
    /// Replaces any saved entry of the same Type with this offer, keeping one entry per type, and
    /// then rewrites the whole file.
    /// </summary>
    private static void SaveOfferLocally(LimitedTimeOffer limitedTimeOffer)
    {
        Logger.Log("SaveOfferLocally");
        var offerList = GetOfferListLocally();
        if (offerList != null)
        {
            offerList.RemoveAll(offer => offer.Type == limitedTimeOffer.Type);
        }
        else
        {
            offerList = new List<LimitedTimeOffer>();
        }

        offerList.Add(limitedTimeOffer);

        DataAccess.Write(mFileName, JsonMapper.ToJson(offerList));
    }

    private static LimitedTimeOffer GetLimitedTimeOfferLocally(LimitedTimeOfferType offerType)
    {
        List<LimitedTimeOffer> limitedTimeOfferList = GetOfferListLocally();
        return (limitedTimeOfferList != null) ? limitedTimeOfferList.FirstOrDefault(o => o.Type == offerType) : null;
    }

    /// <summary>
    /// Stores out-of-chips, first-time chips and first-time gems offers in their fields and sets
    /// their flags. Holiday and regular offers are only passed to the callback. A callback that
    /// throws is caught and logged, so it cannot break the download chain that called it.
    /// </summary>
    private static void OnLimitedTimeOfferWithPicGot(LimitedTimeOffer limitedTimeOffer)
    {
        if (limitedTimeOffer.Type == LimitedTimeOfferType.OutOfChipsDeal)
        {
            mOutOfChipsOffer = limitedTimeOffer;
            IsOutOfChipsOfferGot = true;
        }
        else if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Chips)
        {
            mLimitedTimeOfferAll_Chips = limitedTimeOffer;
            IsLimitedTimeOfferGot_Chips = true;
        }
        else if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal_Gems)
        {
            mLimitedTimeOffer_Gems = limitedTimeOffer;
            IsLimitedTimeOfferGot_Gems = true;
        }
        
        if (mOnLimitedTimeOfferAllGot != null)
        {
            try
            {
                mOnLimitedTimeOfferAllGot(limitedTimeOffer);
            }
            catch(Exception e)
            {
                Logger.LogWarning(e);
            }
        }

    }

    private static void OnRemoteLimitedTimeOfferGot(LimitedTimeOffer limitedTimeOffer)
    {
        Logger.Log("OnRemoteLimitedTimeOfferGot, offer: " + limitedTimeOffer.Type);
        bool isNewVersion;
        LimitedTimeOffer tempLimitedTimeOffer = GetLimitedTimeOfferLocally(limitedTimeOffer.Type);
        if (tempLimitedTimeOffer == null)
        {
            isNewVersion = true;
        }
        else
        {
            // Compares the UpdatedAt values by their string form. Any difference counts as a new
            // version, and the offer is resaved.
            isNewVersion = !tempLimitedTimeOffer.UpdatedAt.ToString().Equals(limitedTimeOffer.UpdatedAt.ToString());
        }

        // save info locally
        if (isNewVersion)
        {
            SaveOfferLocally(limitedTimeOffer);
        }
        
        bool isGetPicFromRemote;
        string downloadUrl;

        // The cached picture is reused only when the offer is unchanged and the file exists. A new
        // version always downloads again from PictureRemoteDownloadUrl. Note that
        // isGetPicFromRemote is true on this local path.
        if (!isNewVersion && DataAccess.Exists(limitedTimeOffer.PictureName))
        {
            Logger.Log("Download limited time offer picture locally");
            isGetPicFromRemote = true;
            downloadUrl = Resource.GetLocalDownloadUrl(limitedTimeOffer.PictureName, Resource.Type.Remote, false);
        }
        else
        {
            Logger.Log("Download limited time offer picture from remote server");
            isGetPicFromRemote = false;
            downloadUrl = limitedTimeOffer.PictureRemoteDownloadUrl;
        }

        // An empty remote URL, for example a record with no Picture value, stops processing, so
        // the callback is never fired for this offer.
        if (string.IsNullOrEmpty(downloadUrl))
        {
            Logger.LogError("downloadUrl should NOT be null or empty in OnRemoteLimitedTimeOfferGot");
            return;
        }
        DownloadPicture(downloadUrl, (picture) =>
                        {
                            // Only pictures downloaded from the remote URL are written to disk,
                            // and not on the web player.
                            if (!isGetPicFromRemote && !Global.IsWebPlayer)
                            {
                                ResourcesManager.SaveResourceToLocalDisk(limitedTimeOffer.PictureName, picture);
                            }

                            // The out-of-chips picture is not kept in memory. GetOutOfChipsOffer
                            // loads it from disk when it is needed.
                            if (limitedTimeOffer.Type == LimitedTimeOfferType.OutOfChipsDeal)
                            {
                                picture = null;
                                ResourcesManager.UnloadUnusedResources();
                            }
                            else
                            {
                                limitedTimeOffer.SetPicture(picture);
                            }
                            OnLimitedTimeOfferWithPicGot(limitedTimeOffer);
                        });
    }

    /// <summary>
    /// Loads a texture from a local or remote URL and passes it on. A failed or null result
    /// triggers another attempt with the same arguments, repeating until one succeeds, so the
    /// callback may never run.
    /// </summary>
    private static void DownloadPicture(string downloadUrl, Action<Texture2D> onPictureGot)
    {
        ResourcesManager.GetPictureAsync(downloadUrl)
            .ContinueWith(t =>
                          {
            if (!t.IsSuccess || t.Result == null)
            {
                Logger.LogWarning("Get limited time offer picture failed, retry.");
                DownloadPicture(downloadUrl, onPictureGot);
            }
            else
            {
                Logger.LogVerbose("Get limited time offer picture successfully");
                if (onPictureGot != null)
                {
                    onPictureGot(t.Result);
                }
            }
            });
    }
    #endregion


}
