/*
 * Shared static helpers for level layouts, config and save files, image loading, shuffling, award
 * drawing and localized text. GetData turns a text resource into the rows that StaticData parses.
 * The award and text helpers read those tables back through Singleton<Game>.Instance.StaticData,
 * and the text helpers also read the chosen language from Singleton<Game>.Instance.PlayerData, so
 * both must be set first. Localized strings can contain '#' markers that bulitText replaces with
 * caller-supplied arguments. Award drawing uses weights out of 10000 and can follow an entry into
 * another award table.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;

public static class Tools
{
    public static List<FileInfo> GetlevelFiles()
    {
        // Lists the .json files directly inside LevelPrefab/Card_, resolved against the process's
        // current directory.
        string[] filePaths = Directory.GetFiles("LevelPrefab/Card_", "*.json");
        List<FileInfo> list = new List<FileInfo>();
        for (int i = 0; i < filePaths.Length; i++)
        {

			FileInfo fileinfo = new FileInfo(filePaths[i]);
            list.Add(fileinfo);
        }
        return list;
    }
    public static List<CardTile> FileLevel(int seletlevel)
    {
        int listtempid = 0;
        List<CardTile> TileInfolist = new List<CardTile>();
      
        // Each direct child of the level prefab becomes one CardTile with a 1-based listid in
        // child order, its local position and rotation, and an id taken from the name segment
        // after the first '_'. For example, a child named Card_12 gives id 12.
        string path = "LevelPrefab/Card_" + seletlevel;
        GameObject levelObjs = ResourcesMgr.GetInstance().LoadAsset(path,false);


        foreach (Transform SceneTile in levelObjs.transform)
        {
            listtempid++;
            CardTile cardTile = new CardTile();
            cardTile.listid = listtempid;
            cardTile.Pos = SceneTile.GetComponent<RectTransform>().localPosition;
            cardTile.Rot = SceneTile.GetComponent<RectTransform>().localRotation;
            cardTile.id = int.Parse(SceneTile.name.Split('_')[1]);
            TileInfolist.Add(cardTile);
        }
		// The loaded object is deactivated once read. A child name without '_' or without a number
		// in that segment throws.
		levelObjs.SetActive (false);
        return TileInfolist;
    }


    public static void SaveLevel(string fileName)
    {
    }

    /// <summary>
    /// 记载图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="render"></param>
    /// <returns></returns>
    public static IEnumerator LoadImage(string url,SpriteRenderer render)
    {
        // The extension is added here, so callers pass the URL without ".png".
        url += ".png";
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return www;
        }
	    Texture2D texture = www.texture;
	    // The sprite covers the whole texture with its pivot at the centre (0.5, 0.5).
	    Sprite sp = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
	    render.sprite = sp;
    }
    /// <summary>
    /// 
    /// 加載游戲參數
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
	public static string[] GetData(string name)
    {
        // Loads Resources/Config/Data/<name> as text. The loop only ends once Resources.Load
        // returns an asset.
        string path = "Config/Data/" + name;
        TextAsset textAsset = null;
        while (textAsset == null)
        {
            textAsset = Resources.Load<TextAsset>(path);
        }
        string data = textAsset.ToString();
        // Only '\n' is split, so files with CRLF line endings leave a '\r' on the last column of
        // each row. A trailing newline is dropped first, so it leaves no empty last row.
        string[] datas = data.TrimEnd('\n').Split('\n');
        return datas;
    }

	/// <summary>
	/// 保存玩家信息
	/// </summary>
	public static void SavePlayData(PlayerData playerData)
	{
		// Writes under Application.dataPath/Resources, while LoadPlayData reads the asset
		// Config/Player/PlayData through Resources.Load, so the two share one relative path.
		string filePath = Application.dataPath + @"/Resources/Config/Player/PlayData.json";
		PlayerData data = playerData;
		string dataAsJson = JsonUtility.ToJson(data);
		File.WriteAllText(filePath, dataAsJson,System.Text.Encoding.UTF8);
	}
	/// <summary>
	/// 加载玩家信息
	/// </summary>
	public static void LoadPlayData()
	{
		TextAsset file = Resources.Load<TextAsset>("Config/Player/PlayData"); 
		PlayerData Data= PlayerData.GetInstanes ();
		// The object made by JsonUtility.FromJson replaces Game's PlayerData, so language and all
		// other fields come from the file.
		Data = JsonUtility.FromJson<PlayerData>(file.text);
		Singleton<Game>.Instance.PlayerData = Data;


	} 

	/// <summary>
	/// 两个数据循环位置
	/// </summary>
	/// <param name="maxnum"></param>
	public  static List<int> RandListInt(int maxnum)
	{
		List<int> list = new List<int>();

		// Fills the list with 0 to maxnum-1, then shuffles it in place. Random.Range(int, int)
		// excludes its upper bound, so position i swaps with a random position from i to the end.
		// For maxnum 3 the result is some order of 0, 1 and 2, and maxnum 0 or 1 comes back
		// unshuffled.
		for (int i = 0; i < maxnum; i++) {
			list.Add(i);
		}
		var size = list.Count;

		for (int i = 0; i < size -1; i++)
		{
			int rand = UnityEngine.Random.Range(i, size);
			int tmp = list[rand];
			list[rand] = list[i];
			list[i] = tmp;
		}
		return list;
	}

	/// <summary>
	/// 抽奖
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static List<Award_item> GetAward_item(int id) 
	{
		Awarddata temp = Singleton<Game>.Instance.StaticData.Data_Award [id];
		List<Award_item> Award_Item = new List<Award_item> ();
		// For a "Rand" award, each entry is rolled on its own and granted when its rand is greater
		// than a roll in 0 to 9999. So rand 2500 is a 25% chance, and any number of items,
		// including none, can be returned.
		if (temp.type == "Rand") 
		{
			foreach (Award_item item in temp.List_Award_Item) 
			{
				int weight= UnityEngine.Random.Range (0, 10000);
				if (item.rand > weight) 
				{
					Award_item tempitem= new Award_item ();
					// An entry with item_id 9999 is not an item. Its num is used as another award
					// id, and one item is drawn from that table by weight.
					if (item.item_id == 9999) 
					{
						tempitem = WightItem (item.num);
					}
					else 
					{
						tempitem.item_id = item.item_id;
						tempitem.num = item.num;
					}
					Award_Item.Add (tempitem);
				}
			}
		}
		else 
		{
			// Any other type yields exactly one item, drawn by weight from this award's own
			// entries.
			Award_item tempitem=WightItem (id);
			Award_Item.Add (tempitem);
		}
		return Award_Item;
	}

    /// <summary>
    /// 创建多语言文字SR
    /// </summary>
    /// <param name="goParent"></param>
    public static void AllBulitText(GameObject goParent,string[] Textdata = null) 
    {
        List<Transform> components = new List<Transform>();
        // GetComponentsInChildren includes goParent itself and, by default, only active objects.
        components.AddRange(goParent.GetComponentsInChildren<Transform>());
        foreach (Transform temp in components) 
        {
            // Objects named Text_<id>, such as Text_1203, get the localized string for that id.
            // Objects named just "Text" or without that prefix are left alone, and a matched
            // object must carry a UI Text component.
            if (temp.name != "Text" && temp.name.Split('_')[0] == "Text") 
            {
                int id = int.Parse(temp.name.Split('_')[1]);
                string text = iniLanguagedata(id);
                if (Textdata != null) 
                {
                    // Textdata entries look like id|arg1|arg2, and a matching entry fills the
                    // string's '#' markers in order. Once the markers are filled, a later match
                    // leaves the text unchanged.
                    for (int i = 0; i < Textdata.Length; i++)
                    {
                        string[] sr = Textdata[i].Split('|');
                        if (int.Parse(sr[0]) == id)
                        {
                            text = bulitText(text, sr);
                        }
                    }
                }
               
                temp.GetComponent<Text>().text = text;
            }
        }
    }
    /// <summary>
    /// 创建多语言文字SR
    /// </summary>
    /// <param name="id"></param>
    /// <param name="TextArg"></param>
    public static string BulitText(int id, string[] TextArg = null)
    {
        // bulitText skips TextArg[0], so callers place the arguments from index 1, matching the
        // id|arg layout used by AllBulitText.
        string text = iniLanguagedata(id);
        text = bulitText(text, TextArg);
        return text;
    }

	/// <summary>
	/// 具体物品
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="id"></param>
    private static Award_item WightItem(int id)
    {
        // Draws one entry by cumulative weight: the roll in 0 to 9999 is compared with each rand
        // in turn and reduced by it when not covered. With weights 3000, 5000 and 2000 and a roll
        // of 6500, the first entry fails and leaves 3500, which the 5000 entry covers, so the
        // second entry is chosen.
        Awarddata temp = Singleton<Game>.Instance.StaticData.Data_Award[id];
        int weight = UnityEngine.Random.Range(0, 10000);
        for (int i = 0; i < temp.List_Award_Item.Count; i++) 
        {
            if (temp.List_Award_Item[i].rand > weight)
            {
                if (temp.List_Award_Item[i].item_id == 9999) 
                {
                    // The draw continues in the award table whose id is held in num.
                    return WightItem(temp.List_Award_Item[i].num);
                }
                else 
                {
                    Award_item item = new Award_item();
                    item.item_id = temp.List_Award_Item[i].item_id;
                    item.num = temp.List_Award_Item[i].num;
                    return item;
                }
            }
            else 
            {
                weight = weight - temp.List_Award_Item[i].rand;
            }
        }
        // Used when the weights add up to 10000 or less and the roll is not covered: the last
        // entry, expanded or copied as above. An empty list throws here.
        Award_item last = temp.List_Award_Item[temp.List_Award_Item.Count-1];
        if (last.item_id == 9999) return WightItem(last.num);
        return new Award_item { item_id = last.item_id, num = last.num };
    }
    /// <summary>
    /// 初始化多语言文字
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns> 
    private static string iniLanguagedata(int id)
    {
        // Picks the language-table column that matches the player's language, falling back to en
        // for any other value. An id missing from the table throws KeyNotFoundException.
        Enum_Language languag =Singleton<Game>.Instance.PlayerData.Language;
        string text = string.Empty;
        switch (languag)
        {
            case Enum_Language.cn:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].cn;
                break;
            case Enum_Language.en:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].en;
                break;
            case Enum_Language.tw:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].tw;
                break;
            case Enum_Language.es:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].es;
                break;
            case Enum_Language.de:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].de;
                break;
            case Enum_Language.fr:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].fr;
                break;
            case Enum_Language.pt:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].pt;
                break;
            case Enum_Language.kp:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].kp;
                break;
            case Enum_Language.jp:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].jp;
                break;
            case Enum_Language.ru:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].ru;
                break;
            case Enum_Language.ae:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].ae;
                break;
            case Enum_Language.it:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].it;
                break;
            default:
                text = Singleton<Game>.Instance.StaticData.Data_Language[id].en;
                break;
        }
        return text;
    }
    /// <summary>
    /// 拼接多语言文字
    /// </summary>
    /// <param name="data"></param>
    /// <param name="TextArg"></param>
    /// <returns></returns>
    private static string bulitText(string data,string[] TextArg = null) 
    {
        if (TextArg == null) return data;
        string temp = string.Empty;
        // Each '#' is replaced by the argument at the same position, counted from TextArg[1]. For
        // "You got # coins" with {"7", "50"}, the pieces "You got " and " coins" are joined around
        // "50". Fewer arguments than markers throws IndexOutOfRangeException, and extra ones are
        // ignored.
        string[] temp01=data.Split('#');
        for (int i = 0; i < temp01.Length - 1;i++ ) 
        {
            temp = temp + temp01[i]+TextArg[i+1];
        }
        data = temp + temp01[temp01.Length-1];
        return data;
    }
}
