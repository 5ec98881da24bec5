public static class CommonConstants
{
    public const int REALS_PER_REEL = 32;
}
