using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the undo purchase pop-up. Its buy button sends "BuyUndo" with value 0 on the "Item"
/// channel, and its close button closes only this form. Both buttons play the button sound.
/// </summary>
public class UILevel_Undo_Buy : BaseUIForm
{
    public Transform item;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;

        Tools.AllBulitText(this.gameObject);

        RigisterButtonObjectEvent("btn_Closed", p =>
        {
            UIManager.GetInstanes().CloseUIForms("UILevel_Undo_Buy");
            Game.Instance.Audio.PlaySound("button");
        });

        RigisterButtonObjectEvent("btn_Buy", p =>
        {
            // The form stays open after buying; only btn_Closed closes it.
            MessageCenter.SendMessage("Item", new KeyValuesUpdate("BuyUndo", 0));
            Game.Instance.Audio.PlaySound("button");
        });

        MessageCenter.AddMsgListener("UI", delegate (KeyValuesUpdate p)
        {
          
        });
    }

    private void OnEnable()
    {
       
    }

}
