/*
 * Checks game rules on the shared Data, DataSys, NetSys and PlayStutes state without starting a
 * scene. Each test opens a GameRun with start: false and disposes it when the test ends. Payouts
 * depend on both Redpaglevel and Glod, so both are set before GetRedInt is called.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Rules that need no server: red-packet tables, gold and power caps, the save, replies, gates.</summary>
public class RuleTests
{
    [Fact]
    public void RedPacketTableBlocksSumToTheirTotals()
    {
        using var run = new GameRun(start: false);
        Data.Instance.Redpaglevel = 1;
        // The table can be read from DataSys.list_data once GetRedInt has been called.
        DataSys.GetRedInt(1);
        var table = DataSys.list_data;
        Assert.Equal(888, table[0]);
        Assert.Equal(924, table.Skip(1).Take(18).Sum());
        Assert.Equal(188, table[19]);
        // Five blocks follow index 19. Their sizes are 80, 400, 900, 3000 and 5000, so start ends
        // at 9400, and the table must be exactly that long.
        int start = 20;
        foreach (var (total, count) in new[] { (3000, 80), (4000, 400), (9000, 900), (28000, 3000), (44000, 5000) })
        {
            Assert.Equal(total, table.Skip(start).Take(count).Sum());
            start += count;
        }
        Assert.Equal(start, table.Count);
    }

    [Fact]
    public void RedPacketNearTheTierThresholdPaysOneThenNothing()
    {
        using var run = new GameRun(start: false);
        Data.Instance.Redpaglevel = 1;
        Data.Instance.Glod = 50;
        Assert.Equal(DataSys.list_data?[4] ?? DataSys.GetRedInt(5), DataSys.GetRedInt(5));
        // At 95 gold, just under the level-1 cap of 99.99, the payout falls to 1. At 100, which
        // reads back as 99.99, it falls to 0. Raising the level lifts the cap, and the payout
        // returns.
        Data.Instance.Glod = 95;
        Assert.Equal(1, DataSys.GetRedInt(5));
        Data.Instance.Glod = 100;
        Assert.Equal(0, DataSys.GetRedInt(5));
        Data.Instance.Redpaglevel = 2;
        Assert.NotEqual(0, DataSys.GetRedInt(5));
    }

    [Fact]
    public void GoldIsCappedByTheRedPacketLevel()
    {
        using var run = new GameRun(start: false);
        // Gold is set once, and each level then reads its own cap. The value rises again at level
        // 2, so the amount above the cap is kept and only the read is limited.
        Data.Instance.Glod = 5000;
        foreach (var (level, cap) in new[] { (1, 99.99f), (2, 199.99f), (3, 499.99f), (4, 999.99f), (5, 999.99f) })
        {
            Data.Instance.Redpaglevel = level;
            Assert.Equal(cap, Data.Instance.Glod);
        }
        Data.Instance.Redpaglevel = 1;
        Data.Instance.Glod = 12.5f;
        Assert.Equal(12.5f, Data.Instance.Glod);
    }

    [Fact]
    public void PowerStopsAtFiveAndLocksTenMinutesAtZero()
    {
        using var run = new GameRun(start: false);
        Data.Instance.Power = 5;
        // Power above five stays at five. Reaching zero sets LockPowerAdd and puts Powertime ten
        // minutes ahead; the range allows for the time between the set and the check.
        Data.Instance.Power = 6;
        Assert.Equal(5, Data.Instance.Power);
        Assert.False(Data.Instance.LockPowerAdd);
        Data.Instance.Power = 0;
        Assert.True(Data.Instance.LockPowerAdd);
        Assert.InRange((Data.Instance.Powertime - DateTime.Now).TotalMinutes, 9.9, 10);
    }

    [Fact]
    public void TheEncryptedSaveReadsBack()
    {
        using var run = new GameRun(start: false);
        Data.Instance.gameLevel = 7;
        Data.Instance.Redpaglevel = 2;
        Data.Instance.Glod = 12.5f;
        Data.Instance.Power = 3;
        // The field name must not appear in plain text. The times are compared through ToString,
        // so only the parts it prints must match.
        string text = File.ReadAllText(Data.Instance._Path);
        Assert.DoesNotContain("gameLevel", text);
        var saved = Data.Instance.ReadLoadData(out var time);
        Assert.Equal((7, 2, 3, 12.5), (saved.gameLevel, saved.redPagLevel, saved.power, saved.glod));
        Assert.Equal(Data.Instance.SaveTime.ToString(), time.ToString());
    }

    [Fact]
    public void ServerRepliesAreReducedAndConverted()
    {
        using var run = new GameRun(start: false);
        // An error field's value is returned alone, and the other replies shown here come back
        // unchanged. GetValue converts reply text to the requested type.
        Assert.Equal("lack", NetSys.Instance.NetSysInfoChange("{\"error\":\"lack\"}"));
        Assert.Equal("lack", NetSys.Instance.NetSysInfoChange("lack"));
        Assert.Equal("{\"status\":\"0\"}", NetSys.Instance.NetSysInfoChange("{\"status\":\"0\"}"));
        Assert.Equal("{\"nickname\":\"terror\"}", NetSys.Instance.NetSysInfoChange("{\"nickname\":\"terror\"}"));
        Assert.Equal(12, NetSys.GetValue<int>("12"));
        Assert.Equal("no", NetSys.GetValue<string>("no"));
    }

    [Fact]
    public void PlayStatusGates()
    {
        using var run = new GameRun(start: false);
        int calls = 0;
        void Count() => calls++;
        // Checked by counts: one of the first pair runs, one of the second pair, then two of the
        // last three calls.
        PlayStutes.isOffLine = true; PlayStutes.isChinese = true; PlayStutes.isVersion = false;
        PlayStutes.OffLine(Count);
        PlayStutes.ChineseNoVersion(Count);
        Assert.Equal(1, calls);
        PlayStutes.isVersion = true;
        PlayStutes.OffLine(Count);
        PlayStutes.OnlinePlay(Count);
        Assert.Equal(2, calls);
        PlayStutes.isLockInviteRedPag = true; PlayStutes.isWeChat = false;
        PlayStutes.LockInviteRedPagOpenWay(Count);
        PlayStutes.isWeChat = true;
        PlayStutes.LockInviteRedPagOpenWay(Count);
        PlayStutes.isChinese = false;
        PlayStutes.NoChinese(Count);
        Assert.Equal(4, calls);
    }
}
