/*
 * Relays Complete to Receiver by sending it MethodName through SendMessage.
 */
using UnityEngine;

public class AnimationComplete : MonoBehaviour {

    public GameObject Receiver;
    public string MethodName;

    public void Complete() {
        Receiver.SendMessage(MethodName);
    }
}
