/*
 * Shows the start screen, which hides other forms. btn_Enter loads scene 2, and the "liao" button
 * calls Game.Instance.Newdata.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILogon : BaseUIForm
{
    // Use this for initialization
    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        Tools.AllBulitText(this.gameObject);
        RigisterButtonObjectEvent("btn_Enter", p =>
        {
            Game.Instance.LoadScene(2);
        });
        RigisterButtonObjectEvent("liao", p =>
        {
            Game.Instance.Newdata();
        });
    }
}
