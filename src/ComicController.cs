/*
 * Plays a fixed, timed sequence of four comic pictures on a panel, then reports completion through
 * a callback. PlayComicBeforeEnteringGame shows the panel, fetches the tween components the
 * sequence needs, and wraps PlayComic in a CoroutineTask whose Finished handler calls the caller's
 * callback. PlayComic ends by hiding the panel through CloseComic.
 */
using UnityEngine;
using System.Collections;

public class ComicController : MonoBehaviour
{
    public GameObject ComicPanel;
    public GameObject ComicPic1;
    public GameObject ComicPic2;
    public GameObject ComicPic3;
    public GameObject ComicPic4;

    public static ComicController Instance;
    private TweenAlpha ComicPic1TweenAlpha;
    private TweenPosition ComicPic1TweenPosition;
    private TweenScale ComicPic1TweenScale;
    private TweenAlpha ComicPic2TweenAlpha;
    private TweenAlpha ComicPic3TweenAlpha;
    private TweenScale ComicPic3TweenScale;
    private TweenScale ComicPic4TweenScale;
    private TweenPosition ComicPic4TweenPosition;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayComicBeforeEnteringGame(System.Action onFinished)
    {
        ComicPanel.SetActive(true);

        // The tweens are fetched here, before the sequence starts, because PlayComic uses these
        // fields without fetching them.
        ComicPic1TweenAlpha = ComicPic1.GetComponent<TweenAlpha>();
        ComicPic1TweenPosition = ComicPic1.GetComponent<TweenPosition>();
        ComicPic1TweenScale = ComicPic1.GetComponent<TweenScale>();
        
        ComicPic2TweenAlpha = ComicPic2.GetComponent<TweenAlpha>();

        ComicPic3TweenAlpha = ComicPic3.GetComponent<TweenAlpha>();
        ComicPic3TweenScale = ComicPic3.GetComponent<TweenScale>();

        ComicPic4TweenScale = ComicPic4.GetComponent<TweenScale>();
        ComicPic4TweenPosition = ComicPic4.GetComponent<TweenPosition>();

        CoroutineTask task = new CoroutineTask(PlayComic(), true);
        task.Finished += (m) => 
        {
            // onFinished is called without a null check, so callers must pass one.
            onFinished();
        };
    }

    private void CloseComic()
    {
        StopCoroutine("PlayComic");
        ComicPanel.SetActive(false);
    }

    private IEnumerator PlayComic()
    {
        // All pictures start hidden, so each appears only at its own step. The waits add up to 15
        // seconds: 1+1+1+2+2+1+3+4.
        ComicPic1.SetActive(false);
        ComicPic2.SetActive(false);
        ComicPic3.SetActive(false);
        ComicPic4.SetActive(false);

        yield return new WaitForSeconds(1f);
        ComicPic1.SetActive(true);

        // Resetting right after PlayForward restarts the tween from its start values, so it
        // replays from the beginning if it has run before.
        ComicPic1TweenAlpha.PlayForward();
        ComicPic1TweenAlpha.ResetToBeginning();
        ComicPic1TweenScale.PlayForward();
        ComicPic1TweenScale.ResetToBeginning();

        yield return new WaitForSeconds(1f);

        ComicPic1TweenPosition.PlayForward();
        ComicPic1TweenPosition.ResetToBeginning();

		yield return new WaitForSeconds(1f);

        ComicPic2.SetActive(true);
        ComicPic2TweenAlpha.PlayForward();
        ComicPic2TweenAlpha.ResetToBeginning();
                     
        yield return new WaitForSeconds(2f);
        
        // Both pictures fade out together by playing their alpha tweens backward.
        ComicPic1TweenAlpha.PlayReverse();
        ComicPic2TweenAlpha.PlayReverse();

        yield return new WaitForSeconds(2f);
        
        ComicPic3.SetActive(true);
        ComicPic3TweenAlpha.PlayForward();

        yield return new WaitForSeconds(1f);

        ComicPic3TweenScale.PlayForward();

  		yield return new WaitForSeconds(3f);

		ComicPic3.SetActive(false);
        ComicPic4.SetActive(true);
        ComicPic4TweenPosition.PlayForward();

		yield return new WaitForSeconds(4f);


        CloseComic();
    }
}
