/*
 * Drives the map screen and its popups (level start, rewards, achievements, settings, shop and
 * gift packs) by clicking named objects, then checks player data and the UI dump that Screen
 * returns. Enter boots, applies setup to the player data and boots again so the map is built from
 * it, then taps btn_Enter. Stars and Boxes fill stars or gold boxes for levels 1 to n, and Items
 * sums item counters 2 to 9 so a reward can be checked without knowing which item it gave.
 * Purchases go through only while Store.Paid is true.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainCityTests : World
{
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// With a parent, searches only inside that object, which tells apart objects that share a
    /// name, such as "time" in UIMainCity_UI(Clone) and UIShopTime(Clone).
    /// </summary>
    static Transform Find(string name, string parent = null)
    {
        GameObject root = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS);
        if (parent != null) root = UnityHelps.FindTheChild(root, parent).gameObject;
        return UnityHelps.FindTheChild(root, name);
    }
    static T Get<T>(string name, string parent = null) where T : Component { return Find(name, parent).GetComponent<T>(); }
    static int Items() { return Data.Item_2 + Data.Item_3 + Data.Item_4 + Data.Item_5 + Data.Item_6 + Data.Item_7 + Data.Item_8 + Data.Item_9; }
    /// <summary>
    /// Levels run from 1 to levels inclusive; a count of 0 writes nothing.
    /// </summary>
    static void Stars(int levels, int star) { for (int i = 1; i <= levels; i++) Data.SetLevelStar(i, star); }
    static void Boxes(int levels) { for (int i = 1; i <= levels; i++) Data.SetLevelGoldBox(i); }

    /// <summary>Boots a player made by setup (after a first boot), enters the map and lets it settle.</summary>
    void Enter(Action setup = null)
    {
        Boot();
        setup?.Invoke();
        Boot();
        // Set after both boots, so only output from the map onward is checked.
        Debug.Out = log;
        Click("btn_Enter");
        Wait(1);
    }

    void NoFault() { Assert.DoesNotContain("[exception]", log.ToString()); }

    [Fact]
    public void EnterShowsMapWithOpenLevelsStarsGoldAndFrame()
    {
        Enter(() => { Data.MaxLevel = 10; Data.SetLevelStar(2, 2); Data.SetLevelGoldBox(2); });
        string screen = Screen();
        Assert.Contains("[Normal] UIMainCity", screen);
        Assert.Contains("[Fixed] UIMainCity_UI", screen);
        Assert.True(Get<Button>("Level_10").interactable);
        Assert.False(Get<Button>("Level_11").interactable);
        // The dump gives each image as path, colon and sprite name: level 2 with 2 stars shows
        // item_7 on its second star and star0 on its third.
        Assert.Contains("Level_2/start02: image item_7", screen);
        Assert.Contains("Level_2/start03: image star0", screen);
        Assert.Contains("Level_2/gold: image gold", screen);
        Assert.DoesNotContain("Level_3/gold", screen);
        // A locked level shows no star image.
        Assert.False(Get<Image>("start01", "Level_11").enabled);
        Assert.Equal(Find("Level_10").localPosition, Find("SeletLevel").localPosition);
        // With best level 10 the bar is expected at 9/81, about 0.1111 to four places.
        Assert.Equal(9f / 81, Get<Scrollbar>("Scrollbar").value, 4);
        NoFault();
    }

    [Fact]
    public void OpenLevelShowsStartPopupAndLockedLevelDoesNothing()
    {
        Enter(() => Data.MaxLevel = 11);
        Click("Level_11");
        Assert.Equal(11, Game.SeletLevel);
        Assert.Equal(Find("Level_11").localPosition, Find("SeletLevel").localPosition);
        Transform layout = Resources.Load<GameObject>("LevelPrefab/Card_11").transform;
        // Counts the layout children whose name suffix after the underscore is not 350, 351, 800
        // or 801; "Card_350" is left out.
        int cards = layout.Cast<Transform>().Count(t => !new[] { 350, 351, 800, 801 }.Contains(int.Parse(t.name.Split('_')[1])));
        // Fails if nothing was left out, so the count check below can't pass by accident.
        Assert.True(cards < layout.childCount);
        Assert.Equal("Level 11", Get<Text>("Text_110041").text);
        Assert.Equal(cards.ToString(), Get<Text>("num", "UIMainCity_Selet(Clone)").text);
        Click("btn_Closed");
        Assert.DoesNotContain("UIMainCity_Selet", Screen());
        // Level 12 is locked: no popup, its reward stays unclaimed and the selection stays on 11.
        Click("Level_12");
        Assert.DoesNotContain("UIMainCity_Selet", Screen());
        Assert.False(Data.GetLevelAward(12));
        Assert.Equal(11, Game.SeletLevel);
        NoFault();
    }

    [Fact]
    public void LevelRewardPaysOnFirstTapThenStartPopupOpens()
    {
        Enter(() => Data.MaxLevel = 3);
        int icons = Find("AwardList").childCount, coins = Data.Coins, items = Items();
        Click("Level_3");
        string screen = Screen();
        Assert.Contains("[PopUP] UIMainCity_Award", screen);
        // The first tap pays 1000 coins and one item and drops an icon from AwardList.
        Assert.Contains("itemPlane/Item(Clone)/num: \"1000\"", screen);
        Assert.Equal(coins + 1000, Data.Coins);
        Assert.Equal(items + 1, Items());
        Assert.True(Data.GetLevelAward(3));
        Assert.Equal(icons - 1, Find("AwardList").childCount);
        Click("btn_OK");
        // The second tap opens the start popup and pays nothing more.
        Click("Level_3");
        Assert.Contains("[PopUP] UIMainCity_Selet", Screen());
        Assert.Equal(coins + 1000, Data.Coins);
        NoFault();
    }

    [Fact]
    public void EveryLevelRewardPaysOnceAndLeavesTheMap()
    {
        Enter(() => Data.MaxLevel = 81);
        int coins = Data.Coins, items = Items() + Data.Item_Wild + Data.Undo, claims = 0;
        // Every level below 9000 with a non-zero reward must open the reward popup on its first
        // tap.
        foreach (int level in Game.StaticData.Data_level.Keys.Where(l => l < 9000 && Game.StaticData.Data_level[l].level_Award != 0))
        {
            Click("Level_" + level);
            Assert.Contains("[PopUP] UIMainCity_Award", Screen());
            Click("btn_OK");
            claims++;
        }
        Assert.True(claims >= 4);
        Assert.Equal(0, Find("AwardList").childCount);
        Assert.True(Data.Coins > coins);
        // Wild and undo counts join the item sum, since each claim must add at least one.
        Assert.True(Items() + Data.Item_Wild + Data.Undo >= items + claims);
        NoFault();
    }

    [Fact]
    public void TopBarShowsRedDotForMilestonesAndGiftAfterLevelEight()
    {
        Enter();
        // A fresh player sees no red dot, gift or gift timer.
        Assert.False(Get<Image>("hong").enabled);
        Assert.False(Get<Image>("libao").enabled);
        Assert.False(Get<Text>("time", "UIMainCity_UI(Clone)").enabled);
        Enter(() => { Data.MaxLevel = 9; Data.Libao = 2; Stars(5, 2); });
        Assert.True(Get<Image>("hong").enabled);
        Assert.True(Get<Image>("libao").enabled);
        // The gift timer starts at 4:59 when the map opens.
        Assert.StartsWith("4:59:", Get<Text>("time", "UIMainCity_UI(Clone)").text);
        // Gold boxes alone light the red dot; gift pack 0 hides the gift.
        Enter(() => { Data.MaxLevel = 9; Data.Libao = 0; Boxes(5); });
        Assert.True(Get<Image>("hong").enabled);
        Assert.False(Get<Image>("libao").enabled);
        NoFault();
    }

    [Fact]
    public void AchievementClaimPaysAndMovesToNextMilestone()
    {
        Enter(() => { Stars(7, 3); Boxes(4); });
        Click("btn_Achieve");
        // Seven levels of three stars give 21 against a target of 10; four gold boxes fall short
        // of 5, so the gold button is off.
        Assert.Equal("21", Get<Text>("StarNum").text);
        Assert.Equal("10", Get<Text>("StarNumTarget").text);
        Assert.Equal("4", Get<Text>("GoldNum").text);
        Assert.Equal("5", Get<Text>("GoldNumTarget").text);
        Assert.False(Get<Button>("Goldbtn").interactable);
        int coins = Data.Coins, award = int.Parse(Get<Text>("StarNumAward").text);
        Click("Sartbtn");
        Assert.Equal(coins + award, Data.Coins);
        Assert.Contains("[PopUP] UIMainCity_Award", Screen());
        Assert.Equal(1, Data.AchieveStar);
        // Claiming moves the star milestone from 10 to 20.
        Assert.Equal("20", Get<Text>("StarNumTarget").text);
        Click("btn_OK");
        // Tapping the disabled gold button must change nothing.
        Click("Goldbtn");
        Assert.Equal(0, Data.AchieveGold);
        Assert.Equal(coins + award, Data.Coins);
        NoFault();
    }

    [Fact]
    public void AchievementsOfAWholeGameEndWithoutMissingRows()
    {
        Enter(() => { Stars(81, 3); Boxes(81); });
        Click("btn_Achieve");
        foreach (string btn in new[] { "Sartbtn", "Goldbtn" })
            for (int i = 0; i < 50 && Get<Button>(btn).interactable; i++) { Click(btn); Click("btn_OK"); }
        // After the last claim, each counter must equal the level field of the first row of its
        // table, row 1 for stars and row 1001 for gold.
        Assert.Equal(Game.StaticData.Data_Achieve[1].level, Data.AchieveStar);
        Assert.Equal(Game.StaticData.Data_Achieve[1001].level, Data.AchieveGold);
        Assert.False(Get<Image>("hong").enabled);
        NoFault();
    }

    [Fact]
    public void SettingsChangeVolumesSaveOrRestoreAndSwitchLanguage()
    {
        Enter();
        Click("btn_Setting");
        GameStart.Slide("MusicVolume", 0.8f);
        GameStart.Slide("SoundVolume", 0.2f);
        // Slider moves apply at once; closing without OK restores the saved 50, which is 0.5 as a
        // volume.
        Assert.Equal(0.8f, Game.Audio.MusicVolume, 3);
        Assert.Equal(0.2f, Game.Audio.SoundVolume, 3);
        Click("btn_Closed");
        Assert.Equal(0.5f, Game.Audio.MusicVolume, 3);
        Assert.Equal(50, Data.MusicVolume);
        Click("btn_Setting");
        GameStart.Slide("MusicVolume", 0.7f);
        Click("btn_OK");
        // OK saves only what changed: music at 70 and sound still at 50.
        Assert.Equal(70, Data.MusicVolume);
        Assert.Equal(50, Data.SoundVolume);
        Assert.DoesNotContain("UISetting", Screen());
        Click("btn_Setting");
        Click("btn_cn");
        Click("btn_OK");
        Wait(1);
        Assert.Equal(Enum_Language.cn, Data.Language);
        Assert.Contains("btn_Setting/Text_110010: \"设置\"", Screen());
        NoFault();
    }

    [Fact]
    public void ShopPackNeedsPaymentAndAdsPayThreeTimes()
    {
        Enter();
        Click("btn_Shop");
        int coins = Data.Coins;
        Click("Gold02");
        // Without payment, a tap pays nothing and opens no popup.
        Assert.Equal(coins, Data.Coins);
        Assert.DoesNotContain("UIMainCity_Award", Screen());
        UnityEngine.Purchasing.Store.Paid = true;
        Click("Gold02");
        Assert.Equal(coins + 15000, Data.Coins);
        Assert.Contains("itemPlane/Item(Clone)/num: \"15000\"", Screen());
        Click("btn_OK");
        for (int i = 1; i <= 3; i++)
        {
            // The ad counter counts down 3, 2, 1, and each ad pays 500, so the total is 15000 plus
            // 1500.
            Assert.Equal((4 - i).ToString(), Get<Text>("AdsNum").text);
            Click("Ads");
            Assert.Contains("itemPlane/Item(Clone)/num: \"500\"", Screen());
            Assert.Equal(i, Data.AdsNum);
            Click("btn_OK");
        }
        Assert.Equal(coins + 16500, Data.Coins);
        // After three ads the ads button is hidden.
        Assert.False(Find("Ads").gameObject.activeSelf);
        NoFault();
    }

    [Fact]
    public void GiftPackPaysWhatItShowsAndHidesTheTopBarGift()
    {
        for (int pack = 1; pack <= 3; pack++)
        {
            // The closure captures the loop variable, but Enter calls it at once, so it sees the
            // current pack.
            Enter(() => { Data.MaxLevel = 9; Data.Libao = pack; });
            Click("btn_ShopTime");
            Assert.StartsWith("4:59:", Get<Text>("time", "UIShopTime(Clone)").text);
            int[] shown = new[] { "Textgolds", "Textitemcards", "Textundos", "Textwildcards" }.Select(t => int.Parse(Get<Text>(t).text)).ToArray();
            int[] before = { Data.Coins, Data.Item_2, Data.Undo, Data.Item_Wild };
            // Unpaid, the tap leaves the pack in place.
            Click("btn" + pack);
            Assert.Equal(pack, Data.Libao);
            UnityEngine.Purchasing.Store.Paid = true;
            Click("btn" + pack);
            Assert.Equal(0, Data.Libao);
            // Gains must match the four shown numbers in the same order: coins, Item_2, undo,
            // wild.
            Assert.Equal(shown, new[] { Data.Coins - before[0], Data.Item_2 - before[1], Data.Undo - before[2], Data.Item_Wild - before[3] });
            Assert.False(Get<Image>("libao").enabled);
            Click("btn_OK");
            Assert.DoesNotContain("UIShopTime", Screen());
            // Reset so the next pack starts unpaid.
            UnityEngine.Purchasing.Store.Paid = false;
        }
        NoFault();
    }
}
