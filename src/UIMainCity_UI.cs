/*
 * Fixed top bar of the main map whose buttons open the settings, shop, achievement and timed-shop
 * forms. It shows the hong image when either achievement track can be claimed, and the libao icon
 * with a countdown while the gift offer is active. The countdown target is LibaoTime plus five
 * hours, recomputed every frame in Update; Updatalibao decides visibility on open, and an
 * "Updatalibao" message hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIMainCity_UI : BaseUIForm
{

    public Image hong;
    public Text time;
    public Image libao;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_Setting", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms("UISetting");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_Shop", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms("UIShop");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_Achieve", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms("UIMainCity_Achieve");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        RigisterButtonObjectEvent("btn_ShopTime", (p) =>
        {
            UIManager.GetInstanes().ShowUIForms("UIShopTime");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
        MessageCenter.AddMsgListener("UI", upuidata);
    }
    void OnEnable()
    {
        UpdataHong();
        Updatalibao();
    }
    void Update()
    {
        // LibaoTime is parsed each frame; parts are written unpadded, as in 4:7:3.
        DateTime endtime = Convert.ToDateTime(Singleton<Game>.Instance.PlayerData.LibaoTime);
        DateTime now = System.DateTime.Now;
        endtime = endtime.AddHours(5);
        TimeSpan left = endtime.Subtract(now);
        time.text = left.Hours + ":" + left.Minutes + ":" + left.Seconds;
    }
    void upuidata(KeyValuesUpdate p)
    {
        if (p.Key == "AchieveHong")
        {
            UpdataHong();
        }
        if (p.Key == "Updatalibao" && libao != null)
        {
            libao.enabled = false;
            time.enabled = false;
        }
    }
    void UpdataHong()
    {
        // Starts hidden and turns on if either current target is met, using the same row keys as
        // UIMainCity_Achieve.
        hong.enabled = false;
        int gold=Singleton<Game>.Instance.PlayerData.AchieveGold;
        int star=Singleton<Game>.Instance.PlayerData.AchieveStar;
        Achievedata gdata = Singleton<Game>.Instance.StaticData.Data_Achieve[gold + 1001];
        Achievedata sdata = Singleton<Game>.Instance.StaticData.Data_Achieve[star+1];
        if (Singleton<Game>.Instance.PlayerData.GetLevelSartAll() >= sdata.target)
        {
            hong.enabled = true;
        }
        if(Singleton<Game>.Instance.PlayerData.GetLevelGoldBoxAll()>=gdata.target)
        {
            hong.enabled = true;
        }
    }
    //礼包
    void Updatalibao()
    {
        libao.enabled = false;
        time.enabled = false;
        // Stays hidden while MaxLevel is 8 or less, while Libao is 0, or once five hours past
        // LibaoTime have elapsed.
        if (Singleton<Game>.Instance.PlayerData.MaxLevel <= 8)
        {
            return;
        }
        if (Singleton<Game>.Instance.PlayerData.Libao == 0)
        {
            return;
        }
        DateTime endtime = Convert.ToDateTime(Singleton<Game>.Instance.PlayerData.LibaoTime);
        DateTime now = System.DateTime.Now;
        endtime = endtime.AddHours(5);

        if (endtime.Subtract(now).TotalSeconds < 0)
        {
            return;
        }
        libao.enabled = true;
        time.enabled = true;
    }
}
