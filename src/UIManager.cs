/*
 * Keeps one manager per canvas. Awake instantiates the canvas, finds its Normal, Fixed, PopUp and
 * script nodes, and reads the table of form names to prefab paths. ShowUIForms gets a form through
 * LoadFormsToAllUIFormsCatch, which loads it on first use, parents it under the node for its type,
 * hides it and caches it; the show mode then decides the bookkeeping. Normal and HideOther forms
 * are tracked in _DicCurrentShowUIForms, and ReverseChange forms in a stack whose top is the
 * visible one. CloseUIForms undoes each mode's step, and Display and Hiding on the form also place
 * or clear the popup backdrop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the canvas and the forms named in the forms config, and shows and closes them by their
/// type (Normal, Fixed, PopUp node) and show mode (Normal, ReverseChange, HideOther).
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager _Instance = null;
    //窗体名称与预设路径
    private Dictionary<string, string> _DicFormsPaths;
    //已加载的窗体
    private Dictionary<string, BaseUIForm> _DicALLUIForms = new Dictionary<string, BaseUIForm>();
    //当前显示的窗体
    private Dictionary<string, BaseUIForm> _DicCurrentShowUIForms = new Dictionary<string, BaseUIForm>();
    //反向切换的窗体栈
    private Stack<BaseUIForm> _StaCurrentUIForms = new Stack<BaseUIForm>();
    private Transform _TraCanvasTransfrom;
    private Transform _TraNormal;
    private Transform _TraFixed;
    private Transform _TraPopUp;
    private Transform _TraUIScripts;

    /// <summary>
    /// The canvas belongs to the scene, so after a scene load this is created again with a new one.
    /// </summary>
    public static UIManager GetInstanes()
    {
        if (_Instance == null)
        {
            // On an active object AddComponent runs Awake at once, so the canvas and config are
            // ready before the instance is returned.
            _Instance = new GameObject("_UIManager").AddComponent<UIManager>();
        }
        return _Instance;
    }

    void Awake()
    {
        _TraCanvasTransfrom = ResourcesMgr.GetInstance().LoadAsset(Const.PATH_CANVAS, false).transform;
        _TraNormal = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Normal);
        _TraFixed = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Fixed);
        _TraPopUp = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_PopUP);
        _TraUIScripts = UnityHelps.FindTheChild(_TraCanvasTransfrom.gameObject, Const.SYS_NODE_Sciript);
        // Once the canvas is destroyed, the manager goes with it, and Unity's overloaded == then
        // reports _Instance as null.
        this.gameObject.transform.SetParent(_TraUIScripts, false);
        IConfigManager configMgr = new ConfigManagerByJson(Const.PATH_FORM);
        _DicFormsPaths = configMgr.AppSetting;
    }

    public void ShowUIForms(string uiFormName)
    {
        BaseUIForm baseUIForm = LoadFormsToAllUIFormsCatch(uiFormName);
        if (baseUIForm == null) return;
        switch (baseUIForm.CurrentUIType.UIForms_ShowMode)
        {
            case UIFormShowMode.Normal:
                // A form that is already shown is not displayed or added again, so repeated calls
                // are no-ops.
                if (_DicCurrentShowUIForms.ContainsKey(uiFormName)) return;
                _DicCurrentShowUIForms.Add(uiFormName, baseUIForm);
                baseUIForm.Display();
                break;
            case UIFormShowMode.ReverseChange:
                // Showing a form that is already in the stack does nothing, even when it lies
                // below the top; it is not brought forward.
                if (_StaCurrentUIForms.Contains(baseUIForm)) return;
                if (_StaCurrentUIForms.Count > 0)
                {
                    // Only the top of the stack is visible. For example, with A on the stack,
                    // showing B hides A and the stack becomes B over A.
                    _StaCurrentUIForms.Peek().Hiding();
                }
                _StaCurrentUIForms.Push(baseUIForm);
                baseUIForm.Display();
                break;
            case UIFormShowMode.HideOther:
                if (_DicCurrentShowUIForms.ContainsKey(uiFormName)) return;
                // Every tracked form and every stacked form is hidden, but each stays in its
                // collection, so closing this form can display them again.
                foreach (BaseUIForm form in _DicCurrentShowUIForms.Values) form.Hiding();
                foreach (BaseUIForm form in _StaCurrentUIForms) form.Hiding();
                _DicCurrentShowUIForms.Add(uiFormName, baseUIForm);
                baseUIForm.Display();
                break;
        }
    }

    public void CloseUIForms(string uiFormName)
    {
        BaseUIForm baseUIForm;
        // A name that was never loaded is ignored; closing never loads a form.
        if (!_DicALLUIForms.TryGetValue(uiFormName, out baseUIForm)) return;
        switch (baseUIForm.CurrentUIType.UIForms_ShowMode)
        {
            case UIFormShowMode.Normal:
                // Remove returns false for a form that is not shown, so Hiding is not called
                // twice.
                if (!_DicCurrentShowUIForms.Remove(uiFormName)) return;
                baseUIForm.Hiding();
                break;
            case UIFormShowMode.ReverseChange:
                if (!_StaCurrentUIForms.Contains(baseUIForm)) return;
                bool onTop = _StaCurrentUIForms.Peek() == baseUIForm;
                // Enumerating a Stack gives items from the top down, and the Stack constructor
                // pushes in list order. Reversing first keeps the order: for C over B over A,
                // closing B gives [C,A], reversed to [A,C], which builds C over A.
                List<BaseUIForm> rest = new List<BaseUIForm>(_StaCurrentUIForms);
                rest.Remove(baseUIForm);
                rest.Reverse();
                _StaCurrentUIForms = new Stack<BaseUIForm>(rest);
                baseUIForm.Hiding();
                // The form below is displayed only when the closed form was on top; closing a
                // buried form leaves the visible one as it is.
                if (onTop && _StaCurrentUIForms.Count > 0)
                {
                    _StaCurrentUIForms.Peek().Display();
                }
                break;
            case UIFormShowMode.HideOther:
                if (!_DicCurrentShowUIForms.Remove(uiFormName)) return;
                baseUIForm.Hiding();
                // Displays every remaining tracked form and every form in the stack.
                foreach (BaseUIForm form in _DicCurrentShowUIForms.Values) form.Display();
                foreach (BaseUIForm form in _StaCurrentUIForms) form.Display();
                break;
        }
    }

    /// <summary>
    /// Loads a form once per scene and puts it under the node of its type.
    /// </summary>
    private BaseUIForm LoadFormsToAllUIFormsCatch(string uiFormName)
    {
        BaseUIForm baseUIForm;
        // The cache belongs to this manager, so a manager created after a scene load starts empty
        // and loads its forms again.
        if (_DicALLUIForms.TryGetValue(uiFormName, out baseUIForm)) return baseUIForm;
        string path;
        // A name missing from the config gives null, and ShowUIForms then does nothing.
        if (!_DicFormsPaths.TryGetValue(uiFormName, out path)) return null;
        GameObject goClone = ResourcesMgr.GetInstance().LoadAsset(path, false);
        if (goClone == null) return null;
        baseUIForm = goClone.GetComponent<BaseUIForm>();
        switch (baseUIForm.CurrentUIType.UIForms_Type)
        {
            case UIFormType.Normal:
                goClone.transform.SetParent(_TraNormal, false);
                break;
            case UIFormType.Fixed:
                goClone.transform.SetParent(_TraFixed, false);
                break;
            case UIFormType.PopUp:
                goClone.transform.SetParent(_TraPopUp, false);
                break;
        }
        // The form is left inactive, so it becomes visible only through Display.
        goClone.SetActive(false);
        // The cache is keyed by the config name, not by the clone's object name.
        _DicALLUIForms.Add(uiFormName, baseUIForm);
        return baseUIForm;
    }
}
