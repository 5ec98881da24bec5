/*
 * HandleLevelup is a coroutine that reads the current level's properties and skips the level if it
 * has already been paid. Otherwise it fills the labels, shows the window, sets the account's level
 * and credits chips, then gems. It then raises the level-up event and waits until the close button
 * is clicked or AutoCloseSeconds pass, and hides the window. The close button and the wait loop
 * share mIsWindowShowing.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The level-up window: shows the new level, its chips and gems and what it unlocks, and pays the
/// rewards once per level.
/// </summary>
public class LevelUpWindowManager : MonoBehaviour
{
    public static LevelUpWindowManager Instance;

    public GameObject LevelUpWindow;
    public UILabel LevelLabel;
    public UILabel RewardLabel;
    public UILabel UnlockLabel;
    public GameObject CloseBtn;

    /// <summary>
    /// Seconds of frame time before the window hides itself; with 0 or less the loop never yields
    /// and the window hides in the same step it was shown.
    /// </summary>
    public float AutoCloseSeconds = 5f;

    // User name and level of the last level-up paid, so a level is paid only once.
    private static string mPaidLevelKey;
    /// <summary>
    /// Kept outside the scene objects' active state so Start can tell that a level-up window is
    /// already up.
    /// </summary>
    private bool mIsWindowShowing;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(CloseBtn).onClick = OnCloseBtnClick;
        // HandleLevelup may run before Start, and hiding here would then close a window that is
        // already showing.
        if (!mIsWindowShowing)
        {
            LevelUpWindow.SetActive(false);
        }
    }

    public IEnumerator HandleLevelup()
    {
        LevelProperties levelProperties = LevelUpManager.GetCurrentLevelProperties();
        // For a username U at level 7 the key is "U:7", so another user reaching the same level
        // gets a new key.
        string levelKey = LocalUserAccount.GetInstance().username + ":" + levelProperties.Level;
        if (levelKey == mPaidLevelKey)
        {
            yield break;
        }
        // Stored before anything is paid, so a second call made while this one is still waiting
        // returns at once.
        mPaidLevelKey = levelKey;

        LevelLabel.text = "Level " + levelProperties.Level;
        RewardLabel.text = "+" + Global.ConvertToStringWithComma(levelProperties.LevelUpRewards) + " chips";
        if (levelProperties.LevelUpGems > 0)
        {
            RewardLabel.text += "\n+" + levelProperties.LevelUpGems + " gems";
        }
        UnlockLabel.text = GetUnlockItemName(levelProperties.UnlockItem);
        // An unlock with no matching name gives an empty string, and the label is hidden instead
        // of shown blank.
        UnlockLabel.gameObject.SetActive(UnlockLabel.text != string.Empty);
        LevelUpWindow.SetActive(true);
        mIsWindowShowing = true;

        // The level is written first, then chips, then gems (only when positive), and the event is
        // raised last, after the account already holds the rewards.
        LocalUserAccount.GetInstance().currentlevel = levelProperties.Level;
        GamePlayer.Instance.AddBonusCreditsToAccount(levelProperties.LevelUpRewards);
        if (levelProperties.LevelUpGems > 0)
        {
            GamePlayer.Instance.AddBonusGemsToAccount(levelProperties.LevelUpGems);
        }
        LevelUpManager.InvokeLevelUpEvent();

        // elapsed adds each frame's Time.deltaTime, so 5 seconds at 60 frames a second is about
        // 300 yields; clearing mIsWindowShowing ends the loop on the next frame.
        for (float elapsed = 0f; mIsWindowShowing && elapsed < AutoCloseSeconds; elapsed += Time.deltaTime)
        {
            yield return null;
        }
        LevelUpWindow.SetActive(false);
        mIsWindowShowing = false;
    }

    private void OnCloseBtnClick(GameObject button)
    {
        mIsWindowShowing = false;
    }

    private static string GetUnlockItemName(UnlockItem unlockItem)
    {
        // GetField with no binding flags finds only public fields; a value with no field of the
        // same name, or an undefined value whose ToString is a number, gives an empty string.
        FieldInfo field = typeof(UnlockItemNames).GetField(unlockItem.ToString());
        return field == null ? string.Empty : (string)field.GetValue(null);
    }
}
