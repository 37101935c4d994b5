/*
 * Four named values for a form's UIFormLucenyType setting; no behaviour here.
 */
using UnityEngine;

public enum UIFormLucenyType
{
    Lucecy,
    HalfLucecy,
    Pentrate,
    HalfPentrate,
}
