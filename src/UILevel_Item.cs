/*
 * Shows the in-level item panel, with one slot per item type at indices 0 to 8. Each item button
 * either uses an owned item or opens the buy form for that slot. Uses go out as "UseItem" and buy
 * requests as "BuyItem" messages, each carrying the slot index. Counts are drawn from
 * Game.Instance.PlayerData whenever an "ItemShow" message arrives. A tutorial mode driven by
 * "ItemShow6tip" and "ItemShowAlltip" messages can lock the close button and hide every slot but
 * one. UILevel_Item_Buy sends "ItemShowAlltip" when its buy button is pressed, and that unlocks
 * this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel_Item : BaseUIForm
{

    public GameObject Item;
    public Image[] ItemShow;
    public Image[] numShow;
    public Image[] addShow;
    public Text[] ItemnumShow;
    /// <summary>
    /// While this is true, btn_Closed does nothing, so the player cannot leave the tutorial step.
    /// It is set by "ItemShow6tip" and cleared by "ItemShowAlltip".
    /// </summary>
    bool newplayerClosed = false;
    /// <summary>
    /// This becomes true once "ItemShowAlltip" has arrived. After that, later "ItemShow6tip"
    /// messages no longer lock the panel or hide slots.
    /// </summary>
    bool newplayerFilish;

    private void Awake()
    {
        // state
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;


        Tools.AllBulitText(this.gameObject);
        RigisterButtonObjectEvent("btn_Closed", p =>
        {
            if (!newplayerClosed)
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
        });

        // Each item button follows the same pattern, with slot index = button number − 2
        // (btn_Item_2 → 0 … btn_Item_9 → 7) and btn_Item_Wild → 8. With no stock, it opens
        // UILevel_Item_Buy and sends it the slot index. With stock, it sends "UseItem" on the
        // "Item" channel and closes this panel and "UILevel_Buy".
        RigisterButtonObjectEvent("btn_Item_2", p =>
        {
            if (Game.Instance.PlayerData.Item_2 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                // UILevel_Item_Buy is shown first and then sent "BuyItem". Its listener uses the
                // index to place its highlight, set the price text and pick the item sprite.
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 0));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 0));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_3", p =>
        {
            if (Game.Instance.PlayerData.Item_3 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 1));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 1));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_4", p =>
        {
            if (Game.Instance.PlayerData.Item_4 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 2));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 2));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_5", p =>
        {

            if (Game.Instance.PlayerData.Item_5 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 3));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 3));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_6", p =>
        {
            if (Game.Instance.PlayerData.Item_6 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 4));
                // Only slot 4 also sends "ItemNewPlayerTip" when the player has none, so the
                // tutorial can move on once the buy form opens.
                MessageCenter.SendMessage("ItemNewPlayerTip", new KeyValuesUpdate("ItemNewPlayerTip", 0));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 4));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_7", p =>
        {
            if (Game.Instance.PlayerData.Item_7 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 5));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 5));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_8", p =>
        {
            if (Game.Instance.PlayerData.Item_8 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 6));
               
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 6));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_9", p =>
        {
            if (Game.Instance.PlayerData.Item_9 <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 7));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 7));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        RigisterButtonObjectEvent("btn_Item_Wild", p =>
        {
            if (Game.Instance.PlayerData.Item_Wild <= 0)
            {
                UIManager.GetInstanes().ShowUIForms("UILevel_Item_Buy");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("BuyItem", 8));
            }
            else
            {
                MessageCenter.SendMessage("Item", new KeyValuesUpdate("UseItem", 8));
                UIManager.GetInstanes().CloseUIForms("UILevel_Item");
                UIManager.GetInstanes().CloseUIForms("UILevel_Buy");
            }
        });

        MessageCenter.AddMsgListener("UI", delegate (KeyValuesUpdate p)
        {
            // "ItemShow" refreshes every slot from the current player data. Without it, counts and
            // grey tints stay as they were last drawn.
            if (p.Key == "ItemShow")
            {
                UpdataItem();
            }

            if (p.Key == "ItemShow6tip")
            {
                
               

                // Once the tutorial is finished, this message only unlocks the panel. Before that,
                // it locks the close button and hides every slot except the one whose index is in
                // the message value. For example, a value of 4 keeps only slot 4 (btn_Item_6)
                // visible.
                if (newplayerFilish == true)
                {
                    newplayerClosed = false;
                }
                else
                {
                    newplayerClosed = true;
                    for (int i = 0; i < ItemShow.Length; i++)
                    {
                        if (i != (int)p.Values)
                        {
                            ItemShow[i].gameObject.SetActive(false);
                        }
                    }
                }

            }
            // This ends the tutorial for good. It unlocks closing, marks it finished, and
            // reactivates every slot in ItemShow.
            if (p.Key == "ItemShowAlltip")
            {
                newplayerClosed = false;
                newplayerFilish = true;
                for (int i = 0; i < ItemShow.Length; i++)
                {
                    
                    ItemShow[i].gameObject.SetActive(true);
                }
            }

        });
        
    }

    private void OnEnable()
    {
        // The "ItemUIanim" clip is started only if the Animation is not already playing, so
        // reopening mid-animation does not restart it.
        if (!Item.GetComponent<Animation>().isPlaying)
        {
            Item.GetComponent<Animation>().Play("ItemUIanim");
        }
    }


    /// <summary>
    /// Each count is checked in slot order 0 to 8. A count of zero or below shows the "add" badge,
    /// and any other count shows its number. The slot order must match the indices used by the
    /// buttons above.
    /// </summary>
    private void UpdataItem()
    {
        if (Game.Instance.PlayerData.Item_2 <= 0)
        {
            showAdd(true,0);
        }
        else
        {
            showAdd(false,0, Game.Instance.PlayerData.Item_2);
        }

        if (Game.Instance.PlayerData.Item_3 <= 0)
        {
            showAdd(true, 1);
        }
        else
        {
            showAdd(false, 1, Game.Instance.PlayerData.Item_3);
        }

        if (Game.Instance.PlayerData.Item_4 <= 0)
        {
            showAdd(true, 2);
        }
        else
        {
            showAdd(false, 2, Game.Instance.PlayerData.Item_4);
        }
        if (Game.Instance.PlayerData.Item_5 <= 0)
        {
            showAdd(true, 3);
        }
        else
        {
            showAdd(false, 3, Game.Instance.PlayerData.Item_5);
        }
        if (Game.Instance.PlayerData.Item_6 <= 0)
        {
            showAdd(true, 4);
        }
        else
        {
            showAdd(false, 4, Game.Instance.PlayerData.Item_6);
        }
        if (Game.Instance.PlayerData.Item_7 <= 0)
        {
            showAdd(true, 5);
        }
        else
        {
            showAdd(false, 5, Game.Instance.PlayerData.Item_7);
        }
        if (Game.Instance.PlayerData.Item_8 <= 0)
        {
            showAdd(true, 6);
        }
        else
        {
            showAdd(false, 6, Game.Instance.PlayerData.Item_8);
        }
        if (Game.Instance.PlayerData.Item_9 <= 0)
        {
            showAdd(true, 7);
        }
        else
        {
            showAdd(false, 7, Game.Instance.PlayerData.Item_9);
        }
        if (Game.Instance.PlayerData.Item_Wild <= 0)
        {
            showAdd(true, 8);
        }
        else
        {
            showAdd(false, 8, Game.Instance.PlayerData.Item_Wild);
        }

    }

    /// <summary>
    /// One slot is toggled so that exactly one of its number and add badges is active. An empty
    /// slot is tinted dark grey (0.3, 0.3, 0.3), and a stocked one is reset to white. The count
    /// text is always written, so an empty slot shows "0" because itemNum defaults to 0.
    /// </summary>
    private void showAdd(bool add, int indexl, int itemNum = 0)
    {
        numShow[indexl].gameObject.SetActive(!add);
        addShow[indexl].gameObject.SetActive(add);
        if (add)
        {
            ItemShow[indexl].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }
        else
        {
            ItemShow[indexl].GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        ItemnumShow[indexl].text = itemNum.ToString();
    }
}
