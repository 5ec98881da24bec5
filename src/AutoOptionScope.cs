/*
 * Maps a level number to one of seven fixed lists of five values, and a level within an episode to
 * a count from 1 to 5. The two lookups are independent: GetAutoOption reads AutoOptions,
 * GetActiveOptionAmount reads activeAutoNumDictionary, and neither changes any state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AutoOptionScope
{
    /// <summary>
    /// Keys are inclusive upper level bounds that GetActiveOptionAmount checks in ascending order.
    /// Each value is the count returned for levels up to that key and above the previous key.
    /// </summary>
    private Dictionary<int, int> activeAutoNumDictionary = new Dictionary<int, int>
            {
                {6, 1},
                {15, 2},
                {25, 3},
                {35, 4},
                {99, 5}
            };

    /// <summary>
    /// One list per level band, indexed by the pattern index GetAutoOption computes. Every list
    /// starts at 10 and rises.
    /// </summary>
    private List<int>[] AutoOptions = new List<int>[7]
            {
                new List<int>
                {
                    10,
                    15,
                    20,
                    25,
                    50
                },
                new List<int>
                {
                    10,
                    15,
                    25,
                    50,
                    100
                },
                new List<int>
                {
                    10,
                    25,
                    50,
                    100,
                    150
                },
                new List<int>
                {
                    10,
                    50,
                    100,
                    150,
                    200
                },
                new List<int>
                {
                    10,
                    50,
                    100,
                    200,
                    300
                },
                new List<int>
                {
                    10,
                    50,
                    200,
                    300,
                    400
                },
                new List<int>
                {
                    10,
                    100,
                    200,
                    300,
                    500
                },
            };

    public List<int> GetAutoOption(int level)
    {
        int patternIndex = 0;
        // Levels below 1 or above 99 fall through to index 0, the same list as levels 1 to 45.
        // Example: level 50 lands in the 46 to 54 band.
        if (level >= 1 && level <= 45)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level1To45);
        else if (level >= 46 && level <= 54)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level46To54);
        else if (level >= 55 && level <= 64)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level55To64);
        else if (level >= 65 && level <= 74)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level65To74);
        else if (level >= 75 && level <= 84)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level75To84);
        else if (level >= 85 && level <= 94)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level85To94);
        else if (level >= 95 && level <= 99)
            patternIndex = Convert.ToInt32(AutoOptionPatternIndex.Level95To99);
        else
            patternIndex = 0;

        // Returns the stored list itself, not a copy, so a caller that edits it changes what later
        // calls return.
        return AutoOptions[patternIndex];
    }

    public int GetActiveOptionAmount(int currentLevelInEpisode)
    {
        int result = 0;
        // The branches test only upper bounds, in order, so zero and negative levels give 1.
        // Example: 20 fails the first two tests and returns the value under key 25, which is 3.
        if (currentLevelInEpisode <= 6)
        {
            result = activeAutoNumDictionary[6];
        }
        else if (currentLevelInEpisode <= 15)
        {
            result = activeAutoNumDictionary[15];
        }
        else if (currentLevelInEpisode <= 25)
        {
            result = activeAutoNumDictionary[25];
        }
        else if (currentLevelInEpisode <= 35)
        {
            result = activeAutoNumDictionary[35];
        }
        else if (currentLevelInEpisode <= 99)
        {
            result = activeAutoNumDictionary[99];
        }

        // Levels above 99 match no branch and return 0.
        return result;
    }
}
