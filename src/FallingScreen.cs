using UnityEngine;
using DG.Tweening;

/// <summary>
/// A piece of the splash that drops down off the screen when Drop is called.
/// </summary>
public class FallingScreen : MonoBehaviour
{
    public float FallDistance = 12f;
    public float FallTime = 1f;

    public void Drop()
    {
        transform.DOLocalMove(transform.localPosition - new Vector3(0, FallDistance, 0), FallTime).SetEase(Ease.InBack);
    }
}
