/*
 * Animates coin or gem sprites flying from one point to another along a circular arc, then
 * destroys them and calls back. A Play method builds all its sprites up front as inactive children
 * and registers a task for the array coroutine, which starts one per-sprite task every 0.1
 * seconds. Each per-sprite task moves its sprite through GetCurrentPosition until its time runs
 * out. mFlyObjList and mCoroutineTaskList hold the live sprites and tasks of both kinds, so
 * StopAllCoinFlyAnimations also stops and destroys gems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FlyAnimation : MonoBehaviour
{
    private static FlyAnimation mInstance;
    private List<CoroutineTask> mCoroutineTaskList = new List<CoroutineTask>();
    private List<GameObject> mFlyObjList = new List<GameObject>();

    [SerializeField]
    private Texture2D mCoinTexture;

    [SerializeField]
    private Texture2D mGemTexture;

    private void Awake()
    {
        mInstance = this;
    }

    public static FlyAnimation Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Sprites start inactive so none shows before its own task activates and places it; listing
    /// them in mFlyObjList lets a stop call destroy sprites whose task has not started yet.
    /// </summary>
    private GameObject CreateCoin()
    {
        GameObject coin = new GameObject();
        UITexture coinTexture = coin.AddComponent<UITexture>();
        coinTexture.mainTexture = mCoinTexture;
        coinTexture.width = mCoinTexture.width;
        coinTexture.height = mCoinTexture.height;
        coin.transform.parent = transform;
        coin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        coin.SetActive(false);
        mFlyObjList.Add(coin);
        return coin;
    }

    private GameObject CreateGem()
    {
        GameObject gem = new GameObject();
        UITexture gemTexture = gem.AddComponent<UITexture>();

        gemTexture.mainTexture = mGemTexture;
        gemTexture.width = mGemTexture.width;
        gemTexture.height = mGemTexture.height;

        gem.transform.parent = transform;
        gem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        gem.SetActive(false);
        mFlyObjList.Add(gem);
        return gem;
    }

    /// <summary>
    /// All coinNum sprites are created at once, although they launch 0.1 seconds apart; with zero
    /// coins the staggering loop never runs, so onFlyFinished is never called.
    /// </summary>
    public void PlayCoinFlyAnimation(Vector2 startPosition, Vector2 endPosition, float flySeconds, int coinNum, Action onFlyFinished)
    {
        GameObject[] coins = new GameObject[coinNum];
        for (int i = 0; i < coinNum; i++)
        {
            coins[i] = CreateCoin();
        }

        CoroutineTask task = new CoroutineTask(PlayFlyAnimation(coins, startPosition, endPosition, flySeconds, onFlyFinished), true);
        mCoroutineTaskList.Add(task);
    }

    public void StopAllCoinFlyAnimations()
    {
        foreach (var task in mCoroutineTaskList)
        {
            task.Stop();
        }
        mCoroutineTaskList.Clear();
        foreach (var flyObj in mFlyObjList)
        {
            if (flyObj != null)
            {
                Destroy(flyObj);
            }
        }
        mFlyObjList.Clear();
    }

    public void PlayGemFlyAnimation(Vector2 startPosition, Vector2 endPosition, float flySeconds, int gemNum, Action onFlyFinished)
    {
        GameObject[] gems = new GameObject[gemNum];
        for (int i = 0; i < gemNum; i++)
        {
            gems[i] = CreateGem();
        }

        CoroutineTask task = new CoroutineTask(PlayFlyAnimation(gems, startPosition, endPosition, flySeconds, onFlyFinished), true);
        mCoroutineTaskList.Add(task);
    }

    public void StopAllGemFlyAnimations()
    {

    }

    /// <summary>
    /// Only the last sprite carries the callback, so with 5 sprites and flySeconds 1 it fires about
    /// 0.4 + 1 seconds after the call.
    /// </summary>
    private IEnumerator PlayFlyAnimation(GameObject[] flyObjs, Vector2 startPosition, Vector2 endPosition, float flySeconds, Action onFlyFinished = null)
    {
        int flyObjsLength = flyObjs.Length;
        for (int i = 0; i < flyObjsLength; i++)
        {
            //only the last element has onFlyFinished action
            Action onFinished = (i == flyObjsLength - 1) ? onFlyFinished : null;
            CoroutineTask coroutineTask = new CoroutineTask(PlayFlyAnimation(flyObjs[i], startPosition, endPosition, flySeconds, onFinished), true);
            mCoroutineTaskList.Add(coroutineTask);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator PlayFlyAnimation(GameObject flyObj, Vector2 startPosition, Vector2 endPosition, float flySeconds, Action onFlyFinished = null)
    {
        flyObj.SetActive(true);
        int currentFrame = 0;
        // Progress counts nominal 60-per-second frames taken from real elapsed time: flySeconds
        // 1.5 gives totalFrame 90, and at 30 fps currentFrame rises by about 2 per update, so the
        // flight time does not depend on frame rate.
        int totalFrame = (int)(flySeconds * 60);
        float elapsedSeconds = 0f;
        while (true)
        {
            // The finish check runs before the move, so the first update places the sprite at
            // frame 0, the start; the try block logs a callback exception instead of letting it
            // end the coroutine.
            if (currentFrame > totalFrame)
            {
                mFlyObjList.Remove(flyObj);
                if (flyObj != null)
                {
                    DestroyImmediate(flyObj, true);
                }
                try
                {
                    if (onFlyFinished != null)
                    {
                        onFlyFinished();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Throw exception when PlayFlyAnimation finished, exception: " + ex);

                }
                yield break;
            }
            if (flyObj != null)
            {
                flyObj.transform.localPosition = GetCurrentPosition(startPosition, endPosition, totalFrame, currentFrame);
            }
            elapsedSeconds += Time.deltaTime;
            currentFrame = (int)(elapsedSeconds * 60);
            yield return null;
        }
    }

    /// <summary>
    /// Follows a circle of radius 900 (1800 is its diameter). For start (0,0) and end (900,0): d =
    /// 900, c = π/3, angel = π/3, a = 0; halfway len ≈ 466 and adjunct2 = π/12, giving (450, 121),
    /// the top of the arc. len is 0 at frame 0 and equals d at totalFrame. Distances over 1800 make
    /// Acos return NaN.
    /// </summary>
    private Vector2 GetCurrentPosition(Vector2 startPosition, Vector2 endPosition, int totalFrame, int currentFrame)
    {
        
        // Swapping the ends and reversing the frame count keeps the arc computed from the left
        // point, while the sprite still travels from the real start.
        if (startPosition.x > endPosition.x)
        {
            Vector2 tmp = startPosition;
            startPosition = endPosition;
            endPosition = tmp;
            currentFrame = totalFrame - currentFrame;
        }

        float x1 = startPosition.x;
        float y1 = startPosition.y;
        float x2 = endPosition.x;
        float y2 = endPosition.y;

        // distance between the two points
        float d = Mathf.Sqrt(Mathf.Pow(x2 - x1, 2) + Mathf.Pow(y2 - y1, 2));

        // half of the arc's center angel (the up half)
        float c = Mathf.Acos(d / 2 / 900f);

        float angel = Mathf.PI - c * 2;

        float a = Mathf.Atan(Mathf.Abs(y2 - y1) / Mathf.Abs(x2 - x1));

        float adjunct = c - a;

        // current length
        float len = 1800f * Mathf.Sin(angel / (totalFrame * 2) * currentFrame);

        float arcCircleRadian = (Mathf.PI - angel / totalFrame * currentFrame) / 2;

        // current radian / angel
        float adjunct2 = arcCircleRadian - adjunct;

        float x = len * Mathf.Sin(adjunct2);
        float y = len * Mathf.Cos(adjunct2);

        float x3 = (startPosition.x > endPosition.x) ? x1 - y : x1 + y;
        float y3 = (startPosition.y > endPosition.y) ? y1 - x : y1 + x;

        return new Vector2(x3, y3);
    }
}
