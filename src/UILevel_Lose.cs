/*
 * Shows the level-lost pop-up. Each of its two buttons loads a different scene, clears all message
 * listeners and reinitialises the enter scene. The background animation starts when the form is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_Lose : BaseUIForm {

    public Image BG;
   
    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;


        Tools.AllBulitText(this.gameObject);
        RigisterButtonObjectEvent("btn_LoseClosed", p =>
        {
            // btn_LoseClosed loads scene 2, and btn_LoseReturn below loads scene 3.
            Game.Instance.LoadScene(2);
            MessageCenter.RemoveAllMsgListener();
            EnterScene.Instance.iniEnterScene();
        });
        RigisterButtonObjectEvent("btn_LoseReturn", p =>
        {
            Game.Instance.LoadScene(3);
            MessageCenter.RemoveAllMsgListener();
            EnterScene.Instance.iniEnterScene();
        });
    }

    private void OnEnable()
    {
        // The background animation is only started when it is not already playing.
        if (!BG.GetComponent<Animation>().isPlaying)
        {
            BG.GetComponent<Animation>().Play("LoseUIAnim");
        }
    }



}
