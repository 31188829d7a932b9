using UnityEngine;

using DG;
using DG.Tweening;

/// <summary>
/// Fades the sprite to clear over 2 s after a 2 s wait, then removes the object.
/// </summary>
public class SlimBreak : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 2.0f).SetDelay(2.0f).OnComplete(FinalComplete);
    }
    void FinalComplete()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
