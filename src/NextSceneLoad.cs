/*
 * Loads a scene after a click sound and a one-second wait. The target is chosen by name, by build
 * index, or as the active scene's build index plus one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NextSceneLoad : MonoBehaviour
{
    public enum SceneType
    {
        ByName,
        BySceneNumber,
        nextScene
    }

    public SceneType myScene = SceneType.ByName;
    [Header("NextScene")]
    public string mySceneName;
    public int SceneNumber;

    public void NextScene()
    {
        StartCoroutine(SceneLoad());
    }

    IEnumerator SceneLoad()
    {
        SoundManager.PlaySfx("ClickBtn");

        yield return new WaitForSeconds(1f);

        if (myScene == SceneType.ByName)
        {
            // An empty name skips loading, so the coroutine ends without changing scene.
            if (!mySceneName.Equals(string.Empty))
            {
                ADMETHODS.LoadScene(mySceneName);
            }
        }
        else if (myScene == SceneType.BySceneNumber)
        {
            ADMETHODS.LoadScene(SceneNumber);
        }
        else if (myScene == SceneType.nextScene)
        {
            // Example: if the active scene has build index 2, scene index 3 is loaded.
            ADMETHODS.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
