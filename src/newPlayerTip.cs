/*
 * Holds tip text ids and tip areas. CopyNewPlayerTip returns null for null input; otherwise it
 * returns a new object with fresh lists that hold the same ids and the same Transform references.
 */
using System.Collections.Generic;
using UnityEngine;

public class newPlayerTip
{
    public List<int> List_TextId = new List<int>();
    public List<Transform> List_TipArea = new List<Transform>();

    public newPlayerTip CopyNewPlayerTip(newPlayerTip data)
    {
        if(data==null)
        {
            return null;
        }
        newPlayerTip temp = new newPlayerTip();
        for (int i = 0; i < data.List_TextId.Count; i++)
        {
            temp.List_TextId.Add(data.List_TextId[i]);
        }
        for (int i = 0; i < data.List_TipArea.Count; i++)
        {
            temp.List_TipArea.Add(data.List_TipArea[i]);
        }
        return temp;
    }
}
