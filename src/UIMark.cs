/*
 * Manages a shared mask panel shown behind the current UI form, found as the child named UIMark
 * under the canvas tagged TagCanvas. SetMask moves the canvas root, the mask and the form to the
 * end of their sibling lists so they draw last. It then sets the mask's color or hides it
 * according to the form's transparency type, and raises the UI camera's depth. ClosedMask moves
 * the canvas root first, hides the mask and restores the depth read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMark : MonoBehaviour {
    /// <summary>
    /// 单例
    /// </summary>
    private static UIMark _Instance = null;

    /// <summary>
    /// 画布父节点
    /// </summary>
    private GameObject _GoCanvasRoot;
    /// <summary>
    /// 画布父节点置顶
    /// </summary>
    private GameObject _GoTopPanel;

    /// <summary>
    /// 需要打开的遮罩面板
    /// </summary>
    private GameObject _GoMaskPanel;

    //摄像机主相机
    private Camera _UICamera;
    //主相机的层深
    private float _UICameralDepth;

    #region 对外提供静态方法
    public static UIMark GetInstance() {
        if (null == _Instance) {
            GameObject go = new GameObject("UIMark");
            _Instance = go.AddComponent<UIMark>();
        }
        return _Instance;
    }
    #endregion

    void Awake() {
        _GoCanvasRoot = GameObject.FindGameObjectWithTag("TagCanvas");
        // _GoTopPanel is the canvas root itself, so both methods reorder the whole canvas among
        // its siblings.
        _GoTopPanel = _GoCanvasRoot;
        _GoMaskPanel = UnityHelps.FindTheChild(_GoCanvasRoot, "UIMark").gameObject;
        _UICamera = GameObject.FindGameObjectWithTag("TagUICamera").GetComponent<Camera>();
        if (_UICamera != null) {
            // The starting depth is kept so that ClosedMask can restore it, however many times
            // SetMask raised it.
            _UICameralDepth = _UICamera.depth;
        }
    }

    /// <summary>
    /// 设置当前窗口蒙版
    /// </summary>
    /// <param name="goDisplayUIForms"></param>
    /// <param name="LucenyType"></param>
    public void SetMask(GameObject goDisplayUIForms, UIFormLucenyType LucenyType) {
        _GoTopPanel.transform.SetAsLastSibling();

        #region 类型区分
        switch (LucenyType) {
            case UIFormLucenyType.Lucecy://透明，可以穿透
                _GoMaskPanel.SetActive(true);//蒙版可用
                // Fully transparent black: the mask is active but invisible.
                Color newCol = new Color(0 / 255F, 0 / 255F, 0 / 255F, 0 / 255F);
                _GoMaskPanel.GetComponent<Image>().color = newCol;
                break;
            case UIFormLucenyType.HalfLucecy://半透明，不可以穿透
                _GoMaskPanel.SetActive(true);
                // Black at 80 percent opacity dims everything behind the form.
                Color newCol1 = new Color(0 / 255F, 0 / 255F, 0 / 255.0F, 0.8F);
                _GoMaskPanel.GetComponent<Image>().color = newCol1;
                break;
            case UIFormLucenyType.Pentrate://不透明，不可以穿透
                if (_GoMaskPanel.activeInHierarchy)
                    _GoMaskPanel.SetActive(false);
                break;
            case UIFormLucenyType.HalfPentrate:
                if (_GoMaskPanel.activeInHierarchy)
                    _GoMaskPanel.SetActive(false);
                break;
            default:
                break;
        }
        #endregion

        // The mask is moved last before the form, so when both share a parent the form ends up
        // after the mask and draws above it.
        _GoMaskPanel.transform.SetAsLastSibling();

        goDisplayUIForms.transform.SetAsLastSibling();

        if (null != _UICamera) {
            _UICamera.depth += 100;
        }
    }

    /// <summary>
    /// 取消遮罩
    /// </summary>
    public void ClosedMask() {
        _GoTopPanel.transform.SetAsFirstSibling();

        if (_GoMaskPanel.activeInHierarchy)
            _GoMaskPanel.SetActive(false);

        if (null != _UICamera) {
            _UICamera.depth = _UICameralDepth;
        }
    }
}
