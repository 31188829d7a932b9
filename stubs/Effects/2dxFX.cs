// Stand-in for the 2DxFX sprite shader effects (_2dxFX_Jelly, _2dxFX_Slim): not the real asset.
// State only: the values are kept and nothing is drawn.
using UnityEngine;

public class _2dxFX_Jelly : MonoBehaviour
{
    public float Speed = 1f;
    public float Heat = 1f;
}

public class _2dxFX_Slim : MonoBehaviour
{
    public float TurnToLiquid;
}
