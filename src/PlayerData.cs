/*
 * Keeps the player's progress and settings in Unity PlayerPrefs. The class holds no data of its
 * own: each property reads its key on every get, and each set writes the key and calls
 * PlayerPrefs.Save at once. Some keys hold comma-separated lists. The claimed-id sets (tips, level
 * awards, gold boxes) go through SetStringData and GetStringData. The per-level score and star
 * lists are positional, with index level-1, and are padded with "0" entries. GetInstanes lazily
 * creates one shared instance, but every instance reads the same PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class PlayerData  {

	/// <summary>
	/// Created on first GetInstanes call; stays null until then.
	/// </summary>
	private static PlayerData _Instanes=null;
	
	public static PlayerData GetInstanes()
	{
		if(_Instanes==null)
		{
			_Instanes=new PlayerData();
		}
		return _Instanes; 
	}
    /// 用户首次登录时间
	public string FirstLogonTime
	{
		// PlayerPrefs.GetString returns an empty string when the key was never written.
		get
		{
			return PlayerPrefs.GetString("FirstLogonTime");
		}
		
		set
		{
			PlayerPrefs.SetString("FirstLogonTime",value);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// 用户上次登录时间
	/// </summary>
	public string LostLogonTime
	{
		get
		{
			return PlayerPrefs.GetString("LostLogonTime");
		}
		
		set
		{
			PlayerPrefs.SetString("LostLogonTime",value);
			PlayerPrefs.Save();
		}
	}
	public string LibaoTime
	{
		get
		{
			return PlayerPrefs.GetString("LibaoTime");
		}
		
		set
		{
			PlayerPrefs.SetString("LibaoTime",value);
			PlayerPrefs.Save();
		}
	}
	public int Libao
	{
		get
		{
			// Missing int keys read as 0, so 0 is the starting value for this and every other int
			// property here.
			return PlayerPrefs.GetInt("Libao");
		}
		
		set
		{
			PlayerPrefs.SetInt("Libao",value);
			PlayerPrefs.Save();
		}
	}
	public int AdsNum
	{
		get
		{
			return PlayerPrefs.GetInt("AdsNum");
		}
		
		set
		{
			// Read as 3 - AdsNum in the shop, so values of 3 or more hide the ads entry there.
			PlayerPrefs.SetInt("AdsNum",value);
			PlayerPrefs.Save();
		}
	}

	///根据ID更新道具信息
	public void SetItem(int id,int num)
	{
		// Adds num to the counter picked by id: 1 is Coins, 2 to 9 are Item_2 to Item_9, 10 is
		// Item_Wild, 11 is Undo, and any other id is ignored. Each += reads the key, then writes
		// it and saves. A negative num takes items away, with no floor at zero.
		switch (id) 
		{
		case 1:
			this.Coins +=num;
			break;
		case 2:
			this.Item_2 +=num;
			break;
		case 3:
			this.Item_3 +=num;
			break;
		case 4:
			this.Item_4 +=num;
			break;
		case 5:
			this.Item_5 +=num;
			break;
		case 6:
			this.Item_6 +=num;
			break;
		case 7:
			this.Item_7 +=num;
			break;
		case 8:
			this.Item_8 +=num;
			break;
		case 9:
			this.Item_9 +=num;
			break;
		case 10:
			this.Item_Wild +=num;
			break;
		case 11:
			this.Undo +=num;
			break;
		default:
			break;
		}
	}
	public int Item_2
	{
		get
		{
			return PlayerPrefs.GetInt("Item_2");
		}
		set
		{
			PlayerPrefs.SetInt("Item_2",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_3
	{
		get
		{
			return PlayerPrefs.GetInt("Item_3");
		}
		set
		{
			PlayerPrefs.SetInt("Item_3",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_4
	{
		get
		{
			return PlayerPrefs.GetInt("Item_4");
		}
		set
		{
			PlayerPrefs.SetInt("Item_4",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_5
	{
		get
		{
			return PlayerPrefs.GetInt("Item_5");
		}
		set
		{
			PlayerPrefs.SetInt("Item_5",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_6
	{
		get
		{
			return PlayerPrefs.GetInt("Item_6");
		}
		set
		{
			PlayerPrefs.SetInt("Item_6",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_7
	{
		get
		{
			return PlayerPrefs.GetInt("Item_7");
		}
		set
		{
			PlayerPrefs.SetInt("Item_7",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_8
	{
		get
		{
			return PlayerPrefs.GetInt("Item_8");
		}
		set
		{
			PlayerPrefs.SetInt("Item_8",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_9
	{
		get
		{
			return PlayerPrefs.GetInt("Item_9");
		}
		set
		{
			PlayerPrefs.SetInt("Item_9",value);
			PlayerPrefs.Save();
		}
	}
	public int Item_Wild
	{
		get
		{
			return PlayerPrefs.GetInt("Item_Wild");
		}
		set
		{
			PlayerPrefs.SetInt("Item_Wild",value);
			PlayerPrefs.Save();
		}
	}
	public int Coins
	{
		get
		{
			return PlayerPrefs.GetInt("Coins");
		}
		set
		{
			PlayerPrefs.SetInt("Coins",value);
			PlayerPrefs.Save();
		}
	}
	public int Undo
	{
		get
		{
			return PlayerPrefs.GetInt("Undo");
		}
		set
		{
			PlayerPrefs.SetInt("Undo",value);
			PlayerPrefs.Save();
		}
	}
	public int Diamond
	{
		get
		{
			return PlayerPrefs.GetInt("Diamond");
		}
		set
		{
			PlayerPrefs.SetInt("Diamond",value);
			PlayerPrefs.Save();
		}
	}
	public int MaxLevel
	{
		get
		{
			return PlayerPrefs.GetInt("MaxLevel");
		}
		set
		{
			PlayerPrefs.SetInt("MaxLevel",value);
			PlayerPrefs.Save();
		}
	}
	public int MusicVolume
	{
		get
		{
			return PlayerPrefs.GetInt("MusicVolume");
		}
		set
		{
			PlayerPrefs.SetInt("MusicVolume",value);
			PlayerPrefs.Save();
		}
	}
	public int SoundVolume
	{
		get
		{
			return PlayerPrefs.GetInt("SoundVolume");
		}
		set
		{
			PlayerPrefs.SetInt("SoundVolume",value);
			PlayerPrefs.Save();
		}
	}
	public Enum_Language Language
	{
		get
		{
			// Casts the stored int straight to the enum, so an unset key yields the enum member
			// with value 0.
			return (Enum_Language)PlayerPrefs.GetInt("Language");
		}
		set
		{
			PlayerPrefs.SetInt("Language",(int)value);
			PlayerPrefs.Save();
		}
	}
	///记录已显示过的新手提示
	public void SetNewPlayTip(int id)
	{
		// The same key is read by GetNewPlayTip, so both must use the same spelling.
		string key = "NewPlayTip";
		SetStringData (key, id);
	}
	///得到已经显示过的新手提示
	public bool GetNewPlayTip(int id)
	{
		string key = "NewPlayTip";
		return GetStringData (key, id);
	}

	///记录已领取的等级礼包
	public void SetLevelAward(int id)
	{
		string key = "LevelAward";
		SetStringData (key, id);
	}
	///得到已领取的等级礼包
	public bool GetLevelAward(int id)
	{
		string key = "LevelAward";
		return GetStringData (key, id);
	}

	///记录已领取的金币宝箱
	public void SetLevelGoldBox(int id)
	{
		string key = "LevelGoldBox";
		SetStringData (key, id);
	}
	///得到已经领取的金币宝箱
	public bool GetLevelGoldBox(int id)
	{
		string key = "LevelGoldBox";
		return GetStringData (key, id);
	}
	public int GetLevelGoldBoxAll ()
	{
		// Splitting an empty string gives one empty element, hence the check below. SetStringData
		// never stores duplicates, so the length is the count of distinct ids.
		string[] s=PlayerPrefs.GetString ("LevelGoldBox").Split (new char [] { ',' });
		if(s[0]==string.Empty)
		{
			return 0;
		}
		else
		{
			return s.Length;
		}
		
	}

	//记录关卡积分
	public void SetLevelScore(int level ,int Score)
	{
		// Seeds the list with one "0" entry so level 1 always has a slot before any padding is
		// done.
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("LevelScore"))) 
		{
			PlayerPrefs.SetString("LevelScore","0");
		}
		
		string s = PlayerPrefs.GetString ("LevelScore");
		string[] LevelScores = s.Split (new char [] { ',' });
		string NullScores = string.Empty;
		// Pads with ",0" until the new score lands at index level-1. Example: with "0" stored,
		// SetLevelScore(3, 7) runs the loop once and stores "0,0,7". level must be 1 or more, or
		// the index level-1 is invalid.
		if(LevelScores.Length<level)
		{
			for(int i=0;i<level-1-LevelScores.Length;i++)
			{
				NullScores +=",0";
			}
			PlayerPrefs.SetString("LevelScore",s+NullScores+","+Score.ToString());
		}
		else
		{
			// The level already has a slot, so its entry is overwritten in place and the list is
			// joined back with commas.
			LevelScores[level-1]=Score.ToString();
			string Scores = string.Join (",", LevelScores);
			PlayerPrefs.SetString ("LevelScore", Scores);
		}
		PlayerPrefs.Save();
	}

	public int GetLevelScore(int level)
	{
		
		string[] LevelScores=PlayerPrefs.GetString ("LevelScore").Split (new char [] { ',' });
		// Reading a level past the end writes a 0 score for it first. This pads the stored list as
		// a side effect: with "0,0,7", GetLevelScore(4) stores "0,0,7,0" and returns 0.
		if(LevelScores.Length<level || LevelScores[0]==string.Empty)
		{
			this.SetLevelScore(level,0);
			LevelScores=PlayerPrefs.GetString ("LevelScore").Split (new char [] { ',' });
		}
		
		// int.Parse expects every entry to be a number, which holds as long as only SetLevelScore
		// writes this key.
		int Score=int.Parse(LevelScores[level-1]);
		return Score;
	}
	
	
	
	//记录关卡星级
	public void SetLevelStar(int level ,int Sart)
	{
		// Uses the key "LevelSart", which GetLevelStar and GetLevelSartAll also read. The padding
		// logic matches SetLevelScore.
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("LevelSart"))) 
		{
			PlayerPrefs.SetString("LevelSart","0");
		}
		
		string s = PlayerPrefs.GetString ("LevelSart");
		string[] LevelSarts = s.Split (new char [] { ',' });
		string NullSarts = string.Empty;
		if(LevelSarts.Length<level)
		{
			for(int i=0;i<level-1-LevelSarts.Length;i++)
			{
				NullSarts +=",0";
			}
			PlayerPrefs.SetString("LevelSart",s+NullSarts+","+Sart.ToString());
		}
		else
		{
			LevelSarts[level-1]=Sart.ToString();
			string Sarts = string.Join (",", LevelSarts);
			PlayerPrefs.SetString ("LevelSart", Sarts);
		}
		PlayerPrefs.Save();
	}
	
	public int GetLevelStar(int level)
	{
		
		string[] LevelSarts=PlayerPrefs.GetString ("LevelSart").Split (new char [] { ',' });
		// As in GetLevelScore, an unseen level is written as 0 stars before it is read.
		if(LevelSarts.Length<level || LevelSarts[0]==string.Empty)
		{
			this.SetLevelStar(level,0);
			LevelSarts=PlayerPrefs.GetString ("LevelSart").Split (new char [] { ',' });
		}
		
		int Score=int.Parse(LevelSarts[level-1]);
		return Score;
	}
	
	public int GetLevelSartAll ()
	{
		string[] s=PlayerPrefs.GetString ("LevelSart").Split (new char [] { ',' });
		// An empty or unset key counts as 0 stars. Otherwise every entry is summed, including
		// padded zeros, so "3,0,2" gives 5.
		if(s[0]==string.Empty)
		{
			return 0;
		}
		{
			int num=0;
			for(int i=0;i<s.Length;i++)
			{
				num+=int.Parse(s[i]);
			}
			return num;
		}
		
	}
	///成就星星
	public int AchieveStar
	{
		get
		{
			return PlayerPrefs.GetInt("AchieveStar");
		}
		set
		{
			PlayerPrefs.SetInt("AchieveStar",value);
			PlayerPrefs.Save();
		}
	}
	///成就金币
	public int AchieveGold
	{
		get
		{
			return PlayerPrefs.GetInt("AchieveGold");
		}
		set
		{
			PlayerPrefs.SetInt("AchieveGold",value);
			PlayerPrefs.Save();
		}
	}


	//说有一个整数型，加入字符组
	private void SetStringData(string dataname,int id)
	{
		// Adds id to a comma-separated set under dataname, and does nothing if it is already
		// present. The first id is stored without a leading comma.
		string Datas = PlayerPrefs.GetString (dataname);
		if (string.IsNullOrEmpty (Datas)) 
		{
			Datas = id.ToString ();
		}
		else 
		{
			string[] DataList = Datas.Split (new char [] { ',' });

			// The match is on whole tokens after splitting, so id 1 is not found inside "11".
			if(DataList.Contains(id.ToString()))
			{
				return;
			}
			else
			{
				Datas = Datas +","+id.ToString ();
			}
		}
		PlayerPrefs.SetString(dataname,Datas);
		PlayerPrefs.Save();
	}
	//得到所有
	private bool GetStringData(string dataname,int id)
	{
		// An empty or unset key means no id has been recorded yet.
		string s = PlayerPrefs.GetString (dataname);
		if (string.IsNullOrEmpty (s)) 
		{
			return false;
		}
		else 
		{
			string[] ss = s.Split (new char [] { ',' });			

			return ss.Contains(id.ToString());
		}
	}
}
