using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows a fixed tip banner with a text line, a close button and six effect objects. "UI" messages
/// drive it: one sets the text silently, one opens the form with a closable tip, one closes it, and
/// one shows at most one effect.
/// </summary>
public class UILevel_Tile : BaseUIForm
{
    public Text textTip;
    public GameObject btn_Closed;
    public GameObject EF1;
    public GameObject EF2;
    public GameObject EF3;
    public GameObject EF4;
    public GameObject EF5;
    public GameObject EF6;

    // Use this for initialization
    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        RigisterButtonObjectEvent("btn_Closed", p =>
        {
            UIManager.GetInstanes().CloseUIForms("UILevel_Tile");
        });



        MessageCenter.AddMsgListener("UI", delegate (KeyValuesUpdate p)
        {
            if (p.Key == "NewPlayerTip")
            {
                // "NewPlayerTip" only changes the text. Unlike "NewTip", it neither shows the form
                // nor enables the close button.
                textTip.text = Tools.BulitText((int)p.Values);
            }
            if (p.Key == "NewTip")
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Tile");
                textTip.text = Tools.BulitText((int)p.Values);
                btn_Closed.SetActive(true);
            }
            if (p.Key == "ClosedNewPlayerTip")
            {
                UIManager.GetInstanes().CloseUIForms("UILevel_Tile");
            }

            if (p.Key == "NewPlayerTipEF")
            {

                // All six effects are hidden first, so at most one stays active. A value of 1 to 6
                // shows the matching EF object, and any other value leaves them all hidden.
                EF1.SetActive(false);
                EF2.SetActive(false);
                EF3.SetActive(false);
                EF4.SetActive(false);
                EF5.SetActive(false);
                EF6.SetActive(false);
                switch ((int)p.Values)
                {

                    case 1: EF1.SetActive(true); break;
                    case 2: EF2.SetActive(true); break;
                    case 3: EF3.SetActive(true); break;
                    case 4: EF4.SetActive(true); break;
                    case 5: EF5.SetActive(true); break;
                    case 6: EF6.SetActive(true); break;
                    default: break;

                }

            }

        });
    }

    private void OnEnable()
    {
        // Every time the form is shown, all effects start hidden until a "NewPlayerTipEF" message
        // picks one.
        EF1.SetActive(false);
        EF2.SetActive(false);
        EF3.SetActive(false);
        EF4.SetActive(false);
        EF5.SetActive(false);
        EF6.SetActive(false);

    }


}
