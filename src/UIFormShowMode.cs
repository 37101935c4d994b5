/*
 * Three named show modes for a UI form; no behaviour is attached here.
 */
using UnityEngine;

public enum UIFormShowMode
{
    Normal,
    ReverseChange,
    HideOther,
}
