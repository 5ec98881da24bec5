/*
 * Runs a bonus wheel. PlaySpinnerGame opens the panel and resets the wheel and pointer, and
 * StartSpin launches Spin, which runs StartRotate and PlayShotSound side by side. StartRotate
 * turns the wheel each frame. Its velocity stays at MaxVelocity until Spin's timer first lowers
 * it, then falls until it drops below zero. The pointer angle comes from the wheel's position
 * within each nail gap, so the pointer flicks as nails pass. FixPosition then creeps the wheel
 * forward until the pointer settles, snaps it to the middle of a nail gap and looks up the prize
 * in wheelNums by 36-degree slot.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 方案一：先计算指针角度，再通过指针角度计算轮盘角度，最后校正指针位置。首选！
/// 原因：1）指针摆幅A可调整，B可调整；2）指针恢复位置C可调整。
/// 方案二：先计算轮盘角度，再通过轮盘角度计算指针角度，最后校正轮盘位置。只能调整指针恢复位置一个参量。
/// 1）计算指针不大于C的角度被认为恢复到默认位置（指针有摆幅），音频停止。
/// </summary>
#pragma warning disable 618
[ExecuteInEditMode]
public class SpinnerGameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject SpinnerGamePanel;
    [SerializeField]
    private GameObject Pointer;
    [SerializeField]
    private GameObject Wheel;

    [SerializeField]
    private UIButton SpinButton;
    
    /// <summary>
    /// When set, Update spins the wheel at the current velocity outside the normal flow. StartSpin
    /// clears it.
    /// </summary>
    [SerializeField]
    private bool Test;
    [SerializeField]
    private bool TestFixPosition;
    /// <summary>
    /// Degrees between nails: 360 / NailNum, for example 360 / 40 = 9. Set in PlaySpinnerGame,
    /// which must run before a spin because every pointer calculation mods by it.
    /// </summary>
    private float unitAngle;

    [SerializeField]
    private float PointerLowestAngle = 15;
    [SerializeField]
    private float PointerHighestAngle = 54;
    [SerializeField]
    private float PointerRestoreAngle = 36;
    [SerializeField]
    private int DecVelocity = 2;
    [SerializeField]
    private int MaxVelocity = 700;
    [SerializeField]
    private int SlowDownVelocity = 20;
    [SerializeField]
    private float SlowDownDecVelocity = 0.1f;
    [SerializeField]
    private int FixVelocity = 20;    
    [SerializeField]
    private float PlayTime = 1.5f;
    [SerializeField]
    private float defaultEulerZ = 4.5f;
    [SerializeField]
    private int NailNum = 40;


    /// <summary>
    /// Prizes for the ten 36-degree slots, read in FixPosition by slot index.
    /// </summary>
    private int[] wheelNums = new int[] { 600, 10, 100, 60, 160, 200, 50, 220, 80, 120 };

    private float velocity;

    public static SpinnerGameManager Instance;

    /// <summary>
    /// Below this velocity, the pointer hitting its restore angle stops the looping tick and plays
    /// a single tick instead.
    /// </summary>
    private int playOneShotVelocity = 25;

    /// <summary>
    /// Makes each nail catch play its tick once. It is cleared when the tick plays and set again
    /// when the pointer drops below the restore angle.
    /// </summary>
    private bool isShouldPlaySound = true;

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
        if (Test)
        {
            float wheelEulerZ = Wheel.transform.rotation.eulerAngles.z - Time.deltaTime * velocity;
            Wheel.transform.rotation = Quaternion.Euler(0, 0, wheelEulerZ);

            float pointerEulerZ = GetPointerEulerZ(wheelEulerZ, TestFixPosition);
            Pointer.transform.rotation = Quaternion.Euler(0, 0, pointerEulerZ);
        }    
    }
    
    public void PlaySpinnerGame()
    {
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.TargetScene.SceneName, "start", SceneManager.PreviousScene.SceneName);

        SpinnerGamePanel.SetActive(true);
        var winMessage = SpinnerGamePanel.transform.FindChild("WinMessage").GetComponent<UILabel>().gameObject;
        winMessage.GetComponent<UILabel>().gameObject.SetActive(false);

        Wheel.transform.rotation = Quaternion.Euler(0, 0, defaultEulerZ);
        Pointer.transform.rotation = Quaternion.Euler(0, 0, 0);
        
        // With NailNum 40 this gives 9 degrees.
        unitAngle = 360f / NailNum;
        
        SoundManager.Instance.PlaySound(Sound.Level8Background);
        // StartSpin disables this, so one spin runs for each PlaySpinnerGame.
        SpinButton.enabled = true;
    }

    public void StartSpin()
    {
        SpinButton.enabled = false;

        Test = false;
        TestFixPosition = false;
        //修复每次刷新指针都创建新的协程会导致只有第一个执行的协程可见，后面创建的协程不见的问题
        StopCoroutine("Spin");
        StartCoroutine("Spin");
    }

    #region GetPointerEulerZ
    /// <summary>
    /// Straight line through (x1, y1) and (x2, y2), evaluated at wheelEulerZ.
    /// </summary>
    private float GetPointerEulerZ(float x1, float y1, float x2, float y2, float wheelEulerZ)
    {
        float k = (y2 - y1) / (x2 - x1);
        float b = y1 - k * x1;

        float pointerEulerZ = k * wheelEulerZ + b;
        return pointerEulerZ;
    }

    private float GetPointerEulerZ(float wheelEulerZ, bool isFixPosition = false)
    {
        float pointerEulerZ;
        
        float x1;
        float y1;
        float x2;
        float y2;

        // Settling: the line runs from PointerRestoreAngle at offset 0 down to 0 at unitAngle. For
        // example, with unitAngle 9, a wheel at 36 shifts to (36 + 4.49) % 9 = 4.49, giving a
        // pointer angle of 36 - 4 * 4.49 = 18.04.
        if(isFixPosition)
        {
            x1 = 0;
            y1 = PointerRestoreAngle;
            
            x2 = unitAngle;
            y2 = 0;

            //handle wheel.eulerZ is e.g. 35.97585
            wheelEulerZ = (wheelEulerZ + unitAngle / 2 - 0.01f) % (unitAngle);

            pointerEulerZ = GetPointerEulerZ(x1, y1, x2, y2, wheelEulerZ);
        }
        else
        {
            // Spinning: the line runs from 54 at offset 0 down to 15 at unitAngle 9, giving a
            // slope of -4.33. Any result above the restore angle of 36, reached at offsets below
            // about 4.15, is clamped, which models a nail holding the pointer.
            x1 = unitAngle;
            y1 = PointerLowestAngle;

            x2 = 0;
            y2 = PointerHighestAngle;

            wheelEulerZ %= unitAngle;
            pointerEulerZ = GetPointerEulerZ(x1, y1, x2, y2, wheelEulerZ);

            if (pointerEulerZ > PointerRestoreAngle)
            {
                pointerEulerZ = PointerRestoreAngle;
                if (velocity < playOneShotVelocity && isShouldPlaySound == true)
                {
                    isShouldPlaySound = false;
                    StopCoroutine("PlayShotSound");
                    SoundManager.Instance.StopSound(Sound.SpinStop);
                    SoundManager.Instance.PlaySound(Sound.SpinStop, false);
                }
            }
            else
            {
                isShouldPlaySound = true;
            }
        }

        return pointerEulerZ;
    }
    #endregion

    IEnumerator Spin()
    {
        StopCoroutine("StartRotate");
        StartCoroutine("StartRotate");

        StopCoroutine("PlayShotSound");
        StartCoroutine("PlayShotSound");

        // With PlayTime 1.5, the full-speed phase lasts 1 to 2 seconds.
        float time = Random.Range(PlayTime-0.5f, PlayTime+0.5f);

        yield return new WaitForSeconds(time);
        // The first drop below MaxVelocity is what lets StartRotate's deceleration branches take
        // effect.
        velocity -= DecVelocity;
    }

    IEnumerator StartRotate()
    {
        velocity = MaxVelocity;

        while (true)
        {
            // Above SlowDownVelocity, velocity drops by DecVelocity each frame. Below it, velocity
            // drops by SlowDownDecVelocity each frame for a slow final crawl.
            if (velocity < SlowDownVelocity)
            {
                velocity -= SlowDownDecVelocity;
            }
            else if (velocity < MaxVelocity)
            {
                velocity -= DecVelocity;
            }

            float wheelEulerZ = Wheel.transform.rotation.eulerAngles.z - Time.deltaTime * velocity;
            Wheel.transform.rotation = Quaternion.Euler(0, 0, wheelEulerZ);

            float pointerEulerZ = GetPointerEulerZ(wheelEulerZ);
            Pointer.transform.localRotation = Quaternion.Euler(0, 0, pointerEulerZ);

            // Once velocity is negative, rotation stops and FixPosition takes over.
            if (velocity < 0)
            {
                StopCoroutine("StartRotate");
                StopCoroutine("FixPosition");
                StartCoroutine("FixPosition");
            }

            yield return null;
        }
    }

    #region ======
    private void ShowWinMessage(int bonusWinCredits)
    {
        var winMessage = SpinnerGamePanel.transform.FindChild("WinMessage").GetComponent<UILabel>().gameObject;
        winMessage.GetComponent<UILabel>().gameObject.SetActive(true);
        winMessage.GetComponent<UILabel>().text = "You Won " + bonusWinCredits + "!";
        winMessage.GetComponent<TweenScale>().enabled = true;
        winMessage.GetComponent<TweenScale>().ResetToBeginning();
    }
    #endregion

    private void EndSpinnerGame()
    {
        SoundManager.Instance.StopSound(Sound.Level8Background);
        SpinnerGamePanel.SetActive(false);
    }
    IEnumerator FixPosition()
    {
        while (true)
        {
            // Turns the wheel forward, the opposite way to the spin, until the settling pointer
            // angle falls below 2.
            float wheelEulerZ = Wheel.transform.rotation.eulerAngles.z + Time.deltaTime * FixVelocity;
            Wheel.transform.rotation = Quaternion.Euler(0, 0, wheelEulerZ);
            float pointerEulerZ = GetPointerEulerZ(wheelEulerZ, true);
            Pointer.transform.localRotation = Quaternion.Euler(0, 0, pointerEulerZ);

            if (pointerEulerZ < 2)
            {
                // Snaps to the centre of the current nail gap. For example, 40.1 / 9 gives temp 4,
                // so the target is 4.5 * 9 = 40.5.
                int temp = (int)(wheelEulerZ / unitAngle);
                float targetEulerZ = (temp + 0.5f) * unitAngle;
                Wheel.transform.rotation = Quaternion.Euler(0, 0, targetEulerZ);
                break;
            }

            yield return null;
        }

        //calculate the current wheel slot
        int index = ((int)(Wheel.transform.eulerAngles.z + 18) / 36) % wheelNums.Length;

        if (index >= 0 && index < wheelNums.Length)
        {
            int bonusWinCredits = wheelNums[index];
            GamePlayer.Instance.SetBonusWin(bonusWinCredits);

            ShowWinMessage(bonusWinCredits);

            ExecuteTimer.ExecuteAfterSeconds(2.5f, EndSpinnerGame);
        }
    }
    
    /// <summary>
    /// Restarts the tick every 0.03 s while the wheel is fast. GetPointerEulerZ stops this loop
    /// once velocity falls below playOneShotVelocity.
    /// </summary>
    IEnumerator PlayShotSound()
    {
        while (true)
        {
            SoundManager.Instance.StopSound(Sound.SpinStop);

            SoundManager.Instance.PlaySound(Sound.SpinStop, false);

            yield return new WaitForSeconds(0.03f);
        }
    }

    void OnDestroy()
    {
        GAEventHelper.CreateGAEvent(GAEvent.Scene.SceneTransition_ + SceneManager.PreviousScene.SceneName, "end", SceneManager.PrePreScene.SceneName);
    }
}
