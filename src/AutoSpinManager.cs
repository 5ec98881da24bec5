/*
 * Runs a counted series of spins by invoking a callback registered through init, one spin per
 * PlayAutoSpin call, and tracks when the series is on its last spin or finished. init must run
 * before StartAutoSpin, otherwise PlayAutoSpin does nothing while the count stays set. The
 * remaining count is static, so every instance shares it and it outlives the component.
 */
using UnityEngine;

public class AutoSpinManager : MonoBehaviour {

    private static int autoSpinCountRemaining = 0;
    private bool inAutoSpin = false;
    private bool isLastAutoSpin = false;
    public static bool isFastMode = false;
    public static AutoSpinManager Instance;

    private System.Action<bool> spinBtnClick;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {

    }

    public void init(System.Action<bool> spinBtnClick)
    {
        this.spinBtnClick = spinBtnClick;
    }

    public void StartAutoSpin(int autoSpinCount)
    {
        // The event is sent only when the chosen count differs from the last one recorded in
        // Global, so repeating the same count sends nothing.
        if (Global.PreviousAutoSpinCount != autoSpinCount)
        {
            GAEventHelper.CreateGAEvent(GAEvent.Behaviour.AutoSpin, "Count" + autoSpinCount, "Level" + LocalUserAccount.GetInstance().currentlevel);
            Global.PreviousAutoSpinCount = autoSpinCount;
        }

        autoSpinCountRemaining = autoSpinCount;
        PlayAutoSpin();
    }

    public void reset()
    {
        inAutoSpin = false;
        isLastAutoSpin = false;
        autoSpinCountRemaining = 0;
        DownMenu.Instance.autoSpinPanel.SetActive(false);

		SoundManager.Instance.StopBackgroundMusic ();
    }

    public bool IsInAutoSpin()
    {
        return inAutoSpin;
    }

    public bool IsLastAutoSpin()
    {
        return isLastAutoSpin;
    }

    public bool UpdateAutoSpinVariablesAfterOneSpin()
    {
        // Meant to run after each spin. Example with a series of 2: the first PlayAutoSpin leaves
        // 1, so this call marks the last spin and returns true; the next PlayAutoSpin leaves 0, so
        // this call resets and returns false.
        if (autoSpinCountRemaining == 0)
        {
            reset();
        }
        else if (autoSpinCountRemaining == 1)
        {
            isLastAutoSpin = true;
        }

        return autoSpinCountRemaining > 0 ? true : false;
    }

    public void PlayAutoSpin()
    {
        UnityEngine.Debug.Log("autoSpinTimes = " + autoSpinCountRemaining + "\n");
        if (autoSpinCountRemaining > 0)
        {
            if (spinBtnClick != null)
            {
                inAutoSpin = true;

                // Shows the count left after this spin. Example: with 3 remaining, the display
                // shows 2.
                DownMenu.Instance.UpdateAutoSpinCount(autoSpinCountRemaining - 1);

                autoSpinCountRemaining--;

                spinBtnClick(false);

                Global.AutoSpinedCount++;
            }
        }
    }

    public int getAutoSpinTimes()
    {
        return autoSpinCountRemaining;
    }

    public void StopAutoSpin()
    {
        reset();
        Global.isStopAuto = true;
        DownMenu.Instance.SetStopAutoBtnVisible(false);
        DownMenu.Instance.autoSpinPanel.SetActive(false);
    }
}
