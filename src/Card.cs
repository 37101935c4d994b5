/*
 * Card holds one card's fields plus its on-screen position and rotation; CreateCardArea spawns a
 * "Card" prefab for it and CopyCard clones the record. CreateCardArea places the new view under
 * the canvas's "Level" node unless a parent is given. It hands the card, list id and show type to
 * the view's ViewCard and applies Pos and Rot as local transform values.
 */
using UnityEngine;

public class Card
{
    public int id;
    public string name;
    public string icon;
    public int type;
    public int click;
    public int face ;
    public int point ;
    public int color ;
    public int hp;
    public int awardid;
    public int itemid;
    public int itemnum;
    public int lockCard;

    public Vector3 Pos;
    public Quaternion Rot;

    public bool sunlock;
    public void CreateCardArea(Card card, int listid, Enum_CardShowType cardShowType, bool light = false, bool sunlock = false, Transform parent = null)
    {
        Transform canvas = GameObject.FindGameObjectWithTag("TagCanvas").transform;

        Transform levelNode = UnityHelps.FindTheChild(canvas.gameObject, "Level");

        if (parent != null)
        {
            levelNode = parent;
        }
        GameObject go = ResourcesMgr.GetInstance().LoadAsset("Card", false);
        go.GetComponent<ViewCard>().listid = listid;
        go.GetComponent<ViewCard>().cardShowType = cardShowType;
        if (light)
        {
            go.transform.Find("EF").gameObject.SetActive(true);
        }
        // The flag is written on the card passed in, so each new view overwrites whatever value
        // that card held before.
        if (sunlock)
        {
            card.sunlock = true;
        }
        else
        {
            card.sunlock = false;
        }

        go.GetComponent<ViewCard>().card = card;
        go.transform.SetParent(levelNode, false);
        go.GetComponent<RectTransform>().localPosition = card.Pos;
        go.GetComponent<RectTransform>().localRotation = card.Rot;
        // Hand cards become the first sibling, so they render beneath the other children of the
        // same parent.
        if (cardShowType==Enum_CardShowType.Hand)
        {
            go.transform.SetAsFirstSibling();
        }
    }
    public Card CopyCard(Card card)
    {
        // sunlock is not copied, so the copy starts with it false.
        return new Card
        {
            id = card.id,
            name = card.name,
            icon = card.icon,
            type = card.type,
            click = card.click,
            face = card.face,
            point = card.point,
            color = card.color,
            hp = card.hp,
            awardid = card.awardid,
            itemid = card.itemid,
            itemnum = card.itemnum,
            lockCard = card.lockCard,
            Pos = card.Pos,
            Rot = card.Rot
        };
    }
}
