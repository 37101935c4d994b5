/*
 * Applies the inspector's SortingOrder to this object's TrailRenderer at Awake.
 */
using UnityEngine;

public class TrailSortingOrder : MonoBehaviour
{
    public int SortingOrder;

    void Awake()
    {
        gameObject.GetComponent<TrailRenderer>().sortingOrder = SortingOrder;
    }
}
