/*
 * Shows a text bubble on a left or right panel, either at once or through an animated sequence.
 * That sequence plays a show tween, waits a time based on the word count, plays a hide tween and
 * then calls a stored callback. mBubblePanel and mBubbleContent point at the panel in use; the
 * show methods that take an orientation turn the old panel off, switch, and reload the tweeners
 * for the new panel. Start must run before any show call, because it sets the panel fields.
 * mBubbleRequest counts animated show requests, so a hide timer from an earlier request does
 * nothing.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections;

public class BubbleManager : MonoBehaviour
{
    public enum Orientation // your custom enumeration
    {
        Left,
        Right
    }

    public enum BubbleType
    {
        KingThought,
        KingExclaim,
        KingSpeech
    }

    /// <summary>
    /// Seconds per four words, and also the minimum display time in GetDisplaySeconds.
    /// </summary>
    private const float mWordsBasedDisplayTime = 1.1f;

    private Vector3 mOriginalPos = new Vector3(-585, 275);
    private Vector3 mLowerOriginalPos = new Vector3(-585, 228);

    public GameObject LeftBubblePanel;
    public UILabel LeftBubbleContent;

    public GameObject RightBubblePanel;
    public UILabel RightBubbleContent;

    public static BubbleManager Instance = null;
    public bool IsBubbleShowing { get; private set; }
    private float mSingleLineHeight;
    private System.Action mOnKingBubbleHidden;

    private GameObject mBubblePanel;
    private UILabel mBubbleContent;

    private TweenScale mShowTweener;
    private TweenScale mHideTweener;
    /// <summary>
    /// Raised by each animated ShowKingBubble. HideBubbleAnimated compares it to decide whether its
    /// delayed callback is still current.
    /// </summary>
    private int mBubbleRequest;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mBubblePanel = RightBubblePanel;
        mBubbleContent = RightBubbleContent;
        mBubblePanel.SetActive(false);
        mBubbleContent.text = string.Empty;
        mSingleLineHeight = mBubbleContent.height;

        SetBubbleTweeners();
    }

    // The show and hide tweens of the panel the bubble is on now.
    private void SetBubbleTweeners()
    {
        // Tweens are told apart by tweenGroup: 0 is the show tween and 1 the hide tween. A panel
        // lacking one leaves that field null.
        mShowTweener = mBubblePanel.GetComponents<TweenScale>().FirstOrDefault(t => t.tweenGroup == 0);
        mHideTweener = mBubblePanel.GetComponents<TweenScale>().FirstOrDefault(t => t.tweenGroup == 1);
    }

    void Update()
    {
        
    }

    public void SetSortingOrder(int sortingOrder)
    {
        GetComponent<UIPanel>().sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Keeps the current panel and its position, and sets no tween or timer.
    /// </summary>
    public void ShowKingBubbleImmediately(string words)
    {
        mBubbleContent.text = words;
        mBubblePanel.SetActive(true); 
    }

    public void ShowKingBubbleImmediately(string words, Vector3 position, BubbleManager.Orientation orientation = BubbleManager.Orientation.Right)
    {
        mBubblePanel.SetActive(false);
        if (orientation == BubbleManager.Orientation.Left)
        {
            mBubblePanel = LeftBubblePanel;
            mBubbleContent = LeftBubbleContent;
        }
        else if (orientation == BubbleManager.Orientation.Right)
        {
            mBubblePanel = RightBubblePanel;
            mBubbleContent = RightBubbleContent;
        }

        SetBubbleTweeners();
        mBubbleContent.text = words;
        SetKingBubblePosition(position);
        mBubblePanel.SetActive(true);
    }

    public void ShowKingBubble(string words, System.Action onKingBubbleHidden, BubbleManager.Orientation orientation = BubbleManager.Orientation.Right)
    {
        mOnKingBubbleHidden = onKingBubbleHidden;
        mBubblePanel.SetActive(false);
        if (orientation == BubbleManager.Orientation.Left)
        {
            mBubblePanel = LeftBubblePanel;
            mBubbleContent = LeftBubbleContent;
        }
        else if (orientation == BubbleManager.Orientation.Right)
        {
            mBubblePanel = RightBubblePanel;
            mBubbleContent = RightBubbleContent;
        }

        SetBubbleTweeners();
        mBubbleRequest++;
        // Stopping by name ends the sequence from an earlier request, so only one runs. Start and
        // stop both use the string name, which StopCoroutine needs in order to match.
        StopCoroutine("ShowKingBubbleEnumerator");
        StartCoroutine("ShowKingBubbleEnumerator", words);
        mBubblePanel.SetActive(true); 
    }

    public void ShowKingBubble(string words, System.Action onKingBubbleHidden, Vector3 position, BubbleManager.Orientation orientation = BubbleManager.Orientation.Right)
    {
        ShowKingBubble(words, onKingBubbleHidden, orientation);

        // A zero vector means no position was given, so the default per-level spot is used.
        if (position == new Vector3())
        {
            ResetKingBubblePosition();
        }
        else
        {
            SetKingBubblePosition(position);
        }
    }

    public void HideKingBubble()
    {
        StopCoroutine("ShowKingBubbleEnumerator");
        mBubblePanel.SetActive(false);
    }

    /// <summary>
    /// Moves both panels, not only the one in use, so a later side switch keeps the same spot.
    /// Levels 5 and 10 get their own x.
    /// </summary>
    public void ResetKingBubblePosition()
    {
        Vector3 finalPos = mLowerOriginalPos;
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 5:
                finalPos = new Vector3(-558, 228);
                break;
            case 10:
                finalPos = new Vector3(-570, 228);
                break;
            default:
                break;
        }
        RightBubblePanel.transform.localPosition = finalPos; 
        LeftBubblePanel.transform.localPosition = finalPos;
    }

    public void SetKingBubblePosition(Vector3 position)
    {
        mBubblePanel.transform.localPosition = position;
    }

    public void OnDestroy()
    {
        StopCoroutine("ShowKingBubbleEnumerator");
        ExecuteTimer.StopAll();
    }

    IEnumerator ShowKingBubbleEnumerator(string words)
    {
        mBubbleContent.text = words;
        // Each wait uses the duration the call returns, so the steps run back to back. The
        // callback field is read only when the hide step begins, so the latest value set is used.
        yield return new WaitForSeconds(ShowBubbleAnimated());
        yield return new WaitForSeconds(GetDisplaySeconds(words));
        yield return new WaitForSeconds(HideBubbleAnimated(mOnKingBubbleHidden));
    }

    private float GetDisplaySeconds(string words)
    {
        float displaySeconds = 0f;

        if (!string.IsNullOrEmpty(words))
        {
            // Example: 10 words give 10 / 4 * 1.1 = 2.75 seconds; 2 words give 0.55, which is
            // raised to 1.1. Splitting on single spaces counts the empty pieces between double
            // spaces as words.
            displaySeconds = words.Split(' ').Length / 4f * mWordsBasedDisplayTime;
            if (displaySeconds < mWordsBasedDisplayTime)
            {
                displaySeconds = mWordsBasedDisplayTime;
            }
        }

        return displaySeconds;
    }

    public float ShowBubbleAnimated()
    {
        // If the show tween is still running it is left alone and 0 is returned, so the caller
        // does not wait again.
        if (mShowTweener.enabled)
        {
            return 0f;
        }

        mHideTweener.enabled = false;
        mShowTweener.enabled = true;
        mShowTweener.ResetToBeginning();
        mShowTweener.PlayForward();

        ExecuteTimer.ExecuteAfterSeconds(mShowTweener.duration, () =>
        {
            mShowTweener.enabled = false;
            IsBubbleShowing = true;
        });

        return mShowTweener.duration;
    }

    public float HideBubbleAnimated(System.Action onHide)
    {
        if (mHideTweener.enabled)
        {
            return 0f;
        }

        mShowTweener.enabled = false;
        mHideTweener.enabled = true;
        mHideTweener.ResetToBeginning();
        mHideTweener.PlayForward();

        // Captured now so that, if a new ShowKingBubble arrives before the tween ends, the stale
        // callback skips hiding the new bubble and skips onHide.
        int request = mBubbleRequest;
        ExecuteTimer.ExecuteAfterSeconds(mHideTweener.duration, () =>
        {
            if (request != mBubbleRequest)
            {
                return;
            }
            mHideTweener.enabled = false;
            IsBubbleShowing = false;
            HideKingBubble();

            if (onHide != null)
            {
                onHide();
            }
        });
       
        return mHideTweener.duration;
    }
}
