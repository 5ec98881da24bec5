/*
 * Scores one five-symbol payline and marks which positions pay. It picks the pay table for the
 * current level, or the default table. It then checks row 0 for runs of five, four, three and two
 * leading wilds, and after that every other row, where WILD stands in for that row's symbol.
 * Columns 0 to 3 hold the rates for runs of five down to two, and a zero column ends that row's
 * checks. Only a strictly higher rate replaces the current credit, so the best single combination
 * wins and keeps its iSPaySymbol flags.
 */
using System;
using System.Linq;

public class PayTable
{
    /// <summary>
    /// Reassigned on every GetCredit call, so it holds the table of the most recent caller's level.
    /// </summary>
    public static int[,] symbolPayRate;

    /// <summary>
    /// Reads exactly the first five symbols. If nothing pays, it returns 0 and leaves their flags
    /// as they came in.
    /// </summary>
    public static int GetCredit(PayLine.PayLineSymbol[] symbols)
    {
        int credit = 0;
        SlotsConstants.Symbols s1 = symbols[0].symbol;
        SlotsConstants.Symbols s2 = symbols[1].symbol;
        SlotsConstants.Symbols s3 = symbols[2].symbol;
        SlotsConstants.Symbols s4 = symbols[3].symbol;
        SlotsConstants.Symbols s5 = symbols[4].symbol;

        if (SlotsConstants.PayRateDictionary.ContainsKey(LevelManager.Instance.CurrentLevel.Index))
        {
            symbolPayRate = SlotsConstants.PayRateDictionary[LevelManager.Instance.CurrentLevel.Index];
        }
        else
        {
            symbolPayRate = SlotsConstants.symbolPayRate;
        }

        int secondIndex = 0;

        // Only row 0 is read here, and breaking on a zero rate skips the shorter wild runs. If the
        // five-wild column is 0, wilds score nothing in this pass.
        for (int i = secondIndex; i < 4; i++)
        {
            int rate = symbolPayRate[secondIndex, i];
            if (rate == 0)
            {
                break;
            }
            if (i == 0)
            {
                if (s1 == SlotsConstants.Symbols.WILD &&
                    s2 == SlotsConstants.Symbols.WILD &&
                    s3 == SlotsConstants.Symbols.WILD &&
                    s4 == SlotsConstants.Symbols.WILD &&
                    s5 == SlotsConstants.Symbols.WILD)
                {
                    int wildRate = symbolPayRate[secondIndex, i];
                    if (wildRate > credit)
                    {
                        credit = wildRate;
                        symbols[0].iSPaySymbol = true;
                        symbols[1].iSPaySymbol = true;
                        symbols[2].iSPaySymbol = true;
                        symbols[3].iSPaySymbol = true;
                        symbols[4].iSPaySymbol = true;
                    }
                }
            }
            // Four wilds plus a paying symbol form five of that symbol. The wild rate is used only
            // if that symbol's five rate is not higher; otherwise the symbol's own row pays it
            // later.
            if (i == 1)
            {
                if (s1 == SlotsConstants.Symbols.WILD &&
                    s2 == SlotsConstants.Symbols.WILD &&
                    s3 == SlotsConstants.Symbols.WILD &&
                    s4 == SlotsConstants.Symbols.WILD &&
                    s5 != SlotsConstants.Symbols.WILD &&
                    s5 != SlotsConstants.Symbols.BONUS &&
                    s5 != SlotsConstants.Symbols.SCATTER &&
                    symbolPayRate[(int)s5, 0] <= symbolPayRate[secondIndex, i])
                {
                    int wildRate = symbolPayRate[secondIndex, i];
                    if (wildRate > credit)
                    {
                        credit = wildRate;
                        symbols[0].iSPaySymbol = true;
                        symbols[1].iSPaySymbol = true;
                        symbols[2].iSPaySymbol = true;
                        symbols[3].iSPaySymbol = true;
                        symbols[4].iSPaySymbol = false;
                    }
                }
            }
            if (i == 2)
            {
                // Three wilds and a normal fourth symbol pay the wild rate only if that symbol's
                // four rate is not higher, and, when the fifth matches the fourth, its five rate
                // too.
                if (s1 == SlotsConstants.Symbols.WILD &&
                    s2 == SlotsConstants.Symbols.WILD &&
                    s3 == SlotsConstants.Symbols.WILD &&
                    s4 != SlotsConstants.Symbols.WILD)
                {
                    if (s4 != SlotsConstants.Symbols.BONUS &&
                        s4 != SlotsConstants.Symbols.SCATTER &&
                        symbolPayRate[(int)s4, 1] <= symbolPayRate[secondIndex, i])
                    {
                        if (s5 != s4 ||
                            (s5 == s4 && symbolPayRate[(int)s5, 0] <= symbolPayRate[secondIndex, i]))
                        {
                            int wildRate = symbolPayRate[secondIndex, i];
                            if (wildRate > credit)
                            {
                                credit = wildRate;
                                symbols[0].iSPaySymbol = true;
                                symbols[1].iSPaySymbol = true;
                                symbols[2].iSPaySymbol = true;
                                symbols[3].iSPaySymbol = false;
                                symbols[4].iSPaySymbol = false;
                            }
                        }
                    }
                    // A BONUS or SCATTER after three wilds cannot extend the run, so the
                    // three-wild rate pays directly.
                    if (s4 == SlotsConstants.Symbols.BONUS || s4 == SlotsConstants.Symbols.SCATTER)
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
            }
            if (i == 3)
            {
                // Two wilds before a normal third symbol pay only if that symbol's three rate is
                // not higher, and, when the fourth matches, its four rate too. A BONUS or SCATTER
                // in position three gives no two-wild payout here.
                if (s1 == SlotsConstants.Symbols.WILD &&
                    s2 == SlotsConstants.Symbols.WILD &&
                    s3 != SlotsConstants.Symbols.WILD &&
                    s3 != SlotsConstants.Symbols.BONUS &&
                    s3 != SlotsConstants.Symbols.SCATTER &&
                    symbolPayRate[(int)s3, 2] <= symbolPayRate[secondIndex, i])
                {
                    if (s4 != s3 ||
                        (s4 == s3 && symbolPayRate[(int)s4, 1] <= symbolPayRate[secondIndex, i]))
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = false;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
            }
        }

        // Each symbol row counts leading positions equal to that symbol or WILD; the position
        // right after the run must be neither. For example, in row 3, [3, WILD, 3, 7, 3] matches
        // three and pays symbolPayRate[3, 2].
        for (secondIndex = 1; secondIndex < symbolPayRate.GetUpperBound(0) + 1; secondIndex++)
        {
            for (int i = 0; i < 4; i++)
            {
                int rate = symbolPayRate[secondIndex, i];
                if (rate == 0)
                {
                    break;
                }

                if (i == 0)
                {
                    // Five wilds also pass this check for every row, so the largest five-of-a-kind
                    // rate can beat the row-0 rate.
                    if ((s1 == SlotsConstants.Symbols.WILD || (int)s1 == secondIndex) &&
                        (s2 == SlotsConstants.Symbols.WILD || (int)s2 == secondIndex) &&
                        (s3 == SlotsConstants.Symbols.WILD || (int)s3 == secondIndex) &&
                        (s4 == SlotsConstants.Symbols.WILD || (int)s4 == secondIndex) &&
                        (s5 == SlotsConstants.Symbols.WILD || (int)s5 == secondIndex))
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        // The comparison is strict, so on equal rates the combination found first
                        // keeps its flags.
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = true;
                            symbols[4].iSPaySymbol = true;
                        }
                    }
                }
                if (i == 1)
                {
                    if ((s1 == SlotsConstants.Symbols.WILD || (int)s1 == secondIndex) &&
                        (s2 == SlotsConstants.Symbols.WILD || (int)s2 == secondIndex) &&
                        (s3 == SlotsConstants.Symbols.WILD || (int)s3 == secondIndex) &&
                        (s4 == SlotsConstants.Symbols.WILD || (int)s4 == secondIndex) &&
                        (s5 != SlotsConstants.Symbols.WILD && (int)s5 != secondIndex))
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = true;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
                if (i == 2)
                {
                    if ((s1 == SlotsConstants.Symbols.WILD || (int)s1 == secondIndex) &&
                        (s2 == SlotsConstants.Symbols.WILD || (int)s2 == secondIndex) &&
                        (s3 == SlotsConstants.Symbols.WILD || (int)s3 == secondIndex) &&
                        (s4 != SlotsConstants.Symbols.WILD && (int)s4 != secondIndex))
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
                if (i == 3)
                {
                    if ((s1 == SlotsConstants.Symbols.WILD || (int)s1 == secondIndex) &&
                        (s2 == SlotsConstants.Symbols.WILD || (int)s2 == secondIndex) &&
                        (s3 != SlotsConstants.Symbols.WILD && (int)s3 != secondIndex))
                    {
                        int wildRate = symbolPayRate[secondIndex, i];
                        if (wildRate > credit)
                        {
                            credit = wildRate;
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = false;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
            }
        }

        return credit;
    }
}
