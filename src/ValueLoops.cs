/*
 * Sweeps the Bloom threshold back and forth between about 0.4 and 0.7 while Bloom is enabled,
 * reversing at each bound; it keeps its own copy, seeded at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class ValueLoops : MonoBehaviour
{
    float threshold;
    bool maxValue;

    void Start()
    {
        threshold = gameObject.GetComponent<Bloom>().bloomThreshold;
    }

    void Update()
    {
        // Steps are per frame, so at 60 fps one sweep of 0.3 takes 15 frames; while disabled the
        // value holds and resumes from there.
        if (gameObject.GetComponent<Bloom>().enabled == true)
        {
            if (maxValue)
            {
                threshold -= 0.02f;
                gameObject.GetComponent<Bloom>().bloomThreshold = threshold;
                if (threshold < 0.4f)
                {
                    maxValue = false;
                }
            }
            else
            {
                threshold += 0.02f;
                gameObject.GetComponent<Bloom>().bloomThreshold = threshold;
                if (threshold > 0.7f)
                {
                    maxValue = true;
                }
            }
        }
    }
}
