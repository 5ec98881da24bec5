/*
 * Holds one reel's symbol strip and a stored location. ShuffleReel rotates the strip left by
 * moveLength, which is random from 0 to 31 unless a position is passed. It replaces the array, so
 * later GetSymbols calls see the rotated order.
 */
using Random = UnityEngine.Random;

/// <summary>
/// 设定每列特殊处理类
/// </summary>
public class Reel
{
    /// <summary>
    /// ShuffleReel reads and writes exactly this many entries, so a longer strip is cut to 32.
    /// </summary>
    private const int SymbolsCountPerReel = 32;

    private SlotsConstants.Symbols[] symbols;
    private int currentLocation;
    public int moveLength;

    /// <summary>
    /// 初始化为32idem
    /// </summary> 
    public Reel(SlotsConstants.Symbols[] reelSymbols)
    {
        // The caller's array is kept until the first ShuffleReel, which builds a new one.
        symbols = reelSymbols;
    }

    public SlotsConstants.Symbols GetSymbolByKey(int key)
    {
        return symbols[key];
    }

    /// <summary>
    /// 返回轮子当前位置
    /// </summary>
    public int GetCurrentLocation()
    {
        return currentLocation;
    }

    /// <summary>
    /// 设置轮子当前位置
    /// </summary>
    public void SetCurrentLocation(int key)
    {
        currentLocation = key;
    }

    /// <summary>
    /// 获取整列符号list
    /// </summary>
    public SlotsConstants.Symbols[] GetSymbols()
    {
        return symbols;
    }

    /// <summary>
    /// 插入符号过程
    /// </summary>
    /// <param name="indexNext">预设插入位置值</param>
    public void ShuffleReel(int indexNext = -1)
    {
        SlotsConstants.Symbols[] reelSamples = new SlotsConstants.Symbols[SymbolsCountPerReel];
        if (indexNext.Equals(-1))
        {
            moveLength = Random.Range(0, SymbolsCountPerReel);
        }
        else
        {
            moveLength = indexNext;
        }
        for (int i = 0; i < SymbolsCountPerReel; ++i)
        {
            // With moveLength 5, old index 5 moves to 0 and old index 0 moves to 27.
            reelSamples[i] = symbols[(i + moveLength) % SymbolsCountPerReel];
        }
        symbols = reelSamples;
    }

    /// <summary>
    /// log某数字对应的消息...
    /// </summary>
    public string GetSymbolsList()
    {
        string symbolStr = string.Empty;
        for (int i = 0; i < symbols.Length; i++)
        {
            // Emits each symbol's integer value followed by ", ", including after the last one.
            symbolStr += (int)symbols[i] + ", ";
        }
        return symbolStr;
    }
}
