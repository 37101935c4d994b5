/*
 * Plays the level screen of a booted game through clicks and timed waits, then checks the level
 * state read through L against screen text, sliders, sprites and the captured logs. Enter boots
 * twice so that setup changes to player data are in place before the map loads, then taps map,
 * level and Start. Play, Draw and Step build player moves on Click, and each test picks between
 * playing and drawing from L.List_SeletCards, treating a negative first entry as no playable card.
 * Every test ends with NoFault, which scans the log captured since Enter.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// Enter points Debug output here on each call and nothing clears it, so a test that enters
    /// twice has both rounds checked by NoFault.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// The lookup runs again on every read, so it finds the live LevelControl after a reboot
    /// instead of holding an old one.
    /// </summary>
    static LevelControl Lc { get { return (LevelControl)UnityEngine.Object.FindObjectOfType(typeof(LevelControl)); } }
    static ViewCard[] Views() { return UnityEngine.Object.FindObjectsOfType(typeof(ViewCard)).Cast<ViewCard>().ToArray(); }
    /// <summary>
    /// Scans every ViewCard on each call, and First throws if no view has that listid, so call it
    /// only for cards still on screen.
    /// </summary>
    static ViewCard V(int id) { return Views().First(v => v.listid == id); }
    static Transform T(string name) { return UnityHelps.FindTheChild(GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS), name); }
    static string Txt(string name) { return T(name).GetComponent<Text>().text; }
    /// <summary>
    /// True when the card view's child "EF" is active; the start test compares it with the set of
    /// fitting cards.
    /// </summary>
    static bool Lit(int id) { return V(id).transform.Find("EF").gameObject.activeSelf; }
    static int Stock { get { return L.List_HandCards.Count; } }
    /// <summary>
    /// Last throws on an empty discard list, so read it only once a level has dealt.
    /// </summary>
    static Card Top { get { return L.List_LostCards.Last(); } }
    /// <summary>
    /// Points fit when they differ by 1 or by 12: 6 and 7 fit (d = 1), 1 and 13 fit (d = 12), 6 and
    /// 8 do not (d = 2).
    /// </summary>
    static bool Fits(Card a, Card b) { int d = Math.Abs(a.point - b.point); return d == 1 || d == 12; }

    /// <summary>From boot: a player with the given best level enters the map, taps Level_n and Start.</summary>
    void Enter(int n, int max = 81, Action setup = null)
    {
        // The first boot creates the player data that the lines below write to; the second boot
        // starts the game again from that data.
        Boot();
        Data.MaxLevel = max;
        // Marks the level reward as taken, so the tap on Level_n opens the start popup instead of
        // the reward popup that a first tap opens.
        Data.SetLevelAward(n);
        setup?.Invoke();
        Boot();
        // Set after both boots, so boot output is never checked by NoFault.
        Debug.Out = log;
        Click("btn_Enter"); Wait(1); Click("Level_" + n); Wait(1); Click("btn_Start"); Wait(1.5f);
    }
    /// <summary>
    /// Each card view is clicked by the name "card" plus its listid.
    /// </summary>
    void Play(int id) { Click("card" + id); Wait(1); }
    /// <summary>
    /// Draws by clicking the lowest listid among views shown as Hand; Min throws when none is left.
    /// </summary>
    void Draw() { Play(Views().Where(v => v.cardShowType == Enum_CardShowType.Hand).Min(v => v.listid)); }
    /// <summary>One move as a plain player: a playable card (prefer matches), else the stock.</summary>
    bool Step(Func<int, bool> prefer = null)
    {
        var sel = L.List_SeletCards;
        // OrderByDescending on a bool puts preferred ids first and keeps list order among equals:
        // for [3, 7, 9] with prefer(7) true it plays 7, and with no prefer it plays 3.
        if (sel.Count > 0 && sel[0] >= 0) Play(sel.OrderByDescending(i => prefer != null && prefer(i)).First());
        else if (Stock > 0) Draw();
        else return false;
        // Returns false only when nothing is playable and the stock is empty, so callers wrap it
        // in Assert.True to fail instead of looping forever.
        return true;
    }
    void NoFault() { Assert.DoesNotContain("[exception]", log.ToString()); }

    [Fact]
    public void StartDealsTableStockAndDiscardWithHighlightsAndBackground()
    {
        Enter(2);
        // Level 2 deals 15 table cards, 36 stock cards and a discard of point 6 and color 4.
        Assert.Equal(15, L.Dic_AreaCards.Count);
        Assert.Equal(36, Stock);
        Assert.Equal("36", Txt("HandNum"));
        Assert.Equal(6, Top.point);
        Assert.Equal(4, Top.color);
        var fit = L.List_TopCards.Where(i => Fits(Top, L.Dic_AreaCards[i])).ToList();
        Assert.NotEmpty(fit);
        // The highlight list must hold exactly the fitting top cards, in the same order.
        Assert.Equal(fit, L.List_SeletCards);
        // Checks every table card, covered ones included: lit exactly when it is in the fitting
        // set.
        Assert.All(L.Dic_AreaCards.Keys, i => Assert.Equal(fit.Contains(i), Lit(i)));
        Assert.All(L.List_TopCards, i => Assert.Equal(1, L.Dic_AreaCards[i].face));
        Assert.Equal("BG_1", T("BG").GetComponent<Image>().sprite.name);
        NoFault();
        // Level 21 still has playable cards but must show no highlight.
        Enter(21);
        Assert.NotEmpty(L.List_SeletCards);
        Assert.DoesNotContain(Views(), v => v.transform.Find("EF").gameObject.activeSelf);
        Assert.Equal("BG_2", T("BG").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PlayingAFittingCardMovesItToTheDiscardFlipsWhatItCoveredAndScoresTheCombo()
    {
        Enter(2);
        int score = 0, combo = 0, turned = 0;
        // Keeps playing until three plays in a row have scored and at least one covered card has
        // turned up.
        while (combo < 3 || turned == 0)
        {
            var sel = L.List_SeletCards;
            // A draw ends the combo, so the expected bonus restarts at zero.
            if (sel[0] < 0) { Draw(); combo = 0; continue; }
            int id = sel[0];
            Card c = L.Dic_AreaCards[id];
            // Taken before the play, so after it the top cards that were in this list are the ones
            // the play uncovered.
            var under = L.Dic_AreaCards.Keys.Where(i => !L.List_TopCards.Contains(i)).ToList();
            Play(id);
            // Each play adds 100 plus 10 per earlier play in the combo: three in a row add 100,
            // 110 and 120, 330 in all.
            score += 100 + 10 * combo++;
            Assert.Same(c, Top);
            Assert.Equal(Enum_CardShowType.Lost, V(id).cardShowType);
            Assert.Equal(score.ToString(), Txt("Score"));
            var up = L.List_TopCards.Intersect(under).ToList();
            Assert.All(up, i => Assert.Equal(1, V(i).card.face));
            turned += up.Count;
        }
        int miss = L.List_TopCards.First(i => !L.List_SeletCards.Contains(i));
        Click("card" + miss);
        // Read before the wait, so the test sees the card tilted while its shake is still running.
        Assert.NotEqual(0f, V(miss).transform.localEulerAngles.z);
        Wait(1);
        Assert.Equal(score.ToString(), Txt("Score"));
        Assert.Contains(miss, L.Dic_AreaCards.Keys);
        // A wrong tap leaves score and table as they were and only logs the sound.
        Assert.Contains("sound: cuowu", Sounds.ToString());
        NoFault();
    }

    [Fact]
    public void DrawingMovesTheStockTopToTheDiscardEndsTheComboAndFillsLightPower()
    {
        Enter(2);
        while (L.List_SeletCards[0] < 0) Draw();
        Play(L.List_SeletCards[0]);
        // The first stock entry is what the next draw must move to the discard, face up.
        Card next = L.List_HandCards[0];
        int stock = Stock;
        Draw();
        Assert.Same(next, Top);
        Assert.Equal(1, next.face);
        Assert.Equal((stock - 1).ToString(), Txt("HandNum"));
        // One draw leaves the bar at one seventh; LightPower 7 below shows it as full.
        Assert.Equal(1 / 7f, T("LightPower_Slider").GetComponent<Slider>().value, 3);
        while (L.List_SeletCards[0] < 0) Draw();
        int before = L.Score;
        Play(L.List_SeletCards[0]);
        // The play right after a draw scores only the base 100, since the draw ended the combo.
        Assert.Equal(before + 100, L.Score);
        // If each draw added one, eight draws would pass 7, so the exact 7 relies on the value
        // stopping at its maximum.
        for (int i = 0; i < 8; i++) Draw();
        Assert.Equal(7, L.LightPower);
        Assert.Equal(1f, T("LightPower_Slider").GetComponent<Slider>().value);
        Assert.True(T("LightPower_Ae").gameObject.activeSelf);
        NoFault();
    }

    [Fact]
    public void ClickCardsUnlockTypeFourAndClearingEnergyUnlocksKeepers()
    {
        Enter(7);
        // Level 7 has a top card whose click flag is 1.
        int key = L.Dic_AreaCards.Keys.First(i => L.Dic_AreaCards[i].click == 1 && L.List_TopCards.Contains(i));
        var locks = L.Dic_AreaCards.Values.Where(c => c.type == 4).ToList();
        Assert.NotEmpty(locks);
        int lost = L.List_LostCards.Count, score = L.Score;
        Play(key);
        Assert.DoesNotContain(key, L.Dic_AreaCards.Keys);
        Assert.DoesNotContain(Views(), v => v.listid == key);
        // That card leaves table and screen without going to the discard or scoring, and every
        // type 4 card turns into an unlocked type 1.
        Assert.Equal(lost, L.List_LostCards.Count);
        Assert.Equal(score, L.Score);
        Assert.All(locks, c => Assert.True(c.type == 1 && c.lockCard == 0));
        Assert.Contains("sound: Card_open", Sounds.ToString());

        Enter(12);
        // Checks i >= 0 before the lookup, since the list can start with a negative entry.
        Func<int, bool> energy = i => i >= 0 && L.Dic_AreaCards[i].type == 7;
        while (!L.List_SeletCards.Any(energy)) Assert.True(Step());
        int e = L.List_SeletCards.First(energy), undos = L.list_Undo.Count;
        Play(e);
        // Playing an energy card pushes one undo entry, and undo must put the card back and pop
        // that entry.
        Assert.Equal(undos + 1, L.list_Undo.Count);
        Click("btn_Undo"); Wait(1);
        Assert.Contains(e, L.Dic_AreaCards.Keys);
        Assert.Equal(undos, L.list_Undo.Count);
        var keepers = L.Dic_AreaCards.Values.Where(c => c.type == 6).ToList();
        Assert.NotEmpty(keepers);
        Assert.All(keepers, k => Assert.True(k.face == 0 && k.lockCard == 1));
        // Keepers (type 6) stay face down and locked while any type 7 card is left; Step prefers
        // type 7 cards so they leave first.
        while (L.Dic_AreaCards.Values.Any(c => c.type == 7))
        {
            Assert.All(keepers, k => Assert.Equal(1, k.lockCard));
            Assert.True(Step(i => L.Dic_AreaCards[i].type == 7));
        }
        Assert.All(keepers, k => Assert.True(k.face == 1 && k.lockCard == 0));
        NoFault();
    }

    [Fact]
    public void PowerBoxesAddFourStockCardsAndTheBarAndStarsFollowTheRow()
    {
        // Twenty wild items let the test get past a dead end without drawing, so the stock changes
        // only when a box is reached.
        Enter(2, 81, () => Data.Item_Wild = 20);
        var row = Game.StaticData.Data_level[2];
        int box = 0;
        while (box < 2)
        {
            int stock = Stock;
            if (L.List_SeletCards[0] < 0) { Click("btn_Item"); Click("btn_Item_Wild"); Wait(1.5f); }
            else Play(L.List_SeletCards[0]);
            // Power 6 and 15 mark the two boxes: each adds four stock cards and turns its box
            // image white.
            if (L.Power == 6 || L.Power == 15)
            {
                Assert.Equal(stock + 4, Stock);
                Assert.Equal(Color.white, T(++box == 1 ? "box1" : "box2").GetComponent<Image>().color);
            }
            else Assert.Equal(stock, Stock);
            // The bar shows score over 8000, capped at 1: 4000 gives 0.5 and 9000 gives 1.
            Assert.Equal(Mathf.Min(L.Score / 8000f, 1), T("Score_Slider").GetComponent<Slider>().value, 3);
            // The first star sprite becomes item_7 only when the score is strictly above Star01.
            Assert.Equal(L.Score > row.Star01, T("star01").GetComponent<Image>().sprite.name == "item_7");
        }
        Assert.NotEqual(Color.white, T("goldbox").GetComponent<Image>().color);
        NoFault();
    }

    [Fact]
    public void WinningScoresStockShowsEndSavesAndOpensNextLevelOnTheMap()
    {
        // The best level is 5, so winning level 5 must open level 6.
        Enter(5, 5);
        while (L.Dic_AreaCards.Count > 1 || L.List_SeletCards[0] < 0) Assert.True(Step());
        // Reads the private PowerNum to predict the last play's score, 100 plus 10 per combo step:
        // PowerNum 4 gives 140.
        int gain = L.Score + 100 + 10 * (int)typeof(LevelControl).GetField("PowerNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Lc);
        Play(L.List_SeletCards[0]);
        // Each stock card left adds 200: 3 left adds 600.
        Assert.Equal(gain + 200 * Stock, L.Score);
        // The wait grows by 0.05 s per stock card left before the score text is read: 10 cards
        // give 1.1 s.
        Wait(0.6f + 0.05f * Stock);
        Assert.Equal(L.Score.ToString(), Txt("Score"));
        Assert.Contains("[PopUP] UILevel_End", Screen());
        Assert.Equal(L.Score.ToString(), T("UILevel_End(Clone)").Find("Score").GetComponent<Text>().text);
        Assert.Equal(L.Score, Data.GetLevelScore(5));
        var row = Game.StaticData.Data_level[5];
        // Each star needs a score strictly above its threshold, so a score equal to Star02 earns
        // only one star.
        int stars = L.Score > row.Star03 ? 3 : L.Score > row.Star02 ? 2 : L.Score > row.Star01 ? 1 : 0;
        Assert.Equal(stars, Data.GetLevelStar(5));
        Assert.Equal(6, Data.MaxLevel);
        Click("btn_Next");
        Wait(4);
        Assert.Contains("[Normal] UIMainCity", Screen());
        Assert.Equal(6, Game.SeletLevel);
        Assert.Equal(T("Level_6").position, T("SeletLevel").position);
        Assert.Contains("[PopUP] UIMainCity_Selet", Screen());
        NoFault();
    }

    [Fact]
    public void ClosedButtonLeadsBackToTheMap()
    {
        Enter(2);
        Click("btn_Closed");
        Wait(1);
        // Closing the level must load the scene with build index 2 and show the map.
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("[Normal] UIMainCity", Screen());
        NoFault();
    }

    [Fact]
    public void TopCardsFollowTiltedOverlapsAndUncoveredCardsTurnUp()
    {
        Enter(4);
        // On level 4, cards 10 to 15 start on top, and card 8 lies face down under them.
        Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, L.List_TopCards);
        Assert.Equal(0, L.Dic_AreaCards[8].face);
        while (L.Dic_AreaCards.ContainsKey(12)) Assert.True(Step(i => i == 12));
        Assert.Contains(8, L.List_TopCards);
        Assert.Equal(1, L.Dic_AreaCards[8].face);
        NoFault();
    }

    [Fact]
    public void SunLocksNearbyTopCardsUntilItLeaves()
    {
        Enter(36);
        // Level 36 has a type 10 card on top; the top cards within 250 units of its position must
        // be exactly the sun-locked list, in the same order.
        int sun = L.Dic_AreaCards.Keys.First(i => L.Dic_AreaCards[i].type == 10 && L.List_TopCards.Contains(i));
        var near = L.List_TopCards.Where(i => i != sun && (L.Dic_AreaCards[i].Pos - L.Dic_AreaCards[sun].Pos).magnitude <= 250).ToList();
        Assert.NotEmpty(near);
        Assert.Equal(near, L.List_TopSunLock);
        Assert.All(near, i => Assert.Equal("013", V(i).transform.Find("BG").GetComponent<Image>().sprite.name));
        // Locked cards are never playable, and tapping one does not score.
        Assert.DoesNotContain(L.List_SeletCards, near.Contains);
        int score = L.Score;
        Click("card" + near[0]);
        Assert.Equal(score, L.Score);
        while (L.Dic_AreaCards.ContainsKey(sun)) Assert.True(Step(i => i == sun));
        Assert.Empty(L.List_TopSunLock.Intersect(near));
        Assert.All(near, i => Assert.False(V(i).card.sunlock));
        NoFault();
    }

    [Fact]
    public void BossTakesAHitAndUsesUpTheDiscardCard()
    {
        Enter(66);
        int b9 = L.Dic_AreaCards.Keys.First(i => L.Dic_AreaCards[i].type == 9);
        Card boss = L.Dic_AreaCards[b9];
        while (!L.List_SeletCards.Contains(b9)) Assert.True(Step(i => false));
        Assert.Equal(boss.color, Top.color);
        int lost = L.List_LostCards.Count, stock = Stock;
        Play(b9);
        Assert.Equal(8, boss.type);
        Assert.Equal(2, boss.hp);
        Assert.Same(boss, L.Dic_AreaCards[b9]);
        // The first hit leaves the boss on the table as type 8 with hp 2, uses up the discard top
        // and leaves the stock alone.
        Assert.Equal(lost - 1, L.List_LostCards.Count);
        Assert.Equal(stock, Stock);
        while (!L.List_SeletCards.Contains(b9)) Assert.True(Step(i => false));
        // The second time the boss is played because its point fits, and it turns into a plain
        // type 1 card that stays on the table.
        Assert.True(Fits(Top, boss));
        Play(b9);
        Assert.Equal(1, boss.type);
        Assert.Contains(b9, L.Dic_AreaCards.Keys);
        NoFault();
    }

    [Fact]
    public void PowerFallsBackToTheLastBoxWhenAComboEnds()
    {
        Enter(8);
        float p = 0;
        while (p <= 6)
        {
            // Plays while it can; p is taken just before each draw.
            if (L.List_SeletCards[0] >= 0) { Play(L.List_SeletCards[0]); continue; }
            p = L.Power;
            int stock = Stock;
            Draw();
            // A draw that ends a combo drops Power to 6 if it had reached 6, else to 0: p = 9
            // gives 6, p = 4 gives 0, and that segment's slider empties.
            Assert.Equal(p >= 6 ? 6 : 0, L.Power);
            Assert.Equal(stock - 1, Stock);
            Assert.Equal(0f, T(p >= 6 ? "Power1" : "Power").GetComponent<Slider>().value);
        }
        NoFault();
    }

    [Fact]
    public void StarsNeedAScoreAboveEachThreshold()
    {
        Enter(2);
        var row = Game.StaticData.Data_level[2];
        // Overrides the level's thresholds after entering: a score of 210 gives one star and 330
        // gives two, since each needs a score strictly above.
        row.Star01 = 100; row.Star02 = 210; row.Star03 = 330;
        int combo = 0;
        while (combo < 3)
        {
            if (L.List_SeletCards[0] < 0) { Draw(); combo = 0; continue; }
            Play(L.List_SeletCards[0]);
            combo++;
        }
        int s = L.Score;
        Assert.Equal(s > 100 ? (s > 210 ? (s > 330 ? 3 : 2) : 1) : 0, L.Star);
        Assert.Equal(s > 210, T("star02").GetComponent<Image>().sprite.name == "item_7");
        Assert.Equal(s > 330, T("star03").GetComponent<Image>().sprite.name == "item_7");
        NoFault();
    }

    [Fact]
    public void ABestScoreIsKeptWhenTheWinDoesNotBeatIt()
    {
        // A saved best of 99999 with one star must survive a weaker win.
        Enter(5, 81, () => { Data.SetLevelScore(5, 99999); Data.SetLevelStar(5, 1); });
        while (L.Dic_AreaCards.Count > 0) Assert.True(Step());
        Wait(10);
        Assert.Contains("[PopUP] UILevel_End", Screen());
        Assert.Equal(99999, Data.GetLevelScore(5));
        Assert.Equal(1, Data.GetLevelStar(5));
        Assert.False(Game.NewScore);
        // Enter's default best level is 81, and winning level 5 leaves it there.
        Assert.Equal(81, Data.MaxLevel);
        NoFault();
    }
}
