/*
 * Handles choosing one of five slime types: item 1 is always available, while items 2 to 5 stay
 * locked until a rewarded video finishes, which stores "Slime" plus the number as 1 in
 * PlayerPrefs. A chosen unlocked item is centred and enlarged while the others are hidden, and its
 * number goes into GameManager.Instance.ItemTypeSelection, which NextClick maps to an activity
 * scene. The ad-icon overlays follow the same PlayerPrefs keys, both at start and after each
 * unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class SelectionScreen2 : MonoBehaviour
{

    /// <summary>
    /// Item buttons in type order: item n is Items[n - 1].
    /// </summary>
    public GameObject[] Items;
    private int selectedSlime = 0;
    /// <summary>
    /// Lock badges for items 2 to 5 in that order; at least four entries are needed.
    /// </summary>
    public GameObject[] AdsIcon;
        
    // Start is called before the first frame update
    void Start()
    {
        AdsRemoveIcone();
        AdsHandler.Instance.loadInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape loads the scene at build index 2.
            ADMETHODS.LoadScene(2);
        }
    }
    void ItemSelection(int item)
    {
        selectedSlime = item;
        switch (item)
        {
            case 1:
                    UnlockActivity(item);
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                // GetInt returns 0 for a missing key, so a never-unlocked item counts as locked. A
                // locked press only plays the ad; after unlocking, the item must be chosen again
                // to open it.
                if (PlayerPrefs.GetInt("Slime" + item) != 1)
                {
                    ShowResult();
                }
                else
                {
                    UnlockActivity(item);
                }
                break;

        }
        // These sounds play for items 1 to 3 whether or not the item turned out to be locked.
        if (item == 1)
        {
            GameObject.Find("Jiggle").GetComponent<AudioSource>().PlayDelayed(1.0f);
        }
        else if (item == 2)
        {
            GameObject.Find("Press").GetComponent<AudioSource>().PlayDelayed(1.0f);
        }
        else if (item == 3)
        {
            GameObject.Find("stretch").GetComponent<AudioSource>().PlayDelayed(1.0f);
        }
        
    }
    void UnlockActivity(int item)
    {
        GameManager.Instance.ItemTypeSelection = item;
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].GetComponent<cs2dButton>().enabled = false;
            // Only the chosen item stays visible; every button is disabled so no second choice can
            // start.
            if (i == item - 1)
            {
                Debug.Log("find " + i);
                Items[item - 1].transform.DOLocalMove(new Vector3(0, 0, 0), 1.0f).SetEase(Ease.OutBack);
                Items[item - 1].transform.DOScale(2, 1.0f);
                GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(2.19f, -2.13f), 1.0f).SetDelay(1.0f);
            }
            else
            {
                Items[i].SetActive(false);
            }
        }
        SoundManager.PlaySfx("wow");
        GameObject.Find("StarParicle").GetComponent<ParticleSystem>().Play();
        GameObject.Find("HeartParticle").GetComponent<ParticleSystem>().Play();
    }
    void NextClick()
    {
       
        // Types 1 to 5 map to ActivityScreen3 through ActivityScreen7; any other value loads
        // nothing, but the sound still plays.
        if (GameManager.Instance.ItemTypeSelection == 1)
        {
            ADMETHODS.LoadScene("ActivityScreen3");
        }
        else if (GameManager.Instance.ItemTypeSelection == 2)
        {
            ADMETHODS.LoadScene("ActivityScreen4");
        }
        else if (GameManager.Instance.ItemTypeSelection == 3)
        {
            ADMETHODS.LoadScene("ActivityScreen5");
        }
        else if (GameManager.Instance.ItemTypeSelection == 4)
        {
            ADMETHODS.LoadScene("ActivityScreen6");
        }
        else if (GameManager.Instance.ItemTypeSelection == 5)
        {
            ADMETHODS.LoadScene("ActivityScreen7");
        }
        SoundManager.PlaySfx("SlimePunch");
    }

    public delegate void Callback<T>(T value);

    public void ShowResult()
    {
        AdsHandler.PlayUnityVideoAd((bool result) =>
        {
            if (result)
            {
                // selectedSlime is read when the callback runs, so it holds whichever item was
                // chosen last.
                PlayerPrefs.SetInt("Slime" + selectedSlime,1);
                AdsRemoveIcone();
            }
        });
    }
    void AdsRemoveIcone(){
		if(PlayerPrefs.GetInt("Slime2")==1){
			AdsIcon[0].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Slime3")==1){
			AdsIcon[1].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Slime4")==1){
			AdsIcon[2].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Slime5")==1){
			AdsIcon[3].SetActive(false);
		}
	}
}
