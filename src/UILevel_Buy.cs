/*
 * Purchase popup: "btn_Buy" sends a "Card" request with value 5 on the "Buy" channel. Closing the
 * popup turns the level into a loss by sending "EndLose" and opening UILevel_Lose.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UILevel_Buy : BaseUIForm
{
    private void Awake()
    {
        //给窗体的显示类型 赋值(模态窗体)
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        Tools.AllBulitText(this.gameObject, new string[] { "110013|1000"});
        //事件注册
        RigisterButtonObjectEvent("btn_Closed",
        p =>{
            UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("EndLose", 0));
            UIManager.GetInstanes().ShowUIForms("UILevel_Lose");
        }
        );
        RigisterButtonObjectEvent("btn_Buy",
        p =>{
            // The form stays open after buying until a "CloseBuy" message arrives on the "UI"
            // channel.
            MessageCenter.SendMessage("Buy", new KeyValuesUpdate("Card",5));
        }
        );
        MessageCenter.AddMsgListener("UI", (KeyValuesUpdate p) =>
        {
          
            if (p.Key == "CloseBuy")
            {
               
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });
    }
    
}
