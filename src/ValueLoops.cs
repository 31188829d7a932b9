using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Moves the camera's bloom threshold up and down while Bloom is enabled.
/// </summary>
public class ValueLoops : MonoBehaviour
{
    float trash;
    bool maxValue;

    void Start()
    {
        // Starts from the threshold set in the Inspector.
        trash = gameObject.GetComponent<Bloom>().bloomThreshold;
    }

    /// <summary>
    /// Steps of 0.02 per frame turn at 0.4 and 0.7, so the speed depends on frame rate. At 60 fps
    /// one sweep takes about 0.25 s.
    /// </summary>
    void Update()
    {
        if (gameObject.GetComponent<Bloom>().enabled == true)
        {
            if (maxValue)
            {
                trash -= 0.02f;
                gameObject.GetComponent<Bloom>().bloomThreshold = trash;
                if (trash < 0.4f)
                {
                    maxValue = false;
                }
            }
            else
            {
                trash += 0.02f;
                gameObject.GetComponent<Bloom>().bloomThreshold = trash;
                if (trash > 0.7f)
                {
                    maxValue = true;
                }
            }
        }
    }
}
