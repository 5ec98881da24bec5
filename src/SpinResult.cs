/*
 * Turns the current spin from GamePlayer into display data for the sprite grid: total win, a win
 * category, free and bonus symbol sprites, each winning line's paying sprites, and one symbol
 * chosen for a special animation. SetAll5X3UISprites must be called before AnalyzeSpinResult,
 * since every position is resolved by indexing that grid as [reel, row]. AnalyzeSpinResult sets
 * IsFreeSpin and WonBonusGame before FindOutAnimatedSymbol reads them to decide NeedPlay. The
 * animation getters and NeedPlayKingAnim then read the stored choice. The single Instance is
 * shared and overwritten by each analysis.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpinResult
{
    private static SpinResult spinResult;
    /// <summary>
    /// First index is the position along a pay line, second the row looked up in
    /// SlotsConstants.winningLines.
    /// </summary>
    private UISprite[,] all5X3UISprites;
    private UISprite mAnimatedSprite;
    private SlotsConstants.Symbols mAnimatedSymbol;
    /// <summary>
    /// Pairs of [reel, row] copied from the bonus result by AnalyzeSpinResult.
    /// </summary>
    public int[][] bonusSymbolsPosition;
    /// <summary>
    /// True when a qualifying symbol was found and the spin was neither a free-spin trigger nor a
    /// bonus win.
    /// </summary>
    private bool NeedPlay;

    private SpinResult() { }

    public int TotalWin { get; private set; }

    public List<WinningLine> WinningLines { get; private set; }

    public WinType WinType { get; private set; }

    public int[][] IconMap { get; private set; }

    public UISprite[] FreeSymbolSprites { get; private set; }

    public bool IsFreeSpin { get; private set; }

    public bool WonBonusGame { get; private set; }

    public UISprite[] BonusSymbolSprites { get; private set; }

    public int AnimatedWheelIndex { get; private set; }

    public int AnimatedIconIndex { get; private set; }

    public int AnimatedLineNo { get; private set; }

    private static readonly object syncRoot = new object();
    /// <summary>
    /// Double-checked locking: the lock is taken only while the instance is missing, and the second
    /// check stops two threads that both saw null from creating two objects.
    /// </summary>
    public static SpinResult Instance
    {
        get
        {
            if (spinResult == null)
            {
                lock (syncRoot)
                {
                    if (spinResult == null)
                    {
                        spinResult = new SpinResult();
                    }
                }
            }

            return spinResult;
        }
    }

    /// <summary>
    /// Both light counts come from the shared GamePlayer's free-spin result; IsFreeSpin is derived
    /// from the second.
    /// </summary>
    public int GetTotalFreeSpinLightsCollectedBeforeThisSpin()
    {
        return GamePlayer.Instance.GetFreeSpinResult().GetTotalLightsCollectedBeforeThisSpin();
    }

    public int GetTotalFreeSpinLightsCollected()
    {
        return GamePlayer.Instance.GetFreeSpinResult().GetTotalLightsCollected();
    }

    public void SetAll5X3UISprites(UISprite[,] all5X3UISprites)
    {
        this.all5X3UISprites = all5X3UISprites;
    }

    public UISprite[,] GetAll5X3UISprites()
    {
        return this.all5X3UISprites;
    }

    public UISprite GetAnimatedSymbolSprite()
    {
        return this.mAnimatedSprite;
    }

    public SlotsConstants.Symbols GetAnimatedSymbol()
    {
        return this.mAnimatedSymbol;
    }

    /// <summary>
    /// Converts the sprite's world position into units of the first UIRoot by dividing by that
    /// root's scale. Example: world x 0.5 with scale 0.0025 gives 200. Returns the zero vector when
    /// no sprite was chosen or no UIRoot exists; z is 0 because a Vector2 is converted.
    /// </summary>
    public Vector3 GetAnimatedSymbolPosition()
    {
        Vector2 position = new Vector2();
        if( this.mAnimatedSprite != null )
        {
            UIRoot uiroot = UIRoot.list.FirstOrDefault<UIRoot>();
            if( uiroot != null )
            {
                var scale = uiroot.transform.localScale;
                position = new Vector2( this.mAnimatedSprite.transform.position.x / scale.x, this.mAnimatedSprite.transform.position.y / scale.y );
            }
        }
        else
        {
            Logger.LogError("this.mAnimatedSprite should NOT be null at this point");
        }

        return position;
    }

    public int GetAnimatedWheelIndex()
    {
        return this.AnimatedWheelIndex;
    }

    public int GetAnimatedIconIndex()
    {
        return this.AnimatedIconIndex;
    }

    /// <summary>
    /// Returns true once per analysis, for the chosen line. Resetting AnimatedLineNo to 0 makes
    /// later calls false, since line numbers index winningLines at lineNo - 1 and so start at 1.
    /// NeedPlay stays set, so NeedToPlayKingAnim still reports true.
    /// </summary>
    public bool NeedPlayKingAnim(int lineNo)
    {
        bool ret = this.NeedPlay && lineNo == this.AnimatedLineNo;
        if (ret)
        {
            this.AnimatedLineNo = 0;
        }

        return ret;
    }

    public bool NeedToPlayKingAnim()
    {
        return this.NeedPlay;
    }

    private void FindOutAnimatedSymbol(GamePlayer gamePlayer)
    {
        // All choice state is reset first, so a spin with no qualifying symbol leaves no sprite
        // and NeedPlay false.
        this.NeedPlay = false;
        this.mAnimatedSprite = null;
        this.AnimatedLineNo = 0;
        int animatedSymbolWinningCoins = 0;
        UISprite kingSprite = null;
        string[] spriteNames = null;
        int curLevelIndex = LevelManager.Instance.CurrentLevel.Index;
        // Level index 1 looks for three sprite names; every other level, including 0 and 2, looks
        // only for OBJECT7.
        switch (curLevelIndex)
        {
            case 0:
            case 2:
            default:
                spriteNames = new string[] { "OBJECT7" };
                break;

            case 1:
                spriteNames = new string[] { "OBJECT2", "OBJECT3", "OBJECT4" };
                break;
        }

        foreach (PayLine pl in gamePlayer.GetSpinResult())
        {
            if (pl.isWin)
            {
                // Scanning from the rightmost position means the first paying, non-WILD sprite
                // reached is the one judged for this line.
                for (int j = pl.symbols.Length - 1; j >= 0; --j) // from right to left
                {
                    if (pl.symbols[j].iSPaySymbol)
                    {
                        int index = SlotsConstants.winningLines[pl.lineNo - 1, j];
                        kingSprite = this.all5X3UISprites[j, index];
                        if (kingSprite.spriteName.Equals("WILD"))
                        {
                            continue;
                        }

                        // On level 1 the break after the three name checks ends the scan at the
                        // first non-WILD paying sprite, whether or not its name matched.
                        if (curLevelIndex == 1)
                        {
                            if (kingSprite.spriteName.Equals(spriteNames[0]))
                            {
                                // A candidate needs at least three paying symbols other than WILD
                                // on its line; with fewer, the line is abandoned.
                                if (pl.symbols.Count(s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 3)
                                {
                                    break;
                                }

                                // The line with the most winCoins wins, and on a tie the sprite
                                // with the lower local y replaces the current one. Example: lines
                                // paying 10 and 25 pick the 25 line; two lines paying 25 keep
                                // whichever sprite sits lower.
                                if (pl.winCoins > animatedSymbolWinningCoins ||
                                    (pl.winCoins == animatedSymbolWinningCoins && this.mAnimatedSprite != null && this.mAnimatedSprite.transform.localPosition.y > kingSprite.transform.localPosition.y))
                                {
                                    // The symbol is still recorded during a free-spin trigger or
                                    // bonus win, but the animation is flagged off.
                                    this.NeedPlay = !this.IsFreeSpin && !this.WonBonusGame;
                                    this.AnimatedWheelIndex = j;
                                    this.AnimatedIconIndex = index;
                                    this.mAnimatedSprite = kingSprite;
                                    this.mAnimatedSymbol = pl.symbols[j].symbol;
                                    this.AnimatedLineNo = pl.lineNo;

                                    animatedSymbolWinningCoins = pl.winCoins;
                                }
                            }
                            else if (kingSprite.spriteName.Equals(spriteNames[1]))
                            {
                                if (pl.symbols.Count(s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 3)
                                {
                                    break;
                                }

                                if (pl.winCoins > animatedSymbolWinningCoins ||
                                    (pl.winCoins == animatedSymbolWinningCoins && this.mAnimatedSprite != null && this.mAnimatedSprite.transform.localPosition.y > kingSprite.transform.localPosition.y))
                                {
                                    this.NeedPlay = !this.IsFreeSpin && !this.WonBonusGame;
                                    this.AnimatedWheelIndex = j;
                                    this.AnimatedIconIndex = index;
                                    this.mAnimatedSprite = kingSprite;
                                    this.mAnimatedSymbol = pl.symbols[j].symbol;
                                    this.AnimatedLineNo = pl.lineNo;

                                    animatedSymbolWinningCoins = pl.winCoins;
                                }
                            }
                            else if (kingSprite.spriteName.Equals(spriteNames[2]))
                            {
                                if (pl.symbols.Count(s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 3)
                                {
                                    break;
                                }

                                if (pl.winCoins > animatedSymbolWinningCoins ||
                                    (pl.winCoins == animatedSymbolWinningCoins && this.mAnimatedSprite != null && this.mAnimatedSprite.transform.localPosition.y > kingSprite.transform.localPosition.y))
                                {
                                    this.NeedPlay = !this.IsFreeSpin && !this.WonBonusGame;
                                    this.AnimatedWheelIndex = j;
                                    this.AnimatedIconIndex = index;
                                    this.mAnimatedSprite = kingSprite;
                                    this.mAnimatedSymbol = pl.symbols[j].symbol;
                                    this.AnimatedLineNo = pl.lineNo;

                                    animatedSymbolWinningCoins = pl.winCoins;
                                }
                            }

                            break;
                        }
                        else if (kingSprite.spriteName.Equals(spriteNames[0]))
                        {
                            if (pl.symbols.Count(s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 3)
                            {
                                break;
                            }

                            if (pl.winCoins > animatedSymbolWinningCoins ||
                                (pl.winCoins == animatedSymbolWinningCoins && this.mAnimatedSprite != null && this.mAnimatedSprite.transform.localPosition.y > kingSprite.transform.localPosition.y))
                            {
                                this.NeedPlay = !this.IsFreeSpin && !this.WonBonusGame;
                                this.AnimatedWheelIndex = j;
                                this.AnimatedIconIndex = index;
                                this.mAnimatedSprite = kingSprite;
                                this.mAnimatedSymbol = pl.symbols[j].symbol;
                                this.AnimatedLineNo = pl.lineNo;

                                animatedSymbolWinningCoins = pl.winCoins;
                            }

                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds every public result from GamePlayer; call it after each spin, once the sprite grid
    /// has been set.
    /// </summary>
    public void AnalyzeSpinResult()
    {
        GamePlayer gamePlayer = GamePlayer.Instance;

        this.TotalWin = gamePlayer.GetTotalWin();

        if (FreeSpinManager.Instance.IsInFreeSpin())
        {
            // During free spins the spin's total win is also credited to the free-spin total.
            FreeSpinManager.Instance.AddFreeSpinCredits(this.TotalWin);
        }

        // The category comes from total win divided by total bet. Example: with a bet of 100, a
        // win of 300 gives ratio 3 (NormalWin), 50 gives 0.5 (SmallWin), 1000 gives 10 (HugeWin),
        // and exactly 0 gives NoWin.
        float ratio = (float)this.TotalWin / gamePlayer.GetTotalBet();
        this.WinType = ratio == 0 ? WinType.NoWin : ratio < 1 ? WinType.SmallWin : ratio < 5 ? WinType.NormalWin : ratio < 10 ? WinType.BigWin : WinType.HugeWin;
        this.WonBonusGame = gamePlayer.GetBonusResult() != null && gamePlayer.GetBonusResult().winBonus;
        // Five or more collected lights, counting this spin, mark a free-spin trigger.
        this.IsFreeSpin = this.GetTotalFreeSpinLightsCollected() >= 5;

        if (gamePlayer.GetFreeSpinResult().freeSymbolPosition != null)
        {
            int[][] freePositions = gamePlayer.GetFreeSpinResult().freeSymbolPosition;
            this.FreeSymbolSprites = new UISprite[freePositions.Length];
            for (int i = 0; i < freePositions.Length; ++i)
            {
                // Each free symbol position is [reel, row] into the sprite grid.
                this.FreeSymbolSprites[i] = this.all5X3UISprites[freePositions[i][0], freePositions[i][1]];
            }
        }
        else
        {
            this.FreeSymbolSprites = null;
        }

        // Bonus positions are kept both as the raw array and as resolved sprites.
        if (gamePlayer.GetBonusResult().bonusPosition != null)
        {
            this.bonusSymbolsPosition = gamePlayer.GetBonusResult().bonusPosition;
            int i;
            this.BonusSymbolSprites = new UISprite[this.bonusSymbolsPosition.Length];
            
            for (i = 0; i < this.bonusSymbolsPosition.Length; ++i)
            {
                this.BonusSymbolSprites[i] = this.all5X3UISprites[this.bonusSymbolsPosition[i][0], this.bonusSymbolsPosition[i][1]];
            }
        }
        else
        {
            this.BonusSymbolSprites = null;
        }

        this.WinningLines = new List<WinningLine>();
        foreach (PayLine pl in gamePlayer.GetSpinResult())
        {
            if (pl.isWin)
            {
                List<UISprite> payingIcons = new List<UISprite>();
                // Only paying positions are collected, in left-to-right order.
                for (int j = 0; j < pl.symbols.Length; ++j)
                {
                    if (pl.symbols[j].iSPaySymbol)
                    {
                        int index = SlotsConstants.winningLines[pl.lineNo - 1, j];
                        payingIcons.Add(this.all5X3UISprites[j, index]);
                    }
                }

                // The stored line win is winCoins times the bet per line. Example: 5 coins at 20
                // per line gives 200.
                this.WinningLines.Add(new WinningLine(pl.lineNo, pl.winCoins * gamePlayer.GetBetPerLine(), payingIcons.ToArray()));
            }
        }

        // Must come last, because it reads IsFreeSpin and WonBonusGame set above to decide whether
        // the animation plays.
        this.FindOutAnimatedSymbol(gamePlayer);
    }
}
