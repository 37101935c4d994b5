/*
 * Shows the end-of-level pop-up: it fills in the score and lights up to three stars from an
 * "EndWin" message on the "UI" channel, and both of its buttons leave the level the same way.
 * Awake configures the form and registers the handlers. OnEnable plays the "Win" sound each time
 * the form is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_End : BaseUIForm
{
    public Image star01;
    public Image star02;
    public Image star03;
    public Text Score;

    // Use this for initialization
    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;


        Tools.AllBulitText(this.gameObject);
        // The order of steps is load scene 2, then drop every message listener, then reinitialise
        // the enter scene. The "btn_Next" handler below does exactly the same.
        RigisterButtonObjectEvent("btn_Return", p =>
        {
            Game.Instance.LoadScene(2);
            MessageCenter.RemoveAllMsgListener();
            EnterScene.Instance.iniEnterScene();
        });

        RigisterButtonObjectEvent("btn_Next", p =>
        {
            Game.Instance.LoadScene(2);
            MessageCenter.RemoveAllMsgListener();
            EnterScene.Instance.iniEnterScene();
        });

        MessageCenter.AddMsgListener("UI", delegate (KeyValuesUpdate p)
        {
            if (p.Key == "EndWin")
            {
                // The message value is split as "score,stars". For example, "1200,2" sets the
                // score text to "1200", gives star01 and star02 the "item_7" sprite, and leaves
                // star03 as it is.
                Score.text = p.Values.ToString().Split(',')[0];
                int star = int.Parse(p.Values.ToString().Split(',')[1]) ;
                // The checks add up, so a count of 3 fills all three stars. A count of 0 or less
                // changes none of them.
                if (star >= 1)
                    star01.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                if (star >= 2)
                    star02.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                if (star >= 3)
                    star03.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
            }
        });
    }

    private void OnEnable()
    {
        Game.Instance.Audio.PlaySound("Win");
    }
}
