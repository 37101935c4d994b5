using UnityEngine;

/// <summary>
/// 窗体展示类型描述
/// </summary>
public class UIType {

    /// <summary>
    /// 是否清空"栈集合"中的数据
    /// </summary>
    public bool IsClearStack;

    /// <summary>
    /// 窗体显示类型
    /// </summary>
    public UIFormType UIForms_Type;


    /// <summary>
    /// 窗体表现类型
    /// </summary>
    public UIFormShowMode UIForms_ShowMode;

    /// <summary>
    /// 窗体透明度属性
    /// </summary>
    public UIFormLucenyType UIForm_LucencyType;

}
