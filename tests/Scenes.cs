/*
 * Plays the game's scenes through typed commands (wait, tap, down/move/up, touch, key, scene) sent
 * by the base class's Run, then checks the active scene, object positions, component state and the
 * printed log. xUnit builds a new SceneJobs for each test, so each test starts its own run from
 * the first scene. Later scenes are reached through Consent, which accepts the consent panel
 * first. Set writes private serialized fields by reflection, so a test can change a script's
 * settings mid-run. Log() empties its buffer on each read, so an assertion sees only the lines
 * printed since the previous read.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The jobs of the build list's scenes, played as the example plays them.
public class SceneJobs : Play
{
    /// <summary>
    /// Runs after Play has started the game. Colour 6 is why sprite names checked later end in 6,
    /// such as "FrontColorSpriteClick6" and "Frist6".
    /// </summary>
    public SceneJobs() => GameManager.Instance.ItemColorSelect = 6;

    /// <summary>
    /// Read again on each access, so it reflects any load caused by the commands just run.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Returns null when the component is missing, which the glue-to-selection test relies on once
    /// MHand1's Drag has been removed.
    /// </summary>
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Compares only x and y, each within 0.01, and ignores z; the failure message shows the actual
    /// position.
    /// </summary>
    static void At(string name, float x, float y)
    {
        var p = Find(name).transform.position;
        Assert.True(Mathf.Abs(p.x - x) < 0.01f && Mathf.Abs(p.y - y) < 0.01f, name + " is at " + p);
    }

    // The editor sets a script's private [SerializeField] fields.
    static void Set(object script, string field, object value)
        => script.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, value);

    // Consent given on the start screen, as every later scene expects (AdsHandler kept).
    void Consent(string scene)
    {
        // The 2.1 wait matches the delay before the start screen shows its consent panel. The 0.1
        // wait lets the target scene start up. Log() then discards the consent's music and ad
        // lines.
        Run("scene StartScreen1", "wait 2.1", "tap Accept", "scene " + scene, "wait 0.1");
        Log();
    }

    /// <summary>
    /// The splash switches at the four-second mark: the scene is still Splash at 3.9 seconds and
    /// StartScreen1 at 4.1.
    /// </summary>
    [Fact]
    public void SplashOpensTheStartScreenAfterFourSecondsWithoutConsent()
    {
        Run("wait 3.9");
        Assert.Equal("Splash", Scene);
        Run("wait 0.2");
        Assert.Equal("StartScreen1", Scene);
    }

    /// <summary>
    /// With consent stored, the splash loads its scene by build index, and index 9 lands on
    /// SlimeSelection. A second splash with the name flag set loads by SceneName instead.
    /// </summary>
    [Fact]
    public void SplashWithConsentOpensTheMainMenuByNameOrByNumber()
    {
        Advertisements.Instance.SetUserConsent(true);
        var splash = Get<SplashScreen>("Splash");
        Set(splash, "MainMenuScene", 9);
        Run("wait 4.1");
        Assert.Equal("SlimeSelection", Scene);
        // The new splash is added to the SlimeSelection scene that is now loaded. Its fields are
        // set before the 4.1 wait lets its timer run.
        splash = new GameObject("Splash").AddComponent<SplashScreen>();
        Set(splash, "isNameofLoadingScreen", true);
        Set(splash, "SceneName", "SMScene11stick");
        Run("wait 4.1");
        Assert.Equal("SMScene11stick", Scene);
    }

    /// <summary>
    /// The first wait leaves the splash, and the second lets the consent panel appear.
    /// </summary>
    [Fact]
    public void AcceptingConsentStartsTheTitleMusicAndAds()
    {
        Run("wait 4.1", "wait 2.1");
        Assert.True(Find("GDPRScreen").activeSelf);
        Run("tap Accept");
        Assert.False(Find("GDPRScreen").activeSelf);
        Assert.True(Advertisements.Instance.UserConsentWasSet());
        var log = Log();
        Assert.Contains("sound: Bg", log);
        Assert.Contains("ad: banner BOTTOM", log);
        // Accepting starts the music and banner at once. The interstitial comes only within the
        // next 2.3 seconds, when the banner line is logged again.
        Assert.DoesNotContain("Chartboost", log);
        Run("wait 0.3");
        // At 0.3 seconds the play button is still mid-animation, so its scale is not yet 1.
        Assert.NotEqual(1f, Find("PlayBtn").transform.localScale.x);
        Run("wait 2");
        log = Log();
        Assert.Contains("ad: interstitial Chartboost", log);
        Assert.Contains("ad: banner BOTTOM", log);
        // By then the title's liquid effect has run down to zero or below.
        Assert.True(Get<_2dxFX_Slim>("Title").TurnToLiquid <= 0);
    }

    [Fact]
    public void StoredConsentSkipsThePanelAndTheLinksPlayAndEscapeWork()
    {
        Advertisements.Instance.SetUserConsent(true);
        Run("wait 4.1", "wait 2.1");
        Assert.False(Find("GDPRScreen").activeSelf);
        Assert.Contains("sound: Bg", Log());
        // Stored consent keeps the panel hidden, but the Terms and Privacy buttons sit on it, so
        // it is shown again by hand.
        Find("GDPRScreen").SetActive(true);
        Run("tap Terms", "tap Privacy");
        var log = Log();
        Assert.Contains("open: http://www.slimestudio.example/terms-and-conditions/", log);
        Assert.Contains("open: http://www.slimestudio.example/privacy-policy/", log);
        // The load comes about a second after the tap: the scene is unchanged at 0.9 seconds and
        // has switched by 1.1.
        Run("tap PlayBtn", "wait 0.9");
        Assert.Equal("StartScreen1", Scene);
        Run("wait 0.2");
        Assert.Equal("ActivityScreen2", Scene);
        // Escape on the start screen asks the host to quit rather than loading a scene.
        Run("scene StartScreen1", "key Escape");
        Assert.True(Host.QuitRequested);
    }

    /// <summary>
    /// With the default account, each button opens its link. With None, nothing opens and a prompt
    /// is printed. With calderia, the terms button opens nothing.
    /// </summary>
    [Fact]
    public void PolicyLinksFollowTheAccountAndLetsPlayTheNumberOrName()
    {
        Run("scene StartScreen1", "tap PrivacyPolicy", "tap TermsAndCondition");
        var log = Log();
        Assert.Contains("open: http://www.foxtrot-apps.example/privacy-policy/", log);
        Assert.Contains("open: http://www.foxtrot-apps.example/terms-and-conditions/", log);
        var policy = Get<Policy>("Policy");
        policy.account = Policy.Acount.None;
        Run("tap PrivacyPolicy", "tap TermsAndCondition");
        log = Log();
        Assert.DoesNotContain("open:", log);
        Assert.Contains("Please! Select Account", log);
        policy.account = Policy.Acount.calderia;
        Run("tap TermsAndCondition");
        Assert.DoesNotContain("open:", Log());
        Run("tap LetsPlay");
        Assert.Equal("ActivityScreen2", Scene);
        Run("scene StartScreen1");
        // The scene has just been reloaded, so the fields are set on its new Policy object. With
        // the name flag set, LetsPlay loads by name instead of the default ActivityScreen2.
        Set(Get<Policy>("Policy"), "CallSceneWithName", true);
        Set(Get<Policy>("Policy"), "MainMenuSceneName", "SlimeSelection2");
        Run("tap LetsPlay");
        Assert.Equal("SlimeSelection2", Scene);
    }

    [Fact]
    public void MakingASlimeFromGlueToTheSelection()
    {
        Consent("ActivityScreen2");
        Run("wait 1.5");
        // The glue hand slides in from x -12 to -2.71 over roughly 3.2 seconds.
        At("GlueHand", -12, 0.14f);
        Run("wait 1.7");
        At("GlueHand", -2.71f, 0.14f);
        // Two pours, each followed by its animation, bring the glue bowl's scale to 0.66. The hand
        // wash below follows the same pattern.
        Run("tap GlueHand", "wait 2.1", "tap GlueHand", "wait 4.6");
        Assert.Equal(0.66f, Find("BGlue").transform.localScale.x, 3);
        At("HWHand", 2.71f, 0.14f);
        Run("tap HWHand", "wait 2.1", "tap HWHand", "wait 4.6");
        Assert.Equal(0.66f, Find("BHWash").transform.localScale.x, 3);
        At("SHCream", -2.71f, 0.14f);
        // Holding the cream for about 2.3 seconds fills it completely, which opens the colour
        // panel.
        Run("down SHCream", "wait 2.3", "up", "wait 0.1");
        Assert.True(Find("BSHCream").transform.localScale.x >= 1);
        Assert.True(Find("ColorPanel").activeSelf);
        // Choosing colour 3 stores it in the GameManager and swaps the bottle and final-layer
        // sprites to their number 3 versions.
        Run("tap Color3", "wait 1.2");
        Assert.Equal(3, GameManager.Instance.ItemColorSelect);
        Assert.Equal("ColorBotle3", Get<SpriteRenderer>("BotleColor").sprite.name);
        Assert.Equal("FinalLayer3", Get<SpriteRenderer>("MBMix2").sprite.name);
        Run("down BotleColor", "move 0 0", "up");
        var drop = Get<ParticleSystem>("ColorDropParticle");
        Assert.True(drop.isPlaying);
        // Colour 3 tints the drops with gradient entry 2. Dragging the bottle also closes the
        // panel.
        Assert.Equal(Get<SlimeScene2>("MHand").ColorGradient[2], drop.startColor);
        Assert.False(Find("ColorPanel").activeSelf);
        Run("wait 5.2");
        At("MHand1", 0, -2.5f);
        Assert.True(Find("Bar").activeSelf);
        // Dragging the mixing hand back and forth finishes the mix. The Drag component is then
        // removed and the next button moves in.
        Run("down MHand1", "move 1 -3 2", "move -1 -3 2", "move 1 -3 2", "up", "wait 2.1");
        Assert.Null(Get<Drag>("MHand1"));
        At("NextBtn", 2.19f, -2.13f);
        Assert.DoesNotContain("error:", Log());
        Run("tap NextBtn", "wait 0.2");
        // The tap first fades the loading image fully in. The interstitial and the load of
        // SlimeSelection2 follow about two seconds later.
        Assert.Equal(1, Get<Image>("LoadingImg").color.a, 3);
        Run("wait 1.9");
        Assert.Contains("ad: interstitial AdMob", Log());
        Assert.Equal("SlimeSelection2", Scene);
    }

    [Fact]
    public void AThirdGluePourIsLockedAndAShortSprayFillsPartOfTheCream()
    {
        Consent("ActivityScreen2");
        Run("wait 3.2", "tap GlueHand", "wait 2.1", "tap GlueHand", "wait 2.1", "tap GlueHand", "wait 2.1");
        // Splitting on the exact "sound: Glue\n" line counts the pours: two, because the third tap
        // is ignored. This count depends on the log using \n line endings.
        Assert.Equal(2, Log().Split("sound: Glue\n").Length - 1);
        Assert.Equal(0.66f, Find("BGlue").transform.localScale.x, 3);
        Run("wait 2.5", "tap HWHand", "wait 2.1", "tap HWHand", "wait 4.6", "down SHCream", "wait 1", "up", "wait 1");
        // A one-second hold fills the cream only partly and does not open the colour panel. After
        // release the can turns back to zero rotation.
        Assert.InRange(Find("BSHCream").transform.localScale.x, 0.3f, 0.9f);
        Assert.False(Find("ColorPanel").activeSelf);
        Assert.Equal(0, Find("SHCream").transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void TapMixingStepsThroughTheFramesThenShowsNext()
    {
        Consent("ActivityScreen2");
        // Four tap-and-wait rounds step the bowl animation to frame Mixanim8. Two more taps end
        // the mix, bring in the next button and make MBMix1 fully opaque.
        for (int i = 0; i < 4; i++) Run("tap MHand", "wait 1.1");
        Assert.Equal("Mixanim8", Get<SpriteRenderer>("MBMix").sprite.name);
        Run("tap MHand", "tap MHand", "wait 2.1");
        At("NextBtn", 2.19f, -2.13f);
        Assert.Equal(1, Get<SpriteRenderer>("MBMix1").color.a, 3);
    }

    [Fact]
    public void ColoursFromTenOnPlayTheirOwnParticles()
    {
        Consent("ActivityScreen2");
        // The panel is opened by hand to skip the earlier steps. Colours from 10 up play
        // ColorDropParticle10 rather than the shared system.
        Find("ColorPanel").SetActive(true);
        Run("wait 0.1", "tap Color10", "wait 1.2", "down BotleColor", "move 0 0", "up");
        Assert.True(Get<ParticleSystem>("ColorDropParticle10").isPlaying);
        Assert.False(Get<ParticleSystem>("ColorDropParticle").isPlaying);
    }

    [Fact]
    public void SelectionOpensSlimeOneAndUnlocksTheOthersByVideo()
    {
        Consent("SlimeSelection2");
        // Slime 1 needs no video: the tap hides the other items and disables its own button.
        Run("tap Item1", "wait 2.1");
        Assert.False(Find("Item2").activeSelf);
        Assert.False(Get<cs2dButton>("Item1").enabled);
        Run("tap NextBtn");
        Assert.Equal("ActivityScreen3", Scene);

        Run("scene SlimeSelection2");
        // The first video reports Skipped, so slime 4 stays locked and all items stay shown. The
        // second tap does unlock it, so the skipped result does not carry over. The unlock is kept
        // in PlayerPrefs, which is why the ad icon stays hidden after the reload.
        Advertisement.NextResult = ShowResult.Skipped;
        Run("tap Item4");
        Assert.Equal(0, PlayerPrefs.GetInt("Slime4"));
        Assert.True(Find("AdsIcon4").activeSelf);
        Assert.True(Find("Item2").activeSelf);
        Run("tap Item4");
        Assert.Equal(1, PlayerPrefs.GetInt("Slime4"));
        Assert.False(Find("AdsIcon4").activeSelf);
        Assert.True(Find("Item2").activeSelf);
        Run("scene SlimeSelection2", "wait 0.1");
        Assert.False(Find("AdsIcon4").activeSelf);
        Run("tap Item4", "wait 2.1", "tap NextBtn");
        // Slime 4 leads to ActivityScreen6, and Escape in the selection goes back to
        // ActivityScreen2.
        Assert.Equal("ActivityScreen6", Scene);
        Run("scene SlimeSelection2", "key Escape");
        Assert.Equal("ActivityScreen2", Scene);
    }

    [Fact]
    public void JigglingBurstsOnTheSeventeenthTapThenResetsAndGlows()
    {
        Consent("ActivityScreen3");
        Run("tap Bowl", "wait 3.1");
        At("MBMix2", 0, -1.4f);
        Assert.True(Find("Bar").activeSelf);
        // Each tap raises the jelly's Heat and Speed, and they fall back within four seconds.
        Run("tap Hand1");
        var jelly = Get<_2dxFX_Jelly>("MBMix2");
        Assert.True(jelly.Heat >= 2 && jelly.Speed >= 1);
        Run("wait 4");
        Assert.True(jelly.Heat <= 1 && jelly.Speed <= 1);
        // This tap plus the first one make 16 taps, which fill the bar without bursting. The 17th
        // tap bursts the slime.
        for (int i = 0; i < 15; i++) Run(i % 2 == 0 ? "tap Hand2" : "tap Hand1", "wait 0.5");
        Assert.Equal(1, Get<Image>("InnerBar").fillAmount, 3);
        Assert.Equal(0, Find("JelSet").transform.childCount);
        Assert.DoesNotContain("ad: interstitial", Log());
        Run("tap Hand2");
        // Just after the burst the first piece sits near the slime, between y -1.4 and -0.9. A
        // tenth of a second later all five pieces exist and the hands are disabled.
        Assert.InRange(Find("JelSet").transform.GetChild(0).position.y, -1.4f, -0.9f);
        Run("wait 0.1");
        Assert.Equal(5, Find("JelSet").transform.childCount);
        Assert.False(Get<cs2dButton>("Hand1").enabled);
        Assert.Contains("ad: interstitial Unity", Log());
        Run("wait 3.5");
        At("Home", 0.5f, 0);
        Run("tap Hand1", "wait 1");
        // The pieces are gone about 4.5 seconds after the burst.
        Assert.Equal(0, Find("JelSet").transform.childCount);
        Run("tap RestBtn", "wait 3");
        Assert.True(Get<cs2dButton>("Hand1").enabled);
        Assert.Equal(0, Get<Image>("InnerBar").fillAmount, 3);
        for (int i = 0; i < 16; i++) Run("tap Hand1");
        Assert.Equal(0, Find("JelSet").transform.childCount);
        Run("tap Hand1");
        // After a restart the burst again needs 17 taps, but no second interstitial is logged.
        Assert.DoesNotContain("ad: interstitial", Log());
        Assert.Equal(5, Find("JelSet").transform.childCount);
    }

    [Fact]
    public void GlowLastsFourSecondsAndTheEndButtonsLeave()
    {
        Consent("ActivityScreen3");
        var bloom = Camera.main.GetComponent<Bloom>();
        Run("tap GlowBtn", "wait 1");
        // Glow turns on bloom with its threshold moved off 0.5 and darkens the top background to
        // red 0.4. After about four seconds bloom turns off and the bottom background is back at
        // 1.
        Assert.True(bloom.enabled);
        Assert.NotEqual(0.5f, bloom.bloomThreshold);
        Assert.Equal(0.4f, Get<SpriteRenderer>("BgT").color.r, 3);
        Run("wait 3.1");
        Assert.False(bloom.enabled);
        Assert.Equal(1, Get<SpriteRenderer>("BgB").color.r, 3);
        Run("tap Rate");
        // The rate link is the store details page built from Application.identifier.
        Assert.Contains("open: https://play.google.com/store/apps/details?id=" + Application.identifier, Log());
        Run("tap Back");
        Assert.Equal("SlimeSelection2", Scene);
        Run("scene ActivityScreen3", "tap Home");
        Assert.Equal("StartScreen1", Scene);
        Run("scene ActivityScreen3", "key Escape");
        // Escape here loads SlimeSelection, while Back loads SlimeSelection2.
        Assert.Equal("SlimeSelection", Scene);
    }

    [Fact]
    public void PressingAddsFiftyPiecesAndTheNextTouchBursts()
    {
        Consent("ActivityScreen4");
        // Touching before the four-second hand press adds nothing, and the bar stays hidden until
        // that press.
        Run("tap Bowl", "wait 3.1", "touch Box1");
        Assert.False(Find("Bar").activeSelf);
        Run("down Hand1", "wait 4", "up");
        Assert.True(Find("Bar").activeSelf);
        Run("touch Box1", "touch Box4", "touch Bar");
        // Touching the bar adds no piece, so three touches make only two pieces.
        Assert.Equal(2, Find("JelClickSet").transform.childCount);
        Assert.Equal("FrontColorSpriteClick6", Find("JelClickSet").transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        for (int i = 0; i < 48; i++) Run("touch Box" + (i % 4 + 1));
        Assert.Equal(50, Find("JelClickSet").transform.childCount);
        // The 51st touch bursts the slime: the 50 click pieces are cleared, five burst pieces
        // appear and the bar hides.
        Run("touch Box2");
        Assert.InRange(Find("JelSet").transform.GetChild(0).position.y, -1.4f, -0.9f);
        Run("wait 0.1");
        Assert.Equal(0, Find("JelClickSet").transform.childCount);
        Assert.Equal(5, Find("JelSet").transform.childCount);
        Assert.False(Find("Bar").activeSelf);
        Log();
        Run("wait 2", "tap RestBtn", "wait 3.6");
        Assert.Contains("ad: interstitial Unity", Log());
        At("Back", -2, 1);
        // After the restart, touches add pieces at once, with no new press needed.
        Run("touch Box1");
        Assert.Equal(1, Find("JelClickSet").transform.childCount);
        Run("tap Rate");
        Assert.Contains("details?id=", Log());
    }

    [Fact]
    public void PouringMixesTheSlimeAndGlowsForColourFive()
    {
        GameManager.Instance.ItemColorSelect = 5;
        Consent("ActivityScreen5");
        // The animation frame is 4 as soon as the scene loads, before any input. This is why the
        // colour is set before Consent loads the scene.
        Assert.Equal(4, Get<Anima2D.SpriteMeshAnimation>("SlimeActive").frame);
        Assert.False(Find("SlimeActive").activeSelf);
        Run("tap Bowl", "wait 3.1", "down Hand121", "wait 4", "up", "wait 1.1");
        Assert.True(Find("SlimeActive").activeSelf);
        Assert.False(Find("MBMix3").activeSelf);
        // Colour 5 turns on bloom after the pour. Home and Back appear about five seconds later.
        Assert.True(Camera.main.GetComponent<Bloom>().enabled);
        Assert.False(Find("Home").activeSelf);
        Run("wait 5");
        Assert.True(Find("Home").activeSelf && Find("Back").activeSelf);
        Assert.Contains("ad: interstitial Unity", Log());

        // The colour is set before the reload so the new scene reads it when it starts.
        GameManager.Instance.ItemColorSelect = 2;
        Run("scene ActivityScreen5", "wait 0.1", "tap Bowl", "wait 3.1", "down Hand121", "wait 4", "up", "wait 1.1");
        Assert.True(Find("SlimeActive").activeSelf);
        Assert.False(Camera.main.GetComponent<Bloom>().enabled);
    }

    [Fact]
    public void KneadingCountsThirtyTapsWithEachBoxBusyUntilItsSqueezeEnds()
    {
        Consent("ActivityScreen6");
        // A second tap during a box's squeeze is ignored. The jelly effect is on at 0.6 seconds
        // and off by 1.6.
        Run("tap Box1", "tap Box1", "wait 0.6");
        Assert.Equal(1, Find("ClickSet").transform.childCount);
        Assert.True(Get<_2dxFX_Jelly>("MBMix3").enabled);
        Run("wait 1");
        Assert.False(Get<_2dxFX_Jelly>("MBMix3").enabled);
        Run("tap Box2", "wait 0.6");
        Assert.True(Get<_2dxFX_Jelly>("MBMix3").enabled);
        Run("wait 2");
        Assert.Equal(2, Find("ClickSet").transform.childCount);
        // These 28 taps bring the count to 30 and the bar to full, yet the finish comes only with
        // the next tap. That tap clears the pieces, logs the interstitial and moves RestBtn to the
        // centre.
        for (int i = 0; i < 14; i++) Run("tap Box1", "tap Box2", "wait 2.6");
        Assert.Equal(1, Get<Image>("InnerBar").fillAmount, 3);
        Assert.DoesNotContain("ad: interstitial", Log());
        Run("tap Box2", "wait 3");
        Assert.Equal(0, Find("ClickSet").transform.childCount);
        Assert.Contains("ad: interstitial Unity", Log());
        At("RestBtn", 0, 0);
        Run("tap Box1");
        Assert.Equal(0, Find("ClickSet").transform.childCount);
        // A restart makes the boxes respond again. After the tap, Hand2 sits at x -1.
        Run("tap RestBtn", "wait 0.2", "tap Box1", "wait 0.6");
        Assert.Equal(1, Find("ClickSet").transform.childCount);
        Assert.Equal(-1, Find("Hand2").transform.position.x, 2);
        Run("tap NextActivity");
        Assert.Equal("SMScene11stick", Scene);
    }

    [Fact]
    public void SqueezingTakesTwoFullPressesAndAShortOneDoesNotCount()
    {
        Consent("ActivityScreen7");
        // The 2.5-second press leaves the first stage sprite and sets the needle back to zero, so
        // it does not count. Each 3.1-second press advances one stage.
        Run("wait 1.1", "down PressBtn", "wait 2.5", "up", "wait 1.1");
        Assert.Equal("Frist6", Get<SpriteRenderer>("MBMix1").sprite.name);
        Assert.Equal(0, Find("Needle").transform.rotation.eulerAngles.z, 1);
        Run("down PressBtn", "wait 3.1", "up", "wait 1.1");
        Assert.Equal("Second6", Get<SpriteRenderer>("MBMix1").sprite.name);
        Run("down PressBtn", "wait 3.1", "up", "wait 4.6");
        Assert.Equal("Third6", Get<SpriteRenderer>("MBMix1").sprite.name);
        // The third stage hides MBMix2 and logs the interstitial.
        Assert.False(Get<SpriteRenderer>("MBMix2").enabled);
        Assert.Contains("ad: interstitial Unity", Log());
        At("Back", 1.5f, 1);
        // The drop appears between 0.9 and 2.1 seconds after the tap and ends below y -5.
        Run("tap MBMix5", "wait 0.9");
        Assert.False(Get<SpriteRenderer>("Drop2").enabled);
        Run("wait 1.2");
        Assert.True(Get<SpriteRenderer>("Drop2").enabled);
        Assert.True(Find("Drop2").transform.position.y < -5);
        Run("tap RestBtn", "wait 1.1");
        // A restart returns to the first stage, so one full press reaches Second6 again.
        Assert.Equal("Frist6", Get<SpriteRenderer>("MBMix1").sprite.name);
        Run("down PressBtn", "wait 3.1", "up");
        Assert.Equal("Second6", Get<SpriteRenderer>("MBMix1").sprite.name);
        Run("tap NextActivity");
        Assert.Equal("SMScene10Stratch", Scene);
    }
}
