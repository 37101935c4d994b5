/// <summary>
/// Read-only pair of a string key and any value, which Ads sends as UI message payloads.
/// </summary>
public class KeyValuesUpdate {
    private string _Key;
    private object _Values;

    public KeyValuesUpdate(string key, object Values) {
        _Key = key;
        _Values = Values;
    }

    public string Key {
        get {
            return _Key;
        }
    }

    public object Values {
        get {
            return _Values;
        }
    }
}
