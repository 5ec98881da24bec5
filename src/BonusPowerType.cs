/// <summary>
/// Bonus powers compared with GamePlayer.GetBonusPowerType(). KingRand is the strike-back power that
/// gives free spins ("Strike power: N free spins remaining").
/// </summary>
public static class BonusPowerType
{
    public const Global.InteractionRewardType KingRand = Global.InteractionRewardType.Strike_FreeSpins;
}
