/*
 * Three named form categories, Normal, Fixed and PopUp, with no logic attached.
 */
using UnityEngine;

public enum UIFormType
{
    Normal,
    Fixed,
    PopUp,
}
