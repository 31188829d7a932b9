// Stand-in for Anima2D's SpriteMeshAnimation (namespace Anima2D): not the real asset.
// State only: the frame is kept and nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshAnimation : MonoBehaviour
    {
        public int frame;
    }
}
