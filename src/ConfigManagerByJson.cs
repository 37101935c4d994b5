/*
 * Reads a JSON text asset from Resources into a key/value dictionary, which AppSetting hands out
 * by reference. Any failure to load or parse the asset surfaces as JsonAnalysisException, with the
 * path in its message.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// App settings read from a KeyValuesInfo JSON text asset under Resources.
/// </summary>
public class ConfigManagerByJson : IConfigManager
{
    private Dictionary<string, string> _AppSetting = new Dictionary<string, string>();

    public Dictionary<string, string> AppSetting
    {
        get { return _AppSetting; }
    }

    public ConfigManagerByJson(string jsonPath)
    {
        KeyValuesInfo keyValuesInfo = null;
        try
        {
            TextAsset configInfo = Resources.Load<TextAsset>(jsonPath);
            // A missing asset leaves configInfo null, so the NullReferenceException here is caught
            // and rethrown as JsonAnalysisException as well.
            keyValuesInfo = JsonUtility.FromJson<KeyValuesInfo>(configInfo.text);
        }
        catch
        {
            throw new JsonAnalysisException(GetType() + "/ConfigManagerByJson()/Json Analysis Exception! jsonPath=" + jsonPath);
        }
        foreach (KeyValuesNode node in keyValuesInfo.ConfigInfo)
        {
            // Dictionary.Add throws on a repeated key, so each Key may appear only once in the
            // file.
            _AppSetting.Add(node.Key, node.Value);
        }
    }

    public int GetAppSettingMaxNumber()
    {
        return _AppSetting.Count;
    }
}
