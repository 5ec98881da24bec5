/// <summary>
/// Carries whether a bonus was won and the bonus positions as jagged integer arrays.
/// </summary>
public class BonusResult
{
    public bool winBonus;
    public int[][] bonusPosition;
}
