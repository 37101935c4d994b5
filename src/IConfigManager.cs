/*
 * Contract exposing a string-keyed settings dictionary and one integer-returning method.
 */
using System.Collections.Generic;
using UnityEngine;
public interface IConfigManager
{
    Dictionary<string, string> AppSetting { get; }
    int GetAppSettingMaxNumber();
}
