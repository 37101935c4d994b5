using UnityEngine;

/// <summary>
/// Language codes used to pick text. The order sets each numeric value, so add new entries at the
/// end.
/// </summary>
public enum Enum_Language
{
    /// <summary>
    /// 中文-简体
    /// </summary>
    cn,
    /// <summary>
    /// 英文
    /// </summary>
    en,
    /// <summary>
    /// 中文-繁体
    /// </summary>
    tw,
    /// <summary>
    /// 西班牙
    /// </summary>
    es,
    /// <summary>
    /// 德国
    /// </summary>
    de,
    /// <summary>
    /// 法文
    /// </summary>
    fr,
    /// <summary>
    /// 葡萄牙
    /// </summary>
    pt,
    /// <summary>
    /// 韩语
    /// </summary>
    kp,
    /// <summary>
    /// 日语
    /// </summary>
    jp,
    /// <summary>
    /// 俄语
    /// </summary>
    ru,
    /// <summary>
    /// 阿拉伯
    /// </summary>
    ae,
    /// <summary>
    /// 意大利
    /// </summary>
    it
}//语言枚举类;
