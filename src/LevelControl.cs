/*
 * Runs one level of a card-matching game on a Unity object. Start builds a shuffled 52-card pool,
 * lays out area cards from a level prefab, and deals one face-up discard card and a face-down hand
 * from what is left. It then creates the card views and registers MessageCenter listeners. An area
 * card whose point is one away from the discard top (ace and king count as adjacent) moves onto
 * the discard pile, and the front hand card can be drawn; each move pushes an undo record and a
 * LostTopNum entry that undo pops in reverse. After every change TopCardFind, SunLockCard and
 * LightCard run in that order, because playability depends on which cards are uncovered and which
 * of those are sun-locked. Consecutive area plays build a combo that raises score and a power
 * meter; power thresholds grant extra hand cards and an award box, and emptying the area wins
 * unless that box is still open.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{

    /// <summary>
    /// Level id used for layout, fixed cards, background and award odds; newPlayerLevel may set it
    /// to a tip variant offset by Const.TipLevelNum. Stars, saved scores, gold-box state and level
    /// unlocking use Singleton&lt;Game&gt;.Instance.SeletLevel instead.
    /// </summary>
    private int SeletLevel = 1;
    /// <summary>
    /// Number of area cards that took a card from the pool, which is every card whose click is not
    /// 1. HandCardsData deals 52 - AreaNum - 1 hand cards, so the discard card and the hand use up
    /// the rest.
    /// </summary>
    private int AreaNum;

    /// <summary>
    /// Hand card views get consecutive negative ids. CreatHandCards advances HandLastNum for each
    /// new view, HandTopNum is the id of the front hand card, and each draw moves it up by one.
    /// Negative ids let undo records tell a hand draw (listid &lt; 0) from an area play, and
    /// waitHandScore walks HandTopNum..HandLastNum as the remaining hand.
    /// </summary>
    private int HandTopNum = -2999;
    private int HandLastNum = -3000;
    /// <summary>
    /// Deck size: the shuffle bound in iniCardPoint and the total used to size the hand.
    /// </summary>
    private int maxAreaCard = 52;
    /// <summary>
    /// Cleared when the level data has level_Tile 0. LightCard then sends no highlights, and new
    /// views are created without the highlight flag.
    /// </summary>
    private bool Tile = true;
    /// <summary>
    /// Whether the third power box gives the gold award set; false once this level's gold box has
    /// been claimed.
    /// </summary>
    private bool Goldbox = true;
    /// <summary>
    /// Discard-pile id for cards that come from neither the area nor the hand. The starting discard
    /// card uses -1, and CreadItemCard decrements it before each use, so item cards get -2, -3 and
    /// so on.
    /// </summary>
    private int CreatcardNum = -1;
    /// <summary>
    /// Blocks area clicks, undo and light power while an undo or item creation is pending. It is
    /// cleared by the 'Lock' messages, by CreadItemCard, and by the tip steps on level 9003.
    /// </summary>
    private bool UndoLock;
    /// <summary>
    /// Blocks hand clicks while a new-player tip sequence is running.
    /// </summary>
    private bool HandLock;
    /// <summary>
    /// Combo count since the last draw or undo: each area card scores 100 + 10 * PowerNum, and
    /// RemovePower resets it to zero.
    /// </summary>
    private int PowerNum;
    private int BuyItemIndex;
    /// <summary>
    /// Type 7 cards still in the area. When it reaches zero, every type 6 card gets lockCard 0.
    /// </summary>
    private int EnergyCardNum;
    /// <summary>
    /// Set once the type 6 cards have been unlocked, so the unlock and its messages happen at most
    /// once per level.
    /// </summary>
    private bool keeperUnLock;
    /// <summary>
    /// Set after one award box has been opened, so later box clicks are ignored.
    /// </summary>
    private bool awardlock;
    /// <summary>
    /// When true (level 9001), drawing from the hand does not charge light power.
    /// </summary>
    private bool LPlock;
    /// <summary>
    /// Index in _List_award_item where the largest award entry ends up after the granted entry is
    /// moved to the end; faceBox flags the box that shows it.
    /// </summary>
    private int awardbigbox;
    /// <summary>
    /// Set when the third power box is reached, so emptying the area does not win yet. faceBox
    /// clears it and then starts the held-back win.
    /// </summary>
    private bool boxlockEndGame;

    /// <summary>
    /// Ids of the discard-pile cards from bottom to top, kept parallel to level.List_LostCards:
    /// area listids, negative hand ids or created-card ids. Its top is the view id the boss-hit
    /// animation starts from.
    /// </summary>
    private Stack<int> LostTopNum = new Stack<int>();
    /// <summary>
    /// Score added by each area play since undo history was last cleared, so an undo can subtract
    /// exactly what that play gave.
    /// </summary>
    private Stack<int> UndoScore = new Stack<int>();

    /// <summary>
    /// Twice the card diagonal. RectVsRect reports no overlap, without testing edges, for centers
    /// farther apart than this.
    /// </summary>
    private float Maxdistance = 2 * (float)Math.Pow(Math.Pow(Const.int_CardWight, 2) + Math.Pow(Const.int_CardHight, 2), 0.5);

    /// <summary>
    /// Award entries shown by the box screen; LevelBox3 fills it and puts the granted entry last.
    /// </summary>
    private List<Award_item> _List_award_item = new List<Award_item>();
    /// <summary>
    /// Top card ids captured just before an area undo puts a card back, so LastToAreaLock can turn
    /// face down the cards the restored card now covers.
    /// </summary>
    private List<int> undoTopCards = new List<int>();


    /// <summary>
    /// Copies of the area cards as first laid out, keyed by listid; LastToAreaLock reads their
    /// original face from here.
    /// </summary>
    public Dictionary<int, Card> Ini_AreaCards = new Dictionary<int, Card>();
    /// <summary>
    /// Pool of point/color pairs not yet dealt. Every setup step takes cards from it, so Start's
    /// call order decides which step gets which cards.
    /// </summary>
    private List<CardPoint> Lis_CardPoint = new List<CardPoint>();
    /// <summary>
    /// Layout tiles read from the level prefab, one per child object.
    /// </summary>
    private List<CardTile> listIniCardTile = new List<CardTile>();
    Level level = new Level();

    /// <summary>
    /// The setup order matters. The pool must exist before fixed cards are taken from it, and fixed
    /// cards must be taken before area cards claim pool cards. The discard card is dealt before the
    /// hand, because the hand takes every card left. Top, sun-lock and playable sets must be known
    /// before views are created, since the views receive highlight and sun-lock flags.
    /// </summary>
    void Start()
    {

        newPlayerLevel();

        iniCardPoint();

        iniLostCardHardCard();

        FiletoData();

        LostCardsData();

        HandCardsData();

        TopCardFind();

        // Sun locks are computed before SeletCards because a sun-locked card is never playable.
        SunLockCard();

        SeletCards();
        iniEnergyCardNum();
        // CreatAreaCards reads level.Dic_AreaCards[i] for i = 0..Count-1. This works because
        // FiletoData adds every prefab tile under its listid 0..N-1.
        CreatAreaCards();
        CreatLastCards();
        CreatHandCards();
        iniItemShow();
        inilevelBoxAward();
        iniUndo();
        // Copied after layout and before any move, so Ini_AreaCards holds the starting state.
        iniIni_AreaCards();

        SendNewPlayerTip();

        iniBG();

        // Card messages: 'onClickArea' carries the listid of a clicked area card, 'onClickHand'
        // the id of a clicked hand card, and 'onClickAwardBox' the id of a clicked award box.
        MessageCenter.AddMsgListener("Card", (KeyValuesUpdate p) =>
        {
            if (UndoLock) return;
            if (p.Key == "onClickArea")
            {

                // Only uncovered cards can be played; clicks on covered cards are ignored and send
                // no error message.
                if (!level.List_TopCards.Contains((int)p.Values))
                {
                    return;
                }
                // The area card is tested against the current discard top. LostVsAreaCard also
                // accepts click cards and a wild discard.
                if (LostVsAreaCard(level.List_LostCards[level.List_LostCards.Count - 1], level.Dic_AreaCards[(int)p.Values], (int)p.Values))
                {
                    Debug.Log("ItemShow6tip");
                    level.ClickTime++;
                    ListenNewPlayerTip();
                    // Click cards (click == 1) are removed without touching the discard pile,
                    // score or undo history. Their removal turns every type 4 card into a normal
                    // unlocked card.
                    if (level.Dic_AreaCards[(int)p.Values].click == 1)
                    {
                        Debug.Log("点击");
                        AreaClikCard((int)p.Values);
                        AreaLockCard();
                        MessageCenter.SendMessage("UI", new KeyValuesUpdate("CardUnLock", 0));
                    }
                    else
                    {
                        // After a normal play the buy screen can open. SeletCards leaves the list
                        // empty only when nothing is playable and the hand is empty; if area cards
                        // remain then, the buy screen offers more hand cards.
                        AreaToLostCard((int)p.Values);
                        if (level.List_SeletCards.Count == 0 && level.Dic_AreaCards.Count != 0)
                            UIManager.GetInstanes().ShowUIForms("UILevel_Buy");
                    }


                    // The level is won when the area is empty, unless the third power box is open;
                    // in that case faceBox starts the win after the box is handled.
                    if (level.Dic_AreaCards.Count == 0 && !boxlockEndGame)
                    {
                        GameWin();
                    }
                }
                else
                {
                    // A rejected click shows tip 4 once and sends 'ErrCard' with the clicked id to
                    // the card views.
                    if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(4))
                    {
                        NewTip(4, 100103);
                    }
                    KeyValuesUpdate _k = new KeyValuesUpdate("ErrCard", p.Values);
                    MessageCenter.SendMessage("Card", _k);
                }

            }



            if (p.Key == "onClickHand")
            {
                if (HandLock) return;
                // Only the front hand card responds; clicks on other hand cards do nothing.
                if ((int)p.Values == HandTopNum)
                {
                    // The list holds area ids when something is playable, and only the negative
                    // HandTopNum when nothing is. When area plays exist, tip 1 is shown once and a
                    // random playable card is hinted, but the draw still happens.
                    if (level.List_SeletCards.Count != 1 || level.List_SeletCards[0] >= 0)
                    {
                        if (level.List_SeletCards.Count != 0)
                        {
                            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(1))
                            {
                                NewTip(1, 100100, 4);
                            }
                            // Integer Random.Range excludes the upper bound, so ran is always a
                            // valid index.
                            int ran = UnityEngine.Random.Range(0, level.List_SeletCards.Count);
                            MessageCenter.SendMessage("Card", new KeyValuesUpdate("HandtoLostTip", level.List_SeletCards[ran]));

                        }
                    }

                    // A player draw records undo, charges light power and resets the combo.
                    HandToLastCards();
                    // The last hand card was just drawn and nothing is playable, so the buy screen
                    // opens.
                    if (level.List_SeletCards.Count == 0 && level.Dic_AreaCards.Count != 0)
                        UIManager.GetInstanes().ShowUIForms("UILevel_Buy");


                }



            }

            if (p.Key == "onClickAwardBox")
            {
                if (awardlock) return;
                // Only the first opened box is handled, because faceBox sets awardlock.
                faceBox((int)p.Values);
            }
        });

        // Buying hand cards costs 1000 coins. On success five cards are appended to the hand and
        // undo history is cleared. Views for the whole hand are then created again with fresh
        // consecutive ids, and HandTopNum moves to the first of them. One card is drawn 0.2 s
        // later without an undo record.
        MessageCenter.AddMsgListener("Buy", (KeyValuesUpdate p) =>
        {
            if (p.Key == "Card")
            {
                int price = 1000;
                if (price > Singleton<Game>.Instance.PlayerData.Coins)
                {
                    Debug.Log("消耗不足");
                    UIManager.GetInstanes().ShowUIForms("UIShop");
                }
                else
                {
                    Singleton<Game>.Instance.PlayerData.Coins -= price;
                    MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow", Singleton<Game>.Instance.PlayerData.Coins));

                    MessageCenter.SendMessage("UI", new KeyValuesUpdate("CloseBuy", 0));
                    AddHandCards(5);
                    RemoveUodoList(true);
                    CreatHandCards(0);

                    StartCoroutine(waitHandToLast(0.2f));


                }
            }
        });

        // Undo spends the free undo first, then one owned undo. With neither left, the undo buy
        // screen opens and nothing is undone.
        MessageCenter.AddMsgListener("Undo", p =>
        {
            if (UndoLock)
                return;
            if (p.Key == "Undo")
            {
                // History is empty after buys, light power, items and boss hits, since each of
                // those clears it.
                if (level.list_Undo.Count > 0)
                {
                    if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(2))
                    {
                        NewTip(2, 100101);
                    }

                    if (level.FreeUndo > 0 || Singleton<Game>.Instance.PlayerData.Undo > 0)
                    {
                        RemeveUndo();
                    }
                    else
                    {
                        UIManager.GetInstanes().ShowUIForms("UILevel_Undo_Buy");
                        return;
                    }
                    UndoCommon();





                }

            }



        });

        // The 'Lock' messages end an undo started by UndoCommon. 'UndoHand' only releases the
        // click lock. 'UndoArea' first recomputes top cards and sun locks with the restored card
        // in place, then turns face down the cards it covers again, then releases the lock.
        MessageCenter.AddMsgListener("Lock", p =>
        {
            if (p.Key == "UndoHand")
            {
                UndoLock = false;
            }
            if (p.Key == "UndoArea")
            {
                TopCardFind();
                SunLockCard();
                LastToAreaLock();
                UndoLock = false;
            }

        });

        // Item ids 0–7 and 8 map to the counters in addItem. Buying costs 750 for ids below 8 and
        // 2000 for id 8, and is free on level 9003 while its tip is unseen. A bought item is added
        // and used at once, so the stored count ends where it started.
        MessageCenter.AddMsgListener("Item", p =>
        {
            if (p.Key == "UseItem")
            {
                int itemIndex = (int)p.Values;
                useItem(itemIndex);
            }

            if (p.Key == "BuyItem")
            {
                int price = 2000;
                if ((int)p.Values < 8)
                {
                    price = 750;

                }
                if (SeletLevel == 9003 && !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(9003))
                {
                    price = 0;
                }

                if (price > Singleton<Game>.Instance.PlayerData.Coins)
                {
                    Debug.Log("消耗不足");
                    UIManager.GetInstanes().ShowUIForms("UIShop");
                }
                else
                {
                    Singleton<Game>.Instance.PlayerData.Coins -= price;
                    addItem((int)p.Values, 1);
                    useItem((int)p.Values);
                    MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow", Singleton<Game>.Instance.PlayerData.Coins));
                    UIManager.GetInstanes().CloseUIForms("UILevel_Item_Buy");
                    UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                    UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
                }

            }

            // Buying an undo costs 500 coins and performs the undo directly, without touching the
            // free or owned undo counters.
            if (p.Key == "BuyUndo")
            {
                int price = 500;
                if (Singleton<Game>.Instance.PlayerData.Coins >= price)
                {
                    Singleton<Game>.Instance.PlayerData.Coins = Singleton<Game>.Instance.PlayerData.Coins - price;
                    MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow", Singleton<Game>.Instance.PlayerData.Coins));
                }
                else
                {
                    Debug.Log("消耗不足");
                    UIManager.GetInstanes().ShowUIForms("UIShop");
                    return;
                }
                UIManager.GetInstanes().CloseUIForms("UILevel_Undo_Buy");
                UndoCommon();
            }

        });

        // Light power needs a full meter (Const.int_LightPowerMax). It first removes every
        // uncovered click card, then one random eligible top card, clearing undo history and
        // emptying the meter.
        MessageCenter.AddMsgListener("LightPower", p =>
        {
            if (p.Key == "UseLightPower")
            {
                if (UndoLock) return;
                if (level.LightPower < Const.int_LightPowerMax) return;

                AutoClickCard();
                UseLightPower(1);

                if (level.Dic_AreaCards.Count == 0 && !boxlockEndGame)
                {
                    // The logged difficulty is NanDuScore * 2 divided by the hand count minus 6,
                    // with a floor of 1 on the divisor. For example, NanDuScore 30 with 10 hand
                    // cards gives 60 / 4 = 15.
                    Debug.Log("难度分=" + ((level.NanDuScore) * 2f / (Mathf.Max(level.List_HandCards.Count - 6, 1) * 1f)));
                    GameWin();
                }
            }

        });

        // On level 9003 with its tip unseen, each 'ItemNewPlayerTip' message advances the tip
        // sequence.
        if (SeletLevel == 9003 && !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel))
        {
            MessageCenter.AddMsgListener("ItemNewPlayerTip", (KeyValuesUpdate p) =>
            {
                Debug.Log("ItemShow6tip");
                ListenNewPlayerTip();
            });
        }
    }

    /// <summary>
    /// Tells the background view which bg entry this level's data names.
    /// </summary>
    void iniBG()
    {
        MessageCenter.SendMessage("Level_BG", new KeyValuesUpdate("BG", Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].bg));
    }
    /// <summary>
    /// Snapshots each area card with CopyCard before play changes it. This must run after
    /// FiletoData has filled Dic_AreaCards.
    /// </summary>
    void iniIni_AreaCards()
    {
        foreach (int item in level.Dic_AreaCards.Keys)
        {
            Card c = new Card();
            c = c.CopyCard(level.Dic_AreaCards[item]);
            Ini_AreaCards.Add(item, c);
        }
    }

    /// <summary>
    /// Plays the tip variant (level id + Const.TipLevelNum) instead of the chosen level when three
    /// conditions hold: the chosen level is the highest reached, that variant exists in the level
    /// data, and its tip has not been shown. Otherwise the chosen level is used as is.
    /// </summary>
    void newPlayerLevel()
    {
        if (Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel
            && Singleton<Game>.Instance.StaticData.Data_level.ContainsKey(Const.TipLevelNum + Singleton<Game>.Instance.SeletLevel)
            && !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(Singleton<Game>.Instance.SeletLevel + Const.TipLevelNum))
        {
            SeletLevel = Const.TipLevelNum + Singleton<Game>.Instance.SeletLevel;
        }
        else
        {
            SeletLevel = Singleton<Game>.Instance.SeletLevel;
        }
        Debug.Log("SeletLevel="+SeletLevel);
    }

    /// <summary>
    /// Sets starting light power (6 on level 9002, else 0); on 9001 it also hides the meter and
    /// stops draws from charging it. If the level has an unseen tip sequence, this shows the first
    /// text, removes it, and locks the hand until ListenNewPlayerTip finishes the sequence. Level
    /// 9003 also locks clicks until the next tip step.
    /// </summary>
    void SendNewPlayerTip()
    {
        if(SeletLevel == 9002)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShowClosed", 0));
            level.LightPower = 6;           
        }else
        {
            level.LightPower = 0;
        }
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LightPowerScore", level.LightPower));
        if (SeletLevel == 9001)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("LPClosed", 0));
            LPlock = true;
        }
        if (Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip.ContainsKey(SeletLevel) &&
            !Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel))
        {
            if (SeletLevel != 9003)
            {
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShowClosed", 0));
            }
            if (SeletLevel == 9003)
            {
                UndoLock = true;
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewPlayerTipEF", 1));
            }

            level.NewPlayerTip = level.NewPlayerTip.CopyNewPlayerTip(Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip[SeletLevel]);
            
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewPlayerTip", level.NewPlayerTip.List_TextId[0]));
            level.NewPlayerTip.List_TextId.RemoveAt(0);
            HandLock = true;
        }
        else
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ClosedNewPlayerTip", 0));
        }
    }

    /// <summary>
    /// Advances the tip sequence by one step; it is called after each accepted area click and, on
    /// 9003, on 'ItemNewPlayerTip'. While texts remain, the next one is shown and removed. Once the
    /// list is empty, the tip closes and is saved as seen, the hand unlocks, and the item bar opens
    /// except on levels 9001–9003.
    /// </summary>
    void ListenNewPlayerTip()
    {
        if (!Singleton<Game>.Instance.StaticData.Dic_NewPlayerTip.ContainsKey(SeletLevel)
            || Singleton<Game>.Instance.PlayerData.GetNewPlayTip(SeletLevel))
        {
            return;
        }
        if (SeletLevel == 9003)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow6tip", 4));
            UndoLock = false;
        }

        if (level.NewPlayerTip.List_TextId.Count != 0)
        {

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewPlayerTip", level.NewPlayerTip.List_TextId[0]));
            level.NewPlayerTip.List_TextId.RemoveAt(0);

            if (SeletLevel == 9003)
            {
                // The effect step on 9003 counts texts shown out of four: 3 left gives step 1 and
                // 2 left gives step 2. With 0 left it would be 4, which is mapped to 0.
                int step = 4 - level.NewPlayerTip.List_TextId.Count;
                if (step == 4) step = 0;
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewPlayerTipEF", step));

            }

        }
        else
        {
            if(SeletLevel !=9003 && SeletLevel != 9002 && SeletLevel !=9001)
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShowOpen", 0));

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ClosedNewPlayerTip", 0));
            Singleton<Game>.Instance.PlayerData.SetNewPlayTip(SeletLevel);
            HandLock = false;
        }
    }

    /// <summary>
    /// Shows tip text textid once per tip id and records the id as seen; a non-zero EF also sends
    /// that effect id.
    /// </summary>
    void NewTip(int id,int textid, int EF =0)
    {
        if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(id))
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewTip", textid));
            Singleton<Game>.Instance.PlayerData.SetNewPlayTip(id);

            if (EF != 0)
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("NewPlayerTipEF", EF));
        }
    }

    /// <summary>
    /// Shows tip 5 once when a playable area card and the discard top are an ace and a king, the
    /// pair that connects by wrapping round (points 1 and 13 differ by 12).
    /// </summary>
    void AKTip()
    {
        if (Singleton<Game>.Instance.PlayerData.GetNewPlayTip(5))
        {
            return;
        }
        if (level.List_SeletCards.Count == 0) return;
        // A negative first entry is the hand marker, meaning no area card is playable.
        if (level.List_SeletCards[0] < 0) return;
        bool Aop = false, Kop = false;
        bool Ato = false, Kto = false;

        for(int i=0;i< level.List_SeletCards.Count;i++)
        {
            if (level.Dic_AreaCards[level.List_SeletCards[i]].point == 1)
            {
                Aop = true;
            }
            else if (level.Dic_AreaCards[level.List_SeletCards[i]].point == 13)
            {
                Kop = true;
            }
        }

        if (level.List_LostCards[level.List_LostCards.Count - 1].point == 1)
        {
            Ato = true;
        }else if(level.List_LostCards[level.List_LostCards.Count - 1].point == 13)
        {
            Kto = true;
        }

        if ((Aop && Kto) || (Kop && Ato))
        {
            NewTip(5, 100104);
        }
    }

    /// <summary>
    /// Applies fixed cards from the level data. point_1/color_1 becomes the starting discard card
    /// face up, and point_2 and point_3 become the first hand cards face down. Each is taken out of
    /// the pool so it is not dealt again. A point of 0 means no fixed card, and a pair not found in
    /// the pool adds nothing.
    /// </summary>
    void iniLostCardHardCard()
    {
        leveldata _Data = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel];
        // level_Tile 0 turns playable highlighting off for the whole level.
        if (_Data.level_Tile == 0)
        {
            Tile = false;
        }

        if (_Data.point_1 != 0)
        {
            Card item = new Card();
            foreach (CardPoint card in Lis_CardPoint)
            {
                if (card.Point == _Data.point_1 &&
                    card.Color == _Data.color_1)
                {
                    item.point = card.Point;
                    item.color = card.Color;
                    item.face = 1;
                    item.Pos.x = Const.int_LastHandpos_x;
                    item.Pos.y = Const.int_LastHandpos_y;

                    Lis_CardPoint.Remove(card);
                    level.List_LostCards.Add(item);

                    break;
                }
            }
        }

        if (_Data.point_2 != 0)
        {
            Card item = new Card();
            foreach (CardPoint card in Lis_CardPoint)
            {
                if (card.Point == _Data.point_2 && card.Color == _Data.color_2)
                {
                    item.point = card.Point;
                    item.color = card.Color;
                    item.face = 0;
                    item.Pos.x = Const.int_Handpos_x;
                    item.Pos.y = Const.int_Handpos_y;

                    Lis_CardPoint.Remove(card);
                    level.List_HandCards.Add(item);
                    break;
                }
            }
        }

        if (_Data.point_3 != 0)
        {
            Card item = new Card();
            foreach (CardPoint card in Lis_CardPoint)
            {
                if (card.Point == _Data.point_3 &&
                    card.Color == _Data.color_3)
                {
                    item.point = card.Point;
                    item.color = card.Color;
                    item.face = 0;
                    item.Pos.x = Const.int_Handpos_x;
                    item.Pos.y = Const.int_Handpos_y;

                    Lis_CardPoint.Remove(card);
                    level.List_HandCards.Add(item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the layout from 'LevelPrefab/Card_&lt;level&gt;'. Each child gives one tile with a
    /// listid in child order, its local position and rotation, and an id parsed from the second
    /// '_'-separated part of its name: a child named 'Card_12' gives id 12. Later children get
    /// higher listids, which TopCardFind treats as lying on top.
    /// </summary>
    List<CardTile> FileLevel(int seletlevel)
    {
        int creatListid = 0;
        List<CardTile> _listCardTile = new List<CardTile>();

        string path = "LevelPrefab/Card_" + seletlevel;
        GameObject go = ResourcesMgr.GetInstance().LoadAsset(path, false);



        foreach (Transform item in go.transform)
        {

            CardTile _item = new CardTile();

            _item.listid = creatListid++;

            _item.Pos = item.GetComponent<RectTransform>().localPosition;
            _item.Rot = item.GetComponent<RectTransform>().localRotation;
            _item.id = int.Parse(item.name.Split('_')[1]);

            _listCardTile.Add(_item);
        }
        // The loaded object is hidden and destroyed once the tiles are read; only the copied
        // values are kept.
        go.SetActive(false);
        UnityEngine.Object.Destroy(go);
        return _listCardTile;
    }

    /// <summary>
    /// Builds the 52 (point 1-13 × color 1-4) cards and shuffles them with Fisher–Yates. Range(i,
    /// maxAreaCard) has an exclusive upper bound, so j stays within i..51.
    /// </summary>
    void iniCardPoint()
    {
        for (int point = 1; point <= 13; point++)
        {
            for (int color = 1; color <= 4; color++)
            {
                CardPoint CardTemp = new CardPoint();
                CardTemp.Point = point;
                CardTemp.Color = color;
                Lis_CardPoint.Add(CardTemp);
            }
        }

        for (int i = 0; i < maxAreaCard - 1; i++)
        {
            int j = UnityEngine.Random.Range(i, maxAreaCard);
            int tempP = Lis_CardPoint[j].Point;
            int tempC = Lis_CardPoint[j].Color;

            Lis_CardPoint[j].Point = Lis_CardPoint[i].Point;
            Lis_CardPoint[j].Color = Lis_CardPoint[i].Color;

            Lis_CardPoint[i].Point = tempP;
            Lis_CardPoint[i].Color = tempC;
        }
    }

    /// <summary>
    /// Builds the area cards in three passes so the pool is claimed in priority order. First, cards
    /// with both point and color claim that exact card. Then cards with only a point take any
    /// remaining color of it, and finally cards with no point take the next pool cards. In another
    /// order a pointless card could take a card that a fully specified one needs. Cards are keyed
    /// by listid, so layout order survives whatever the pass order.
    /// </summary>
    void FiletoData()
    {
        listIniCardTile = FileLevel(SeletLevel);

        foreach (CardTile item in listIniCardTile)
        {
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id]==null)
                Debug.Log(" ErrID=" + item.id);
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point == 0)
            {
                continue;
            }
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].color == 0)
            {
                continue;
            }

            Card _item = new Card();

            _item = FildtoCard(_item, item);

            level.Dic_AreaCards.Add(item.listid, _item);
        }






        foreach (CardTile item in listIniCardTile)
        {
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id] == null)
                Debug.Log(" ErrID=" + item.id);
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point == 0)
            {
                continue;
            }
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].color != 0)
            {
                continue;
            }

            Card _item = new Card();

            _item = FildtoCard(_item, item);

            level.Dic_AreaCards.Add(item.listid, _item);
        }

        // Third pass: tiles whose static card has point 0, whether or not a color is set.
        foreach (CardTile item in listIniCardTile)
        {
            if (Singleton<Game>.Instance.StaticData.Data_Cards[item.id].point != 0)
            {
                continue;
            }

            Card _item = new Card();

            _item = FildtoCard(_item, item);

            level.Dic_AreaCards.Add(item.listid, _item);
        }


    }

    /// <summary>
    /// Copies the static card for the tile and places it. Cards with click == 1 take nothing from
    /// the pool and are not counted in AreaNum. A card with a point takes the first pool entry with
    /// that point (and color, if set) and uses its color. A card with point 0 takes the pool front,
    /// which is random after the shuffle. If no pool entry matches, the card keeps its static
    /// values and AreaNum still grows.
    /// </summary>
    Card FildtoCard(Card card, CardTile item)
    {
        card = card.CopyCard(Singleton<Game>.Instance.StaticData.Data_Cards[item.id]);
        card.Pos = item.Pos;
        card.Rot = item.Rot;
        if (card.click != 1)
        {
            if (card.point != 0)
            {
                for (int i = 0; i < Lis_CardPoint.Count; i++)
                {

                    if (card.color != 0)
                    {
                        if (Lis_CardPoint[i].Point == card.point &&
                            Lis_CardPoint[i].Color == card.color)
                        {
                            card.color = Lis_CardPoint[i].Color;
                            Lis_CardPoint.Remove(Lis_CardPoint[i]);
                            break;
                        }
                    }
                    else
                    {
                        if (Lis_CardPoint[i].Point == card.point)
                        {
                            card.color = Lis_CardPoint[i].Color;
                            Lis_CardPoint.Remove(Lis_CardPoint[i]);
                            break;
                        }
                    }
                }



            }
            else
            {
                card.point = Lis_CardPoint[0].Point;
                card.color = Lis_CardPoint[0].Color;
                Lis_CardPoint.Remove(Lis_CardPoint[0]);
            }



            AreaNum++;
        }
        return card;
    }

    /// <summary>
    /// Deals the hand so the pool is used up: the hand's final size is 52 - AreaNum - 1, keeping
    /// one card for the discard. Fixed hand cards from iniLostCardHardCard count toward that size
    /// and stay at Handpos_x. When every area card found its pool card, this takes the pool
    /// exactly.
    /// </summary>
    void HandCardsData()
    {
        int HandNum = 0;
        if (level.List_HandCards.Count >= 1)
        {
            HandNum = level.List_HandCards.Count;
        }

        // Example: AreaNum 30 and no fixed cards gives indexes 0..20, 21 cards. The divisor 52 -
        // 30 - 2 = 20 spreads x from Handpos_x down to Handpos_x - HandWight.
        for (int index = HandNum; index < maxAreaCard - AreaNum - 1; index++)
        {
            Card itemHand = new Card();

            itemHand.point = Lis_CardPoint[0].Point;
            itemHand.color = Lis_CardPoint[0].Color;
            itemHand.face = 0;
            if (index == 0)
            {
                itemHand.Pos.x = Const.int_Handpos_x;
            }
            else
            {

                itemHand.Pos.x = Const.int_Handpos_x - Const.int_HandWight * index / (maxAreaCard - AreaNum - 2);
            }
            itemHand.Pos.y = Const.int_Handpos_y;

            Lis_CardPoint.Remove(Lis_CardPoint[0]);
            level.List_HandCards.Add(itemHand);


        }
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum", level.List_HandCards.Count));
    }

    /// <summary>
    /// Adds one face-up discard card from the pool front unless iniLostCardHardCard already placed
    /// one. If the pool is empty it only logs.
    /// </summary>
    void LostCardsData()
    {
        if (Lis_CardPoint.Count == 0)
        {
            Debug.Log("无法生成使用过手牌");
            return;
        }
        if (level.List_LostCards.Count == 1)
        {
            return;
        }
        Card item = new Card();

        item.point = Lis_CardPoint[0].Point;
        item.color = Lis_CardPoint[0].Color;
        item.face = 1;
        item.Pos.x = Const.int_LastHandpos_x;
        item.Pos.y = Const.int_LastHandpos_y;
        Lis_CardPoint.Remove(Lis_CardPoint[0]);

        level.List_LostCards.Add(item);
    }

    /// <summary>
    /// Removes up to num uncovered cards at random; num 0, or more than are eligible, means all
    /// eligible. Type 4, still-locked type 6 and sun-locked cards are skipped. Each removed card
    /// gains power and score like a normal play, and type 7 cards count down to the keeper unlock.
    /// Boss types 8 and 9 are only sent a hit and stay in the area. Undo history is cleared and the
    /// meter emptied before anything is removed.
    /// </summary>
    void UseLightPower(int num)
    {
        int POWERnum = 1;
        int j = 0;
        RemoveUodoList(true);
        level.LightPower = 0;
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LightPowerScore", 0));

        // Top cards are visited in the order given by Tools.RandListInt, so the removed card is
        // picked at random.
        List<int> l_Rand = Tools.RandListInt(level.List_TopCards.Count);
        List<int> RandTopCards = new List<int>();

        for (int j2 = 0; j2 < level.List_TopCards.Count; j2++)
        {
            int ID = level.List_TopCards[l_Rand[j2]];
            bool sunLocked = level.List_TopSunLock.Contains(ID);
            if (level.Dic_AreaCards[ID].type == 4 ||
                (level.Dic_AreaCards[ID].type == 6 && level.Dic_AreaCards[ID].lockCard != 0)
                || sunLocked
                )
            {
                continue;
            }
            RandTopCards.Add(ID);

        }

        if(num == 0 || num > RandTopCards.Count)
        {
            POWERnum = RandTopCards.Count;
        }else
        {
            POWERnum = num;
        }

        for (int id = 0; id < POWERnum; id++)
        {
            int i = RandTopCards[id];
            j++;
            AddPower(i);
            AddScore();
            LightPowerAe(i);

            if (level.Dic_AreaCards[i].type == 7)
            {
                EnergyCardNum--;
                if (EnergyCardNum == 0 && !keeperUnLock)
                {
                    foreach (Card item in level.Dic_AreaCards.Values)
                    {
                        if (item.type == 6)
                        {
                            item.lockCard = 0;
                        }

                    }
                    keeperUnLock = true;
                    MessageCenter.SendMessage("Card", new KeyValuesUpdate("KeeperFace", 0));
                    MessageCenter.SendMessage("UI", new KeyValuesUpdate("KeeperUnLock", 0));
                }
            }

            if (level.Dic_AreaCards[i].type == 8 || level.Dic_AreaCards[i].type == 9)
            {
                MessageCenter.SendMessage("Card", new KeyValuesUpdate("BOSSHit", i));
            }
            else
            {

                level.Dic_AreaCards.Remove(i);
                MessageCenter.SendMessage("Card", new KeyValuesUpdate("AreaToOutArea", i));
            }






        }
        // NanDuScore gains the NanDu entry for the number removed: one card adds NanDu[0], two add
        // NanDu[1].
        if (j != 0)
        {
            level.NanDuScore += level.NanDu[j - 1];
            Debug.Log("level.NanDuScore=" + level.NanDuScore);
        }

        // Removals uncover cards, so the top, sun-lock and playable sets are rebuilt and every top
        // card is turned face up.
        TopCardFind();
        SunLockCard();
        LightCard();
        for (int i = 0; i < level.List_TopCards.Count; i++)
        {
            KeyValuesUpdate _k = new KeyValuesUpdate("FaceToOne", level.List_TopCards[i]);
            MessageCenter.SendMessage("Card", _k);
        }
    }

    /// <summary>
    /// Removes each uncovered click card and unlocks type 4 cards after each removal. AreaClikCard
    /// rebuilds List_TopCards, and the index loop continues over the rebuilt list.
    /// </summary>
    void AutoClickCard()
    {
        for (int i = 0; i < level.List_TopCards.Count; i++)
        {

            if (level.Dic_AreaCards[level.List_TopCards[i]].click == 1)
            {
                Debug.Log("点击");
                AreaClikCard(level.List_TopCards[i]);

                AreaLockCard();
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("CardUnLock", 0));
            }
        }
    }

    /// <summary>
    /// Returns whether the area card can go onto the discard. Boss type 9 needs the same color, or
    /// a discard of color 5, the color CreadItemCard gives item cards 0–7. Other cards need points
    /// one apart, with 1 and 13 adjacent (difference 12): 7 on 8 fits, and so does a king on an
    /// ace. A wild discard (type 3) or a click card always fits. Any fitting card is still refused
    /// if lockCard is 1 or a sun card locks it.
    /// </summary>
    bool LostVsAreaCard(Card lostCard, Card AreaCard, int Arealistid)
    {
        bool playable = false;
        bool fits = false;
        bool sunLocked = level.List_TopSunLock.Contains(Arealistid);
        if (AreaCard.type == 9)
        {
            fits = AreaCard.color == lostCard.color || lostCard.color == 5;
        }
        else
        {
            fits = Math.Abs(lostCard.point - AreaCard.point) == 1 || Math.Abs(lostCard.point - AreaCard.point) == 12;
        }



        if (fits || lostCard.type == 3 || AreaCard.click == 1)
        {

            if (AreaCard.lockCard != 1 && !sunLocked)
            {
                playable = true;
            }
        }

        return playable;
    }

    /// <summary>
    /// Asks the UI to show the item bar with current counts.
    /// </summary>
    void iniItemShow()
    {
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow", 0));
    }
    /// <summary>
    /// Plays area card p onto the discard. Power, score and energy are counted first, so AddPower
    /// still reads the card's position from Dic_AreaCards.
    /// </summary>
    void AreaToLostCard(int p)
    {
        AddPower(p);
        AddScore();
        if (level.Dic_AreaCards[p].type == 7)
        {
            EnergyCardNum--;
            if (EnergyCardNum == 0 && !keeperUnLock)
            {
                foreach (Card item in level.Dic_AreaCards.Values)
                {
                    if (item.type == 6)
                    {
                        item.lockCard = 0;
                    }

                }
                keeperUnLock = true;
                MessageCenter.SendMessage("Card", new KeyValuesUpdate("KeeperFace", 0));
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("KeeperUnLock", 0));
            }
        }


        // A boss card is hit instead of taken. The current discard card flies to it and is used
        // up, unless that discard is a wild. If the discard pile is then empty, a stock card (if
        // any is left) is drawn with no undo record and no combo reset. Otherwise undo history is
        // cleared.
        if ((level.Dic_AreaCards[p].type == 8 || level.Dic_AreaCards[p].type == 9)
            && level.List_LostCards[level.List_LostCards.Count - 1].type != 3)
        {
            float[] _f = { LostTopNum.Peek(), level.Dic_AreaCards[p].Pos.x, level.Dic_AreaCards[p].Pos.y };
            MessageCenter.SendMessage("Card", new KeyValuesUpdate("BOSSLastCardMove", _f));

            MessageCenter.SendMessage("Card", new KeyValuesUpdate("BOSSHit", p));


            level.List_LostCards.RemoveAt(level.List_LostCards.Count - 1);
            LostTopNum.Pop();

            if (LostTopNum.Count == 0 && level.List_HandCards.Count > 0)
            {
                HandToLastCards(true, false);
            }
            else
            {
                RemoveUodoList(true);
            }
        }
        else
        {
            // Normal play: the undo record keeps the listid, so undo can put the card back under
            // the same key.
            AddUodoList(level.Dic_AreaCards[p], p);
            LostTopNum.Push(p);

            level.List_LostCards.Add(level.Dic_AreaCards[p]);
            level.Dic_AreaCards.Remove(p);

            MessageCenter.SendMessage("Card", new KeyValuesUpdate("AreaToLost", p));
        }


        // Rebuilds the uncovered, sun-lock and playable sets for both branches, and turns newly
        // uncovered cards face up.
        TopCardFind();
        SunLockCard();
        LightCard();
        for (int i = 0; i < level.List_TopCards.Count; i++)
        {
            KeyValuesUpdate _k = new KeyValuesUpdate("FaceToOne", level.List_TopCards[i]);
            MessageCenter.SendMessage("Card", _k);
        }
    }


    /// <summary>
    /// Removes click card p with no discard, score or undo change, refreshes the uncovered set,
    /// then tells the views to play the removal.
    /// </summary>
    void AreaClikCard(int p)
    {

        level.Dic_AreaCards.Remove(p);
        TopCardFind();
        SunLockCard();
        LightCard();
        for (int i = 0; i < level.List_TopCards.Count; i++)
        {
            KeyValuesUpdate _k = new KeyValuesUpdate("FaceToOne", level.List_TopCards[i]);
            MessageCenter.SendMessage("Card", _k);
        }
        KeyValuesUpdate k = new KeyValuesUpdate("AreaClikCard", p);
        MessageCenter.SendMessage("Card", k);
    }

    /// <summary>
    /// Turns every type 4 card into type 1 with lockCard 0, so click cards act as the key for type
    /// 4 locks. Those already uncovered are turned face up, then highlights are refreshed.
    /// </summary>
    void AreaLockCard()
    {
        foreach (int i in level.Dic_AreaCards.Keys)
        {
            if (level.Dic_AreaCards[i].type == 4)
            {
                level.Dic_AreaCards[i].type = 1;
                level.Dic_AreaCards[i].lockCard = 0;
                MessageCenter.SendMessage("Card", new KeyValuesUpdate("AreaLockCard", i));
                if (level.List_TopCards.Contains(i))
                {
                    MessageCenter.SendMessage("Card", new KeyValuesUpdate("FaceToOne", i));
                }
            }
        }
        LightCard();
    }

    /// <summary>
    /// Counts type 7 cards at start for the keeper unlock countdown.
    /// </summary>
    void iniEnergyCardNum()
    {
        foreach (int item in level.Dic_AreaCards.Keys)
        {
            if (level.Dic_AreaCards[item].type == 7)
            {
                EnergyCardNum++;
            }
        }
    }

    /// <summary>
    /// Undoes an area play: the discard top goes back into the area under its old listid p. Top
    /// cards are snapshotted first for LastToAreaLock; the top and sun-lock rebuild waits for the
    /// 'UndoArea' lock message. A restored type 7 card counts again toward EnergyCardNum.
    /// </summary>
    void LastToAreaCards(int p)
    {
        undoTopCards.Clear();
        for (int i = 0; i < level.List_TopCards.Count; i++)
        {
            if (level.List_TopCards.Count == 0)
            {
                return;
            }
            int id = level.List_TopCards[i];
            undoTopCards.Add(id);
        }

        if (level.List_LostCards[level.List_LostCards.Count - 1].type == 7)
        {
            EnergyCardNum++;
        }

        // The view message reads the last undo record, so it must go out before RemoveUodoList
        // pops that record.
        KeyValuesUpdate k = new KeyValuesUpdate("LostToArea", level.list_Undo[level.list_Undo.Count - 1]);
        MessageCenter.SendMessage("Card", k);

        level.Dic_AreaCards.Add(p, level.List_LostCards[level.List_LostCards.Count - 1]);
        level.List_LostCards.RemoveAt(level.List_LostCards.Count - 1);

        RemoveUodoList(false);
        LostTopNum.Pop();
    }

    /// <summary>
    /// For each card that was uncovered before the undo and is covered now, turns it face down
    /// again if it started face down in the layout.
    /// </summary>
    void LastToAreaLock()
    {
        for (int i = 0; i < undoTopCards.Count; i++)
        {
            Debug.Log(undoTopCards[i]);
            if (!level.List_TopCards.Contains(undoTopCards[i]))
            {
                if (Ini_AreaCards[undoTopCards[i]].face == 0)
                {
                    KeyValuesUpdate _k = new KeyValuesUpdate("FaceToZero", undoTopCards[i]);
                    MessageCenter.SendMessage("Card", _k);
                }

            }

        }
        LightCard();
    }
    /// <summary>
    /// Each level starts with one free undo; the UI gets 'free,owned', for example '1,3'.
    /// </summary>
    void iniUndo()
    {
        level.FreeUndo = 1;
        string str = level.FreeUndo.ToString() + "," + Singleton<Game>.Instance.PlayerData.Undo.ToString();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoNum", str));
    }
    /// <summary>
    /// Spends the free undo while it is 1, otherwise an owned one; the caller checks that one of
    /// them is above zero.
    /// </summary>
    void RemeveUndo()
    {
        if (level.FreeUndo == 1)
        {
            level.FreeUndo--;
        }
        else
        {
            Singleton<Game>.Instance.PlayerData.Undo--;

        }
        string str = level.FreeUndo.ToString() + "," + Singleton<Game>.Instance.PlayerData.Undo.ToString();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoNum", str));
    }

    /// <summary>
    /// Undoes the last recorded move. A negative listid is a hand draw; anything else is an area
    /// play, which also takes back its score. Clicks stay locked until the matching 'Lock' message
    /// arrives. RemovePower then resets the combo and drops power to the last box reached.
    /// </summary>
    void UndoCommon()
    {
        if (level.list_Undo[level.list_Undo.Count - 1].listid < 0)
        {
            LastToHandCards();
        }
        else
        {
            LastToAreaCards(level.list_Undo[level.list_Undo.Count - 1].listid);
            RemoveScore();
        }
        UndoLock = true;
        RemovePower();
    }
    void AddUndo()
    {
    }



    /// <summary>
    /// Card i is uncovered when no card with a larger key overlaps it; keys follow prefab child
    /// order, so a larger key lies above. Every pair is compared, which is O(n²) in area cards.
    /// </summary>
    void TopCardFind()
    {
        level.List_TopCards.Clear();

        foreach (int i in level.Dic_AreaCards.Keys)
        {
            bool le = true;
            foreach (int j in level.Dic_AreaCards.Keys)
            {
                // Only cards with a larger key can cover card i.
                if ((j - i) <= 0)
                {
                    continue;
                }
                if (RectVsRect(level.Dic_AreaCards[i], level.Dic_AreaCards[j]))
                {
                    le = false;
                    break;
                }

            }
            if (le)
            {
                level.List_TopCards.Add(i);
            }
        }

    }

    /// <summary>
    /// Clears all highlights (-99), recomputes the playable set, checks the ace/king tip, and
    /// highlights playable cards when Tile is on. The hand marker id is highlighted the same way.
    /// </summary>
    void LightCard()
    {
        MessageCenter.SendMessage("Card", new KeyValuesUpdate("Light", -99));
        SeletCards();
        AKTip();

        if (Tile)
        {
            foreach (int listid in level.List_SeletCards)
            {
                KeyValuesUpdate k = new KeyValuesUpdate("Light", listid);
                MessageCenter.SendMessage("Card", k);
            }
        }

    }

    /// <summary>
    /// An uncovered type 10 card locks every uncovered non-type-10 card within
    /// Const.int_SunLockArea of its center; covered cards neither lock nor get locked. The full
    /// list is sent to the views.
    /// </summary>
    void SunLockCard()
    {
        level.List_TopSunLock.Clear();
        foreach (int sun in level.List_TopCards)
        {
            if (level.Dic_AreaCards[sun].type == 10)
            {
                foreach (int near in level.List_TopCards)
                {
                    if (level.Dic_AreaCards[near].type != 10)
                    {
                        if ((level.Dic_AreaCards[sun].Pos - level.Dic_AreaCards[near].Pos).magnitude <= Const.int_SunLockArea)
                        {
                            if (!level.List_TopSunLock.Contains(near))
                            {
                                level.List_TopSunLock.Add(near);
                            }
                        }
                    }
                }
            }
        }
        MessageCenter.SendMessage("Card", new KeyValuesUpdate("SunLock", level.List_TopSunLock));
    }

    /// <summary>
    /// Fills List_SeletCards with every playable uncovered card. When there is none and the hand is
    /// not empty, it holds only HandTopNum, the hand marker. When the hand is empty too, it stays
    /// empty, which callers treat as stuck.
    /// </summary>
    void SeletCards()
    {
        level.List_SeletCards.Clear();
        foreach (int Alistid in level.List_TopCards)
        {
            if (level.List_LostCards.Count > 0 && LostVsAreaCard(level.List_LostCards[level.List_LostCards.Count - 1],
                level.Dic_AreaCards[Alistid], Alistid))
            {
                level.List_SeletCards.Add(Alistid);
            }

        }
        if (level.List_SeletCards.Count == 0 && level.List_HandCards.Count != 0)
        {
            level.List_SeletCards.Add(HandTopNum);
        }
    }

    /// <summary>
    /// Appends addnum cards to the back of the hand. If the pool runs out, iniCardPoint refills it
    /// with a new shuffled 52-card deck, so these cards can repeat cards already in play. Positions
    /// are respread and the UI count updated; views are created separately by CreatHandCards.
    /// </summary>
    void AddHandCards(int addnum)
    {
        int nums = level.List_HandCards.Count;
        for (int i = 0; i < addnum; i++)
        {
            Card itemHand = new Card();
            if (Lis_CardPoint.Count == 0)
            {
                iniCardPoint();
            }
            itemHand.point = Lis_CardPoint[0].Point;
            itemHand.color = Lis_CardPoint[0].Color;
            itemHand.face = 0;

            Lis_CardPoint.Remove(Lis_CardPoint[0]);

            level.List_HandCards.Add(itemHand);
        }
        SorthandCards();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum", (level.List_HandCards.Count)));
        MessageCenter.SendMessage("Card", new KeyValuesUpdate("HandShow", 0));
    }

    /// <summary>
    /// Draws the front hand card face up onto the discard. Each draw adds one light power unless
    /// LPlock is set, capped at the maximum, with tip 7 on reaching it. NoUodo skips the undo
    /// record for automatic draws, and removepower false keeps combo and power, as after a boss
    /// hit.
    /// </summary>
    void HandToLastCards(bool NoUodo = false, bool removepower = true)
    {
        level.HandTime++;
        
        if (!LPlock)
        {
            level.LightPower++;
        }      

        if (level.LightPower >= Const.int_LightPowerMax)
        {
            level.LightPower = Const.int_LightPowerMax;

            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(7))
            {
                NewTip(7, 100106, 6);
            }

        }

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LightPowerScore", level.LightPower));

        if (!NoUodo)
        {
            AddUodoList(level.List_HandCards[0], HandTopNum);
        }
        if (removepower)
        {
            RemovePower();
        }
        LostTopNum.Push(HandTopNum);
        level.List_HandCards[0].face = 1;
        level.List_LostCards.Add(level.List_HandCards[0]);

        level.List_HandCards.Remove(level.List_HandCards[0]);

        KeyValuesUpdate k = new KeyValuesUpdate("HandToLost", HandTopNum);
        MessageCenter.SendMessage("Card", k);

        // The next hand view has the next id, because hand views get consecutive ids in hand
        // order.
        HandTopNum++;

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum", (level.List_HandCards.Count)));
        LightCard();
    }

    /// <summary>
    /// Reverses a draw. The discard top goes face down to the front of the hand, the undo record
    /// and discard id are popped, and HandTopNum steps back to that card's id. One light power is
    /// taken back, not below zero.
    /// </summary>
    void LastToHandCards()
    {
        KeyValuesUpdate k = new KeyValuesUpdate("LostToHand", level.list_Undo[level.list_Undo.Count - 1].listid);
        MessageCenter.SendMessage("Card", k);

        level.List_LostCards[level.List_LostCards.Count - 1].face = 0;
        level.List_HandCards.Insert(0, level.List_LostCards[level.List_LostCards.Count - 1]);
        level.List_LostCards.RemoveAt(level.List_LostCards.Count - 1);
        RemoveUodoList(false);
        LostTopNum.Pop();
        HandTopNum--;
        level.LightPower--;
        if (level.LightPower < 0)
        {
            level.LightPower = 0;
        }
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("LightPowerScore", level.LightPower));
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandNum", (level.List_HandCards.Count)));
        LightCard();
    }

    /// <summary>
    /// Spreads hand positions evenly over HandWight: with 5 cards, index i sits at Handpos_x -
    /// HandWight * i / 4.
    /// </summary>
    void SorthandCards()
    {
        int index = 0;
        foreach (Card item in level.List_HandCards)
        {
            if (level.List_HandCards.Count == 0)
            {
                item.Pos.x = Const.int_Handpos_x;
            }
            else
            {

                item.Pos.x = Const.int_Handpos_x - Const.int_HandWight * index / (level.List_HandCards.Count - 1);
            }
            item.Pos.y = Const.int_Handpos_y;
            index++;
        }
    }

    /// <summary>
    /// With ini 0, creates views for the whole hand with new consecutive ids, and the first becomes
    /// HandTopNum, highlighted if the hand is the playable choice. With ini &gt; 0, creates views
    /// only for the last ini cards in hand order, each with an award animation after 0.02 s;
    /// HandTopNum is unchanged.
    /// </summary>
    void CreatHandCards(int ini = 0)
    {
        if (ini == 0)
        {
            for (int i = 0; i < level.List_HandCards.Count; i++)
            {
                bool byLock = false;
                HandLastNum = HandLastNum + 1;
                Card itemHand = new Card();

                if (i == 0)
                {
                    HandTopNum = HandLastNum;
                    if (level.List_SeletCards.Contains(HandTopNum) && Tile)
                    {
                        byLock = true;
                    }
                }

                itemHand.CreateCardArea(level.List_HandCards[i], HandLastNum, Enum_CardShowType.Hand, byLock);
            }
        }
        else
        {
            for (int i = ini - 1; i >= 0; i--)
            {
                bool byLock = false;
                HandLastNum = HandLastNum + 1;
                Card itemHand = new Card();

                itemHand.CreateCardArea(level.List_HandCards[level.List_HandCards.Count - 1 - i], HandLastNum, Enum_CardShowType.Hand, byLock);
                StartCoroutine(waitHandAward(0.02f, HandLastNum));
            }
        }
    }

    /// <summary>
    /// Creates one view per area card with its listid. Each gets the highlight flag (only when Tile
    /// is on) and the sun-lock flag.
    /// </summary>
    void CreatAreaCards()
    {

        for (int i = 0; i < level.Dic_AreaCards.Count; i++)
        {
            Card itemArea = new Card();
            bool deLock = false;
            bool sunLock = false;
            if (level.List_SeletCards.Contains(i) && Tile)
            {
                deLock = true;

            }
            if (level.List_TopSunLock.Contains(i))
            {
                sunLock = true;

            }
            itemArea.CreateCardArea(level.Dic_AreaCards[i], i, Enum_CardShowType.Area, deLock, sunLock);
        }
    }

    /// <summary>
    /// Creates views for the discard pile from top to bottom, pushing id -1 for each. At start the
    /// pile holds one card, from iniLostCardHardCard or LostCardsData.
    /// </summary>
    void CreatLastCards()
    {

        for (int i = level.List_LostCards.Count - 1; i >= 0; i--)
        {
            Card itemLast = new Card();
            LostTopNum.Push(CreatcardNum);
            itemLast.CreateCardArea(level.List_LostCards[i], LostTopNum.Peek(), Enum_CardShowType.Lost);
        }
    }

    /// <summary>
    /// Records a move for undo: card id, position, rotation and where it came from (an area listid,
    /// or a negative hand id). It also enables the undo button.
    /// </summary>
    void AddUodoList(Card card, int p)
    {



        CardTile cardTemp = new CardTile();
        cardTemp.id = card.id;
        cardTemp.Pos = card.Pos;
        cardTemp.Rot = card.Rot;
        cardTemp.listid = p;

        level.list_Undo.Add(cardTemp);

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoReady", 0));
    }
    /// <summary>
    /// all clears the whole history and the score stack; otherwise only the last record is popped.
    /// The undo button is locked when nothing is left.
    /// </summary>
    void RemoveUodoList(bool all = false)
    {
        if (all)
        {
            level.list_Undo.Clear();
            UndoScore.Clear();
        }
        else
        {
            level.list_Undo.RemoveAt(level.list_Undo.Count - 1);
        }

        if (level.list_Undo.Count == 0)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("UndoLock", 0));
        }

    }

    /// <summary>
    /// Adds 100 + 10 * PowerNum and keeps the amount for undo: the third play in a row (PowerNum 2)
    /// gives 120. Stars are updated before the combo grows.
    /// </summary>
    void AddScore()
    {
        level.Score += 100 + 10 * PowerNum;

        UndoScore.Push(100 + 10 * PowerNum);

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("Score", level.Score));

        StarLevel();
        PowerNum++;
    }
    /// <summary>
    /// Sends and stores the highest star whose threshold the score exceeds. Thresholds are checked
    /// low to high, so a later star overwrites an earlier one.
    /// </summary>
    void StarLevel()
    {
        if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star01)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Star", 1));
            level.Star = 1;
        }

        if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star02)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Star", 2));
            level.Star = 2;
        }

        if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star03)
        {
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Star", 3));
            level.Star = 3;
        }
    }
    /// <summary>
    /// Takes back the score of the last area play.
    /// </summary>
    void RemoveScore()
    {
        level.Score -= UndoScore.Pop();
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("Score", level.Score));
    }

    /// <summary>
    /// Adds one power and drives the three boxes, whose thresholds are cumulative sums of
    /// BoxPowerNeed. With needs {5,5,10}: box 1 at 5, box 2 at 10, box 3 at 20. Reaching 5 or 10
    /// appends four hand cards with views; reaching 20 opens the award box and holds back the win.
    /// The effect flies from card p (the discard spot for negative p) to x -200, 0, 200 or 400, by
    /// segment.
    /// </summary>
    void AddPower(int p)
    {
        EffectsAE effectsAE = new EffectsAE();
        Vector3 from = new Vector3();
        Vector3 to = new Vector3(0, 400, 0);
        string aePath = "Art/AE/CardAE";
        if (p < 0)
        {
            from.x = Const.int_LastHandpos_x;
            from.y = Const.int_LastHandpos_y;
            from.z = 0;
        }
        else
            from = level.Dic_AreaCards[p].Pos;
        level.Power++;

        float box3Power = level.BoxPowerNeed[0] + level.BoxPowerNeed[1] + level.BoxPowerNeed[2];
        float box2Power = level.BoxPowerNeed[0] + level.BoxPowerNeed[1];
        float box1Power = level.BoxPowerNeed[0];

        if (level.Power > box3Power)
        {
            to.x = 400;
            effectsAE.Play(aePath, from, 1, to, level.Power);
        }
        else if (level.Power > box2Power)
        {
            if (level.Power == box3Power)
            {
                LevelBox3(Goldbox);
                boxlockEndGame = true;
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BoxShow", 3));
            }
            to.x = 200;
            effectsAE.Play(aePath, from, 1, to, level.Power);

            // Fraction of the third segment filled, and cards still needed, with 0 sent as an
            // empty string. Power 15 with needs {5,5,10} gives (15 - 10) / 10 = 0.5 and 10 - 15 +
            // 10 = 5 left.
            float power = (level.Power - box2Power) / level.BoxPowerNeed[2];
            string anum = Math.Max((int)(level.BoxPowerNeed[2]) - (int)level.Power + (int)box2Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox3", anum));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power2", power));
        }
        else if (level.Power > box1Power)
        {
            if (level.Power == box2Power)
            {
                AddHandCards(4);
                CreatHandCards(4);
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BoxShow", 2));
            }

            effectsAE.Play(aePath, from, 1, to, level.Power);

            // Same for the second segment: power 7 with needs {5,5,10} gives (7 - 5) / 5 = 0.4 and
            // 3 left.
            float power = (level.Power - box1Power) / level.BoxPowerNeed[1];
            string anum = Math.Max((int)(level.BoxPowerNeed[1]) - (int)level.Power + (int)box1Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox2", anum));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power1", power));
        }
        else if (level.Power == box1Power)
        {

            AddHandCards(4);
            CreatHandCards(4);
            if (!Singleton<Game>.Instance.PlayerData.GetNewPlayTip(6))
            {
                NewTip(6, 100105, 5);
            }
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("BoxShow", 1));
            float power = level.Power / level.BoxPowerNeed[0];
            string anum = Math.Max((int)(level.BoxPowerNeed[0]) - (int)level.Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox1", anum));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power", power));
            to.x = -200;
            effectsAE.Play(aePath, from, 1, to, level.Power);
        }
        else
        {
            // Below the first box: power / need[0] is the filled fraction and need[0] - power is
            // left.
            float power = level.Power / level.BoxPowerNeed[0];
            string anum = Math.Max((int)(level.BoxPowerNeed[0]) - (int)level.Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox1", anum));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power", power));
            to.x = -200;
            effectsAE.Play(aePath, from, 1, to, level.Power);
        }

    }

    /// <summary>
    /// Plays the light-power effect from the meter to card p; p must still be in Dic_AreaCards, so
    /// this runs before the card is removed.
    /// </summary>
    void LightPowerAe(int p)
    {
        EffectsAE effectsAE = new EffectsAE();
        Vector3 from = new Vector3();
        Vector3 to = new Vector3(0, 400, 0);
        string aePath = "Art/AE/LpAE";

        from.x = Const.int_LightPower_x;
        from.y = -350;
        from.z = 0;
        to = level.Dic_AreaCards[p].Pos;

        effectsAE.Play(aePath, from, 0.2f, to, 1f);
    }

    /// <summary>
    /// Ends a combo: PowerNum returns to 0 and power drops to the threshold of the last box
    /// reached, losing progress toward the next box. With {5,5,10}, 8 becomes 5 and 'goldbox2'
    /// shows 5, while 3 becomes 0. Power at or beyond 20 is capped at 20.
    /// </summary>
    void RemovePower()
    {
        PowerNum = 0;
        float box3Power = level.BoxPowerNeed[0] + level.BoxPowerNeed[1] + level.BoxPowerNeed[2];
        float box2Power = level.BoxPowerNeed[0] + level.BoxPowerNeed[1];
        float box1Power = level.BoxPowerNeed[0];

        if (level.Power >= box3Power)
        {
            level.Power = box3Power;
        }
        else if (level.Power >= box2Power)
        {
            level.Power = box2Power;
            float power = (level.Power - box2Power) / level.BoxPowerNeed[2];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power2", power));

            string anum = Math.Max((int)(level.BoxPowerNeed[2]) - (int)level.Power + (int)box2Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox3", anum));
        }
        else if (level.Power >= box1Power)
        {
            level.Power = box1Power;
            float power = (level.Power - box1Power) / level.BoxPowerNeed[1];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power1", power));
            string anum = Math.Max((int)(level.BoxPowerNeed[1]) - (int)level.Power + (int)box1Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox2", anum));
        }
        else
        {
            level.Power = 0;
            float power = level.Power / level.BoxPowerNeed[0];
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("Power", power));

            string anum = Math.Max((int)(level.BoxPowerNeed[0]) - (int)level.Power, 0).ToString();
            if (anum == "0")
            {
                anum = string.Empty;
            }

            MessageCenter.SendMessage("UI", new KeyValuesUpdate("goldbox1", anum));
        }


    }
    /// <summary>
    /// The gold box is offered only if this level's gold box was never claimed.
    /// </summary>
    void inilevelBoxAward()
    {
        if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBox(Singleton<Game>.Instance.SeletLevel))
            Goldbox = false;
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("inigoldbox", Goldbox));
    }
    /// <summary>
    /// Fills the award list and grants one entry at random. The gold set has four small, three
    /// medium and one large entry, with probabilities Award_BOX_S, _M and _L in ten-thousandths;
    /// the other set has three small and one medium. The granted entry is moved to the end of the
    /// list, and awardbigbox records where the largest entry now sits.
    /// </summary>
    void LevelBox3(bool gold = true)
    {
        float smallgailv = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_S / 10000.0f;
        float midgailv = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_M / 10000.0f;
        float biggailv = Singleton<Game>.Instance.StaticData.Data_level[SeletLevel].Award_BOX_L / 10000.0f;


        if (gold)
        {
            for (int i = 0; i < 8; i++)
            {
                Award_item _award_item = new Award_item();
                if (i < 4)
                {
                    _award_item = Tools.GetAward_item(Const.int_BoxAward_S)[0];
                }
                if (i >= 4 && i < 7)
                {
                    _award_item = Tools.GetAward_item(Const.int_BoxAward_M)[0];
                }
                if (i == 7)
                {
                    _award_item = Tools.GetAward_item(Const.int_BoxAward_L)[0];
                }

                _List_award_item.Add(_award_item);
            }
            // seed runs from 0.0000 to 0.9999. With S 6000, M 3000 and L 1000, 0.55 gives a small
            // entry, 0.75 a medium one and 0.95 the large one. A seed in no band keeps index 0,
            // and the large band is tested last, so it wins any overlap.
            float seed = UnityEngine.Random.Range(0, 10000) / 10000.0f;
            int award_index = 0;
            if (seed <= smallgailv)
            {
                award_index = UnityEngine.Random.Range(0, 4);
            }
            if (seed > smallgailv && seed < (midgailv + smallgailv))
            {
                award_index = UnityEngine.Random.Range(4, 7);
            }
            if (seed >= (1 - biggailv))
            {
                award_index = 7;
            }


            // Removing an index below 7 shifts the large entry from 7 to 6; choosing 7 leaves it
            // last at 7.
            if (award_index == 7)
            {
                awardbigbox = 7;
            }
            else
            {
                awardbigbox = 6;
            }

            Debug.Log("awardindex=" + award_index + "seed=" + seed);



            Award_item _item = _List_award_item[award_index];
            Singleton<Game>.Instance.PlayerData.SetItem(_item.item_id, _item.num);
            _List_award_item.RemoveAt(award_index);
            _List_award_item.Add(_item);

            // Recorded so inilevelBoxAward offers the gold set only once per level.
            Singleton<Game>.Instance.PlayerData.SetLevelGoldBox(Singleton<Game>.Instance.SeletLevel);

            Debug.Log("_List_award_item1=" + _List_award_item.Count);
            UIManager.GetInstanes().ShowUIForms("UILevel_Box_Award");
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("GoldBox", _List_award_item));
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                Award_item _award_item = new Award_item();
                if (i < 3)
                {
                    _award_item = Tools.GetAward_item(Const.int_BoxAward_S)[0];
                }
                if (i == 3)
                {
                    _award_item = Tools.GetAward_item(Const.int_BoxAward_M)[0];
                }


                _List_award_item.Add(_award_item);
            }
            // The other set has a fixed 75% chance of a small entry, otherwise the medium entry at
            // index 3.
            float seed = UnityEngine.Random.Range(0f, 1f);
            int award_index = 0;
            if (seed <= 0.75)
            {
                award_index = UnityEngine.Random.Range(0, 3);
            }
            else
            {
                award_index = 3;
            }

            

            // Same bookkeeping: removing index 0–2 moves the medium entry from 3 to 2.
            if (award_index == 3)
            {
                awardbigbox = 3;
            }
            else
            {
                awardbigbox = 2;
            }

            Debug.Log("awardindex=" + award_index);



            Award_item _item = _List_award_item[award_index];
            Singleton<Game>.Instance.PlayerData.SetItem(_item.item_id, _item.num);
            _List_award_item.RemoveAt(award_index);
            _List_award_item.Add(_item);
            
            UIManager.GetInstanes().ShowUIForms("UILevel_Box_Award");
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("GoldBox", _List_award_item));

        }


    }

    /// <summary>
    /// Reveals every box after the player opens box _itemNum (ids 9000 + i). The opened box gets
    /// the granted entry, which is last in the list; the others get the remaining entries in the
    /// order from Tools.RandListInt. Each message is [box id, item id, count, 1 for the opened box
    /// or 3 otherwise, 1 if it holds the largest entry else 0].
    /// </summary>
    void faceBox(int _itemNum)
    {
        List<int> Randlist = Tools.RandListInt(_List_award_item.Count - 1);
        int j = 0;
        for (int i = 0; i < _List_award_item.Count; i++)
        {
            List<int> _list_shuxing = new List<int>();
            if (_itemNum == i + 9000)
            {
                _list_shuxing.Add(i + 9000);
                _list_shuxing.Add(_List_award_item[_List_award_item.Count - 1].item_id);
                _list_shuxing.Add(_List_award_item[_List_award_item.Count - 1].num);
                _list_shuxing.Add(1);
                if (awardbigbox == _List_award_item.Count - 1)
                {
                    _list_shuxing.Add(1);
                }
                else
                {
                    _list_shuxing.Add(0);
                }
            }
            else
            {
                _list_shuxing.Add(9000 + i);
                _list_shuxing.Add(_List_award_item[Randlist[j]].item_id);
                _list_shuxing.Add(_List_award_item[Randlist[j]].num);
                _list_shuxing.Add(3);
                if (Randlist[j] == awardbigbox)
                {
                    _list_shuxing.Add(1);
                }
                else
                {
                    _list_shuxing.Add(0);
                }
                j = j + 1;


            }

            MessageCenter.SendMessage("AwardBox", new KeyValuesUpdate("AwardBox", _list_shuxing));
        }

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ClosedAwardBox", 3f));
        awardlock = true;
        // Cleared before the check below, so an area already emptied during the box can start the
        // held-back win after 3 s.
        boxlockEndGame = false;

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow", Singleton<Game>.Instance.PlayerData.Coins));

        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow", 0));

        if (level.Dic_AreaCards.Count == 0 && !boxlockEndGame)
        {
            StartCoroutine(waitEndGame(3f));
        }
    }

    /// <summary>
    /// Adds Const.int_HandScore per card left in the hand. It unlocks the next level when this is
    /// the highest reached and not the last, and saves score and stars only if they beat the saved
    /// best. waitHandScore plays the score animation and shows the end screen.
    /// </summary>
    void GameWin()
    {
        
        level.Score += Const.int_HandScore * level.List_HandCards.Count;
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("EndWin", 0));
        if(Singleton<Game>.Instance.SeletLevel == Singleton<Game>.Instance.PlayerData.MaxLevel
            && Singleton<Game>.Instance.PlayerData.MaxLevel < Singleton<Game>.Instance.LastLevel)
        {
            Singleton<Game>.Instance.NewLevel = true;
            Singleton<Game>.Instance.PlayerData.MaxLevel++;

        }else
        {
            Singleton<Game>.Instance.NewLevel = false;
        }
        
        if (Singleton<Game>.Instance.PlayerData.GetLevelScore(Singleton<Game>.Instance.SeletLevel) < level.Score)
        {
            Singleton<Game>.Instance.PlayerData.SetLevelScore(Singleton<Game>.Instance.SeletLevel, level.Score);
            Singleton<Game>.Instance.NewScore = true;
            if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star01)
            {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel, 1);
            }

            if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star02)
            {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel, 2);
            }

            if (level.Score > Singleton<Game>.Instance.StaticData.Data_level[Singleton<Game>.Instance.SeletLevel].Star03)
            {
                Singleton<Game>.Instance.PlayerData.SetLevelStar(Singleton<Game>.Instance.SeletLevel, 3);
            }
        }else
        {
            Singleton<Game>.Instance.NewScore = false;
        }

        StartCoroutine(waitHandScore(0.5f));
        
    }

    /// <summary>
    /// Spends one item, clears undo history and locks clicks. The item card is created 1.3 s later,
    /// after the use animation.
    /// </summary>
    void useItem(int itemIndex)
    {


        addItem(itemIndex, -1);
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow", 0));
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemUseAnim", itemIndex));
        RemoveUodoList(true);
        UndoLock = true;
        StartCoroutine(waitCreatItemCard(1.3f, itemIndex));

    }

    /// <summary>
    /// Index 0–7 maps to Item_2..Item_9 and 8 to Item_Wild; other indexes change nothing. num is
    /// negative when an item is spent.
    /// </summary>
    void addItem(int itemIndex, int num = 1)
    {
        switch (itemIndex)
        {
            case 0:
                Singleton<Game>.Instance.PlayerData.Item_2 += num;
                break;
            case 1:
                Singleton<Game>.Instance.PlayerData.Item_3 += num;
                break;
            case 2:
                Singleton<Game>.Instance.PlayerData.Item_4 += num;
                break;
            case 3:
                Singleton<Game>.Instance.PlayerData.Item_5 += num;
                break;
            case 4:
                Singleton<Game>.Instance.PlayerData.Item_6 += num;
                break;
            case 5:
                Singleton<Game>.Instance.PlayerData.Item_7 += num;
                break;
            case 6:
                Singleton<Game>.Instance.PlayerData.Item_8 += num;
                break;
            case 7:
                Singleton<Game>.Instance.PlayerData.Item_9 += num;
                break;
            case 8:
                Singleton<Game>.Instance.PlayerData.Item_Wild += num;
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Puts an item card on the discard. Ids 0–7 give type 2, color 5 with point index + 2 (2–9),
    /// and id 8 gives a wild: type 3, color 6, point 10. It counts as one power, lifts UndoLock,
    /// and opens the buy screen when the hand is empty and nothing is playable.
    /// </summary>
    void CreadItemCard(int index)
    {
        // Each item card gets a fresh id one below the last created one.
        LostTopNum.Push(CreatcardNum -= 1);
        // A negative id makes AddPower start its effect from the discard spot.
        AddPower(CreatcardNum);

        Card cardItem = new Card();
        if (index == 8)
        {
            cardItem.type = 3;
            cardItem.color = 6;
        }
        else
        {
            cardItem.type = 2;
            cardItem.color = 5;
        }
        cardItem.point = index + 2;
        cardItem.face = 1;
        cardItem.Pos.x = Const.int_LastHandpos_x;
        cardItem.Pos.y = Const.int_LastHandpos_y;

        level.List_LostCards.Add(cardItem);
        cardItem.CreateCardArea(cardItem, CreatcardNum, Enum_CardShowType.Lost);
        LightCard();
        UndoLock = false;
        SeletCards();
        if (level.List_HandCards.Count == 0 && level.List_SeletCards.Count == 0)
        {
            UIManager.GetInstanes().ShowUIForms("UILevel_Buy");
        }

    }

    /// <summary>
    /// Overlap test for two cards as 120 × 180 rectangles rotated about their centers. Centers
    /// closer than Const.int_CardWight always overlap, and centers farther apart than Maxdistance
    /// never do. In between, overlap means some edge of A crosses some edge of B.
    /// </summary>
    bool RectVsRect(Card cardA, Card cardB)
    {
        bool overlap = false;

        float dt = (cardA.Pos - cardB.Pos).magnitude;


        if (dt < Const.int_CardWight)
        {
            return true;
        }
        else if (dt < Maxdistance)
        {
            Vector2 _a = posChenge(cardA.Pos, new Vector2(60, 90), cardA.Rot.eulerAngles.z);
            Vector2 _b = posChenge(cardA.Pos, new Vector2(-60, 90), cardA.Rot.eulerAngles.z);
            Vector2 _c = posChenge(cardA.Pos, new Vector2(-60, -90), cardA.Rot.eulerAngles.z);
            Vector2 _d = posChenge(cardA.Pos, new Vector2(60, -90), cardA.Rot.eulerAngles.z);

            Vector2 _a1 = posChenge(cardB.Pos, new Vector2(60, 90), cardB.Rot.eulerAngles.z);
            Vector2 _b1 = posChenge(cardB.Pos, new Vector2(-60, 90), cardB.Rot.eulerAngles.z);
            Vector2 _c1 = posChenge(cardB.Pos, new Vector2(-60, -90), cardB.Rot.eulerAngles.z);
            Vector2 _d1 = posChenge(cardB.Pos, new Vector2(60, -90), cardB.Rot.eulerAngles.z);

            box cA = new box(_a, _b, _c, _d);
            box cB = new box(_a1, _b1, _c1, _d1);

            bool crossed = false;
            foreach (line l in cA.List_line)
            {

                foreach (line ll in cB.List_line)
                {
                    if (intersect(l.a, l.b, ll.a, ll.b))
                    {
                        crossed = true;
                        break;
                    }
                    if (crossed)
                    {
                        break;
                    }
                }
            }

            if (crossed)
            {
                overlap = true;
            }

        }

        return overlap;
    }
    /// <summary>
    /// Rotates offset pos by angel degrees counterclockwise and adds posParent, giving a corner in
    /// parent space: (60, 90) at 90° becomes (-90, 60) from the center.
    /// </summary>
    Vector2 posChenge(Vector2 posParent, Vector2 pos, float angel)
    {
        Vector2 p = new Vector2();
        float cr = Mathf.Cos(angel * (float)(Math.PI / 180));
        float sr = Mathf.Sin(angel * (float)(Math.PI / 180));
        p.x = pos.x * cr - pos.y * sr + posParent.x;
        p.y = pos.y * cr + pos.x * sr + posParent.y;

        return p;
    }
    /// <summary>
    /// z component of (a - c) × (b - c); its sign gives the turn direction from a to b around c,
    /// and 0 means the three points are collinear.
    /// </summary>
    double mult(Vector2 a, Vector2 b, Vector2 c)
    {
        return (a.x - c.x) * (b.y - c.y) - (b.x - c.x) * (a.y - c.y);
    }

    /// <summary>
    /// Segment test. It first rejects segments whose bounding boxes are apart, then checks that
    /// each segment's endpoints are not strictly on the same side of the other. Products of exactly
    /// 0, as with touching or collinear segments, count as intersecting.
    /// </summary>
    bool intersect(Vector2 aa, Vector2 bb, Vector2 cc, Vector2 dd)
    {
        if (Math.Max(aa.x, bb.x) < Math.Min(cc.x, dd.x))
        {
            return false;
        }
        if (Math.Max(aa.y, bb.y) < Math.Min(cc.y, dd.y))
        {
            return false;
        }
        if (Math.Max(cc.x, dd.x) < Math.Min(aa.x, bb.x))
        {
            return false;
        }
        if (Math.Max(cc.y, dd.y) < Math.Min(aa.y, bb.y))
        {
            return false;
        }
        if (mult(cc, bb, aa) * mult(bb, dd, aa) < 0)
        {
            return false;
        }
        if (mult(aa, dd, cc) * mult(dd, bb, cc) < 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Waits out the item-use animation time, then creates the item card.
    /// </summary>
    IEnumerator waitCreatItemCard(float time, int index)
    {
        yield return new WaitForSeconds(time);

        CreadItemCard(index);
        yield return null;
    }
    /// <summary>
    /// Automatic draw after buying hand cards: no undo record, and the combo is reset.
    /// </summary>
    IEnumerator waitHandToLast(float time)
    {
        yield return new WaitForSeconds(time);
        HandToLastCards(true, true);
        yield return null;
    }

    /// <summary>
    /// Plays the award animation for hand view listid after a short delay.
    /// </summary>
    IEnumerator waitHandAward(float time, int listid)
    {
        yield return new WaitForSeconds(time);

        MessageCenter.SendMessage("Card", new KeyValuesUpdate("AwardCardAnim", listid));
        yield return null;
    }

    /// <summary>
    /// Starts the win that was held back while the award box was open.
    /// </summary>
    IEnumerator waitEndGame(float time)
    {
        yield return new WaitForSeconds(time);

        GameWin();
        yield return null;
    }

    /// <summary>
    /// Plays the hand score animation for each remaining hand view id, HandTopNum through
    /// HandLastNum, 0.05 s apart, then shows the end screen with 'score,star'. StarLevel runs again
    /// because GameWin added the hand bonus.
    /// </summary>
    IEnumerator waitHandScore(float time)
    {
        if (level.List_HandCards.Count != 0)
        {
            for (int i = HandTopNum; i <= HandLastNum; i++)
            {
                yield return new WaitForSeconds(0.05f);

                MessageCenter.SendMessage("Card", new KeyValuesUpdate("HandScoreAnim", i));

            }
            yield return new WaitForSeconds(time);
        }

        StarLevel();
        UIManager.GetInstanes().ShowUIForms("UILevel_End");
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("EndWin", level.Score + "," + level.Star));



        yield return null;
    }

}
