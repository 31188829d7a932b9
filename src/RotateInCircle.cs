using UnityEngine;

public class RotateInCircle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns about the Z axis at 50 degrees per second, independent of frame rate.
        gameObject.transform.Rotate(Vector3.forward * Time.deltaTime * 50f);
     
    }
}
