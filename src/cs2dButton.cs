using UnityEngine;

/// <summary>
/// Sprite button (needs a collider): on press sends MethodName to Receiver (with Value when
/// SendValue is set), on release sends MethodNameUp if set. Does nothing while disabled.
/// </summary>
public class cs2dButton : MonoBehaviour
{
    /// <summary>
    /// Gets the messages; this object when left empty.
    /// </summary>
    public GameObject Receiver;
    public string MethodName;
    public string MethodNameUp;
    public bool SendValue;
    public int Value;

    void OnMouseDown()
    {
        if (enabled)
            Send(MethodName, SendValue);
    }

    void OnMouseUp()
    {
        if (enabled)
            Send(MethodNameUp, false);
    }

    void Send(string method, bool withValue)
    {
        if (string.IsNullOrEmpty(method))
            return;
        GameObject target = Receiver != null ? Receiver : gameObject;
        if (withValue)
            target.SendMessage(method, Value);
        else
            target.SendMessage(method);
    }
}
