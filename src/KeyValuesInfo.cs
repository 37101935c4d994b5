/*
 * Serializable container holding a list of string key and value pairs.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal class KeyValuesInfo
{
    public List<KeyValuesNode> ConfigInfo;
}

[Serializable]
internal class KeyValuesNode
{
    public string Key;
    public string Value;
}
