/// <summary>
/// Holds the number of symbols on each reel strip as a compile-time constant.
/// </summary>
public static class CommonConstants
{
    public const int SYMBOLS_PER_REEL = 32;
}
