/*
 * Checks what starting the game does: first-start defaults and the logon screen in English, what a
 * second Boot keeps, when the gift pack renews, the logon reset button, zero reads for unsaved
 * level data, and the frame-rate overlay. A second Boot inside a test stands for the player
 * starting the game again, so Data set between the calls checks what survives a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void FirstStartGivesDefaultsAndShowsLogonInEnglish()
    {
        Boot();
        Assert.True(Game.StaticData.Data_Language.Count > 0);
        Assert.Equal(10000, Data.Coins);
        Assert.Equal(9, Data.Undo);
        Assert.Equal(2, Data.Item_Wild);
        Assert.Equal(0, Data.Item_6);
        Assert.Equal(1, Data.MaxLevel);
        Assert.Equal(50, Data.MusicVolume);
        Assert.Equal(Enum_Language.en, Data.Language);
        // The stored music volume is on a 0–100 scale and the audio player gets it divided by 100:
        // 50 gives 0.5 here, and 80 gives 0.8 in the next test.
        Assert.Equal(0.5f, Game.Audio.MusicVolume);
        string screen = Screen();
        Assert.Contains("[Normal] UILogon", screen);
        Assert.Contains("\"Enter\"", screen);
        Assert.Contains("music: back_01", Sounds.ToString());
    }

    [Fact]
    public void ReturningPlayerKeepsProgressAndVolumes()
    {
        Boot();
        Data.MaxLevel = 5;
        Data.MusicVolume = 80;
        Data.Libao = 0;
        Data.AdsNum = 2;
        Boot();
        Assert.Equal(5, Data.MaxLevel);
        Assert.Equal(5, Game.SeletLevel);
        Assert.Equal(0.8f, Game.Audio.MusicVolume, 3);
        Assert.Equal(0, Data.Libao);
        Assert.Equal(2, Data.AdsNum);
    }

    [Fact]
    public void GiftPackRenewsAfterEightHoursAway()
    {
        Boot();
        Data.Libao = 0;
        Data.AdsNum = 3;
        // Seven hours fifty-nine minutes away is just under eight hours, so Libao and AdsNum stay
        // as set. Eight hours one minute, below, is just over, so Libao is drawn again within 1 to
        // 3 and AdsNum goes back to 0.
        Data.LostLogonTime = DateTime.Now.AddHours(-7).AddMinutes(-59).ToString();
        Boot();
        Assert.Equal(0, Data.Libao);
        Assert.Equal(3, Data.AdsNum);
        Data.LostLogonTime = DateTime.Now.AddHours(-8).AddMinutes(-1).ToString();
        Boot();
        Assert.InRange(Data.Libao, 1, 3);
        Assert.Equal(0, Data.AdsNum);
    }

    [Fact]
    public void LogonResetButtonRestoresNewPlayerDefaults()
    {
        Boot();
        Data.Coins = 3;
        Data.MaxLevel = 12;
        Data.SetLevelStar(4, 3);
        Click("liao");
        Assert.Equal(10000, Data.Coins);
        Assert.Equal(1, Data.MaxLevel);
        Assert.Equal(0, Data.GetLevelStar(4));
    }

    [Fact]
    public void LevelScoresAndStarsReadZeroBeforeAnyIsSaved()
    {
        Boot();
        // DeleteAll runs after Boot, so no score or star keys are left at all. The getters must
        // read 0 for a missing key.
        PlayerPrefs.DeleteAll();
        Assert.Equal(0, Data.GetLevelSartAll());
        Assert.Equal(0, Data.GetLevelScore(1));
        Assert.Equal(0, Data.GetLevelStar(1));
    }

    [Fact]
    public void OverlayShowsFrameRateAndMeshCounts()
    {
        Boot();
        Wait(1);
        string screen = Screen();
        Assert.Contains("overlay: FPS:45.00 | Verts: 0 | Tris: 0", screen);
    }
}
