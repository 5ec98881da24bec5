/*
 * Models a five-reel slot machine. Reel strips are filled from a distribution table chosen by
 * episode and win-rate level. Each spin yields a 5x3 window of symbols, which is scored for pay
 * lines, bonus symbols and scatter symbols. The constructor picks the table before building the
 * reels. Spin shuffles the unlocked reels, picks random stops, can turn given bonus positions into
 * WILD, stores the window and scores it through PayTable, then fires the registered callback.
 * GetBonusSymbol and GetFreeSpinResult read whichever window was stored last, whether it came from
 * InitReels, Spin or SetSpinResult5X3Symbols.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Slots
{
    /// <summary>
    /// 預設的WinRateEnmu為Low，表示作弊機制為低
    /// </summary>
    public Slots(SlotsConstants.WinRateEnum winRate = SlotsConstants.WinRateEnum.Low, bool shouldSlowDownFreeSpins = false, int episodeNumber = -1)
    {
        // The table must be set first, because InitReels reads RETURN_REEL_DISTRIBUTION_TABLE to
        // fill the reels.
        SetWinRateTable(winRate, shouldSlowDownFreeSpins, episodeNumber);
        InitReels();
    }

    /// <summary>
    /// Each reel is built from one row of the distribution table, so reel1 uses row 0 and reel5
    /// uses row 4.
    /// </summary>
    private Reel reel1, reel2, reel3, reel4, reel5;
    private bool isGetBonus;

    /// <summary>
    /// Holds the lines from the last GetPayLinesFromSpinResult call, and stays null until that
    /// first call.
    /// </summary>
    private PayLine[] payLinesResult;

    /// <summary>
    /// Static, so every Slots instance shares one table. Rows are reels and columns are strip
    /// positions, so it needs at least 5 rows and SYMBOLS_PER_REEL columns.
    /// </summary>
    private static int[,] RETURN_REEL_DISTRIBUTION_TABLE;

    public SlotsConstants.Symbols[][] ReelSymbolMap5x32
    {
        get
        {
            // Each get builds new arrays holding the full strip of every reel, so it is a snapshot
            // of the strips and not of the 5x3 window.
            SlotsConstants.Symbols[][] reelSyms = { new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL], new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL],
                new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL], new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL], new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL] };

            for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
            {
                reelSyms[0][i] = reel1.GetSymbolByKey(i);
                reelSyms[1][i] = reel2.GetSymbolByKey(i);
                reelSyms[2][i] = reel3.GetSymbolByKey(i);
                reelSyms[3][i] = reel4.GetSymbolByKey(i);
                reelSyms[4][i] = reel5.GetSymbolByKey(i);
            }

            return reelSyms;
        }
    }
    
    public SlotsConstants.Symbols[][] Display5x3Locations
    {
        get
        {
            // Returns the stored window array itself, so writes by a caller change the state that
            // the bonus and scatter checks read.
            return spinResult5x3Symbols;
        }
    }

    /// <summary>
    /// When this is null, no notification is sent after pay lines are computed.
    /// </summary>
    private Action<Slots> onGetSpinResult;

    public void SetGetSpinResultCallback(Action<Slots> onGetSpinResult)
    {
        this.onGetSpinResult = onGetSpinResult;
    }

    /// <summary>
    /// 會自動更改table
    /// </summary>
    public void SetWinRateTable(SlotsConstants.WinRateEnum winRate,
        bool shouldSlowDownFreeSpins = false,
        int episodeNumber = -1)
    {
        // -1 stands for the current level, read from LevelManager. Any other value is used
        // directly as the episode key.
        episodeNumber = (episodeNumber == -1) ? LevelManager.Instance.CurrentLevel.Index : episodeNumber;
        Dictionary<SlotsConstants.WinRateEnum, SlotsConstants.ReelDistribution> DistMap = SlotsConstants.AllEpisodeReelDistribution[episodeNumber];
        SlotsConstants.ReelDistribution reelDistribution = DistMap[winRate];
        // Only the static table changes here. Reels already built keep their symbols until
        // InitReels runs again.
        RETURN_REEL_DISTRIBUTION_TABLE = (shouldSlowDownFreeSpins) ? reelDistribution.tableNFS : reelDistribution.table;
    }

    public void InitReels()
    {
        SlotsConstants.Symbols[] reelSymbols1 = new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL];
        SlotsConstants.Symbols[] reelSymbols2 = new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL];
        SlotsConstants.Symbols[] reelSymbols3 = new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL];
        SlotsConstants.Symbols[] reelSymbols4 = new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL];
        SlotsConstants.Symbols[] reelSymbols5 = new SlotsConstants.Symbols[CommonConstants.SYMBOLS_PER_REEL];

        for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
        {
            // Each int in the table is cast straight to a Symbols value, so the table must hold
            // valid enum values.
            reelSymbols1[i] = (SlotsConstants.Symbols)RETURN_REEL_DISTRIBUTION_TABLE[0, i];
        }

        for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
        {
            reelSymbols2[i] = (SlotsConstants.Symbols)RETURN_REEL_DISTRIBUTION_TABLE[1, i];
        }

        for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
        {
            reelSymbols3[i] = (SlotsConstants.Symbols)RETURN_REEL_DISTRIBUTION_TABLE[2, i];
        }

        for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
        {
            reelSymbols4[i] = (SlotsConstants.Symbols)RETURN_REEL_DISTRIBUTION_TABLE[3, i];
        }

        for (int i = 0; i < CommonConstants.SYMBOLS_PER_REEL; i++)
        {
            reelSymbols5[i] = (SlotsConstants.Symbols)RETURN_REEL_DISTRIBUTION_TABLE[4, i];
        }

        reel1 = new Reel(reelSymbols1);
        reel2 = new Reel(reelSymbols2);
        reel3 = new Reel(reelSymbols3);
        reel4 = new Reel(reelSymbols4);
        reel5 = new Reel(reelSymbols5);

        // Shuffling here applies the same LockWheelsManager lock rules as a spin.
        ShuffleReels();

        // The window is filled only the first time, from strip keys 0 to 2 of each reel. Later
        // calls keep the window already shown.
        if(spinResult5x3Symbols == null)
        {
            spinResult5x3Symbols = new SlotsConstants.Symbols[][] {
                new SlotsConstants.Symbols[] { reel1.GetSymbolByKey(0), reel1.GetSymbolByKey(1), reel1.GetSymbolByKey(2) },
                new SlotsConstants.Symbols[] { reel2.GetSymbolByKey(0), reel2.GetSymbolByKey(1), reel2.GetSymbolByKey(2) },
                new SlotsConstants.Symbols[] { reel3.GetSymbolByKey(0), reel3.GetSymbolByKey(1), reel3.GetSymbolByKey(2) },
                new SlotsConstants.Symbols[] { reel4.GetSymbolByKey(0), reel4.GetSymbolByKey(1), reel4.GetSymbolByKey(2) },
                new SlotsConstants.Symbols[] { reel5.GetSymbolByKey(0), reel5.GetSymbolByKey(1), reel5.GetSymbolByKey(2) },
            };
        }
    }

    public void ShuffleReels()
    {
        //shuffle reel no lock
        if (!LockWheelsManager.LockedWheelNumber[0])
            reel1.ShuffleReel(-1);

        // Index 1 of LockedWheelNumber guards reel2. Index k guards reel k+1 in the same way.
        if (!LockWheelsManager.LockedWheelNumber[1])
            reel2.ShuffleReel(-1);

        // Reel3 also stays still when wheel index 3 is locked, so a lock on reel4 freezes reel3 as
        // well.
        if (!LockWheelsManager.LockedWheelNumber[2] && !LockWheelsManager.LockedWheelNumber[3])
            reel3.ShuffleReel(-1);

        if (!LockWheelsManager.LockedWheelNumber[3])
        {
            int episodeNumber = LevelManager.Instance.CurrentLevel.Index;
            //如果是第7或第9關， wheel4的轉動幅度要跟wheel3一樣
            if (episodeNumber.Equals(6) || episodeNumber.Equals(8))
                reel4.ShuffleReel(reel3.moveLength);
            else
                reel4.ShuffleReel(-1);
        }

        // Reel5 has no lock check and is shuffled on every call.
        reel5.ShuffleReel(-1);
    }

    public PayLine[] Spin(int howManyLines, BonusResult bonusResult)
    {
        try
        {
            ShuffleReels();
            // This local hides the field, and the field changes only through
            // SetSpinResult5X3Symbols below.
            SlotsConstants.Symbols[][] spinResult5x3Symbols = SpinReels();
            if (bonusResult != null)
            {
                // Each bonusPosition entry is {reel, row}, as built by GetBonusSymbol. For a
                // jagged array, GetLength(0) is its Length.
                for (int i = 0; i < bonusResult.bonusPosition.GetLength(0); i++)
                {
                    spinResult5x3Symbols[bonusResult.bonusPosition[i][0]][bonusResult.bonusPosition[i][1]] = SlotsConstants.Symbols.WILD;
                }
            }
            // The window has to be stored before scoring, because GetPayLinesFromSpinResult reads
            // the field.
            SetSpinResult5X3Symbols(spinResult5x3Symbols);

            return GetPayLinesFromSpinResult();
        }
        catch (Exception e)
        {
            // Any exception from shuffling, lookup or scoring ends up here, and Spin then returns
            // null, so callers must handle a null result.
            e.ToString();
        }
        return null;
    }

    SlotsConstants.Symbols[][] spinResult5x3Symbols;
    public void SetSpinResult5X3Symbols(SlotsConstants.Symbols[][] spinResult5x3Symbols)
    {
        this.spinResult5x3Symbols = spinResult5x3Symbols;
    }

    public void InitSpinResultSymbols5x3()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Copies strip keys 0 to 2 of each reel into the existing window. This needs the
                // window to exist, which InitReels ensures.
                spinResult5x3Symbols[i][j] = ReelSymbolMap5x32[i][j];
            }
        }
    }

    public void GetSymbolsList()
    {
        for (int i = 0; i < spinResult5x3Symbols.Length; i++)
        {
            string temp = string.Empty;
            for (int j = 0; j < spinResult5x3Symbols[i].Length; j++)
            {
                // Symbols are logged as their integer values, one line per reel.
                temp += ((int)spinResult5x3Symbols[i][j]) + ", ";
            }
            Debug.Log("Reel" + (i + 1) + ": " + temp);

        }
    }

    public SlotsConstants.Symbols[][] SpinReels()
    {
        // The int overload of Random.Range excludes the upper bound, so each stop falls in 0 to
        // SYMBOLS_PER_REEL-1.
        int reel1Stop = UnityEngine.Random.Range(0, CommonConstants.SYMBOLS_PER_REEL);
        int reel2Stop = UnityEngine.Random.Range(0, CommonConstants.SYMBOLS_PER_REEL);
        int reel3Stop = UnityEngine.Random.Range(0, CommonConstants.SYMBOLS_PER_REEL);
        int reel4Stop = UnityEngine.Random.Range(0, CommonConstants.SYMBOLS_PER_REEL);
        int reel5Stop = UnityEngine.Random.Range(0, CommonConstants.SYMBOLS_PER_REEL);

        // The literal 31 treats each strip as 32 symbols long, as the wrap-around below does.
        if (reel1Stop < 0 || reel1Stop > 31 || 
            reel2Stop < 0 || reel2Stop > 31 || 
            reel3Stop < 0 || reel3Stop > 31 || 
            reel4Stop < 0 || reel4Stop > 31 || 
            reel5Stop < 0 || reel5Stop > 31)
        {
            throw new Exception("Get spin location error!");
        }

        // Each column is the symbol above the stop, the stop and the one below, wrapping around
        // the strip. A stop of 0 gives keys 31, 0 and 1, and a stop of 31 gives keys 30, 31 and 0.
        SlotsConstants.Symbols[][] spinResult5x3Symbols = {
            new SlotsConstants.Symbols[] { reel1.GetSymbolByKey(reel1Stop-1 >= 0 ? reel1Stop-1 : 31), reel1.GetSymbolByKey(reel1Stop), reel1.GetSymbolByKey(reel1Stop+1 <= 31 ? reel1Stop+1 : 0) },
            new SlotsConstants.Symbols[] { reel2.GetSymbolByKey(reel2Stop-1 >= 0 ? reel2Stop-1 : 31), reel2.GetSymbolByKey(reel2Stop), reel2.GetSymbolByKey(reel2Stop+1 <= 31 ? reel2Stop+1 : 0) },
            new SlotsConstants.Symbols[] { reel3.GetSymbolByKey(reel3Stop-1 >= 0 ? reel3Stop-1 : 31), reel3.GetSymbolByKey(reel3Stop), reel3.GetSymbolByKey(reel3Stop+1 <= 31 ? reel3Stop+1 : 0) },
            new SlotsConstants.Symbols[] { reel4.GetSymbolByKey(reel4Stop-1 >= 0 ? reel4Stop-1 : 31), reel4.GetSymbolByKey(reel4Stop), reel4.GetSymbolByKey(reel4Stop+1 <= 31 ? reel4Stop+1 : 0) },
            new SlotsConstants.Symbols[] { reel5.GetSymbolByKey(reel5Stop-1 >= 0 ? reel5Stop-1 : 31), reel5.GetSymbolByKey(reel5Stop), reel5.GetSymbolByKey(reel5Stop+1 <= 31 ? reel5Stop+1 : 0) }
        };
        return spinResult5x3Symbols;
    }

    public PayLine[] GetPayLinesResult()
    {
        return payLinesResult;
    }

    public PayLine[] GetPayLinesFromSpinResult()
    {
        LinkedList<PayLine> temp = new LinkedList<PayLine>();

        // GetUpperBound(0)+1 is the number of rows in winningLines, one per pay line. Each row
        // gives a row index from 0 to 2 for each of the five reels.
        for (int i = 0; i < SlotsConstants.winningLines.GetUpperBound(0) + 1; i++)
        {
            PayLine p = new PayLine();
            p.lineNo = i + 1;
            p.symbols = new PayLine.PayLineSymbol[5];

            for (int j = 0; j < 5; j++)
            {
                // Picks the row this line passes through on reel j. For example, a line row of
                // {1,1,1,1,1} reads the middle row of all five reels.
                SlotsConstants.Symbols symbol = spinResult5x3Symbols[j][SlotsConstants.winningLines[i, j]];
                PayLine.PayLineSymbol s = new PayLine.PayLineSymbol();
                s.symbol = symbol;
                // iSPaySymbol is left false for every symbol here.
                s.iSPaySymbol = false;

                p.symbols[j] = s;
            }

            // A line counts as a win only when PayTable returns more than zero credits.
            int c = PayTable.GetCredit(p.symbols);
            p.winCoins = c;
            if (c > 0)
                p.isWin = true;
            else
                p.isWin = false;
            // Every line is added, winning or not, in winningLines order with a lineNo starting at
            // 1.
            temp.AddLast(p);
        }

        this.payLinesResult = new PayLine[temp.Count];
        temp.CopyTo(payLinesResult, 0);

        // The callback fires after payLinesResult is assigned, so GetPayLinesResult inside the
        // callback already returns the new lines.
        if (onGetSpinResult != null)
        {
            onGetSpinResult(this);
        }
        return this.payLinesResult;
    }

    public BonusResult GetBonusSymbol()
    {
        int bonusCount = 0;
        LinkedList<int[]> positionLinkedList = new LinkedList<int[]>();
        for (int i = 0; i < spinResult5x3Symbols.Length; i++)
        {
            // The first column's length is used for every reel, so this assumes all columns have
            // the same length.
            for (int j = 0; j < spinResult5x3Symbols[0].Length; j++)
            {
                if (spinResult5x3Symbols[i][j] == SlotsConstants.Symbols.BONUS)
                {
                    int[] position = {i,j};
                    positionLinkedList.AddLast(position);
                    bonusCount++;
                }
            }
        }

        // Three or more BONUS symbols anywhere in the window count, and they need not be on a
        // line. Positions are listed reel by reel, top to bottom. With fewer, the method returns
        // null.
        if (bonusCount >= 3)
        {
            BonusResult result = new BonusResult();
            result.winBonus = true;

            int[][] temp = new int[positionLinkedList.Count][];
            positionLinkedList.CopyTo(temp, 0);
            result.bonusPosition = temp;
            return result;
        }

        return null;
    }


    public FreeSpinResult GetFreeSpinResult()
    {
        int freeCount = 0;
        LinkedList<int[]> positionLinkedList = new LinkedList<int[]>();
        for (int i = 0; i < spinResult5x3Symbols.Length; i++)
        {
            for (int j = 0; j < spinResult5x3Symbols[0].Length; j++)
            {
                if (spinResult5x3Symbols[i][j] == SlotsConstants.Symbols.SCATTER)
                {
                    int[] position = { i, j };
                    positionLinkedList.AddLast(position);
                    freeCount++;
                }
            }
        }

        // Even one SCATTER produces a result, and the full count is passed on. With none, the
        // method returns null.
        if(freeCount > 0)
        {
            FreeSpinResult result = new FreeSpinResult();
            result.SetLightsCollectedFromThisSpin(freeCount);

            int[][] temp = new int[positionLinkedList.Count][];
            positionLinkedList.CopyTo(temp, 0);
            result.freeSymbolPosition = temp;
            return result;
        }

        return null;
    }
}
