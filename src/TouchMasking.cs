/*
 * While the mouse button is held, each frame raycasts from the cursor; any hit spawns a Mask copy
 * under ParentObject at the cursor and plays the Cream audio if it is idle. A hit on an object
 * tagged Mask disables its BoxCollider so it counts once, and when the count reaches
 * TotalMaskNumber, MethodName is sent to reciverObject. RestMask restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class  TouchMasking : MonoBehaviour
{
    public GameObject ParentObject;
    public GameObject reciverObject;
    public string MethodName;
    
    private int maskNum; // masks touched so far
    public int TotalMaskNumber;
   
    public GameObject Mask; // mask object

    void Start()
    {
        
    }



    public void RestMask()
    {
        maskNum = 0;
    }
    
    void Update()
    {
       
        if (Input.GetMouseButton(0))
        {
            
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Zeroing z places spawned copies on the z = 0 plane.
            p.z = 0;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
           
            RaycastHit hit;
      
            if (Physics.Raycast(ray.origin,ray.direction,out hit))
            {
                Instantiate(Mask, p, Quaternion.identity,ParentObject.transform);
                if (GameObject.Find("Cream").GetComponent<AudioSource>().isPlaying == false)
                {
                    GameObject.Find("Cream").GetComponent<AudioSource>().Play();
                }

                if (hit.transform.tag == "Mask")
                {
                    hit.transform.gameObject.GetComponent<BoxCollider>().enabled=false;
                    maskNum++;
                    // With TotalMaskNumber 5, the message goes on the fifth mask.
                    if (maskNum >= TotalMaskNumber)
                    {
                        // Each further counted mask past the total sends the message again.
                        reciverObject.SendMessage(MethodName);
                    }
                }
            }
        }
    }
}
