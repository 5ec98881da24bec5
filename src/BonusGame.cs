/// <summary>
/// A bonus game that BonusGameManager.GetBonusGame hands out and TableController starts.
/// </summary>
public abstract class BonusGame
{
    public abstract void StartBonusGame();
}
