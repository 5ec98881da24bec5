using System.Collections.Generic;

public static class SlotsConstants
{
    /// <summary>
    /// The names are the wheel atlas sprite names; the value of a symbol is its pay-rate row.
    /// </summary>
    public enum Symbols
    {
        WILD = 0,
        OBJECT1,
        OBJECT2,
        OBJECT3,
        OBJECT4,
        OBJECT5,
        OBJECT6,
        OBJECT7,
        OBJECT8,
        BONUS,
        SCATTER
    }

    public enum WinRateEnum
    {
        Low
    }

    public enum SlotsSize
    {
        SLOTS_HEIGHT = 3,
        SLOTS_WIDTH = 5
    }

    public class ReelDistribution
    {
        public int[,] table;
        public int[,] tableNFS;
    }

    /// <summary>
    /// One strip for all reels: every symbol on every reel, one BONUS and one SCATTER a reel.
    /// The last three places are the run that big-icon episodes fill with their large symbol.
    /// </summary>
    private static readonly Symbols[] BASE_STRIP =
    {
        Symbols.OBJECT1, Symbols.OBJECT6, Symbols.OBJECT3, Symbols.OBJECT8, Symbols.OBJECT5, Symbols.WILD, Symbols.OBJECT7, Symbols.OBJECT2,
        Symbols.OBJECT4, Symbols.OBJECT8, Symbols.OBJECT6, Symbols.BONUS, Symbols.OBJECT7, Symbols.OBJECT3, Symbols.OBJECT5, Symbols.OBJECT8,
        Symbols.OBJECT1, Symbols.OBJECT4, Symbols.OBJECT7, Symbols.OBJECT2, Symbols.OBJECT6, Symbols.WILD, Symbols.OBJECT8, Symbols.OBJECT5,
        Symbols.OBJECT3, Symbols.SCATTER, Symbols.OBJECT7, Symbols.OBJECT2, Symbols.OBJECT4, Symbols.OBJECT6, Symbols.OBJECT7, Symbols.OBJECT8
    };

    private static readonly int[] BIG_ICON_RUN_START = { 29, 17 };

    /// <summary>
    /// Episode 1..10 to its reel strips. Reel r is the base strip turned by 7 * r places. A big
    /// icon of the episode gets a run of three on the reels where it can show (reels 3-4 for the
    /// wide icons, every reel for the tall ones). tableNFS (free spins slowed down) keeps the
    /// SCATTER on the middle reel only.
    /// </summary>
    public static Dictionary<int, Dictionary<WinRateEnum, ReelDistribution>> AllEpisodeReelDistribution = BuildAllEpisodeReelDistribution();

    private static Dictionary<int, Dictionary<WinRateEnum, ReelDistribution>> BuildAllEpisodeReelDistribution()
    {
        Dictionary<int, Dictionary<WinRateEnum, ReelDistribution>> all = new Dictionary<int, Dictionary<WinRateEnum, ReelDistribution>>();
        for (int episode = 1; episode <= 10; episode++)
        {
            ReelDistribution distribution = new ReelDistribution();
            distribution.table = BuildReelTable(episode, false);
            distribution.tableNFS = BuildReelTable(episode, true);
            all[episode] = new Dictionary<WinRateEnum, ReelDistribution>();
            all[episode][WinRateEnum.Low] = distribution;
        }
        return all;
    }

    private static int[,] BuildReelTable(int episode, bool slowFreeSpins)
    {
        int width = (int)SlotsSize.SLOTS_WIDTH;
        int length = CommonConstants.SYMBOLS_PER_REEL;
        int[,] table = new int[width, length];
        for (int reel = 0; reel < width; reel++)
        {
            Symbols[] strip = new Symbols[length];
            for (int i = 0; i < length; i++)
            {
                strip[i] = BASE_STRIP[i];
            }

            List<Symbols> runs = new List<Symbols>();
            foreach (Constants.LargeIconDefinition large in Constants.LARGE_ICON_DEFINITION)
            {
                bool wide = large.Type == Constants.IconTypes.IconType2x2 || large.Type == Constants.IconTypes.IconType2x1;
                if (large.EpisodeNumber == episode && (!wide || reel == 2 || reel == 3) && !runs.Contains(large.Symbol))
                {
                    runs.Add(large.Symbol);
                }
            }
            for (int r = 0; r < runs.Count; r++)
            {
                for (int i = 0; i < 3; i++)
                {
                    strip[BIG_ICON_RUN_START[r] + i] = runs[r];
                }
            }

            if (slowFreeSpins && reel != 2)
            {
                for (int i = 0; i < length; i++)
                {
                    if (strip[i] == Symbols.SCATTER)
                    {
                        strip[i] = Symbols.OBJECT6;
                    }
                }
            }

            for (int i = 0; i < length; i++)
            {
                table[reel, i] = (int)strip[(i + 7 * reel) % length];
            }
        }
        return table;
    }

    /// <summary>
    /// A row a symbol (row = symbol value): pay for 5, 4, 3 and 2 of a kind, in line bets. A 0
    /// ends the row. BONUS and SCATTER do not pay on lines.
    /// </summary>
    public static int[,] symbolPayRate =
    {
        { 500, 150, 30, 5 },
        { 300, 75, 20, 2 },
        { 200, 50, 15, 0 },
        { 150, 40, 12, 0 },
        { 120, 30, 10, 0 },
        { 100, 25, 8, 0 },
        { 75, 20, 6, 0 },
        { 60, 15, 5, 0 },
        { 50, 12, 4, 0 },
        { 0, 0, 0, 0 },
        { 0, 0, 0, 0 }
    };

    /// <summary>
    /// Per-episode pay tables that replace symbolPayRate; every episode uses the default.
    /// </summary>
    public static Dictionary<int, int[,]> PayRateDictionary = new Dictionary<int, int[,]>();

    /// <summary>
    /// 30 lines, the row (0 top, 1 middle, 2 bottom) on each of the 5 reels; line n is row n - 1.
    /// </summary>
    public static int[,] winningLines =
    {
        { 1, 1, 1, 1, 1 },
        { 0, 0, 0, 0, 0 },
        { 2, 2, 2, 2, 2 },
        { 0, 1, 2, 1, 0 },
        { 2, 1, 0, 1, 2 },
        { 1, 0, 0, 0, 1 },
        { 1, 2, 2, 2, 1 },
        { 0, 0, 1, 2, 2 },
        { 2, 2, 1, 0, 0 },
        { 1, 0, 1, 0, 1 },
        { 1, 2, 1, 2, 1 },
        { 0, 1, 0, 1, 0 },
        { 2, 1, 2, 1, 2 },
        { 1, 1, 0, 1, 1 },
        { 1, 1, 2, 1, 1 },
        { 0, 1, 1, 1, 0 },
        { 2, 1, 1, 1, 2 },
        { 0, 0, 1, 0, 0 },
        { 2, 2, 1, 2, 2 },
        { 0, 2, 0, 2, 0 },
        { 2, 0, 2, 0, 2 },
        { 1, 0, 2, 0, 1 },
        { 1, 2, 0, 2, 1 },
        { 0, 0, 2, 0, 0 },
        { 2, 2, 0, 2, 2 },
        { 0, 1, 2, 2, 2 },
        { 2, 1, 0, 0, 0 },
        { 0, 0, 0, 1, 2 },
        { 2, 2, 2, 1, 0 },
        { 1, 0, 1, 2, 1 }
    };
}
