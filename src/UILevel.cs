/*
 * UILevel is the fixed in-level HUD. It wires its buttons to outgoing messages and listens on the
 * "UI" channel, where each message key drives one part of the display: score, power sliders,
 * stars, box icons, undo count, item panel and unlock animations. The listener is added in Awake,
 * so "UI" messages sent before this form wakes are not seen. The shown score is cached in _score
 * so that "HandScore" can add to it. Start fills coins and score and slides the bottom and top
 * bars in.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UILevel : BaseUIForm
{
    public Text HandNum;
    public GameObject item;
    public GameObject LP;
    public Button UndoBtn;
    public GameObject UndoNum;
    public GameObject UndoAdd;
    public Text Score;
    public Slider Power;
    public Slider Power1;
    public Slider Power2;
    public Slider Score_Slider;
    public Slider LightPower_Slider;
    public Transform LightPower_Ae;
    public Text awardbox1;
    public Text awardbox2;
    public Text awardbox3;
    /// <summary>
    /// Last score shown; starts at 0, is replaced by each "Score" message and raised by each
    /// "HandScore".
    /// </summary>
    private int _score;
    public GameObject bot;
    public GameObject top;
    
    public Image[] ItemShow;
    public Text Coins;
    public Image box1;
    public Image box2;
    public Image goldbox;
    public Image star01;
    public Image star02;
    public Image star03;
    public GameObject ItemAnim;
    public GameObject UnLockAnim;
    public GameObject KeeperUnLockAnim;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        // Undo stays disabled until an "UndoReady" message arrives, and "UndoLock" disables it
        // again.
        UndoBtn.interactable = false;
        Tools.AllBulitText(gameObject, null);
        RigisterButtonObjectEvent("btn_Closed",
        u =>{
            // Leaving the level loads scene 2, then drops every message listener so handlers from
            // this level's forms stop running, then initialises the enter scene.
            Singleton<Game>.Instance.LoadScene(2);   
            MessageCenter.RemoveAllMsgListener();
            Singleton<EnterScene>.Instance.iniEnterScene();
        }
        );

        RigisterButtonObjectEvent("btn_Conis",
        u => {
            UIManager.GetInstanes().ShowUIForms("UIShop");
        }
        );
        RigisterButtonObjectEvent("btn_Undo",
        p => {
            // Undo and light power are not handled here; these buttons only post messages on the
            // "Undo" and "LightPower" channels.
            KeyValuesUpdate data = new KeyValuesUpdate("Undo", 0);
            MessageCenter.SendMessage("Undo", data);
        }
        );
        RigisterButtonObjectEvent("btn_LightPower",
        p => {
            KeyValuesUpdate data = new KeyValuesUpdate("UseLightPower", 0);
            MessageCenter.SendMessage("LightPower", data);
        }
        );
        RigisterButtonObjectEvent("btn_Item",
        p => {
            UIManager.GetInstanes().ShowUIForms("UILevel_Item");
            // This "ItemShow" message is caught by this form's own listener below, which regreys
            // the item icons from current player counts.
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShow", 0));
            MessageCenter.SendMessage("ItemNewPlayerTip", new KeyValuesUpdate("ItemNewPlayerTip",0));
        }
        );
        // Keys are tested one after another rather than with else-if, but a message carries a
        // single key, so at most one branch runs; unknown keys do nothing.
        MessageCenter.AddMsgListener("UI", (KeyValuesUpdate p) =>
        {
            if (p.Key == "HandNum")
            {
                HandNum.text = p.Values.ToString();
            }
            if (p.Key == "Score")
            {
                iTween.ScaleFrom(Score.gameObject, new Vector3(1.5f, 1.5f, 1), 1);
                Score.text = p.Values.ToString();
                _score = (int)p.Values;
                // The score bar fills linearly up to 8000 points, e.g. 4000 gives 0.5 and anything
                // from 8000 up gives 1.
                Score_Slider.value = Mathf.Min(_score / 8000f, 1);

            }
            if (p.Key == "LightPowerScore")
            {
                // The slider shows the ratio to Const.int_LightPowerMax; the effect is shown only
                // once power reaches or passes that maximum.
                LightPower_Slider.value = (int)p.Values / (float)Const.int_LightPowerMax;
                if ((int)p.Values >= Const.int_LightPowerMax)
                {
                    LightPower_Ae.gameObject.SetActive(true);
                }
                else
                {
                    LightPower_Ae.gameObject.SetActive(false);
                }
            }
            if (p.Key == "Star")
            {
                // Values 1, 2 and 3 each swap one star to the item_7 sprite; other values change
                // nothing, and earlier stars are left as they are.
                if ((int)p.Values == 1)
                {
                    star01.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if ((int)p.Values == 2)
                {
                    star02.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
                if ((int)p.Values == 3)
                {
                    star03.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/item_7").GetComponent<SpriteRenderer>().sprite;
                }
            }
            if (p.Key == "BoxShow")
            {
                // Full opaque white lights the box that matches value 1, 2 or 3; this listener has
                // no branch that dims it again.
                if ((int)p.Values == 1)
                {
                    box1.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
                if ((int)p.Values == 2)
                {
                    box2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
                if ((int)p.Values == 3)
                {
                    goldbox.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }
                
            }
            if (p.Key == "HandScore")
            {
                iTween.ScaleFrom(Score.gameObject, new Vector3(1.5f, 1.5f, 1), 1);
                // Adds Const.int_HandScore to the cached score rather than taking a total, so it
                // relies on _score matching the last "Score" message.
                _score += Const.int_HandScore;
                Score.text = _score.ToString();
                Score_Slider.value = Mathf.Min(_score / 8000f, 1);
            }
            if (p.Key == "EndWin")
            {
                // EndWin slides only the bottom bar away, while EndLose moves both bars; distances
                // are scaled by UIRectPos.
                iTween.MoveTo(bot, new Vector3(0, -600f*Singleton<Game>.Instance.UIRectPos, 1), 1);
            }
            if (p.Key == "EndLose")
            {
                iTween.MoveTo(bot, new Vector3(0, -600f*Singleton<Game>.Instance.UIRectPos, 1), 1);
                iTween.MoveTo(top, new Vector3(0, 600f*Singleton<Game>.Instance.UIRectPos, 1), 1);
            }
            if (p.Key == "UndoReady")
            {
                UndoBtn.interactable = true;
            }
            if (p.Key == "UndoNum")
            {
                Text num = UndoNum.transform.Find("num").GetComponent<Text>();
                // Values is read as "free,paid" counts, and free undos take priority, e.g. "1,3"
                // shows 1 in green, "0,2" shows 2 in white and "0,0" hides the count and shows the
                // add icon; int.Parse throws on a non-numeric part.
                string[] args = p.Values.ToString().Split(',');

                //免费撤销
                if (int.Parse(args[0]) > 0)
                {

                    UndoNum.SetActive(true);
                    num.text = args[0];
                    num.color = new Color(0, 1, 0, 1);
                    UndoAdd.GetComponent<Image>().enabled = false;
                }
                //付费撤销
                else if (int.Parse(args[1]) > 0)
                {

                    // Reached only when the free count is 0 or less; the second number is parsed
                    // only in that case, so a lone positive first number is enough.
                    UndoNum.SetActive(true);
                    num.text = args[1];
                    num.color = new Color(1, 1, 1, 1);
                    UndoAdd.GetComponent<Image>().enabled = false;
                }
                //没有撤销
                else
                {

                    UndoNum.SetActive(false);
                    UndoAdd.GetComponent<Image>().enabled = true;
                }
            }
            if (p.Key == "UndoLock")
            {
                UndoBtn.interactable = false;
            }
            if (p.Key == "ItemShow")
            {

                ItemShowini();
            }
            if (p.Key == "inigoldbox")
            {
                // True picks the Item_5 sprite for the gold box and false picks Item_6.
                if ((bool)p.Values)
                {
                    //已经开启
                    string path = "Atlas/Item/Item_" + 5;

                    goldbox.sprite = Resources.Load<GameObject>(path).GetComponent<SpriteRenderer>().sprite;
                }
                else
                {
                    string path = "Atlas/Item/Item_" + 6;

                    goldbox.sprite = Resources.Load<GameObject>(path).GetComponent<SpriteRenderer>().sprite;
                }
            }
            if (p.Key == "ConisShow")
            {
                // The coin text takes the value as sent, and the label pops from 1.5 scale back to
                // normal.
                iTween.ScaleFrom(Coins.gameObject, new Vector3(1.5f, 1.5f, 1), 1);
                Coins.text = p.Values.ToString();
            }
            if (p.Key == "ItemShowClosed")
            {
                item.SetActive(false);
            }
            if (p.Key == "LPClosed")
            {
                LP.SetActive(false);
            }
            if (p.Key == "ItemShowOpen")
            {
                item.SetActive(true);
                // The panel is enabled first so the tween can run on it, then it moves in from
                // position (700, -600) scaled by UIRectPos.
                iTween.MoveFrom(item, new Vector3(700f*Singleton<Game>.Instance.UIRectPos, -600f*Singleton<Game>.Instance.UIRectPos, 1), 1);
                

            }
            if (p.Key == "ItemUseAnim")
            {
                // Values indexes ItemIndex, so it must be below that array's length; a running
                // animation is not restarted, but the sound plays on every message.
                ItemAnim.GetComponent<Image>().sprite = ItemIndex[(int)p.Values];
                if (!ItemAnim.GetComponent<Animation>().isPlaying)
                {
                    ItemAnim.GetComponent<Animation>().Play("ItemUseAnim");
                }
                Singleton<Game>.Instance.Audio.PlaySound("Item_use");
            }
            if (p.Key == "CardUnLock")
            {
                // Both unlock keys play the same sound but drive separate animations, each skipped
                // while it is already playing.
                if (!UnLockAnim.GetComponent<Animation>().isPlaying)
                {
                    UnLockAnim.GetComponent<Animation>().Play("CardUnLock");
                }
				Singleton<Game>.Instance.Audio.PlaySound("Card_open");
			}
            if (p.Key == "KeeperUnLock")
            {
                if (!KeeperUnLockAnim.GetComponent<Animation>().isPlaying)
                {
                    KeeperUnLockAnim.GetComponent<Animation>().Play("CardUnLock2");
                }
				Singleton<Game>.Instance.Audio.PlaySound("Card_open");
			}
            if (p.Key == "Power")
            {
                // Each of the three power sliders takes the float value as sent, with no scaling.
                Power.value = (float)p.Values;
            }
            if (p.Key == "Power1")
            {
                Power1.value = (float)p.Values;
            }
            if (p.Key == "Power2")
            {
                Power2.value = (float)p.Values;
            }
            if (p.Key == "goldbox1")
            {
                // An empty value for one box label sets the next label to "9", chaining box 1 to
                // box 2 and box 2 to box 3; box 3 has no follower.
                awardbox1.text = (string)p.Values;
                if ((string)p.Values == string.Empty)
                {
                    awardbox2.text = "9";
                }
            }
            if (p.Key == "goldbox2")
            {
                awardbox2.text = (string)p.Values;
                if ((string)p.Values == string.Empty)
                {
                    awardbox3.text = "9";
                }
            }
            if (p.Key == "goldbox3")
            {
                awardbox3.text = (string)p.Values;
            }

        });
    }
    void Start()
    {
        // Coins start from saved player data; later "ConisShow" messages update them.
        Coins.text = Singleton<Game>.Instance.PlayerData.Coins.ToString();

        Score.text = "0";

        // The bars slide to their placed positions from 600 units below and above, scaled by
        // UIRectPos.
        iTween.MoveFrom(bot, new Vector3(0,-600 * Singleton<Game>.Instance.UIRectPos, 1), 1);
        iTween.MoveFrom(top, new Vector3(0,600 * Singleton<Game>.Instance.UIRectPos, 1), 1);
    }
    /// <summary>
    /// Item sprites indexed by the value of an "ItemUseAnim" message.
    /// </summary>
    public Sprite[] ItemIndex;
    /// <summary>
    /// Greys each of the nine item icons whose player count is 0 (colour 0.3) and shows the rest at
    /// full colour; ItemShow needs at least nine entries, in the order Item_2 to Item_9, then
    /// Item_Wild.
    /// </summary>
    void ItemShowini()
    {
        if (Singleton<Game>.Instance.PlayerData.Item_2 == 0)
        {
            ItemShow[0].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[0].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_3 == 0)
        {
            ItemShow[1].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[1].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_4 == 0)
        {
            ItemShow[2].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[2].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_5 == 0)
        {
            ItemShow[3].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[3].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_6 == 0)
        {
            ItemShow[4].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[4].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_7 == 0)
        {
            ItemShow[5].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[5].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_8 == 0)
        {
            ItemShow[6].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[6].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_9 == 0)
        {
            ItemShow[7].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[7].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        if (Singleton<Game>.Instance.PlayerData.Item_Wild == 0)
        {
            ItemShow[8].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[8].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }
}
