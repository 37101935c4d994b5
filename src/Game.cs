/*
 * Central singleton that owns the Audio and StaticData components and the persisted PlayerData,
 * prepares player data at startup and drives scene switching. LoadScene broadcasts "ExitScene"
 * with the current build index before loading, and the sceneLoaded hook broadcasts "EnterScene"
 * with the new one, which EnterScene turns into forms and music. Start therefore runs from data
 * setup to scene 1 and its logon form.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[RequireComponent(typeof(Audio))]
[RequireComponent(typeof(StaticData))]
public class Game : Singleton<Game>
{


    public Audio Audio;
    public StaticData StaticData;

    public PlayerData PlayerData;

    public int SeletLevel = 1;
    public bool NewLevel;
    public bool NewScore;
    public int LastLevel;

    /// <summary>
    /// This is the default scale until EnterScene.iniuipos overwrites it with the measured
    /// world-to-local ratio.
    /// </summary>
    public float UIRectPos=0.0011111111f;//缩放增量

    public void LoadScene(int level)
    {
        KeyValuesUpdate kv = new KeyValuesUpdate("ExitScene", SceneManager.GetActiveScene().buildIndex);
        MessageCenter.SendMessage("Scene", kv);
      SceneManager.LoadScene(level);
        
    }
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scence,LoadSceneMode mod)
    {
        KeyValuesUpdate kv = new KeyValuesUpdate("EnterScene", scence.buildIndex);
        MessageCenter.SendMessage("Scene", kv);
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled Game receives no sceneLoaded calls
        // and re-enabling does not add a second subscription.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    void Start()
    {
        this.Audio = Singleton<Audio>.Instance;
        this.StaticData = Singleton<StaticData>.Instance;
        iniPlayerdata();
        Game.Instance.LoadScene(1);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
    void iniPlayerdata()
    {
        // LastLevel is set before Newdata can run, because Newdata resets the score and star for
        // this level index.
        LastLevel = 81;
        if (string.IsNullOrEmpty(PlayerData.FirstLogonTime))
        {
            Newdata();
        }
        else
        {
            //更新数据
            DateTime logontime = System.DateTime.Now;
            // daytime must read the previous LostLogonTime, so the new time is written only after
            // this check; writing it first would make the gap zero. Range(1, 4) on ints excludes
            // the upper bound, so Libao becomes 1, 2 or 3.
            if (daytime())
            {
                PlayerData.Libao = UnityEngine.Random.Range(1, 4);
                PlayerData.LibaoTime = logontime.ToString();
                PlayerData.AdsNum = 0;
            }
            PlayerData.LostLogonTime = logontime.ToString();
            SeletLevel = Game.Instance.PlayerData.MaxLevel;
            // Stored volumes run from 0 to 100 and are mapped to 0 to 1, so 50 becomes 0.5.
            Audio.SetMusicVolume(Game.Instance.PlayerData.MusicVolume / 100f);
            Audio.SetSoundVolume(Game.Instance.PlayerData.SoundVolume / 100f);
        }
    }
    public void Newdata()
    {
        PlayerPrefs.DeleteAll();
        SeletLevel = 1;
        DateTime logontime = System.DateTime.Now;
        PlayerData.LostLogonTime = logontime.ToString();
        PlayerData.FirstLogonTime = logontime.ToString();
        PlayerData.Libao = UnityEngine.Random.Range(1, 4);
        PlayerData.LibaoTime = logontime.ToString();
        PlayerData.AdsNum = 0;
        this.PlayerData.Coins = 10000;
        this.PlayerData.Undo = 9;
        this.PlayerData.Item_2 = 1;
        this.PlayerData.Item_3 = 1;
        this.PlayerData.Item_4 = 1;
        this.PlayerData.Item_5 = 1;
        this.PlayerData.Item_6 = 0;
        this.PlayerData.Item_7 = 1;
        this.PlayerData.Item_8 = 1;
        this.PlayerData.Item_9 = 1;
        this.PlayerData.Item_Wild = 2;
        this.PlayerData.MaxLevel = 1;
        this.PlayerData.SetLevelScore(LastLevel, 0);
        this.PlayerData.SetLevelStar(LastLevel, 0);
        this.PlayerData.Language = Enum_Language.en;
        this.PlayerData.AchieveGold = 0;
        this.PlayerData.AchieveStar = 0;
        Game.Instance.PlayerData.MusicVolume = 50;
        Game.Instance.PlayerData.SoundVolume = 50;
        Audio.SetMusicVolume(PlayerData.MusicVolume / 100f);
        Audio.SetSoundVolume(PlayerData.SoundVolume / 100f);
    }
    public bool daytime()
    {
        DateTime lostlogontime = System.Convert.ToDateTime(PlayerData.LostLogonTime);
        DateTime now = System.DateTime.Now;
        TimeSpan res = now.Subtract(lostlogontime);
        int dd = res.Days;
        int hh = res.Hours;
        // Days counts whole days and Hours only the 0 to 23 remainder: 30 hours gives 1 and 6, so
        // true; 7 hours 59 minutes gives 0 and 7, so false. If the clock was moved back, the parts
        // are negative and the result is false.
        return dd >= 1 || hh >= 8;
    }
}
