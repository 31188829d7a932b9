using UnityEngine;

/// <summary>
/// The base slime sprites, one per colour, indexed by ItemColorSelect - 1.
/// </summary>
public class ImageCollection : MonoBehaviour
{
    public Sprite[] BaseImage;
}
