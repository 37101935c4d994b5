/*
 * Draws one card from its Card data and animates it in answer to messages. On Start it renders the
 * card, subscribes to the "Card" and "AwardBox" channels, and wires its BG child's click to send a
 * "Card" message built from its show type and listid. Each handler checks the message key and, for
 * most keys, compares the value with listid, then moves, spins, flips or re-skins the card with
 * iTween and upData. A flip snaps the card to 180 degrees on Y and tweens it back, with the redraw
 * delayed by a coroutine. Some moves post a follow-up message on "Lock" or "UI" once their tween
 * time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Where the card sits. It picks the click message name in Start and decides which messages a card
/// answers: HandShow, the SunLock redraw and awardbox.
/// </summary>
public enum Enum_CardShowType
{
    Area,
    Hand,
    Lost,
    AwardBox
}
public class ViewCard : MonoBehaviour
{
    /// <summary>
    /// Compared with message values, so messages that carry another listid are ignored.
    /// </summary>
    public int listid;
    /// <summary>
    /// Drawn by upData. The handlers change its type, face, hp and sunlock in place before
    /// redrawing.
    /// </summary>
    public Card card;
    /// <summary>
    /// Set by the move handlers to Lost, Hand or Area, so later clicks report the card's new place.
    /// </summary>
    public Enum_CardShowType cardShowType;

    /// <summary>
    /// Draws the card once before subscribing, so its sprites are right even if no message arrives.
    /// The click handler reads cardShowType when the click happens, not when it is registered.
    /// </summary>
    void Start()
    {
        upData(card);
        MessageCenter.AddMsgListener("Card", cardshow);  //消息中心才目前暂时处理牌的状态
        MessageCenter.AddMsgListener("AwardBox", awardbox);
        RigisterButtonObjectEvent("BG", delegate (GameObject p)
        {
            KeyValuesUpdate kv = null;
            switch (cardShowType)
            {
                case Enum_CardShowType.Area:
                    kv = new KeyValuesUpdate("onClickArea", this.listid);
                    break;
                case Enum_CardShowType.Hand:
                    kv = new KeyValuesUpdate("onClickHand", this.listid);
                    break;
                case Enum_CardShowType.Lost:
                    kv = new KeyValuesUpdate("onClickLost", this.listid);
                    break;
                case Enum_CardShowType.AwardBox:
                    kv = new KeyValuesUpdate("onClickAwardBox", this.listid);
                    break;
                default:
                    break;
            }
            MessageCenter.SendMessage("Card", kv);
            Debug.Log("Listid=" + this.listid + " type=" + this.card.type + "  point=" + this.card.point + " color=" + this.card.color + " face=" + this.card.face + " Click=" + card.click + " itemnum=" + card.itemnum);

        });
    }
    /// <summary>
    /// Dispatcher for the "Card" channel. The key checks are separate ifs, not else-ifs. The type
    /// of Values depends on the key: int for most keys, List&lt;int&gt; for SunLock, float[] for
    /// BOSSLastCardMove and CardTile for LostToArea.
    /// </summary>
    void cardshow(KeyValuesUpdate p)
    {
        if (p.Key == "AreaToLost")
        {
            if ((int)p.Values == this.listid)
            {
                // Turns off raycasts on BG so the card can't be clicked while it flies away.
                transform.Find("BG").GetComponent<Image>().raycastTarget = false;
                Vector3[] path = new Vector3[3];
                Vector3 pos = gameObject.transform.localPosition;
                // Three-point arc to the lost-pile position. The first point is raised 200 plus
                // 20% of |x| above the card, the second sits halfway in y, and the third is the
                // pile. Every point is scaled by UIRectPos. Example: pos (100, 0) gives a first
                // point of x = 50 + int_LastHandpos_x, y = 220, before scaling.
                path[0] = new Vector3((0.5f * pos.x + Const.int_LastHandpos_x) * Game.Instance.UIRectPos, (pos.y + Math.Abs(0.2f * pos.x) + 200) * Game.Instance.UIRectPos, 0);
                path[1] = new Vector3((0.05f * pos.x + Const.int_LastHandpos_x) * Game.Instance.UIRectPos, (pos.y + Const.int_LastHandpos_y) / 2 * Game.Instance.UIRectPos, 0);
                path[2] = new Vector3(Const.int_LastHandpos_x * Game.Instance.UIRectPos, Const.int_LastHandpos_y * Game.Instance.UIRectPos, 0);
                Hashtable ht = new Hashtable();
                ht.Add("path", path);
                ht.Add("time", 0.8f);
                ht.Add("movetopath", true);
                ht.Add("easeType", iTween.EaseType.linear);
                iTween.MoveTo(gameObject, ht);
                // Moves the card last among its siblings so it draws above them.
                gameObject.transform.SetAsLastSibling();
                cardShowType = Enum_CardShowType.Lost;
                Hashtable reht = new Hashtable();
                // Five full turns on Z, over the same 0.8 s as the move.
                reht.Add("rotation", new Vector3(0, 0, 1800));
                reht.Add("time", 0.8f);
                reht.Add("easeType", iTween.EaseType.easeInOutQuad);
                iTween.RotateTo(gameObject, reht);
                // Types 8 and 9 are redrawn as type 1 once they go to the lost pile.
                if (card.type == 8 || card.type == 9)
                {
                    card.type = 1;
                    upData(card);
                }

                // Switches the effect children off so no highlight travels with the card.
                transform.Find("EF").gameObject.SetActive(false);
                transform.Find("EF2").gameObject.SetActive(false);
                transform.Find("EF3").gameObject.SetActive(false);
                Game.Instance.Audio.PlaySound("Card_fan");
            }
        }
        if (p.Key == "AreaToOutArea")
        {
            if ((int)p.Values == this.listid)
            {
                transform.Find("BG").GetComponent<Image>().raycastTarget = false;
                Vector3[] path = new Vector3[3];
                Vector3 pos = gameObject.transform.localPosition;
                // Arc that rises and then ends 1000 units below the start. cardShowType is left as
                // it was.
                path[0] = new Vector3((0.8f * pos.x + 14) * Game.Instance.UIRectPos, (pos.y + Math.Abs(0.2f * pos.x) + 200) * Game.Instance.UIRectPos, 0);
                path[1] = new Vector3(pos.x * Game.Instance.UIRectPos, (pos.y + 100) * Game.Instance.UIRectPos, 0);
                path[2] = new Vector3(pos.x * Game.Instance.UIRectPos, (pos.y - 1000) * Game.Instance.UIRectPos, 0);
                Hashtable ht = new Hashtable();
                ht.Add("path", path);
                ht.Add("time", 0.8f);
                ht.Add("movetopath", true);
                ht.Add("easeType", iTween.EaseType.linear);
                iTween.MoveTo(gameObject, ht);
                Hashtable reht = new Hashtable();
                reht.Add("rotation", new Vector3(0, 0, 1800));
                reht.Add("time", 0.8f);
                reht.Add("easeType", iTween.EaseType.easeInOutQuad);
                iTween.RotateTo(gameObject, reht);
                transform.Find("EF").gameObject.SetActive(false);
                transform.Find("EF2").gameObject.SetActive(false);
                transform.Find("EF3").gameObject.SetActive(false);
                Game.Instance.Audio.PlaySound("Card_fei");
            }
        }
        if (p.Key == "HandToLost")
        {
            if ((int)p.Values == this.listid)
            {
                cardShowType = Enum_CardShowType.Lost;
                // Straight one-second move to the lost-pile position, with a one-second flip from
                // faceOneAnim.
                iTween.MoveTo(gameObject, new Vector3(Const.int_LastHandpos_x * Game.Instance.UIRectPos, Const.int_LastHandpos_y * Game.Instance.UIRectPos, 0), 1);
                gameObject.transform.SetAsLastSibling();
                faceOneAnim(1);
                transform.Find("EF").gameObject.SetActive(false);
                Game.Instance.Audio.PlaySound("Card_fan2");
            }

        }
        if (p.Key == "FaceToOne")
        {
            // Only a face-down card whose type is not 4 or 6 flips. The flip keeps the z angle
            // stored in card.Rot.
            if ((int)p.Values == this.listid && card.face == 0 && card.type != 4 && card.type != 6)
            {
                card.face = 1;//翻牌 统一效果
                float z = card.Rot.eulerAngles.z;
                faceOneAnim(1, z);
            }
        }
        if (p.Key == "KeeperFace")
        {
            // Takes no listid: every face-down type 6 card that gets this message flips.
            if (card.type == 6 && card.face == 0)
            {
                card.face = 1;//翻牌 统一效果
                float z = card.Rot.eulerAngles.z;
                faceOneAnim(1, z);

            }
        }
        if (p.Key == "FaceToZero")
        {
            if ((int)p.Values == this.listid)
            {
                // Sets face back to 0 and plays the same flip, so the delayed upData draws the
                // back.
                card.face = 0;
                float z = card.Rot.eulerAngles.z;
                faceOneAnim(1, z);
            }
        }
        if (p.Key == "AwardCardAnim")
        {
            if ((int)p.Values == listid)
            {
                card.face = 0;
                // MoveFrom starts the card 400 units (scaled) up in y and slides it back to where
                // it is, spinning eight turns.
                iTween.MoveFrom(gameObject, new Vector3(0, 400 * Game.Instance.UIRectPos, 0), 1);
                iTween.RotateTo(gameObject, new Vector3(0, 0, 360 * 8), 1);
                Game.Instance.Audio.PlaySound("Card_Award");
            }
        }
        if (p.Key == "HandScoreAnim")
        {
            if ((int)p.Values == listid)
            {
                card.face = 0;
                // Flies to (-600, 400) scaled and shrinks to half width and 0.3 height. The score
                // message goes out at 0.6 s, before the one-second tweens end.
                iTween.MoveTo(gameObject, new Vector3(-600 * Game.Instance.UIRectPos, 400 * Game.Instance.UIRectPos, 0), 1);
                iTween.RotateTo(gameObject, new Vector3(0, 0, 360 * 8), 1);
                iTween.ScaleTo(gameObject, new Vector3(0.5f, 0.3f, 1), 1);
                StartCoroutine(YieldUpdataScore(0.6f));
                Game.Instance.Audio.PlaySound("Sor");
            }
        }
        if (p.Key == "Light")
        {
            // Value -99 turns EF off on every card. Any other value turns EF on only for the card
            // with that listid and leaves the others as they were.
            if ((int)p.Values == -99)
            {
                transform.Find("EF").gameObject.SetActive(false);
            }
            if ((int)p.Values == listid)
            {
                transform.Find("EF").gameObject.SetActive(true);
                Debug.Log("Light" + listid);
            }
        }
        if (p.Key == "ErrCard")
        {
            if ((int)p.Values == listid)
            {
                // A short 15-degree shake with a sound; no state changes.
                iTween.ShakeRotation(gameObject, new Vector3(0, 0, 15), 0.2f);
                Game.Instance.Audio.PlaySound("cuowu");
            }
        }
        if (p.Key == "HandtoLostTip")
        {
            if ((int)p.Values == listid)
            {
                iTween.ShakeRotation(gameObject, new Vector3(0, 0, 15), 0.2f);
                Game.Instance.Audio.PlaySound("Undo");
            }

        }
        // Takes no listid: every card now in Hand snaps to card.Pos without a tween.
        if (p.Key == "HandShow" && cardShowType == Enum_CardShowType.Hand)
        {
            updatepos(card);
        }
        if (p.Key == "LostToHand")
        {
            if ((int)p.Values == listid)
            {
                cardShowType = Enum_CardShowType.Hand;
                // Half-second move and flip. At 0.51 s, just after the tween, "UndoHand" is sent
                // on the Lock channel.
                iTween.MoveTo(gameObject, new Vector3(Const.int_Handpos_x * Game.Instance.UIRectPos, Const.int_Handpos_y * Game.Instance.UIRectPos, 0), 0.5f);
                gameObject.transform.SetAsLastSibling();
                faceOneAnim(0.5f);
                StartCoroutine(YieldHandUndo(0.51f));
            }
        }
        if (p.Key == "AreaClikCard")
        {
            if ((int)p.Values == listid)
            {
                // Deactivates the whole card object.
                gameObject.SetActive(false);
            }
        }
        if (p.Key == "AreaLockCard")
        {
            if ((int)p.Values == listid)
            {
                // Redraws from the current card data with no animation.
                upData(card);
            }
        }
        if (p.Key == "SunLock")
        {
            // Values lists the locked listids. Every card sets its own sunlock from that list, but
            // only Area cards redraw at once.
            List<int> lockList = p.Values as List<int>;
            if (lockList.Contains(listid))
            {
                card.sunlock = true;
            }
            else
            {
                card.sunlock = false;
            }
            if (cardShowType == Enum_CardShowType.Area)
            {
                upData(card);
            }
            }
            if (p.Key == "BOSSLastCardMove")
        {
            // values[0] is compared with listid as a float. values[2] is the y of both path
            // points, so the card slides sideways from x 400 to x -1200 (scaled). values[1] is not
            // read.
            float[] values = p.Values as float[];
            if (values[0] == listid)
            {
                transform.Find("BG").GetComponent<Image>().raycastTarget = false;
                gameObject.transform.SetAsLastSibling();
                Vector3[] path = new Vector3[2];
                path[0] = new Vector3(400 * Game.Instance.UIRectPos, values[2] * Game.Instance.UIRectPos, 0);
                path[1] = new Vector3(-1200 * Game.Instance.UIRectPos, values[2] * Game.Instance.UIRectPos, 0);
                Hashtable ht = new Hashtable();
                ht.Add("path", path);
                ht.Add("time", 0.5f);
                ht.Add("movetopath", true);
                ht.Add("easeType", iTween.EaseType.linear);
                iTween.MoveTo(gameObject, ht);




                // Tilts 70 degrees on X before the spin. The rotation target keeps that tilt while
                // adding five turns on Z.
                gameObject.transform.eulerAngles = new Vector3(70, 0, 0);

                Hashtable reht = new Hashtable();
                reht.Add("rotation", new Vector3(70, 0, 360 * 5));
                reht.Add("time", 0.5f);
                reht.Add("easeType", iTween.EaseType.easeInOutQuad);
                iTween.RotateTo(gameObject, reht);

                transform.Find("EF").gameObject.SetActive(false);
                transform.Find("EF2").gameObject.SetActive(false);
                Game.Instance.Audio.PlaySound("Undo");
            }
        }
        if (p.Key == "BOSSHit")
        {
            if ((int)p.Values == listid)
            {
                // Type 9 steps down to type 8 with hp 2. Any other type becomes type 1 with hp 1.
                // The redraw waits 0.35 s.
                if (card.type == 9)
                {
                    card.type = 8;
                    card.hp = 2;
                }
                else
                {
                    card.type = 1;
                    card.hp = 1;
                }
                StartCoroutine(upDataYield(card, 0.35f));
            }
        }
        if (p.Key == "LostToArea")
        {
            // Values is a CardTile that holds the target position and rotation for the card with
            // that listid.
            CardTile tile = p.Values as CardTile;
            if (tile.listid == listid)
            {
                cardShowType = Enum_CardShowType.Area;
                transform.Find("BG").GetComponent<Image>().raycastTarget = true;
                // Type 7 gets EF2 back, as upData shows it for a face-up type 7.
                if (card.type == 7)
                {
                    transform.Find("EF2").gameObject.SetActive(true);
                }
                iTween.MoveTo(gameObject, new Vector3(tile.Pos.x * Game.Instance.UIRectPos, tile.Pos.y * Game.Instance.UIRectPos, 0), 1);
                gameObject.transform.SetAsLastSibling();
                float z = tile.Rot.eulerAngles.z;
                // Ends at the tile's z angle plus four full turns.
                iTween.RotateTo(gameObject, new Vector3(0, 0, z + 360 * 4), 1);
                // "UndoArea" goes out on Lock at 1.01 s, just after the one-second move. Raycasts
                // are already back on.
                StartCoroutine(YieldAreaUndo(1.01f));
                transform.Find("EF3").gameObject.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Answers only while this card is an AwardBox card. Values is a List&lt;int&gt;: [0] listid,
    /// [1] itemid, [2] itemnum, [3] flip time in seconds, [4] 1 to show EF. The flip redraws after
    /// 20% of that time, so the new item fields are drawn.
    /// </summary>
    void awardbox(KeyValuesUpdate p)
    {
        if (cardShowType != Enum_CardShowType.AwardBox)
        {
            return;
        }
        List<int> values = p.Values as List<int>;
        if (values[0] != listid) return;
        card.itemid = values[1];
        card.itemnum = values[2];
        card.face = 1;
        if (values[4] == 1)//是否开启闪光效果
        {
            transform.Find("EF").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("EF").gameObject.SetActive(false);
        }
        faceOneAnim(values[3]);//时间
    }
    /// <summary>
    /// Finds the named child and assigns its click delegate, replacing any delegate stored there
    /// before. If the child is not found, nothing is registered.
    /// </summary>
    void RigisterButtonObjectEvent(string buttonName, EventTriggerListener.VoidDelegate delHandle)
    {

        Transform button = UnityHelps.FindTheChild(this.gameObject, buttonName);

        if (null != button)
        {

            EventTriggerListener.Get(button.gameObject).onClick = delHandle;

        }

    }


    /// <summary>
    /// Rebuilds every visual from card: the background sprite, the left, mid and right overlays,
    /// the item icon and count, and the EF2/EF3 effects. Face 0 draws a back first; otherwise
    /// sunlock draws one locked face; otherwise the type switch decides. Each sprite is loaded as a
    /// prefab from Resources, and its SpriteRenderer sprite is copied into the UI Image.
    /// </summary>
    void upData(Card card)
    {
        string cardface;
        string cardfaceRight;
        string cardfaceLeft;
        string upstr;
        string prefix;
        // Item sprites are offset by 10: itemid 3 loads "Atlas/Item/Item_13".
        int itemid = card.itemid + 10;
        string itemStr = "Atlas/Item/Item_" + itemid;
        string numStr;
        // A count of 0 shows an empty label, not "0".
        if (card.itemnum == 0)
        {
            numStr = string.Empty;
        }
        else
        {
            numStr = card.itemnum.ToString();
        }
        // Suit sprite path: color 2 gives "Atlas/Card/302".
        upstr = "Atlas/Card/30" + card.color;
        //红心方块 蓝心梅花
        if (card.color == 1 || card.color == 3)//暂时有规律对应 用的时候 记得把白的数值改动
        {
            // Colors 1 and 3 use prefix 1 and every other color uses 2. Types 2 and 3 then replace
            // it with 4 and 5.
            prefix = "1";
        }
        else
        {
            prefix = "2";
        }
        if (card.type == 2)//金 spot点牌
        {
            prefix = "4";
        }
        if (card.type == 3)//银 statg 阶段牌
        {
            prefix = "5";
            // Only type 3 shows two different points: left is point and right is point + 1.
            // Example: point 9 gives "Atlas/Card/509" and "Atlas/Card/510".
            cardfaceLeft = "Atlas/Card/" + prefix + card.point.ToString().PadLeft(2, '0');
            cardfaceRight = "Atlas/Card/" + prefix + (card.point + 1).ToString().PadLeft(2, '0');
        }
        else
        {
            // The point is padded to two digits. Example: prefix=1, point 3 gives "Atlas/Card/103".
            cardfaceLeft = "Atlas/Card/" + prefix + card.point.ToString().PadLeft(2, '0');
            cardfaceRight = "Atlas/Card/" + prefix + card.point.ToString().PadLeft(2, '0');
        }
        // The count text is set in every branch, but only a face-up type 11 shows the num label.
        transform.Find("BG/num").GetComponent<Text>().text = numStr;
        if (card.face == 0)//显示卡背
        {

            // Types 4 and 6 have their own backs; every other type shares one back sprite.
            if (card.type == 4)//金 spot点牌
            {
                cardface = "Atlas/Card/011";
            }
            else if (card.type == 6)//银 statg 阶段牌
            {
                cardface = "Atlas/Card/021";
            }
            else
            {
                cardface = "Atlas/Card/001";
            }


            transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;
            transform.Find("BG/mid").gameObject.SetActive(false);
            transform.Find("BG/left").gameObject.SetActive(false);
            transform.Find("BG/right").gameObject.SetActive(false);
            transform.Find("EF2").gameObject.SetActive(false);
            if (card.type == 10)//卡牌背面日光,正面大小不一样,因为日光,我只处理小图
            {
                // A face-down type 10 shows only the small sun effect.
                transform.Find("EF3/sunsmall").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("EF3/sunsmall").gameObject.SetActive(false);
            }
            transform.Find("EF3/sunbig").gameObject.SetActive(false);
            transform.Find("BG/item").gameObject.SetActive(false);
            transform.Find("BG/num").gameObject.SetActive(false);
        }
        else if (card.sunlock)
        {
            // A face-up sun-locked card hides every overlay and effect whatever its type.
            cardface = "Atlas/Card/013";
            transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;
            transform.Find("BG/mid").gameObject.SetActive(false);
            transform.Find("BG/left").gameObject.SetActive(false);
            transform.Find("BG/right").gameObject.SetActive(false);
            transform.Find("EF2").gameObject.SetActive(false);
            transform.Find("EF3/sunbig").gameObject.SetActive(false);
            transform.Find("EF3/sunsmall").gameObject.SetActive(false);
            transform.Find("BG/item").gameObject.SetActive(false);
            transform.Find("BG/num").gameObject.SetActive(false);
        }
        else//显示正牌
        {

            // Types 5, 8, 9 and 11 have fixed layouts. Every other type, 7 and 10 included, takes
            // the default layout with mid, left and right.
            switch (card.type)
            {
                case 5:
                    cardface = "Atlas/Card/012";
                    transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/mid").gameObject.SetActive(false);
                    transform.Find("BG/left").gameObject.SetActive(false);
                    transform.Find("BG/right").gameObject.SetActive(false);
                    transform.Find("EF2").gameObject.SetActive(false);
                    transform.Find("EF3/sunbig").gameObject.SetActive(false);
                    transform.Find("EF3/sunsmall").gameObject.SetActive(false);
                    transform.Find("BG/item").gameObject.SetActive(false);
                    transform.Find("BG/num").gameObject.SetActive(false);
                    break;
                case 8:
                    cardface = "Atlas/Card/008";
                    transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;

                    // Type 8 shows the point on the left and the suit on the right at normal
                    // scale; mid stays hidden.
                    transform.Find("BG/left").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardfaceLeft).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/right").GetComponent<Image>().sprite = Resources.Load<GameObject>(upstr).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/mid").gameObject.SetActive(false);
                    transform.Find("BG/left").gameObject.SetActive(true);
                    transform.Find("BG/right").gameObject.SetActive(true);
                    transform.Find("BG/right").transform.localScale = new Vector3(1, 1, 0);

                    transform.Find("EF2").gameObject.SetActive(false);
                    transform.Find("EF3/sunbig").gameObject.SetActive(false);
                    transform.Find("EF3/sunsmall").gameObject.SetActive(false);
                    transform.Find("BG/item").gameObject.SetActive(false);
                    transform.Find("BG/num").gameObject.SetActive(false);
                    break;
                case 9:
                    cardface = "Atlas/Card/009";
                    transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;

                    // Type 9 shows only the suit, enlarged 1.4 times.
                    transform.Find("BG/right").GetComponent<Image>().sprite = Resources.Load<GameObject>(upstr).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/mid").gameObject.SetActive(false);
                    transform.Find("BG/left").gameObject.SetActive(false);
                    transform.Find("BG/right").gameObject.SetActive(true);
                    transform.Find("BG/right").transform.localScale = new Vector3(1.4f, 1.4f, 0);

                    transform.Find("EF2").gameObject.SetActive(false);
                    transform.Find("EF3/sunbig").gameObject.SetActive(false);
                    transform.Find("EF3/sunsmall").gameObject.SetActive(false);
                    transform.Find("BG/item").gameObject.SetActive(false);
                    transform.Find("BG/num").gameObject.SetActive(false);
                    break;
                case 11:
                    cardface = "Atlas/Card/002";
                    // Type 11 shows the item icon and count on the plain face instead of a point.
                    transform.Find("BG/item").GetComponent<Image>().sprite = Resources.Load<GameObject>(itemStr).GetComponent<SpriteRenderer>().sprite;

                    transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/mid").gameObject.SetActive(false);
                    transform.Find("BG/left").gameObject.SetActive(false);
                    transform.Find("BG/right").gameObject.SetActive(false);
                    transform.Find("EF2").gameObject.SetActive(false);
                    transform.Find("EF3/sunbig").gameObject.SetActive(false);
                    transform.Find("EF3/sunsmall").gameObject.SetActive(false);
                    transform.Find("BG/item").gameObject.SetActive(true);
                    transform.Find("BG/num").gameObject.SetActive(true);
                    break;
                default:

                    cardface = "Atlas/Card/002";

                    // mid gets cardfaceRight, which differs from left only for type 3.
                    transform.Find("BG/mid").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardfaceRight).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/left").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardfaceLeft).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/right").GetComponent<Image>().sprite = Resources.Load<GameObject>(upstr).GetComponent<SpriteRenderer>().sprite;

                    transform.Find("BG").GetComponent<Image>().sprite = Resources.Load<GameObject>(cardface).GetComponent<SpriteRenderer>().sprite;
                    transform.Find("BG/mid").gameObject.SetActive(true);
                    transform.Find("BG/left").gameObject.SetActive(true);
                    transform.Find("BG/right").gameObject.SetActive(true);
                    transform.Find("EF3/sunbig").gameObject.SetActive(false);
                    transform.Find("EF3/sunsmall").gameObject.SetActive(false);
                    transform.Find("BG/item").gameObject.SetActive(false);
                    transform.Find("BG/num").gameObject.SetActive(false);
                    if (card.type == 7)//光特效处理
                    {
                        transform.Find("EF2").gameObject.SetActive(true);
                    }
                    if (card.type == 10)//日光特效处理
                    {
                        transform.Find("EF3/sunbig").gameObject.SetActive(true);
                    }

                    break;
            }
        }
    }
    void updatepos(Card card)
    {
        // Sets the position straight from card.Pos with no tween.
        gameObject.GetComponent<RectTransform>().localPosition = card.Pos;
    }

    /// <summary>
    /// Snaps the card to 180 degrees on Y with the given z, then tweens it back to Y 0 over time.
    /// upData runs at 20% of time, so the sprites change early in the turn. Example: time 1 redraws
    /// at 0.2 s.
    /// </summary>
    void faceOneAnim(float time, float z = 0)
    {
        gameObject.transform.eulerAngles = new Vector3(0, 180, z);

        iTween.RotateTo(gameObject, new Vector3(0, 0, z), time);
        StartCoroutine(upDataYield(card, 0.2f * time));
    }
    /// <summary>
    /// Redraws after a delay. Every call here passes the card field itself.
    /// </summary>
    IEnumerator upDataYield(Card card, float time)
    {
        yield return new WaitForSeconds(time);
        upData(card);
    }
    IEnumerator YieldHandUndo(float time)
    {
        yield return new WaitForSeconds(time);
        MessageCenter.SendMessage("Lock", new KeyValuesUpdate("UndoHand", listid));
    }
    IEnumerator YieldAreaUndo(float time)
    {
        yield return new WaitForSeconds(time);
        MessageCenter.SendMessage("Lock", new KeyValuesUpdate("UndoArea", listid));
    }
    IEnumerator YieldUpdataScore(float time)
    {
        yield return new WaitForSeconds(time);
        // Sends the HandScore key with value 0 on the UI channel.
        MessageCenter.SendMessage("UI", new KeyValuesUpdate("HandScore", 0));
    }
}
