/*
 * Shows the item purchase pop-up. A "BuyItem" message on the "UI" channel stores the chosen slot
 * index, moves the item frame, sets the price text and picks the sprite. The buy button then sends
 * that stored index on the "Item" channel and ends the item tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_Item_Buy : BaseUIForm
{
    public GameObject Item;
    public Image ItemImage;
    public Image BG;
    /// <summary>
    /// This is the slot index from the last "BuyItem" message. btn_Buy reads it, so a buy before
    /// any "BuyItem" message sends 0.
    /// </summary>
    int ItemNum;
    public Text cost;
    bool newplayerClosed = false;
    public Sprite[] ImageIndex;


    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;


        Tools.AllBulitText(this.gameObject);
        RigisterButtonObjectEvent("btn_Closed", p =>
        {
            // While the tutorial lock is set, closing does nothing, but the button sound still
            // plays.
            if (!newplayerClosed)
            {
                UIManager.GetInstanes().CloseUIForms("UILevel_Item_Buy");
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
            }
            Game.Instance.Audio.PlaySound("button");
        });

        RigisterButtonObjectEvent("btn_Buy", p =>
        {
            MessageCenter.SendMessage("Item", new KeyValuesUpdate("BuyItem", ItemNum));
            Game.Instance.Audio.PlaySound("button");
            
                // Buying clears this form's lock. The "ItemShowAlltip" message then tells
                // UILevel_Item to unlock and show all its slots.
                newplayerClosed = false;
            MessageCenter.SendMessage("ItemNewPlayerTip", new KeyValuesUpdate("ItemNewPlayerTip", 0));
            MessageCenter.SendMessage("UI", new KeyValuesUpdate("ItemShowAlltip",0));
            Debug.Log("ItemShowAlltip");
        });

        MessageCenter.AddMsgListener("UI", delegate (KeyValuesUpdate p)
        {
            if (p.Key == "BuyItem")
            {
                float posX = -500;
                float posY = -300;
                ItemNum = (int)p.Values;
                // Slot 8 gets a fixed position at x 400, y −300 with price "2000". Other slots
                // step right by 100 each, and odd slots drop by 100. For example, slot 3 gives x =
                // −500 + 300 = −200 and y = −300 − 100 = −400, with price "750".
                if (ItemNum == 8)
                {
                    posX = 400;
                    cost.text = "2000";
                }
                else
                {
                    posX += ItemNum * 100;
                    posY -= ItemNum % 2 * 100;
                    cost.text = "750";
                }
                Item.GetComponent<RectTransform>().localPosition = new Vector3(posX, posY, 0);
                // ImageIndex must hold a sprite for every slot index received, up to 8.
                ItemImage.GetComponent<Image>().sprite = ImageIndex[ItemNum];
            }
            if (p.Key == "ItemShow6tip")
            {
                newplayerClosed = true;
            }
        });
    }

    private void OnEnable()
    {
        if (!ItemImage.GetComponent<Animation>().isPlaying)
        {
            ItemImage.GetComponent<Animation>().Play("ItemBuyAnim");
        }
        if (!BG.GetComponent<Animation>().isPlaying)
        {
            BG.GetComponent<Animation>().Play("ItemBuyBGAnim");
        }
    }
}
