/*
 * Describes one animation frame: a sprite name, optional text, a duration in ticks, an optional
 * callback and per-symbol text. UpdateDuration is called once per tick. It reports true when the
 * count reaches the duration and then resets the counter so the frame can repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Frame
{
    private int mDuration;
    private int mCurrentDuration;
    private Action mAction;

    /// <summary>
    /// Holds at most one text per symbol, because SetSymbolWords removes any earlier entry before
    /// adding.
    /// </summary>
    private Dictionary<SlotsConstants.Symbols, string> mSymbolWordsList; 

    public Frame(string spriteName, string words = "", int duration = 1, Action action = null)
    {
        SpriteName = spriteName;
        Words = words;
        mDuration = duration;
        mAction = action;
        mSymbolWordsList = new Dictionary<SlotsConstants.Symbols, string>();
    }

    private Frame()
    {

    }

    public string SpriteName { get; private set; }
    public string Words { get; private set; }
    public bool HasSymbolWords { get; private set; }
    public bool IsSymbolWordsPositionFixed { get; private set; }

    public Frame SetSymbolWords(SlotsConstants.Symbols symbol, string words, bool isPositionFixed = true)
    {
        if (mSymbolWordsList.ContainsKey(symbol))
            mSymbolWordsList.Remove(symbol);

        mSymbolWordsList.Add(symbol, words);
        // This flag is shared by the whole frame, so the value from the last call applies to every
        // symbol.
        IsSymbolWordsPositionFixed = isPositionFixed;
        HasSymbolWords = true;

        return this;
    }

    public string GetSymbolWords(SlotsConstants.Symbols symbol)
    {
        // A symbol with no entry yields an empty string instead of throwing.
        string words = string.Empty;

        if (mSymbolWordsList.ContainsKey(symbol))
            words = mSymbolWordsList[symbol];

        return words;
    }

    public void ExecuteAction()
    {
        if (mAction != null)
            mAction();
    }

    public bool UpdateDuration()
    {
        bool setComplete = false;
        mCurrentDuration++;

        // Example: with duration 3, successive calls return false, false, true, and the counter
        // then restarts at 0.
        if (mCurrentDuration == mDuration)
        {
            setComplete = true;
            mCurrentDuration = 0;
        }

        return setComplete;
    }
}
