/*
 * While the mouse button is held, moves this object each frame to the cursor's world position on
 * the z = 0 plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchMousePosition : MonoBehaviour
{
    void Start()
    {
    }
    
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p.z = 0;
            gameObject.transform.position = p;
        }
    }
}
