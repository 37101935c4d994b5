using UnityEngine;

/// <summary>
/// Base of every form: its type, show mode and backdrop, and the button registration helpers.
/// </summary>
public class BaseUIForm : MonoBehaviour
{
    private UIType _CurrentUIType = new UIType();

    public UIType CurrentUIType
    {
        get { return _CurrentUIType; }
        set { _CurrentUIType = value; }
    }

    /// <summary>
    /// Shows the form; a popup puts the backdrop behind it.
    /// </summary>
    public virtual void Display()
    {
        gameObject.SetActive(true);
        if (CurrentUIType.UIForms_Type == UIFormType.PopUp)
        {
            UIMark.GetInstance().SetMask(gameObject, CurrentUIType.UIForm_LucencyType);
        }
    }

    public virtual void Hiding()
    {
        gameObject.SetActive(false);
        if (CurrentUIType.UIForms_Type == UIFormType.PopUp)
        {
            UIMark.GetInstance().ClosedMask();
        }
    }

    protected void RigisterButtonObjectEvent(string buttonName, EventTriggerListener.VoidDelegate delHandle)
    {
        Transform goButton = UnityHelps.FindTheChild(gameObject, buttonName);
        if (goButton != null)
        {
            EventTriggerListener.Get(goButton.gameObject).onClick = delHandle;
        }
    }

    /// <summary>
    /// Registers every child whose name before the first '_' is the prefix, e.g. "Level" for Level_12.
    /// </summary>
    protected void RigisterAllButton(string prefix, EventTriggerListener.VoidDelegate delHandle)
    {
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.name.Split('_')[0] == prefix)
            {
                EventTriggerListener.Get(child.gameObject).onClick = delHandle;
            }
        }
    }
}
