/*
 * Reward popup that lists the items sent to it. Opening it clears the old item views, and a
 * "LevelAward" message on the "UI" channel adds one view per item under itemPlane. OK closes it,
 * broadcasts the coin total as "ConisShow", asks the map to rebuild its award markers while
 * NewLevel is set, and closes UIShopTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIMainCity_Award:BaseUIForm {
    public Transform itemPlane;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(gameObject);
        RigisterButtonObjectEvent("btn_OK", (p) =>
        {
            UIManager.GetInstanes().CloseUIForms("UIMainCity_Award");
             MessageCenter.SendMessage("UI", new KeyValuesUpdate("ConisShow",Singleton<Game>.Instance.PlayerData.Coins));
             if (Singleton<Game>.Instance.NewLevel == true)
             {
                 MessageCenter.SendMessage("UI", new KeyValuesUpdate("ShowAwardicon", 0));
             }
             UIManager.GetInstanes().CloseUIForms("UIShopTime");
             Singleton<Game>.Instance.Audio.PlaySound("gold");
        });
        MessageCenter.AddMsgListener("UI",LevelAward);
    }

    void OnEnable()
    {
        // Destroys the old item views when reopened, and unparents them at once.
        foreach (Transform child in itemPlane) Destroy(child.gameObject);
        itemPlane.DetachChildren();
    }
    void LevelAward(KeyValuesUpdate p)
    {
        if (p.Key == "LevelAward")
        {
            // Any other payload type gives null here.
            List<Award_item> data_Award = p.Values as List<Award_item>;
            foreach (Award_item  item in data_Award)
            {
                item.ShowItem(item, itemPlane);
            }
        }
    }
}
