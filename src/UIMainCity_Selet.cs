/*
 * Popup for the selected level: on each open it fills its texts through Tools.AllBulitText with
 * the level number appended to one entry, and shows the level's block count. Start clears NewLevel
 * and loads scene 3; Closed only hides the form.
 */
using UnityEngine;
using UnityEngine.UI;



public class UIMainCity_Selet:BaseUIForm{
    public Text tile;
    public Text num;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        RigisterButtonObjectEvent("btn_Start", (p) => {
            // Clearing NewLevel stops UIMainCity.Start from auto-advancing when the map is shown
            // again.
            Singleton<Game>.Instance.NewLevel=false;
            Singleton<Game>.Instance.LoadScene(3);
        });
        RigisterButtonObjectEvent("btn_Closed", (p) => {
            UIManager.GetInstanes().CloseUIForms("UIMainCity_Selet");
            Singleton<Game>.Instance.Audio.PlaySound("button");
        });
    }

    void OnEnable()
    {
        string[] msg = new string[1];
        // The selected level number is appended after the '|' separator.
        msg[0] = "110041|" + Singleton<Game>.Instance.SeletLevel.ToString();
        Tools.AllBulitText(gameObject, msg);
        num.text = FileLevel(Singleton<Game>.Instance.SeletLevel);
    }
    /// <summary>
    /// 具体关卡方块数
    /// </summary>
    static string FileLevel(int seletlevel)
    {
        // Counts the direct children of the loaded Card_<n> prefab, except card ids 350, 351, 800
        // and 801; each child name needs a number after '_'.
        int n = 0;
        string path = "LevelPrefab/Card_" + seletlevel;
        GameObject cardpl = ResourcesMgr.GetInstance().LoadAsset(path, false);
        foreach (Transform t in cardpl.transform)
        {
            int cardId = int.Parse(t.name.Split('_')[1]);
            if (cardId == 350 || cardId == 351 || cardId == 800 || cardId == 801)
            {
                continue;
            }
            else
            {
                n++;
            }
        }
        // Hidden first, because Destroy takes effect only at the end of the frame.
        cardpl.SetActive(false);

        Destroy(cardpl);

        return n.ToString();
    }
}
