/*
 * At startup, builds one button under SetToChild for each sprite in ItemImageList. Clicking a
 * button sends methodName to ScriptObject with that button's 1-based position, so the receiver
 * learns which sprite was picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollGenrator : MonoBehaviour {

    public GameObject ScrollItemPrefab;
    public Sprite[] ItemImageList;
    public GameObject ScriptObject;
    public string methodName;
    public bool IsChildSpriteChange;
    public GameObject SetToChild;
    private int itemNumber;
    private int previous;
    
    void Start () {
        if (ItemImageList.Length > 0)
        {
            // Makes one button per sprite; itemNumber is 1-based after the increment, so sprite
            // itemNumber - 1 is used.
            while (itemNumber < ItemImageList.Length)
            {
                itemNumber++;
                GameObject scrollItem = Instantiate(ScrollItemPrefab);
                scrollItem.transform.SetParent(SetToChild.transform);

                // When IsChildSpriteChange is set, the sprite goes on the prefab's first child
                // Image instead of its root Image.
                if(IsChildSpriteChange)
                {
                    scrollItem.transform.GetChild(0).GetComponent<Image>().sprite = ItemImageList[itemNumber - 1];
                }
                else
                {
                    scrollItem.GetComponent<Image>().sprite = ItemImageList[itemNumber - 1]; 
                }
                
                // Scale is reset after reparenting because SetParent keeps world scale by default.
                scrollItem.GetComponent<RectTransform>().localScale = Vector3.one;
                scrollItem.GetComponent<Button>();
                // Every name starts with the first sprite's name; for a sprite named "Hat" the
                // buttons become "Hat1", "Hat2" and so on.
                scrollItem.name = ItemImageList[0].name + "" + itemNumber;
               
                // Copies itemNumber so each listener keeps its own 1-based number instead of the
                // final count.
                int number = itemNumber;
                scrollItem.GetComponent<Button>().onClick.AddListener(() => ButtonClick(number));
            }
        }
	}
	
	public void ButtonClick(int val)
    {
        // ScriptObject needs a component method named methodName that takes an int.
        ScriptObject.SendMessage(methodName, val);
    }
   
}
