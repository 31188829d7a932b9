/*
 * Maps the account chosen in the inspector to privacy-policy and terms links, which are passed to
 * ADMETHODS.OpenURL. It also loads the main menu scene through ADMETHODS.LoadScene, either by name
 * or by build index. The three public methods are independent of one another. Each reads only the
 * serialized fields and the account field, so no call order is required.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Policy : MonoBehaviour
{
    [SerializeField]
    int MainMenuSceneNumber;

    [SerializeField]
   string MainMenuSceneName;

    [SerializeField]
    bool CallSceneWithName;


    /// <summary>
    /// Defaults to None, so neither link method calls ADMETHODS.OpenURL until a concrete account is
    /// chosen.
    /// </summary>
    public Acount account = Acount.None;

    /// <summary>
    /// None is declared last, so the other members keep the values 0 to 8. Reordering members
    /// shifts which account a saved integer value maps to.
    /// </summary>
    public enum Acount
    {
        calderia,
        minonia,
        daltelin,
        minedor,
        shafaylabs,
        quaravia,
        obvolin,
        nafaygames,
        torsara,
        None,
    }
    private void Start()
    {
        
    }
    /// <summary>
    /// An if/else chain on account picks at most one branch, which calls ADMETHODS.OpenURL once. An
    /// account whose branch is empty returns without any call.
    /// </summary>
    public void PrivacyPolicy()
    {
        if (account == Acount.None)
        {
            return;
        }
        else 
        if (account == Acount.calderia)
        {

          
            ADMETHODS.OpenURL("http://www.alpha-studio.example/privacy-policy/");
            Debug.Log("alphastudio");
        }
        else if (account == Acount.shafaylabs)
        {

            ADMETHODS.OpenURL("http://bravo-works.example/privacy-policy.htm");
        }
        else if (account == Acount.quaravia)
        {
            ADMETHODS.OpenURL("http://www.charlie-play.example/privacy-policy/");
        }
        else if (account == Acount.obvolin)
        {
            ADMETHODS.OpenURL("http://www.delta-interactive.example/privacy-policy/");
        }
        else if (account == Acount.torsara)
        {
            ADMETHODS.OpenURL("http://www.echo-arcade.example/privacy-policy");


        }
        else if (account == Acount.nafaygames)
        {
            ADMETHODS.OpenURL("http://www.foxtrot-apps.example/privacy-policy/");
        }
        else if (account == Acount.minonia)
        {
            ADMETHODS.OpenURL("https://www.golf-media.example/privacy-policy/");
        }
        else if (account == Acount.minedor)
        {
            ADMETHODS.OpenURL("http://www.hotel-group.example/privacy-policy.html");
        }
        else if (account == Acount.daltelin)
        { 
        
        }

    }
    /// <summary>
    /// Follows the same chain as PrivacyPolicy with its own URL set. None logs a two-line warning
    /// instead of returning silently, and several accounts hit empty branches.
    /// </summary>
    public void TermsAndCondition()
    {
        if (account == Acount.None)
        {
            Debug.Log("=====Warning=====");
            Debug.Log("Please! Select Account");
        }
       else if (account == Acount.calderia)
        {

        }

        else if (account == Acount.shafaylabs)
        {

            ADMETHODS.OpenURL("http://www.bravo-works.example/terms-and-conditions/");
        }
        else if (account == Acount.quaravia)
        {
        }
        else if (account == Acount.obvolin)
        {

            ADMETHODS.OpenURL("http://www.delta-interactive.example/terms-and-conditions/");
        }
        else if (account == Acount.torsara)
        {


        }
        else if (account == Acount.nafaygames)
        {
            ADMETHODS.OpenURL("http://www.foxtrot-apps.example/terms-and-conditions/");
        }
        else if (account == Acount.minonia)
        {
            ADMETHODS.OpenURL("https://www.golf-media.example/terms-and-conditions/");
        }
        else if (account == Acount.minedor)
        {
        }
        else if (account == Acount.daltelin)
        {
            ADMETHODS.OpenURL("http://www.india-soft.example/terms-and-conditions/");
        }
    }
    public void LetsPlay()
    {
        // For example, with CallSceneWithName true, the name overload runs and MainMenuSceneNumber
        // is never read.
        if (CallSceneWithName)
        {
            ADMETHODS.LoadScene(MainMenuSceneName);
        }
        else
        {
            ADMETHODS.LoadScene(MainMenuSceneNumber);
        }
    }
}
