// The host's part: the build list, and each scene built in code with just the objects, components,
// field values and wiring that its scripts look up, as the editor's scene files would hold them.
// Sprites and clips are named blanks.
using System.Linq;
using System.Reflection;
using Anima2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UiButton = UnityEngine.UI.Button;

/// <summary>
/// Builds each scene's objects by hand when Host loads it, after Setup has given Host the build
/// list and the Build callback.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The array index is the build index, so index 0 (Splash) opens a run and index 2 is
    /// ActivityScreen2, which Policy is given as both number and name.
    /// </summary>
    public static readonly string[] BuildList =
    {
        "Splash", "StartScreen1", "ActivityScreen2", "SlimeSelection2", "ActivityScreen3", "ActivityScreen4",
        "ActivityScreen5", "ActivityScreen6", "ActivityScreen7", "SlimeSelection", "SMScene10Stratch", "SMScene11stick",
    };

    /// <summary>
    /// Every colour set has this many entries, so Sprites gives name1 to name10 and the colour
    /// scroll gets 10 items.
    /// </summary>
    const int Colours = 10;
    /// <summary>
    /// SoundManager looks clips up by name, so a name the scripts ask for that is not listed here
    /// gives a warning and no sound.
    /// </summary>
    static readonly string[] Effects =
        { "Bg", "Glue", "oil", "shavingCream", "SlimePunch", "wow", "SlimeBreak", "SlimeJiggle", "jegle2", "Click1", "ClickBtn", "YeahKids" };
    /// <summary>
    /// Made once in Setup and shared by every scene that spawns pieces, click pieces or colour
    /// items.
    /// </summary>
    static GameObject piece, clickPiece, colorItem;

    /// <summary>
    /// Must run before the first scene loads, because it hands Host the build list, the Build
    /// callback and the prefs path.
    /// </summary>
    public static void Setup(string prefsPath)
    {
        Host.BuildList = BuildList;
        Host.BuildScene = Build;
        Host.PrefsPath = prefsPath;
        piece = Host.Prefab("Piece", typeof(SpriteRenderer), typeof(SlimBreak));
        clickPiece = Host.Prefab("ClickPiece", typeof(SpriteRenderer));
        // Click pieces start fully transparent.
        clickPiece.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        colorItem = Host.Prefab("ColorItem", typeof(RectTransform), typeof(Image), typeof(UiButton));
        // A loading canvas with a FadeScreen over a Panel, LoadingImg and Image chain, both images
        // transparent. It is stored in Host.Resources under LoadingCanvas.
        var loading = Host.Prefab("LoadingCanvas", typeof(FadeScreen));
        var image = Obj("LoadingImg", 0, 0, Obj("Panel", 0, 0, loading));
        image.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        Obj("Image", 0, 0, image).AddComponent<Image>().color = new Color(1, 1, 1, 0);
        Host.Resources["LoadingCanvas"] = loading;
    }

    /// <summary>
    /// Every scene gets a Main Camera tagged MainCamera at z -10. Scenes that have no case below
    /// (SlimeSelection, SMScene10Stratch, SMScene11stick) get only that camera.
    /// </summary>
    static void Build(string scene)
    {
        var camera = Obj("Main Camera", 0, 0);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        switch (scene)
        {
            case "Splash": Splash(); break;
            case "StartScreen1": StartScreen(); break;
            case "ActivityScreen2": Making(); break;
            case "SlimeSelection2": Selection(); break;
            case "ActivityScreen3": Jiggle(camera); break;
            case "ActivityScreen4": Press(camera); break;
            case "ActivityScreen5": Pour(camera); break;
            case "ActivityScreen6": Knead(); break;
            case "ActivityScreen7": Squeeze(); break;
        }
    }

    static void Splash()
    {
        // SoundManager is made only in Splash. It survives scene loads on its own, and a second
        // one from reloading Splash removes itself.
        Obj("SoundManager", 0, 0).AddComponent<SoundManager>().Clips = Effects.Select(n => new AudioClip(n)).ToArray();
        var splash = Obj("Splash", 0, 0).AddComponent<SplashScreen>();
        // MainMenuScene and SceneName are set through Set, which also reaches private serialized
        // fields.
        Set(splash, "MainMenuScene", 1);
        Set(splash, "SceneName", "StartScreen1");
    }

    static void StartScreen()
    {
        var screen = Obj("StartScreen", 0, 0);
        var start = screen.AddComponent<SlimeStartScreen1>();
        start.s_myObject = new Sprite("Logo");
        start.GDPRScreen = Obj("GDPRScreen", 0, 0);
        // The GDPR buttons are parented before GDPRScreen is turned off, so they are hidden with
        // it.
        Button("Accept", 0, -1, start.SSCreen, start.GDPRScreen);
        Button("Terms", -2, -3, start.TermCondition, start.GDPRScreen);
        Button("Privacy", 2, -3, start.Privacy, start.GDPRScreen);
        start.GDPRScreen.SetActive(false);
        var play = SpriteButton("PlayBtn", 0, -2, screen, "NextScene");
        var pulse = play.AddComponent<DOTweenAnimation>();
        pulse.animationType = DOTweenAnimationType.Scale;
        pulse.endValueV3 = new Vector3(1.1f, 1.1f, 1);
        pulse.duration = 0.5f;
        // With loops at -1 and Yoyo, the play button keeps pulsing between its own scale and 1.1.
        pulse.loops = -1;
        pulse.loopType = LoopType.Yoyo;
        Pic("Title", 0, 2).AddComponent<_2dxFX_Slim>().TurnToLiquid = 1;
        var policy = Obj("Policy", 0, 0).AddComponent<Policy>();
        policy.account = Policy.Acount.nafaygames;
        Set(policy, "MainMenuSceneNumber", 2);
        Set(policy, "MainMenuSceneName", "ActivityScreen2");
        Button("PrivacyPolicy", -6, -4, policy.PrivacyPolicy);
        Button("TermsAndCondition", -4, -4, policy.TermsAndCondition);
        Button("LetsPlay", 6, -4, policy.LetsPlay);
        Obj("AdsHandler", 0, 0).AddComponent<AdsHandler>().UnityAndroid = "unity-game";
    }

    static void Making()
    {
        var hand = Pic("MHand", -6, -2.5f);
        // SlimeScene2 sits on the hand, so every sprite button aimed at hand sends its message to
        // this script.
        var making = hand.AddComponent<SlimeScene2>();
        SpriteButton(hand, hand, "HandHit");
        // The Mix clip lasts 1 second, fires ChangeImage at 0.5 and fires HandsOff at its end.
        Animate(hand, Clip("Mix", 1, ("ChangeImage", 0.5f), ("HandsOff", 1)));
        making.LoadingScene = Obj("LoadingScene", 0, 0);
        making.mixingBar = Bar();
        making.ColorBotle = Sprites("ColorBotle");
        making.ColorSplash = Sprites("ColorSplash");
        making.SemiFinalLayer = Sprites("SemiFinalLayer");
        making.FinalLayer = Sprites("FinalLayer");
        // Nine mixing frames, Mixanim0 to Mixanim8. The gradient runs i = 1 to 9 as (i/9, 1 - i/9,
        // 0.5), so its last colour is (1, 0, 0.5).
        making.Mixanim = Enumerable.Range(0, 9).Select(i => new Sprite("Mixanim" + i)).ToArray();
        making.ColorGradient = Enumerable.Range(1, 9).Select(i => new Color(i / 9f, 1 - i / 9f, 0.5f)).ToArray();

        var bowl = Pic("Bowl", 0, -1.5f);
        // The bowl's Idle clip fires Complete at 1 second. AnimationComplete is pointed at hand
        // with CallGlue.
        Animate(bowl, Clip("Idle", 1, ("Complete", 1)));
        var intro = bowl.AddComponent<AnimationComplete>();
        intro.Receiver = hand;
        intro.MethodName = "CallGlue";
        foreach (var layer in new[] { "BGlue", "BHWash", "BSHCream", "BSplash", "MBMix" })
            Pic(layer, 0, 0, bowl).transform.localScale = Vector3.zero;
        var semiFinal = Pic("MBMix1", 0, 0, bowl);
        semiFinal.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        semiFinal.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        Pic("MBMix2", 0, -0.3f, bowl).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        Obj("MBMix11", 0, 0, bowl).AddComponent<SpriteMask>();

        // The glue hand starts off screen at x -12, and its tween's end value is (-2.71, 0.14).
        var glueHand = SpriteButton("GlueHand", -12, 0.14f, hand, "GlueHandClick");
        var comeIn = glueHand.AddComponent<DOTweenAnimation>();
        comeIn.endValueV3 = new Vector3(-2.71f, 0.14f, 0);
        Animate(SpriteButton("HWHand", 12, 0.14f, hand, "HandWashClick"), Clip("Spray1", 0.5f));
        // Pressing SHCream sends HandShaveClick, and releasing it sends HandShakeup.
        Animate(SpriteButton("SHCream", -12, 0.14f, hand, "HandShaveClick", "HandShakeup"), Clip("Spray1", 0.5f));
        // Each voice gets an object of its own name whose AudioSource holds a clip named name plus
        // Voice.
        foreach (var voice in new[] { "Glue", "HandWash", "ShavingCream", "MixingTime", "SlimeMixing" }) Sound(voice);
        foreach (var p in new[] { "GlueParticle", "HWPart", "ShCreamParticle", "HeartParticle", "HeartParticle (1)", "HeartParticle (2)", "ColorDropParticle", "ColorDropParticle10" })
            Obj(p, 0, 0).AddComponent<ParticleSystem>();

        making.ColorPanel = Obj("ColorPanel", 0, 3.5f);
        var scroll = making.ColorPanel.AddComponent<ScrollGenrator>();
        scroll.ScrollItemPrefab = colorItem;
        // Ten item sprites, all named Color.
        scroll.ItemImageList = Enumerable.Range(1, Colours).Select(i => new Sprite("Color")).ToArray();
        // The scroll is given hand as ScriptObject, colorBottleSelection as methodName and Content
        // as SetToChild. The panel is then turned off until a script shows it.
        scroll.ScriptObject = hand;
        scroll.methodName = "colorBottleSelection";
        scroll.SetToChild = Obj("Content", 0, 0, making.ColorPanel);
        making.ColorPanel.SetActive(false);
        Pic("BotleColor", 12, 1.5f).AddComponent<Drag>();
        // Animate returns the Animator, so .gameObject goes back to MHand1 to add Drag.
        Animate(Pic("MHand1", 0, -12), Clip("Mix", 1)).gameObject.AddComponent<Drag>();
        SpriteButton("NextBtn", 2.19f, -12, hand, "NextScene");
    }

    static void Selection()
    {
        var screen = Obj("Selection", 0, 0);
        var selection = screen.AddComponent<SelectionScreen2>();
        // Item1 to Item5 sit at x = 3i - 9, that is -6, -3, 0, 3 and 6. Each sends ItemSelection
        // with its Value.
        selection.Items = Enumerable.Range(1, 5).Select(i => SpriteButton("Item" + i, 3 * i - 9, 0, screen, "ItemSelection")).ToArray();
        for (int i = 0; i < 5; i++)
        {
            var button = selection.Items[i].GetComponent<cs2dButton>();
            button.SendValue = true;
            // SendValue makes the press pass 1 to 5 along with ItemSelection.
            button.Value = i + 1;
        }
        // Only Item2 to Item5 get an icon, so there are four. The digit comes from Substring(4),
        // so Item2 gives AdsIcon2.
        selection.AdsIcon = selection.Items.Skip(1).Select(item => Pic("AdsIcon" + item.name.Substring(4), 0.5f, 0.5f, item)).ToArray();
        SpriteButton("NextBtn", 2.19f, -12, screen, "NextClick");
        foreach (var voice in new[] { "Jiggle", "Press", "stretch" }) Sound(voice);
        Obj("StarParicle", 0, 0).AddComponent<ParticleSystem>();
        Obj("HeartParticle", 0, 0).AddComponent<ParticleSystem>();
    }

    static void Jiggle(GameObject camera)
    {
        var screen = Obj("Screen", 0, 0);
        var jiggle = screen.AddComponent<Screen3>();
        jiggle.BowlColorLayer = Sprites("BowlColorLayer");
        jiggle.Bar = Bar();
        jiggle.ins = piece;
        // Bowl returns the MBMix2 sprite, and in this scene it jiggles.
        Bowl(screen, camera).AddComponent<_2dxFX_Jelly>();
        Obj("JelSet", 0, 0);
        SpriteButton("Hand1", 2, -12.5f, screen, "Hand1Jegle");
        SpriteButton("Hand2", -2, -12.5f, screen, "Hand2Jegle");
        SpriteButton("RestBtn", -12, -2, screen, "RestBtn");
        SpriteButton("GlowBtn", 1.7f, 0, screen, "GlowBtn");
        EndButtons(jiggle.Home, jiggle.Rate, jiggle.Back);
    }

    static void Press(GameObject camera)
    {
        var screen = Obj("Screen", 0, 0);
        var press = screen.AddComponent<Screen4>();
        press.BowlColorLayer = Sprites("BowlColorLayer");
        press.ColorSpriteClick = Sprites("ColorSpriteClick");
        press.FrontColorSpriteClick = Sprites("FrontColorSpriteClick");
        press.SlimeBigLayer = Sprites("SlimeBigLayer");
        press.clickIns = clickPiece;
        press.ins = piece;
        press.Bar = Bar();
        Bowl(screen, camera);
        Slime("MBMix3");
        Obj("JelClickSet", 0, 0);
        Obj("JelSet", 0, 0);
        Pic("Hand1", 0, -12).AddComponent<Drag>();
        var boxes = new[] { ("Box1", -1.5f, -1.4f), ("Box2", 1.5f, -1.4f), ("Box3", 0f, -0.4f), ("Box4", 0f, -1.6f) };
        // Four bare colliders, with no renderer and no button, placed around the slime.
        foreach (var (name, x, y) in boxes) Obj(name, x, y).AddComponent<BoxCollider>();
        SpriteButton("RestBtn", -12, -2, screen, "Rest");
        SpriteButton("GlowBtn", 1.75f, 1, screen, "GlowBtn");
        Sound("SlimePunch");
        Sound("SlimeMixing");
        EndButtons(press.Home, press.Rate, press.Back);
    }

    static void Pour(GameObject camera)
    {
        var screen = Obj("Screen", 0, 0);
        var pour = screen.AddComponent<Screen5>();
        pour.BowlColorLayer = Sprites("BowlColorLayer");
        pour.ColorSpriteClick = Sprites("ColorSpriteClick");
        pour.SlimeActive = Obj("SlimeActive", 0, -1.4f);
        pour.m_SpriteMesh = pour.SlimeActive.AddComponent<SpriteMeshAnimation>();
        Bowl(screen, camera);
        Slime("MBMix3");
        Pic("Hand121", 0, -12).AddComponent<Drag>();
        Sound("SlimeMixing");
        // EndButtons gives Home, Rate and Back in that order. Here each is raised 8 units (Home
        // goes from y -12 to -4) and hidden.
        pour.Btns = EndButtons(pour.Home, pour.Rate, pour.Back);
        foreach (var b in pour.Btns)
        {
            b.transform.localPosition += new Vector3(0, 8, 0);
            b.SetActive(false);
        }
    }

    static void Knead()
    {
        var screen = Obj("Screen", 0, 0);
        var knead = screen.AddComponent<Screen6>();
        knead.clickIns = clickPiece;
        knead.ins = piece;
        knead.SingleFinger = Sprites("SingleFinger");
        knead.MultiFinger = Sprites("MultiFinger");
        // The base sprites come in the same ten-colour set as the other layers.
        Obj("Images", 0, 0).AddComponent<ImageCollection>().BaseImage = Sprites("BaseImage");
        Pic("MBMix1", 0, -1).transform.localScale = new Vector3(0.7f, 0.7f, 1);
        // The slime has its jelly effect, but it starts off.
        Pic("MBMix3", 0, -1).AddComponent<_2dxFX_Jelly>().enabled = false;
        Obj("ClickSet", 0, 0);
        Pic("Hand1", -2.15f, -1);
        Pic("Hand2", 2.15f, -1);
        Bar();
        // These two boxes are 2 by 2, and their centres at x -1 and x 1 make them meet at x 0.
        Obj("Box1", -1, -1).AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        Obj("Box2", 1, -1).AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        SpriteButton("RestBtn", 0, -13, screen, "ResetItems");
        EndButtons(knead.Home, knead.Rate, knead.Back);
        Button("NextActivity", 7, 4, knead.NextActivity);
    }

    static void Squeeze()
    {
        var screen = Obj("Screen", 0, 0);
        var squeeze = screen.AddComponent<Screen7>();
        squeeze.Frist = Sprites("Frist");
        squeeze.Second = Sprites("Second");
        squeeze.Third = Sprites("Third");
        Pic("Hand", 1.5f, 6);
        Pic("Hand1", -1.5f, -1);
        Pic("Hand2", 1.5f, -1);
        Pic("MBMix1", 0, -1).transform.localScale = new Vector3(0.4f, 1, 1);
        Pic("MBMix2", 0, -1);
        Pic("Needle", -6, 3);
        var splash = SpriteButton("MBMix5", 0, 2.5f, screen, "ShowSplash");
        // Drop1 to Drop3 sit at x -1, 0 and 1 under MBMix5, with renderers off. MBMix5 has no
        // other children, so GetChild(i - 1) is the drop just made.
        for (int i = 1; i <= 3; i++)
        {
            Pic("Drop" + i, i - 2, 0, splash).GetComponent<SpriteRenderer>().enabled = false;
            splash.transform.GetChild(i - 1).gameObject.AddComponent<FallingScreen>();
        }
        // A press sends Pressing and a release sends PressingUp, so holding the button can last
        // over several frames.
        SpriteButton("PressBtn", 0, -3.5f, screen, "Pressing", "PressingUp");
        SpriteButton("RestBtn", 0, -13, screen, "ResetItems");
        EndButtons(squeeze.Home, squeeze.Rate, squeeze.Back);
        Button("NextActivity", 7, 4, squeeze.NextActivity);
    }

    // The bowl that pours the slime (MBMix2) onto Bottom, its hint, the backgrounds and the glow.
    static GameObject Bowl(GameObject screen, GameObject camera)
    {
        Pic("BgT", 0, 2.5f);
        Pic("BgB", 0, -2.5f);
        // Bloom and ValueLoops go onto the camera turned off.
        camera.AddComponent<Bloom>().enabled = false;
        camera.AddComponent<ValueLoops>().enabled = false;
        // A click on the bowl sends BowlClick to the screen object.
        var bowl = SpriteButton("Bowl", 0, 1, screen, "BowlClick");
        Pic("HandHint", -2, -1);
        Obj("Bottom", 0, 0);
        // The returned MBMix2 is the bowl's child, so it moves with the bowl.
        return Pic("MBMix2", 0, 0, bowl);
    }

    static GameObject Slime(string name)
    {
        var slime = Pic(name, 0, -1.4f);
        // The slime starts at zero scale and alpha 0, so it is invisible until a script shows it.
        slime.transform.localScale = Vector3.zero;
        slime.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        return slime;
    }

    static GameObject[] EndButtons(UnityAction home, UnityAction rate, UnityAction back)
        => new[] { Button("Home", 0.5f, -12, home), Button("Rate", -0.7f, -12, rate), Button("Back", -2, -12, back) };

    static GameObject Bar()
    {
        var bar = Pic("Bar", 0, 4);
        // The fill starts empty.
        Obj("InnerBar", 0, 0, bar).AddComponent<Image>().fillAmount = 0;
        return bar;
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Attaching keeps local values (worldPositionStays false). Then x and y are set as local,
        // and for a root object that is the world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Pic(string name, float x, float y, GameObject parent = null)
    {
        var go = Obj(name, x, y, parent);
        // Each sprite takes its object's name.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return go;
    }

    static GameObject SpriteButton(string name, float x, float y, GameObject receiver, string method, string release = null)
        => SpriteButton(Pic(name, x, y), receiver, method, release);

    static GameObject SpriteButton(GameObject go, GameObject receiver, string method, string release = null)
    {
        // cs2dButton acts on OnMouseDown and OnMouseUp, which need this collider to fire.
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<cs2dButton>();
        button.Receiver = receiver;
        button.MethodName = method;
        button.MethodNameUp = release;
        return go;
    }

    static GameObject Button(string name, float x, float y, UnityAction click, GameObject parent = null)
    {
        var go = Obj(name, x, y, parent);
        go.AddComponent<Image>();
        // Each click calls the given UnityAction directly, with no message sent.
        go.AddComponent<UiButton>().onClick.AddListener(click);
        return go;
    }

    static void Sound(string name) => Obj(name, 0, 0).AddComponent<AudioSource>().clip = new AudioClip(name + "Voice", 2);

    static Sprite[] Sprites(string name) => Enumerable.Range(1, Colours).Select(i => new Sprite(name + i)).ToArray();

    static AnimationClip Clip(string name, float length, params (string function, float time)[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        // Each pair becomes an AnimationEvent that calls its function at its time in seconds.
        foreach (var (function, time) in events) clip.AddEvent(new AnimationEvent { functionName = function, time = time });
        return clip;
    }

    static Animator Animate(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        // The controller holds the given clips, and Show looks through them to name the current
        // state.
        animator.runtimeAnimatorController = new RuntimeAnimatorController(clips);
        return animator;
    }

    // The editor's serializer sets private [SerializeField] fields too.
    static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
