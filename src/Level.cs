/*
 * Level is the per-play state of one level: counters for score, power, undo and stars; the area,
 * hand and lost cards; and an undo list. Each undo entry is a CardTile holding a card's list id,
 * id, position and rotation. The constructor sets starting values and empty collections.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level
{
    public Image BackGround;
    //得分
    public int Score;
    //充能点
    public float Power;
    //宝箱奖励
    public int AwardBox;
    //点击次数
    public int ClickTime;
    //快速点击得分
    public int HandTime;
    //免费撤销
    public int FreeUndo;
    //星星
    public int Star;
    //光能充能
    public int LightPower;
    //新手引导
    public newPlayerTip NewPlayerTip;

    public float[] BoxPowerNeed;
    public List<int> NanDu;
    //难度得分
    public int NanDuScore;

    //方块集合
    public Dictionary<int, Card> Dic_AreaCards;
    //顶部卡片集合
    public List<int> List_TopCards;
    //顶部保险卡片集合
    public List<int> List_TopSunLock;
    //已选择的加牌
    public List<int> List_SeletCards;
    //获得的卡片
    public List<Card> List_HandCards;
    //丢失的卡片
    public List<Card> List_LostCards;


    //撤销列表
    public List<CardTile> list_Undo;

    public Level()
    {
        // Each level starts with one free undo.
        FreeUndo = 1;
        NewPlayerTip = new newPlayerTip();
        // Three box thresholds and a twenty-entry NanDu table; code that reads NanDu by index must
        // stay within 0 to 19.
        BoxPowerNeed = new float[3] { 6.0f, 9.0f, 9.0f };
        NanDu = new List<int>() { 6, 7, 7, 8, 8, 9, 10, 9, 8, 7, 6, 5, 4, 3, 2, 2, 2, 1 ,1,1};
        Dic_AreaCards = new Dictionary<int, Card>();
        List_TopCards = new List<int>();
        List_TopSunLock = new List<int>();
        List_SeletCards = new List<int>();
        List_HandCards = new List<Card>();
        List_LostCards = new List<Card>();
        list_Undo = new List<CardTile>();
    }
}
public class CardTile
{
    public int listid;
    public int id;
    public Vector3 Pos;
    public Quaternion Rot;
}
