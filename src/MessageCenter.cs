using System.Collections.Generic;

/// <summary>
/// Message channels between forms and controllers: listeners are added per channel and every
/// message sent on a channel reaches all of them.
/// </summary>
public static class MessageCenter
{
    public delegate void DelMessageDelivery(KeyValuesUpdate kv);

    private static Dictionary<string, DelMessageDelivery> _DicMessages = new Dictionary<string, DelMessageDelivery>();

    public static void AddMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (!_DicMessages.ContainsKey(messageType))
        {
            _DicMessages.Add(messageType, null);
        }
        // Delegates are immutable, so a listener added during a delivery joins only later ones.
        _DicMessages[messageType] += handler;
    }

    public static void RemoveAllMsgListener()
    {
        _DicMessages.Clear();
    }

    public static void SendMessage(string messageType, KeyValuesUpdate kv)
    {
        DelMessageDelivery del;
        if (_DicMessages.TryGetValue(messageType, out del) && del != null)
        {
            del(kv);
        }
    }
}
