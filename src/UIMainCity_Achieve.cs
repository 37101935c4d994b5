/*
 * Popup with two achievement tracks, one counted by total stars and one by total gold boxes. The
 * progress index of each track (AchieveStar, AchieveGold) picks the next Data_Achieve row: star
 * rows are keyed 1 + index and gold rows 1001 + index. UpdataAchieve fills the current, target and
 * reward labels from that row and enables a track's button only when the total reaches the target.
 * Claiming adds the reward as item id 1, opens the award popup with it, advances the index and
 * refreshes the labels, then sends "AchieveHong" so the main bar recomputes its marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainCity_Achieve : BaseUIForm
{
    public Text StarNum;
    public Text StarNumTarget;
    public Text StarNumAward;

    public Text GoldNum;
    public Text GoldNumTarget;
    public Text GoldNumAward;

    public Button Starbtn;
    public Button Goldbtn;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_Closed", (p) => {
            UIManager.GetInstanes().CloseUIForms("UIMainCity_Achieve");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("Sartbtn", (p) => {
            if (Starbtn.interactable == true)
            {
                List<Award_item> data_award = new List<Award_item>();
                Award_item item = new Award_item();
                item.item_id = 1;
                // The amount is parsed from the label UpdataAchieve last wrote, so that label must
                // hold a plain integer.
                item.num = int.Parse(StarNumAward.text);
                data_award.Add(item);
                foreach (Award_item award  in data_award)
                {
                    Singleton<Game>.Instance.PlayerData.SetItem(award.item_id, award.num);
                }
                // The popup is opened before the message so that its OnEnable clearing does not
                // remove these items.
                UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", data_award));
                // Advancing the index moves UpdataAchieve to the next row.
                Singleton<Game>.Instance.PlayerData.AchieveStar++;
                UpdataAchieve();
                KeyValuesUpdate info = new KeyValuesUpdate("AchieveHong",0);
                MessageCenter.SendMessage("UI", info);
                Singleton<Game>.Instance.Audio.PlaySound("button");
            }
        });
        // Same flow as the star claim, but it advances AchieveGold.
        RigisterButtonObjectEvent("Goldbtn", (p) => {
            if (Goldbtn.interactable == true)
            {
                List<Award_item> data_award = new List<Award_item>();
                Award_item item = new Award_item();
                item.item_id = 1;
                item.num = int.Parse(GoldNumAward.text);
                data_award.Add(item);
                foreach (Award_item award in data_award)
                {
                    Singleton<Game>.Instance.PlayerData.SetItem(award.item_id, award.num);
                }
                UIManager.GetInstanes().ShowUIForms("UIMainCity_Award");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("LevelAward", data_award));
                Singleton<Game>.Instance.PlayerData.AchieveGold++;
                UpdataAchieve();
                KeyValuesUpdate info = new KeyValuesUpdate("AchieveHong", 0);
                MessageCenter.SendMessage("UI", info);
                Singleton<Game>.Instance.Audio.PlaySound("button");
            }
        });
    }
    void OnEnable()
    {
       // Labels and buttons are refreshed each time the popup opens.
       UpdataAchieve();
    }
    void UpdataAchieve()
    {
        int gold = Singleton<Game>.Instance.PlayerData.AchieveGold;
        int star = Singleton<Game>.Instance.PlayerData.AchieveStar;

        // The bounds come from the level field of the first row of each track.
        int maxgold = Singleton<Game>.Instance.StaticData.Data_Achieve[1001].level;
        int maxstar = Singleton<Game>.Instance.StaticData.Data_Achieve[1].level;
        // Past the last milestone the labels keep the last row and the button is turned off.
        if (gold > maxgold)
        {
            Goldbtn.interactable = false;
        }
        else
        {
            // AchieveGold 2 reads row 1003.
            Achievedata gdata = Singleton<Game>.Instance.StaticData.Data_Achieve[gold + 1001];
            GoldNum.text = Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll().ToString();
            GoldNumTarget.text = gdata.target.ToString();
            GoldNumAward.text =  gdata.num.ToString();
            // Equal counts are enough to enable claiming.
            if (Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll() >= gdata.target)
            {
                Goldbtn.interactable = true;
            }
            else
            {
                Goldbtn.interactable = false;
            }
        }

        if (star > maxstar)
        {
            Starbtn.interactable = false;
        }
        else
        {
            // AchieveStar 0 reads row 1.
            Achievedata sdata = Singleton<Game>.Instance.StaticData.Data_Achieve[star+1];
            StarNum.text = Singleton<Game>.Instance.PlayerData.GetLevelSartAll().ToString();
            StarNumTarget.text = sdata.target.ToString();
            StarNumAward.text = sdata.num.ToString();
            if (Singleton<Game>.Instance.PlayerData.GetLevelSartAll() >= sdata.target)
            {
                Starbtn.interactable = true;
            }
            else
            {
                Starbtn.interactable = false;
            }
        }
       
    }
}
