/*
 * Holds one limited-time offer's settings and picture, and runs a countdown that reports the
 * remaining time through OnCountDown once a second until the time drops below zero.
 */
using UnityEngine;
using System.Collections;
using System;

public class LimitedTimeOffer
{
    #region LimitedTimeOffer 相关字段

    private TimeSpan mCountDownTime;
    private Texture2D mPicture;
    private CoroutineTask mCountDownTask;

    #endregion


    #region LimitedTimeOffer 相关属性

    public string ObjectId;

    public DateTime UpdatedAt;

    public string PictureName;

    public string PictureRemoteDownloadUrl;

    public string PurchasePackageId;

    public string PurchasePackageOfferId;

    public int Duration;

    public DateTime CalendarStart;

    public DateTime CalendarEnd;

    public LimitedTimeOfferType Type;

    public string GAVersion;

    #endregion
    
    public Action<TimeSpan> OnCountDown;
    
    public void SetCountDownTime(TimeSpan countDownTime)
    {
        mCountDownTime = countDownTime;
    }

    public Texture2D GetPicture()
    {
        return mPicture;
    }

    public void SetPicture(Texture2D picture)
    {
        mPicture = picture;
    }

    public void StopCountDown()
    {
        if (mCountDownTask != null)
        {
            mCountDownTask.Stop();
        }
    }

    public void StartCountDown()
    {
        // Any running countdown is stopped first, so a restart never leaves two tasks decrementing
        // the same time.
        StopCountDown();
        mCountDownTask = new CoroutineTask(StartCountDownCoroutine(), true);
    }

    private IEnumerator StartCountDownCoroutine()
    {
        while (true)
        {
            // 时间倒计时结束
            if (mCountDownTime.TotalSeconds < 0)
            {
                yield break;
            }

            if (OnCountDown != null)
            {
                OnCountDown(mCountDownTime);
            }

            yield return new WaitForSeconds(1);
            mCountDownTime = mCountDownTime - new TimeSpan(0, 0, 1);
        }
    }
}
