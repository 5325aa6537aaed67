// Small replacement for NGUI: the widgets the game's scripts use (label, sprite, slider, input),
// UICamera's last hit, and UIButtonMessage forwarding a click to its target.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public float alpha { get; set; } = 1;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

/// <summary>
/// A method of a behaviour, called by name.
/// </summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        target.gameObject.SendMessage(methodName);
    }
}

/// <summary>
/// A new value calls the change handlers.
/// </summary>
public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float _value;

    public float value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            foreach (EventDelegate handler in onChange)
            {
                handler.Execute();
            }
        }
    }
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    /// <summary>
    /// The host's tap on a widget: it becomes the last hit and gets OnClick.
    /// </summary>
    public static void Click(GameObject target)
    {
        lastHit = new RaycastHit { collider = target.GetComponent<Collider>() };
        target.SendMessage("OnClick");
    }
}

/// <summary>
/// Forwards the click to the target's method, with the button's GameObject.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName, gameObject);
    }
}
