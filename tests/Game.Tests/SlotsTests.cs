using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Symbol = SlotsConstants.Symbols;

// Slots: what a spin pays for the lines on the board, the bonus, and the reels of every episode.
public class SlotsTests
{
    [Fact]
    public void SeededSpinsPayWhatTheirLinesPay() => Sandbox.Run(typeof(SlotsTests), nameof(SeededSpinsPayWhatTheirLinesPayBody));

    // The first spin (with the lock-reel demo) and a second one, each from a seed that gives wins on several lines.
    static void SeededSpinsPayWhatTheirLinesPayBody()
    {
        Play.ToEpisode1();
        UnityEngine.Random.InitState(1);
        int credits = Play.Account.totalcurrentcredits;
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);
        Assert.True(CheckSpinPaysItsLines(credits) >= 2, "the seed gives a win on several lines");

        UnityEngine.Random.InitState(9);
        credits = Play.Account.totalcurrentcredits;
        Play.Tap("mySpinBtn");
        Play.Wait(15);
        Assert.True(CheckSpinPaysItsLines(credits) >= 2, "the seed gives a win on several lines");
    }

    // The board as the reels show it; each of the 30 lines (row SlotsConstants.winningLines[line, reel] on each reel)
    // pays PayTable.GetCredit of its five symbols times the bet a line.
    static int CheckSpinPaysItsLines(int creditsBefore)
    {
        var wheels = TableController.Instance.myAllWheels;
        var board = wheels.Select(w => Enumerable.Range(0, 3).Select(row => w.GetSymbol(w.myIcons[row + 3].spriteName)).ToArray()).ToArray();
        int bet = DownMenu.SelectedBetNum;
        var expected = new List<(int, int)>();
        for (int line = 0; line < 30; line++)
        {
            var symbols = Enumerable.Range(0, 5).Select(reel => new PayLine.PayLineSymbol { symbol = board[reel][SlotsConstants.winningLines[line, reel]] }).ToArray();
            int credit = PayTable.GetCredit(symbols);
            if (credit > 0)
            {
                expected.Add((line + 1, credit * bet));
            }
        }
        int win = expected.Sum(l => l.Item2);
        Assert.Equal(expected, SpinResult.Instance.WinningLines.Select(l => (l.LineIndex, l.LineWin)));
        Assert.Equal(win, SpinResult.Instance.TotalWin);
        Assert.Equal(creditsBefore - 30 * bet + win, Play.Account.totalcurrentcredits);
        return expected.Count;
    }

    [Fact]
    public void ThreeBonusSymbolsWinTheBonus() => Sandbox.Run(typeof(SlotsTests), nameof(ThreeBonusSymbolsWinTheBonusBody));

    // The boards go through the steps TableController takes when the reels stop: Slots gets the board, works out
    // the lines (GamePlayer takes the bonus from it), then SpinResult analyzes the spin.
    static void ThreeBonusSymbolsWinTheBonusBody()
    {
        Play.ToEpisode1();
        Play.Tap("mySpinBtn");
        Play.Wait(5);
        Play.Tap("OKButton");
        Play.Wait(15);

        var three = new[] { new[] { 0, 0 }, new[] { 2, 1 }, new[] { 4, 2 } };
        Assert.Equal(three, SpinBoard(three));
        Assert.Null(SpinBoard(three.Take(2).ToArray()));
    }

    static int[][] SpinBoard(int[][] bonuses)
    {
        var board = Enumerable.Range(0, 5).Select(reel => new[] { Symbol.OBJECT1, Symbol.OBJECT2, Symbol.OBJECT3 }).ToArray();
        foreach (var position in bonuses)
        {
            board[position[0]][position[1]] = Symbol.BONUS;
        }
        bool won = false;
        int[][] positions = null;
        Player.Execute(() =>
        {
            User.Slots.SetSpinResult5X3Symbols(board);
            User.Slots.GetPayLinesFromSpinResult();
            SpinResult.Instance.AnalyzeSpinResult();
            won = SpinResult.Instance.WonBonusGame;
            positions = GamePlayer.Instance.GetBonusResult().bonusPosition;
        });
        Assert.Equal(positions != null, won);
        return positions;
    }

    [Fact]
    public void EveryEpisodeBuildsItsSlots() => Sandbox.Run(typeof(SlotsTests), nameof(EveryEpisodeBuildsItsSlotsBody));

    // Each reel of an episode's Slots is its row of the episode's reel table (turned by the shuffle), the normal
    // one or the one that slows free spins down, and every reel carries a WILD and a BONUS.
    static void EveryEpisodeBuildsItsSlotsBody()
    {
        Play.Start();
        Play.Wait(1);
        for (int episode = 1; episode <= 10; episode++)
        {
            foreach (bool slowFreeSpins in new[] { false, true })
            {
                Symbol[][] reels = null;
                Player.Execute(() => reels = new Slots(SlotsConstants.WinRateEnum.Low, slowFreeSpins, episode).ReelSymbolMap5x32);
                Assert.True(reels != null, "episode " + episode);
                var distribution = SlotsConstants.AllEpisodeReelDistribution[episode][SlotsConstants.WinRateEnum.Low];
                var table = slowFreeSpins ? distribution.tableNFS : distribution.table;
                for (int reel = 0; reel < 5; reel++)
                {
                    var row = Enumerable.Range(0, 32).Select(i => (Symbol)table[reel, i]).ToArray();
                    Assert.Contains(Enumerable.Range(0, 32), turn => reels[reel].SequenceEqual(row.Skip(turn).Concat(row.Take(turn))));
                    Assert.Contains(Symbol.WILD, reels[reel]);
                    Assert.Contains(Symbol.BONUS, reels[reel]);
                }
            }
        }
    }
}
