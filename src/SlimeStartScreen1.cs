/*
 * Runs the title screen: two seconds after load it either shows the consent screen or starts the
 * title sequence, which records consent, plays the button tween and music, starts ads and melts
 * the title effect away in Update.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

public class SlimeStartScreen1 : MonoBehaviour
{
	private bool ShowTitle;
	public GameObject GDPRScreen;
	public Sprite s_myObject;
	// Use this for initialization

	IEnumerator Start ()
	{
		// Start is a coroutine, so the consent check happens 2 seconds after load.
		yield return new WaitForSeconds(2); 
		if (Advertisements.Instance.UserConsentWasSet())
		{
			StartCoroutine(StartScreen());
			Debug.Log("user consent set");
		}
		else
		{
			GDPRScreen.SetActive(true);
			Debug.Log("user consent  not   set");
		}
	}
	public void SSCreen()
	{
		StartCoroutine(StartScreen());

	}
	public IEnumerator StartScreen()
	{
		GDPRScreen.SetActive(false);
		if (!Advertisements.Instance.UserConsentWasSet())
		{
			Advertisements.Instance.SetUserConsent(true);
		}

		GameObject.Find("PlayBtn").GetComponent<DOTweenAnimation>().DOPlay();
		SoundManager.PlayMusic("Bg");

		// Lets Update lower TurnToLiquid by one unit per second while it is above zero, so a value
		// of 1 clears in about one second.
		ShowTitle = true;
		AdsHandler.Instance.StartAds();
			yield return new WaitForSeconds(2f);
			AdsHandler.Instance.ShowChartbost();

    }

    public void TermCondition()
	{
		
		ADMETHODS.OpenURL("http://www.slimestudio.example/terms-and-conditions/");
	}
	public void Privacy()
	{

		ADMETHODS.OpenURL("http://www.slimestudio.example/privacy-policy/");

	}
	void Update()

    {

		if (ShowTitle)
		{
			if(GameObject.Find("Title").GetComponent<_2dxFX_Slim>().TurnToLiquid > 0)
			{
				GameObject.Find("Title").GetComponent<_2dxFX_Slim>().TurnToLiquid -= Time.deltaTime * 1;
				
			}

		}


		if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }



    IEnumerator NextScene()
    {
        yield return new WaitForSeconds(1);
        ADMETHODS.LoadScene("ActivityScreen2");
    }
    

}
