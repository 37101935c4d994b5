/*
 * Relays a "PurchaseComplete" message on the "Libao" channel as an "Updatalibao" message on the
 * "UI" channel; other keys are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MainCityControl : MonoBehaviour
{
    private void Start()
    {
        MessageCenter.AddMsgListener("Libao", (KeyValuesUpdate p) =>
        {
            if (p.Key == "PurchaseComplete")
            {
                Debug.Log("PurchaseComplete");
                MessageCenter.SendMessage("UI", new KeyValuesUpdate("Updatalibao", 0));
            }
        });
    }
}
