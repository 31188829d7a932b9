// Stand-in for Unity Standard Assets' Bloom image effect (UnityStandardAssets.ImageEffects): not the real asset.
// State only: enabled and the threshold are kept and nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomThreshold = 0.5f;
    }
}
