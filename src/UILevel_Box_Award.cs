/*
 * Popup for a gold box reward. A "GoldBox" message on the "UI" channel supplies the award list,
 * and one card view of type 11 per award is built under btnlist. A "ClosedAwardBox" message closes
 * the form after the given delay, and each time the form is enabled it plays the award box sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UILevel_Box_Award : BaseUIForm
{
    public Transform showItem;
    public Transform btnlist;
    private List<Award_item> _List_award_item =new List<Award_item>();
    private void Awake()
    {
        //给窗体的显示类型 赋值(模态窗体)
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
        Tools.AllBulitText(this.gameObject, null);
        MessageCenter.AddMsgListener("UI", (KeyValuesUpdate p) =>
        {
            if (p.Key == "GoldBox")
            {
                // Values is expected to hold a List<Award_item>.
                _List_award_item = p.Values as List<Award_item>;
                Debug.Log("_List_award_item2="+_List_award_item.Count);
                for (int i = 0; i < _List_award_item.Count; i++)
                {
                    Card card = new Card();
                    card.type = 11;
                    card.face = 0;
                    // Only the number of awards reaches the cards: each gets hp and list id of
                    // 9000 plus its index, e.g. three awards give 9000, 9001 and 9002.
                    card.hp = 9000 + i;
                    card.CreateCardArea(card, 9000 + i, Enum_CardShowType.AwardBox, parent: btnlist);
                }
            }
            if (p.Key == "ClosedAwardBox")
            {
                StartCoroutine(YieldClosed((float)p.Values));
            }
        });
    }
    /// <summary>
    /// Waits the given number of seconds, then closes this form by name.
    /// </summary>
    IEnumerator YieldClosed(float time)
    {
       yield return new WaitForSeconds(time);
        UIManager.GetInstanes().CloseUIForms("UILevel_Box_Award");
        yield return null;
    }
    private void OnEnable()
    {
        Singleton<Game>.Instance.Audio.PlaySound("AwardBox");
    }
}
