using System;
using UnityEngine;

/// <summary>
/// Hands out the episode bonus games (the pick-coin and spinner panels) and shows the start and end
/// messages of the Boxes bonus game scene.
/// </summary>
public class BonusGameManager : MonoBehaviour
{
    public static BonusGameManager Instance;

    public float MessageSeconds = 3f;

    // Set when a bonus game scene ends; kept across the scene change back to the main game.
    private static bool mIsGameFinished;

    private class PickCoinBonusGame : BonusGame
    {
        public override void StartBonusGame()
        {
            PickCoinManager.Instance.PlayPickCoinGame();
        }
    }

    private class SpinnerBonusGame : BonusGame
    {
        public override void StartBonusGame()
        {
            SpinnerGameManager.Instance.PlaySpinnerGame();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public BonusGame GetBonusGame(BonusGameType bonusGameType)
    {
        switch (bonusGameType)
        {
            case BonusGameType.BONUS_BOX_GAME:
                return new PickCoinBonusGame();
            case BonusGameType.BONUS_SPINNER_GAME:
                return new SpinnerBonusGame();
            default:
                return null;
        }
    }

    public void PlayBonusGame(string description, Action onShown)
    {
        mIsGameFinished = false;
        PopupWindowManager.Instance.ShowNormalPopupWindow(description, onShown, null, MessageSeconds);
    }

    public void EndBonusGame(string message, int credits)
    {
        Logger.Log("Bonus game finished, credits won: " + credits);
        mIsGameFinished = true;
        PopupWindowManager.Instance.ShowNormalPopupWindow(message, null, () => SceneManager.LoadScene(SceneManager.PreviousScene), MessageSeconds);
    }

    public bool IfGameFinished()
    {
        return mIsGameFinished;
    }

    public void SignGameStarted()
    {
        mIsGameFinished = false;
    }
}
