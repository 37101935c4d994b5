/*
 * Plays levels by tapping the UI as a player would, and checks undo, items, light power, the
 * stuck-then-lose flow, award boxes and tutorial tips. Play boots the game and walks from the map
 * into a level. The static helpers find cards by show type: Hand for the stock, Area for the
 * table, Lost for the pile and AwardBox for the prizes. They name each card "card" plus its
 * listid, the name that Click takes. Wait advances simulated time, so the tests call it after
 * moves to let tweens and delays finish before checking.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelHelperTests : World
{
    /// <summary>Enters level n from the map; a highest level above n skips its tutorial.</summary>
    void Play(int n, int maxLevel = 81)
    {
        Boot();
        Data.MaxLevel = maxLevel;
        Data.SetLevelAward(n);
        Click("btn_Enter"); Wait(1);
        Click("Level_" + n); Wait(1);
        Click("btn_Start"); Wait(2);
    }

    static UILevel Ui { get { return Object.FindObjectOfType<UILevel>(); } }
    static bool Shown<T>() where T : Component { return Object.FindObjectOfType<T>() != null; }
    static ViewCard[] All() { return Object.FindObjectsOfType(typeof(ViewCard)).Cast<ViewCard>().ToArray(); }
    static ViewCard[] Cards(Enum_CardShowType t) { return All().Where(c => c.cardShowType == t).ToArray(); }
    static bool Lit(ViewCard c) { return c.transform.Find("EF").gameObject.activeSelf; }
    /// <summary>
    /// The first table card whose EF child is active, which marks a card that can be played now.
    /// Gives null when no table card is lit.
    /// </summary>
    static string Lit() { return Cards(Enum_CardShowType.Area).Where(Lit).Select(c => "card" + c.listid).FirstOrDefault(); }
    /// <summary>
    /// The stock card with the lowest listid, or null once the hand is empty. GetStuck relies on
    /// that null to switch from drawing to playing the lit card.
    /// </summary>
    static string Stock() { var h = Cards(Enum_CardShowType.Hand); return h.Length == 0 ? null : "card" + h.Min(c => c.listid); }
    static ViewCard Card(string name) { return All().First(c => "card" + c.listid == name); }
    static string Tip() { var t = Object.FindObjectOfType<UILevel_Tile>(); return t == null ? null : t.textTip.text; }
    static string Text(int id) { return Tools.BulitText(id); }

    /// <summary>Taps a button of one form when several forms have a button of that name.</summary>
    static void Tap(string form, string name)
    {
        var t = GameStart.Targets();
        // Picks the first target whose name matches and whose parent's name starts with the form.
        // Click is then given its position, counted from one, after "#".
        int i = t.FindIndex(p => p.Key == name && p.Value.transform.parent.name.StartsWith(form));
        Click("#" + (i + 1));
    }

    /// <summary>Draws everything, then plays what fits, until the buy popup shows.</summary>
    static void GetStuck()
    {
        while (!Shown<UILevel_Buy>()) Click(Stock() ?? Lit());
    }

    [Fact]
    public void UndoIsFreeOnceThenSpendsUndosThenSells()
    {
        Play(1);
        string hand = Ui.HandNum.text;
        Click(Stock());
        // One draw fills the light-power slider by a seventh, so it takes seven draws to fill it
        // (see the next-but-one test).
        Assert.Equal(1 / 7f, Ui.LightPower_Slider.value, 3);
        Click("btn_Undo"); Wait(0.6f);
        Assert.Equal(hand, Ui.HandNum.text);
        Assert.Equal(0, Ui.LightPower_Slider.value);
        // The first undo puts the drawn card back and resets the slider, but it leaves Data.Undo
        // at 9. Only the second undo, below, spends one (9 → 8).
        Assert.Equal(9, Data.Undo);
        while (Lit() == null) Click(Stock());
        string score = Ui.Score.text, lit = Lit();
        Vector3 at = Card(lit).transform.localPosition;
        Click(lit); Wait(1);
        Assert.NotEqual(score, Ui.Score.text);
        Click("btn_Undo"); Wait(1.1f);
        Assert.Equal(Enum_CardShowType.Area, Card(lit).cardShowType);
        // Undoing a played card moves it back to its old table position, within 0.01, and restores
        // the score.
        Assert.True((at - Card(lit).transform.localPosition).magnitude < 0.01f);
        Assert.Equal(score, Ui.Score.text);
        Assert.Equal(8, Data.Undo);

        Data.Undo = 0;
        hand = Ui.HandNum.text;
        Click(Stock());
        Click("btn_Undo");
        Assert.True(Shown<UILevel_Undo_Buy>());
        Click("btn_Buy"); Wait(0.6f);
        // With no undos left, undo opens a buy popup. Buying costs 500 coins (10000 → 9500) and
        // undoes the draw at once. With only 100 coins, the same buy opens the shop and spends
        // nothing.
        Assert.Equal(9500, Data.Coins);
        Assert.Equal(hand, Ui.HandNum.text);
        Assert.False(Shown<UILevel_Undo_Buy>());
        Data.Coins = 100;
        Click(Stock());
        Click("btn_Undo");
        Click("btn_Buy");
        Assert.True(Shown<UIShop>());
        Assert.Equal(100, Data.Coins);
    }

    [Fact]
    public void ItemsPutTheirRankOnThePileOrAreSold()
    {
        Play(1);
        Click("btn_Item");
        var picker = Object.FindObjectOfType<UILevel_Item>();
        Assert.Equal("2", picker.ItemnumShow[8].text);
        Assert.Equal("1", picker.ItemnumShow[0].text);
        Assert.True(picker.addShow[4].gameObject.activeSelf);
        // Using a wild takes one from Data.Item_Wild (2 → 1) and drops a type 3 card of point 10
        // on the pile. Every face-up table card then lights, so the wild matches any rank.
        Click("btn_Item_Wild"); Wait(1.4f);
        Assert.Equal(1, Data.Item_Wild);
        ViewCard wild = Cards(Enum_CardShowType.Lost).Single(c => c.card.type == 3);
        Assert.Equal(10, wild.card.point);
        Assert.All(Cards(Enum_CardShowType.Area).Where(c => c.card.face == 1), c => Assert.True(Lit(c)));

        Click("btn_Item");
        Click("btn_Item_6");
        Assert.Equal("750", Object.FindObjectOfType<UILevel_Item_Buy>().cost.text);
        Click("btn_Buy"); Wait(1.4f);
        // Item_6 is at 0, so picking it opens a 750-coin buy popup. Buying spends 750 (10000 →
        // 9250) and puts a type 2 card of point 6 on the pile. Item_6 stays at 0 because the
        // bought item is used at once.
        Assert.Equal(9250, Data.Coins);
        Assert.Equal(0, Data.Item_6);
        Assert.Contains(Cards(Enum_CardShowType.Lost), c => c.card.type == 2 && c.card.point == 6);
        Assert.False(Shown<UILevel_Item>());

        Data.Item_Wild = 0;
        Data.Coins = 1999;
        Click("btn_Item");
        Click("btn_Item_Wild");
        Assert.Equal("2000", Object.FindObjectOfType<UILevel_Item_Buy>().cost.text);
        Click("btn_Buy");
        Assert.True(Shown<UIShop>());
        // A wild costs 2000, so with 1999 coins buying opens the shop and the coins stay the same.
        Assert.Equal(1999, Data.Coins);
    }

    [Fact]
    public void LightPowerIsFullAfterSevenDrawsAndClearsATopCard()
    {
        Play(1);
        for (int i = 0; i < 6; i++) Click(Stock());
        Click("btn_LightPower");
        // Pressing light power after only six draws does nothing, so the score stays "0".
        Assert.Equal("0", Ui.Score.text);
        Click(Stock());
        Assert.Equal(1, Ui.LightPower_Slider.value);
        Assert.Equal(Text(100106), Tip());
        Click("btn_LightPower"); Wait(1);
        Assert.Equal("100", Ui.Score.text);
        Assert.Equal(0, Ui.LightPower_Slider.value);
        // A full slider clears one table card, scores 100 and empties the slider. A cleared card
        // is moved below y = -800, the same test ClearWithWilds uses for cards that have left the
        // table.
        Assert.Single(Cards(Enum_CardShowType.Area), c => c.transform.localPosition.y < -800);
    }

    [Fact]
    public void LightPowerSkipsLockedAndSunLockedCards()
    {
        Play(36);
        int sun = 0;
        for (int round = 0; round < 4; round++)
        {
            for (int i = 0; i < 7; i++) Click(Stock());
            // Before each press, notes every card that light power must skip: type 4, type 6 still
            // locked, or sun-locked. The sun count makes sure at least one sun-locked card was
            // really tested across the four rounds.
            var kept = Cards(Enum_CardShowType.Area).Where(c => c.card.type == 4 || c.card.type == 6 && c.card.lockCard != 0 || c.card.sunlock).ToList();
            sun += kept.Count(c => c.card.sunlock);
            Click("btn_LightPower"); Wait(1);
            Assert.All(kept, c => Assert.True(c.transform.localPosition.y > -800));
        }
        Assert.True(sun > 0);
    }

    [Fact]
    public void StuckOffersFiveCardsThenTheLoseScreenLeadsOn()
    {
        Play(1);
        GetStuck();
        Data.Coins = 999;
        Click("btn_Buy");
        Assert.True(Shown<UIShop>());
        Data.Coins = 10000;
        Click("btn_Closed");
        Click("btn_Buy"); Wait(0.5f);
        // Extra cards cost 1000 coins: 999 is too few and opens the shop, while 10000 leaves 9000.
        Assert.Equal(9000, Data.Coins);
        Assert.Equal("4", Ui.HandNum.text);
        Assert.False(Shown<UILevel_Buy>());
        GetStuck();
        Click("btn_Closed"); Wait(1.1f);
        Assert.True(Shown<UILevel_Lose>());
        // Closing the buy popup when stuck shows the lose screen and moves the top bar up above y
        // = 500. Lose-return then reloads scene 3 with a zero score, and lose-close goes to the
        // main city.
        Assert.True(Ui.top.transform.localPosition.y > 500);
        Click("btn_LoseReturn"); Wait(2);
        Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("0", Ui.Score.text);
        GetStuck();
        Click("btn_Closed");
        Click("btn_LoseClosed"); Wait(1);
        Assert.True(Shown<UIMainCity>());
    }

    /// <summary>Uses wilds and plays on them until <paramref name="left"/> cards are on the table or the prize
    /// popup shows, noting the prize the third box granted; returns the popup's boxes.</summary>
    static int[] ClearWithWilds(int left, out int[] granted)
    {
        granted = null;
        int uses = 0, coins = Data.Coins, undo = Data.Undo, wild = Data.Item_Wild;
        while (!Shown<UILevel_Box_Award>() && Cards(Enum_CardShowType.Area).Count(c => c.transform.localPosition.y > -800) > left)
        {
            Click("btn_Item"); Click("btn_Item_Wild"); uses++; Wait(1.4f);
            if (!Shown<UILevel_Box_Award>()) Click(Lit());
        }
        // Wilds are both granted by boxes and spent in the loop, so adding uses back separates the
        // prize from the spending. The order coins, wilds, undos matches the itemids 1, 10 and 11
        // that the test compares against.
        if (Shown<UILevel_Box_Award>()) granted = new[] { Data.Coins - coins, Data.Item_Wild - wild + uses, Data.Undo - undo };
        return Cards(Enum_CardShowType.AwardBox).Select(c => c.listid).ToArray();
    }

    [Fact]
    public void ThirdBoxRevealsItsPrizeAndTheWinWaitsForIt()
    {
        Play(1);
        Data.Item_Wild = 40;
        int[] granted;
        // The third box is held back until the last card, so the table is empty when it fills.
        L.BoxPowerNeed[2] = 99;
        ClearWithWilds(1, out granted);
        L.Power = L.BoxPowerNeed.Sum() - 2;
        Assert.Equal(8, ClearWithWilds(0, out granted).Length);
        Wait(2);
        Assert.All(Cards(Enum_CardShowType.AwardBox), b => Assert.False(b.transform.Find("BG/item").gameObject.activeSelf));
        // With the box popup up, the level score is still unsaved and the end screen waits until
        // the player opens card9003.
        Assert.Equal(0, Data.GetLevelScore(1));
        Assert.False(Shown<UILevel_End>());
        int coins = Data.Coins;
        Click("card9003"); Wait(1);
        // Opening the box changes no coins, because its prize was already granted when the popup
        // showed.
        Assert.Equal(coins, Data.Coins);
        var boxes = Cards(Enum_CardShowType.AwardBox);
        Assert.All(boxes, b => Assert.Equal(1, b.card.face));
        Assert.Single(boxes, Lit);
        Card opened = Card("card9003").card;
        int[] shown = new[] { opened.itemid == 1 ? opened.itemnum : 0, opened.itemid == 10 ? opened.itemnum : 0, opened.itemid == 11 ? opened.itemnum : 0 };
        Assert.Equal(shown, granted);
        Wait(3);
        Assert.False(Shown<UILevel_Box_Award>());
        Wait(3);
        Assert.True(Shown<UILevel_End>());
    }

    [Fact]
    public void AlreadyWonGoldBoxOffersFourBoxes()
    {
        Boot();
        Data.SetLevelGoldBox(1);
        Play(1);
        Data.Item_Wild = 40;
        int[] granted;
        // Once the gold box of level 1 is won, the box popup holds four boxes instead of eight.
        Assert.Equal(4, ClearWithWilds(0, out granted).Length);
    }

    [Fact]
    public void TutorialShowsTipsOnePerMoveAndLocksTheStockOnce()
    {
        Play(1, 1);
        Assert.Equal(Text(100000), Tip());
        string hand = Ui.HandNum.text;
        Click(Stock());
        // In the tutorial, the first stock tap draws nothing. Only after the lit card is played is
        // tip 9001 stored as seen and the stock free.
        Assert.Equal(hand, Ui.HandNum.text);
        Click(Lit());
        Assert.Null(Tip());
        Assert.True(Data.GetNewPlayTip(9001));
        Click(Stock());
        Assert.NotEqual(hand, Ui.HandNum.text);

        Play(7, 7);
        foreach (int id in new[] { 100005, 100006, 100007 })
        {
            Assert.Equal(Text(id), Tip());
            Click(Lit()); Wait(1);
        }
        Assert.Null(Tip());
        // Replaying level 7 shows no tips once they have been seen.
        Play(7, 7);
        Assert.Null(Tip());
    }

    [Fact]
    public void ItemTutorialWalksThroughAFreeItem()
    {
        Play(3, 3);
        string lit = Lit();
        Click(lit);
        // During the item tutorial, playing the lit card is refused, so the card stays on the
        // table.
        Assert.Equal(Enum_CardShowType.Area, Card(lit).cardShowType);
        Click("btn_Item");
        Assert.Equal(Text(100002), Tip());
        Assert.False(Object.FindObjectOfType<UILevel_Item>().ItemShow[0].gameObject.activeSelf);
        Click("btn_Closed");
        Assert.True(Shown<UILevel_Item>());
        Click("btn_Item_6");
        Assert.Equal(Text(100003), Tip());
        Click("btn_Buy"); Wait(1.4f);
        // The tutorial's item is free: coins stay at 10000 and the card of point 6 still reaches
        // the pile.
        Assert.Equal(10000, Data.Coins);
        Assert.Contains(Cards(Enum_CardShowType.Lost), c => c.card.type == 2 && c.card.point == 6);
        Assert.Equal(Text(100004), Tip());
        Click(Lit());
        Assert.Null(Tip());
        Assert.True(Data.GetNewPlayTip(9003));
    }

    [Fact]
    public void OneTimeTipsShowOnce()
    {
        Play(1);
        string wrong = Cards(Enum_CardShowType.Area).Where(c => c.card.face == 1 && !Lit(c)).Select(c => "card" + c.listid).First();
        Click(wrong);
        Assert.Equal(Text(100103), Tip());
        // Several forms have a btn_Closed, so Tap picks the one on the tip form. Tapping the wrong
        // card again then shows no tip.
        Tap("UILevel_Tile", "btn_Closed");
        Click(wrong);
        Assert.Null(Tip());
        while (Lit() == null) Click(Stock());
        Click(Stock());
        Assert.Equal(Text(100100), Tip());
        Click("btn_Undo"); Wait(0.6f);
        Assert.Equal(Text(100101), Tip());
        Tap("UILevel_Tile", "btn_Closed");
        Click(Stock()); Click(Stock());
        Click("btn_Undo"); Wait(0.6f);
        // The undo tip, 100101, is shown once. A second draw-and-undo brings no tip.
        Assert.Null(Tip());
    }
}
