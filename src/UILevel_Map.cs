/*
 * Acts as the full-screen level background form, which hides other forms when shown. Each
 * "Level_BG" message swaps the "BG" child's sprite. For example, a value of 3 loads
 * "Art/Map/BG_3".
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_Map : BaseUIForm
{
    // Use this for initialization
    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        MessageCenter.AddMsgListener("Level_BG", delegate (KeyValuesUpdate p)
        {
            string Request = "BG_" + p.Values.ToString();
            string Path = "Art/Map/" + Request;
            transform.Find("BG").GetComponent<Image>().sprite = Resources.Load(Path, typeof(Sprite)) as Sprite;
        });
    }
}
