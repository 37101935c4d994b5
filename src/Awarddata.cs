/*
 * Plain data holders for award tables and achievement records, plus Award_item.ShowItem, which
 * builds one item icon in the UI. It loads an "Item" prefab, picks its sprite from the item id,
 * fills the count label and parents the result under the given transform. It works on the item
 * passed in rather than the instance it is called on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Awarddata
{
    public int id;
    public int icon;
    public string tile;
    public string type;
    public List<Award_item> List_Award_Item = new List<Award_item>();
}
public class Achievedata
{
    public int id;
    public int type;
    public int level;
    public int target;
    public int num;
}
public class Award_item
{
    public int rand;
    public int item_id;
    public int num;
    public int icon;
    public string name;
    public void ShowItem(Award_item item, Transform parent)
    {
        GameObject go = null;
        while (go==null)
        {
            
            go = ResourcesMgr.GetInstance().LoadAsset("Item", false);

            
        }
        // The sprite index is the item id plus 10, e.g. item_id 3 gives icon 13 and loads
        // "Atlas/Item/Item_13"; any stored icon value is overwritten.
        item.icon = item.item_id + 10;
        if (!string.IsNullOrEmpty(item.name))
        {
            go.name = item.name;
        }
        go.GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Item/Item_" + item.icon).GetComponent<SpriteRenderer>().sprite;
        // A count of 0 leaves the label blank instead of showing "0".
        if (item.num == 0)
        {
            go.transform.Find("num").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            go.transform.Find("num").GetComponent<Text>().text = item.num.ToString();
        }

        go.transform.SetParent(parent, false);
    }
}
