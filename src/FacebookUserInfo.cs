/*
 * Holds a Facebook user's id, full name and picture address, and notifies a listener when the
 * picture texture arrives.
 */
using System;
using UnityEngine;

/// <summary>
/// Facebook user information Detail
/// </summary>
public class FacebookUserInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FacebookUserInfo"/> class.
    /// </summary>
    public FacebookUserInfo(string userId, string userFullName, string pictureUrl)
    {
        UserID = userId;
        UserFullName = userFullName;
        PictureUrl = pictureUrl;
    }

    public string UserID
    {
        get;
        set;
    }

    public string UserFullName
    {
        get;
        set;
    }

    public string PictureUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Invoked from the Picture setter; a handler attached after the picture is set is not called
    /// for that earlier picture.
    /// </summary>
    public Action<Texture2D> OnPictureGot;

    private Texture2D mPicture = null;

    public Texture2D Picture
    {
        get
        {
            return mPicture;
        }
        set
        {
            mPicture = value;
            // Assigning null stores it without notifying.
            if (value != null && OnPictureGot != null)
            {
                OnPictureGot(mPicture);
            }
        }
    }
}
