/*
 * Loads the game's configuration tables into id-keyed dictionaries when the component starts, so
 * other code can look up cards, levels, localized text, awards, achievements and new-player tips
 * by id. Each file loader gets the rows of one text resource from Tools.GetData and skips the two
 * header rows. It then splits each row on '^' and reads the cells strictly in order into a new
 * record. The dictionaries are filled only in Start, so lookups made before Start has run find
 * them empty. The tip table is built in code instead of being read from a file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class StaticData : Singleton<StaticData>
{
    /// <summary>
    /// Every dictionary is keyed by the record's id column. Add throws on a repeated id, which
    /// aborts Start and leaves the later tables unloaded.
    /// </summary>
    public Dictionary<int, Card> Data_Cards = new Dictionary<int, Card>();
    public Dictionary<int, leveldata> Data_level = new Dictionary<int, leveldata>();
    public Dictionary<int, Languagedata> Data_Language = new Dictionary<int, Languagedata>();
    public Dictionary<int, Awarddata> Data_Award = new Dictionary<int, Awarddata>();
    public Dictionary<int, Achievedata> Data_Achieve = new Dictionary<int, Achievedata>();
    public Dictionary<int, newPlayerTip> Dic_NewPlayerTip = new Dictionary<int, newPlayerTip>();
    /// <summary>
    /// Unity calls Start once before the first frame update. The loaders run in this fixed order
    /// and each fills only its own dictionary, so an exception in one (a bad number or a short row)
    /// stops every loader after it.
    /// </summary>
    private void Start()
    {
        LoadCards("cards");
        LoadLevel("level");
        LoadLanguage("language");
        LoadAward("award");
        LoadAchieve("achieve");
        LoadNewPlayerTip();
       
    }
	#region 加载数据
    /// <summary>
    ///加载技能 
    /// </summary>
    /// <param name="data"></param>
	private void LoadCards(string data)
    {
        string [] Datas = Tools.GetData(data);


        // Rows 0 and 1 of each table are skipped as header rows; data starts at row 2.
        for (int i = 2; i < Datas.Length; i++)
        {
            // Cells are read with a running index j, so the file's column order must match this
            // sequence of assignments. A row with fewer than 13 cells throws
            // IndexOutOfRangeException, and extra cells are ignored.
            string[] celldata = Datas[i].Split('^');
            int j = 0;
            Card temp = new Card();
            // int.Parse throws FormatException on an empty or non-numeric cell, but accepts
            // trailing whitespace such as a leftover '\r'.
            temp.id = int.Parse(celldata[j++]);
            temp.name = celldata[j++];
            temp.icon = celldata[j++];
            temp.type = int.Parse(celldata[j++]);
            temp.click = int.Parse(celldata[j++]);
            temp.lockCard = int.Parse(celldata[j++]);
            temp.face = int.Parse(celldata[j++]);
            temp.point = int.Parse(celldata[j++]);
            temp.color = int.Parse(celldata[j++]);
            temp.hp = int.Parse(celldata[j++]);
            temp.awardid = int.Parse(celldata[j++]);
            temp.itemid = int.Parse(celldata[j++]);
            temp.itemnum = int.Parse(celldata[j++]);
            Data_Cards.Add(temp.id, temp);
        }
    }
    /// <summary>
    /// 关卡参数配置表
    /// </summary>
    /// <param name="data"></param>
    private void LoadLevel(string data)
    {
        string[] Datas = Tools.GetData(data);


        for (int i = 2; i < Datas.Length; i++)
        {
            // Same cell-by-cell layout as the card table, here 17 cells per row, with the three
            // point and colour pairs kept as separate fields.
            string[] celldata = Datas[i].Split('^');
            int j = 0;
            leveldata temp = new leveldata();
            temp.id = int.Parse(celldata[j++]);
            temp.bg = celldata[j++];
            temp.level_Type = int.Parse(celldata[j++]);
            temp.level_Tile = int.Parse(celldata[j++]);
            temp.level_Award = int.Parse(celldata[j++]);
            temp.Award_BOX_S = int.Parse(celldata[j++]);
            temp.Award_BOX_M = int.Parse(celldata[j++]);
            temp.Award_BOX_L = int.Parse(celldata[j++]);
            temp.Star01 = int.Parse(celldata[j++]);
            temp.Star02 = int.Parse(celldata[j++]);
            temp.Star03 = int.Parse(celldata[j++]);
            temp.point_1 = int.Parse(celldata[j++]);
            temp.color_1 = int.Parse(celldata[j++]);
            temp.point_2 = int.Parse(celldata[j++]);
            temp.color_2 = int.Parse(celldata[j++]);
            temp.point_3 = int.Parse(celldata[j++]);
            temp.color_3 = int.Parse(celldata[j++]);
            Data_level.Add(temp.id, temp);
        }
    }
    /// <summary>
    /// 多语言文字表
    /// </summary>
    /// <param name="data"></param>
    private void LoadLanguage(string data)
    {
        string[] Datas = Tools.GetData(data);


        for (int i = 2; i < Datas.Length; i++)
        {
            // Twelve text cells follow the id. iniLanguagedata in Tools picks one of them by the
            // player's language.
            string[] celldata = Datas[i].Split('^');
            int j = 0;
            Languagedata temp = new Languagedata();
            temp.id = int.Parse(celldata[j++]);
            temp.cn = celldata[j++];
            temp.en = celldata[j++];
            temp.tw = celldata[j++];
            temp.es = celldata[j++];
            temp.de = celldata[j++];
            temp.fr = celldata[j++];
            temp.pt = celldata[j++];
            temp.kp = celldata[j++];
            temp.jp = celldata[j++];
            temp.ru = celldata[j++];
            temp.ae = celldata[j++];
            temp.it = celldata[j++];
            Data_Language.Add(temp.id, temp);
        }
    }
    /// <summary>
    /// 奖励表
    /// </summary>
    /// <param name="data"></param>
    private void LoadAward(string data)
    {
        string[] Datas = Tools.GetData(data);


        for (int i = 2; i < Datas.Length; i++)
        {

            string[] celldata = Datas[i].Split('^');
            int j = 0;
            Awarddata temp = new Awarddata();
            temp.id = int.Parse(celldata[j++]);
            temp.icon = int.Parse(celldata[j++]);
            temp.tile = celldata[j++];
            temp.type = celldata[j++];
            // After the four fixed cells, the rest of the row is read as triples of rand, item_id
            // and num. For example, 2500^301^5 becomes one entry with weight 2500 granting 5 of
            // item 301. A triple whose rand cell is exactly "0" is skipped, and a partial triple
            // at the end throws unless its rand is "0".
            for (int k = j; k < celldata.Length; k = k + 3)
            {
                if(celldata[k] =="0") continue;
                Award_item item = new Award_item();
                item.rand = int.Parse(celldata[k]);
                item.item_id = int.Parse(celldata[k+1]);
                item.num = int.Parse(celldata[k + 2]);
                temp.List_Award_Item.Add(item);
            }
            

            // A row whose triples were all skipped is still stored, with an empty List_Award_Item,
            // and WightItem cannot draw from such an award.
            Data_Award.Add(temp.id, temp);
          
        }
    }
    /// <summary>
    /// 成就表
    /// </summary>
    /// <param name="data"></param>
    private void LoadAchieve(string data)
    {
        string[] Datas = Tools.GetData(data);


        for (int i = 2; i < Datas.Length; i++) 
        {

            // Five numeric cells per row, read in this order.
            string[] celldata = Datas[i].Split('^');
            int j = 0;
            Achievedata temp = new Achievedata();
            temp.id = int.Parse(celldata[j++]);
            temp.type = int.Parse(celldata[j++]);
            temp.level = int.Parse(celldata[j++]);
            temp.target = int.Parse(celldata[j++]);
            temp.num = int.Parse(celldata[j++]);

            Data_Achieve.Add(temp.id, temp);
 
        }
    }
    /// <summary>
    /// 加载新手提示数据表
    /// </summary>
    private void LoadNewPlayerTip() 
    {
        // Keys and text id lists are fixed here, and each key maps to an ordered list of ids. A
        // new entry needs a key not used below, or Add throws.
        newPlayerTip temp01 = new newPlayerTip();
        temp01.List_TextId.Add(100000);
        Dic_NewPlayerTip.Add(9001, temp01);

        newPlayerTip temp02 = new newPlayerTip();
        temp02.List_TextId.Add(100001);
        temp02.List_TextId.Add(100002);
        temp02.List_TextId.Add(100003);
        temp02.List_TextId.Add(100004);
        Dic_NewPlayerTip.Add(9003, temp02);

        newPlayerTip temp03 = new newPlayerTip();
        temp03.List_TextId.Add(100005);
        temp03.List_TextId.Add(100006);
        temp03.List_TextId.Add(100007);
        Dic_NewPlayerTip.Add(9007, temp03);

        newPlayerTip temp04 = new newPlayerTip();
        temp04.List_TextId.Add(100008);
        temp04.List_TextId.Add(100009);
        Dic_NewPlayerTip.Add(9012, temp04);

        newPlayerTip temp05 = new newPlayerTip();
        temp05.List_TextId.Add(100010);
        temp05.List_TextId.Add(100011);
        Dic_NewPlayerTip.Add(9018, temp05);

        newPlayerTip temp06 = new newPlayerTip();
        temp06.List_TextId.Add(100012);
        Dic_NewPlayerTip.Add(9036, temp06);

        newPlayerTip temp07 = new newPlayerTip();
        temp07.List_TextId.Add(100013);
        temp07.List_TextId.Add(100014);
        temp07.List_TextId.Add(100015);
        Dic_NewPlayerTip.Add(9056, temp07);
    
    }
	#endregion
}
