/*
 * Waits four seconds, then loads scene index 1 if the consent check returns false, otherwise the
 * scene chosen by the serialized fields.
 */
using System.Collections;
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    /// <summary>
    /// True loads SceneName by name; false loads MainMenuScene by build index.
    /// </summary>
    [SerializeField]
    private bool isNameofLoadingScreen;
    [SerializeField]
    private int MainMenuScene;
    [SerializeField]
    private string SceneName;



	private IEnumerator Start()
	{
        
        yield return new WaitForSeconds(4f);

        if (!Advertisements.Instance.UserConsentWasSet())
        {
            ADMETHODS.LoadScene(1);
        }
        else if (isNameofLoadingScreen)
        {
            ADMETHODS.LoadScene(SceneName);
        }
        else
        {
            ADMETHODS.LoadScene(MainMenuScene);
        }
	}
}
