using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static System.FormattableString;

// Jobs 11-16: the parts no build-list scene holds, made in an empty scene as the editor would.
public class Parts : Play
{
    public Parts()
    {
        Run("scene SlimeSelection");
        Log();
    }

    static GameObject Obj(string name, float x, float y, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static void Near(float x, float y, Vector3 p) => Assert.True(Math.Abs(p.x - x) < 0.02f && Math.Abs(p.y - y) < 0.02f, $"expected ({x}, {y}), was {p}");

    static Animator Animate(GameObject go, string clip, params AnimationEvent[] events)
    {
        var c = new AnimationClip { name = clip, length = 1 };
        foreach (var e in events) c.AddEvent(e);
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController(c);
        return animator;
    }

    // The next step that eggs, mixers, masks and animations call: Drop moves it from y 8 to y -4.
    static GameObject Next() => Obj("Next", 0, 8, typeof(FallingScreen), typeof(ParticleSystem));

    static int Count(string log, string line) => log.Split(line).Length - 1;

    // 11. Drag's tools

    [Theory]
    [InlineData(0, -2, false)] // on the tray: stays there
    [InlineData(5, 3, true)]   // missed: back to its rest spot, shadow shown again
    public void Mold_lifts_off_its_shadow_and_a_missed_drop_goes_back(int x, int y, bool back)
    {
        var shadow = Obj("MShadow", -1.75f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var mold = Obj("Mold", -1.75f, 0.07f, typeof(Drag));
        Run("down Mold");
        Assert.False(shadow.enabled);
        Assert.InRange(mold.transform.rotation.eulerAngles.z, 44.9f, 45.1f);
        Assert.Contains("sound: Click1", Log());
        Run(Invariant($"move {x} {y} 0.3"), "up", "wait 0.5");
        if (back) Near(-1.75f, 0.07f, mold.transform.position);
        else Near(x, y, mold.transform.position);
        Assert.Equal(back, shadow.enabled);
    }

    [Fact]
    public void Roller_rolls_the_dough_only_over_it()
    {
        var dough = Animate(Obj("Dough", 0, -1), "Dough");
        Obj("Roller", 5, 3, typeof(Drag));
        Run("down Roller", "move 0 -1 0.3");
        Assert.True(dough.GetCurrentAnimatorStateInfo(0).IsName("Dough"));
        Run("move 5 3 0.3");
        Assert.True(dough.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.False(dough.GetBool("Dough"));
    }

    [Fact]
    public void PipingBag_fills_the_tray_cream_over_the_tray_then_locks()
    {
        var cream = Obj("TrayCream", 0, 0).transform;
        cream.localScale = new Vector3(0.95f, 0.95f, 1);
        var bag = Obj("PipingBag", 5, 3, typeof(Drag));
        Run("down PipingBag", "move 4 0 0.2");
        Assert.Equal(0.95f, cream.localScale.x, 3);
        Run("move 0 0 0.2", "wait 0.3");
        Assert.InRange(cream.localScale.x, 1f, 1.01f);
        Assert.Null(bag.GetComponent<Drag>());
        Run("move 4 0 0.2", "up");
        Near(0, 0, bag.transform.position);
    }

    [Fact]
    public void Spray_released_goes_back_and_stops_its_particles_and_sound()
    {
        var particle = Obj("SprayParticle", 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var music = Obj("SprayMusic", 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        music.clip = new AudioClip("Spray", 10);
        particle.Play();
        music.Play();
        var spray = Obj("Spray", 5, 3, typeof(Drag));
        Run("down Spray", "move 0 0 0.3");
        Assert.True(music.isPlaying);
        Run("up", "wait 0.5");
        Near(1.75f, 1, spray.transform.position);
        Assert.False(particle.isPlaying);
        Assert.False(music.isPlaying);
    }

    // 12. DragForEggs

    DragForEggs Egg(GameObject next, DragForEggs.ObjectCall call)
    {
        var bowl = Obj("InBowl", 0, -1);
        bowl.transform.localScale = Vector3.zero;
        var layer = Obj("EggLayer", 0, -1);
        layer.SetActive(false);
        var egg = Obj("Egg", 5, 2, typeof(SpriteRenderer), typeof(DragForEggs)).GetComponent<DragForEggs>();
        egg.XArea = new Vector2(-2, 2);
        egg.YArea = new Vector2(-3, 1);
        egg.ItemPositionInArea = new Vector3(0, 0.5f, 0);
        egg.ItemOldPosToGoBack = new Vector3(5, 2, 0);
        egg.EggBreak = new Sprite("EggBreak");
        egg.EggLayerScale = layer;
        egg.materialInBowl = bowl;
        egg.isPlayMusicAndParticles = true;
        egg.eggCrackSound = new AudioClip("EggCrack");
        egg.call = call;
        egg.reciverObject = egg.nextItem = next;
        egg.MethodName = "Drop";
        egg.itemPos = new Vector2(3, 0);
        egg.isPlay = true;
        egg.partic = next.GetComponent<ParticleSystem>();
        return egg;
    }

    [Theory]
    [InlineData(DragForEggs.ObjectCall.MethodCall, 0, -4)] // Drop sent to the receiver
    [InlineData(DragForEggs.ObjectCall.ItemCall, 3, 0)]    // next item moved to itemPos
    public void Egg_dropped_in_the_bowl_cracks_and_calls_the_next_step(DragForEggs.ObjectCall call, int x, int y)
    {
        var next = Next();
        var egg = Egg(next, call);
        Run("down Egg", "move 0 -1 0.2", "up", "wait 1.1");
        Near(0, 0.5f, egg.transform.position);
        Assert.Equal("EggBreak", egg.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("sound: EggCrack", Log());
        Run("wait 0.2");
        Assert.True(egg.EggLayerScale.activeSelf);
        Run("wait 3");
        Assert.False(egg.GetComponent<SpriteRenderer>().enabled);
        Assert.False(egg.EggLayerScale.activeSelf);
        Assert.Equal(Vector3.one, egg.materialInBowl.transform.localScale);
        Near(50, 50, egg.transform.position);
        Near(x, y, next.transform.position);
        Assert.True(next.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void Egg_dropped_outside_goes_back_uncracked_and_can_be_tried_again()
    {
        var next = Next();
        var egg = Egg(next, DragForEggs.ObjectCall.MethodCall);
        Run("down Egg", "move 6 -3 0.2", "up", "wait 2");
        Near(5, 2, egg.transform.position);
        Assert.Null(egg.GetComponent<SpriteRenderer>().sprite);
        Near(0, 8, next.transform.position);
        Assert.DoesNotContain("EggCrack", Log());
        Run("down Egg", "move 0 -1 0.2", "up", "wait 1.1");
        Assert.Equal("EggBreak", egg.GetComponent<SpriteRenderer>().sprite.name);
    }

    // 13. MixerDrag

    MixerDrag Mixer(GameObject next, out Animator motor)
    {
        var go = new GameObject("Spoon");
        go.SetActive(false); // Awake reads anim, so the fields go in first, as the editor's scene holds them
        var mixer = go.AddComponent<MixerDrag>();
        mixer.anim = Animate(go, "Stir");
        mixer.boolName = "Stir";
        mixer.XArea = new Vector2(-3, 3);
        mixer.YArea = new Vector2(-3, 1);
        mixer.type = MixerDrag.MixerTyper.Mixer;
        mixer.animMixer = motor = Animate(Obj("Motor", 6, 4), "Spin");
        mixer.boolNameMixer = "Spin";
        mixer.call = DragForEggs.ObjectCall.MethodCall;
        mixer.reciverObject = next;
        mixer.MethodName = "Drop";
        mixer.isPlay = true;
        mixer.partic = next.GetComponent<ParticleSystem>();
        mixer.isItemSoundPlay = true;
        mixer.soundClip = new AudioClip("Stir", 5);
        go.SetActive(true);
        return mixer;
    }

    [Fact]
    public void Stirring_inside_for_one_clip_calls_the_next_step_and_removes_the_drag()
    {
        var next = Next();
        var mixer = Mixer(next, out var motor);
        var spoon = mixer.gameObject;
        Run("down Spoon", "move 1 0 0.2");
        Assert.True(mixer.anim.GetBool("Stir"));
        Assert.True(motor.GetBool("Spin"));
        Assert.Equal(8, next.transform.position.y);
        Run("wait 1", "up", "wait 1.1");
        Assert.Null(spoon.GetComponent<MixerDrag>());
        Near(0, -4, next.transform.position);
        Near(10, 0, spoon.transform.position);
        Assert.True(next.GetComponent<ParticleSystem>().isPlaying);
        var log = Log();
        Assert.Equal(1, Count(log, "sound: Stir"));
        Assert.Contains("sound: YeahKids", log);
    }

    [Theory]
    [InlineData("up")]           // released
    [InlineData("move 8 4 0.2")] // pushed out: held on the area's edge, which counts as outside
    public void Stirring_freezes_when_released_or_outside_the_area(string stop)
    {
        var next = Next();
        var mixer = Mixer(next, out var motor);
        Run("down Spoon", "move 1 0 0.5", stop, "wait 1.5");
        Assert.Equal(0, mixer.anim.speed);
        Assert.False(mixer.anim.GetBool("Stir"));
        Assert.False(motor.GetBool("Spin"));
        Assert.NotNull(mixer.gameObject.GetComponent<MixerDrag>());
        Assert.Equal(8, next.transform.position.y);
        Assert.DoesNotContain("YeahKids", Log());
    }

    // 14. TouchMasking

    [Fact]
    public void Rubbing_sends_the_message_once_more_masks_than_TotalMaskNumber_are_rubbed()
    {
        var marks = Obj("Marks", 0, 0);
        Obj("Cream", 0, 0, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip("Cream", 10);
        for (int i = 1; i <= 3; i++) Obj("Mask" + i, 3 * i - 6, 0, typeof(BoxCollider)).tag = "Mask";
        var next = Next();
        var rub = Obj("Rub", 0, 0, typeof(TouchMasking)).GetComponent<TouchMasking>();
        rub.ParentObject = marks;
        rub.reciverObject = next;
        rub.MethodName = "Drop";
        rub.TotalMaskNumber = 2;
        rub.Mask = Host.Prefab("Mark", typeof(SpriteRenderer));
        Run("down Mask1", "move 0 0 0.3", "move -3 0 0.3", "wait 1.2"); // two masks, each rubbed twice
        Assert.Equal(8, next.transform.position.y);
        Assert.True(marks.transform.childCount > 0);
        Assert.Equal(1, Count(Log(), "sound: Cream"));
        Run("move 3 0 0.3", "wait 1.2");
        Near(0, -4, next.transform.position);
    }

    // 15. Small parts

    [Fact]
    public void TouchMousePosition_follows_the_pointer_only_while_pressed()
    {
        var marker = Obj("Marker", 0, 0, typeof(TouchMousePosition));
        Run("down Marker", "move 2 3 0.2");
        Near(2, 3, marker.transform.position);
        Run("up", "move -4 -2 0.2");
        Near(2, 3, marker.transform.position);
    }

    [Fact]
    public void RotateInCircle_turns_50_degrees_a_second()
    {
        var wheel = Obj("Wheel", 0, 0, typeof(RotateInCircle));
        Run("wait 1");
        Assert.InRange(wheel.transform.rotation.eulerAngles.z, 49.5f, 50.5f);
    }

    [Fact]
    public void SlimBreak_waits_2_s_fades_for_2_s_then_goes()
    {
        var piece = Obj("Piece", 0, 0, typeof(SpriteRenderer), typeof(SlimBreak));
        Run("wait 1.9");
        Assert.Equal(1, piece.GetComponent<SpriteRenderer>().color.a);
        Run("wait 1.1");
        Assert.InRange(piece.GetComponent<SpriteRenderer>().color.a, 0.05f, 0.95f);
        Run("wait 1.1");
        Assert.True(piece == null);
    }

    [Fact]
    public void AnimationComplete_sends_its_message_when_the_clip_ends()
    {
        var next = Next();
        var bowl = new GameObject("Bowl");
        var anim = Animate(bowl, "Pour", new AnimationEvent { functionName = "Complete", time = 1 });
        var complete = bowl.AddComponent<AnimationComplete>();
        complete.Receiver = next;
        complete.MethodName = "Drop";
        anim.SetBool("Pour", true);
        Run("wait 0.9");
        Assert.Equal(8, next.transform.position.y);
        Run("wait 1.3");
        Near(0, -4, next.transform.position);
    }

    [Theory]
    [InlineData(NextSceneLoad.SceneType.ByName, "SMScene11stick", 0, "SMScene11stick")]
    [InlineData(NextSceneLoad.SceneType.ByName, "", 0, "SlimeSelection")] // no name: stays
    [InlineData(NextSceneLoad.SceneType.BySceneNumber, "", 10, "SMScene10Stratch")]
    [InlineData(NextSceneLoad.SceneType.nextScene, "", 0, "SMScene10Stratch")] // after SlimeSelection, 9
    public void NextSceneLoad_clicks_then_opens_its_scene_a_second_later(NextSceneLoad.SceneType type, string name, int number, string scene)
    {
        var loader = Obj("Loader", 0, 0, typeof(NextSceneLoad)).GetComponent<NextSceneLoad>();
        loader.myScene = type;
        loader.mySceneName = name;
        loader.SceneNumber = number;
        loader.NextScene();
        Run("wait 0.9");
        Assert.Contains("sound: ClickBtn", Log());
        Assert.Equal("SlimeSelection", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("error", Log());
    }

    [Fact]
    public void ScrollGenrator_makes_a_button_per_sprite_that_sends_its_number()
    {
        Run("scene SlimeSelection2");
        var slot = Host.Prefab("Slot", typeof(RectTransform), typeof(Image), typeof(Button));
        new GameObject("Icon", typeof(Image)).transform.SetParent(slot.transform, false);
        var content = Obj("Content", 0, 0);
        var list = Obj("List", 0, 0, typeof(ScrollGenrator)).GetComponent<ScrollGenrator>();
        list.ScrollItemPrefab = slot;
        list.ItemImageList = new[] { new Sprite("Gem"), new Sprite("Jelly"), new Sprite("Goo") };
        list.ScriptObject = Find("Selection");
        list.methodName = "ItemSelection";
        list.IsChildSpriteChange = true;
        list.SetToChild = content;
        Run("wait 0.1");
        var items = Enumerable.Range(0, content.transform.childCount).Select(i => content.transform.GetChild(i)).ToArray();
        Assert.Equal(new[] { "Gem1", "Gem2", "Gem3" }, items.Select(t => t.name));
        Assert.Equal(new[] { "Gem", "Jelly", "Goo" }, items.Select(t => t.GetChild(0).GetComponent<Image>().sprite.name));
        Run("tap Gem2", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Slime2")); // slime 2 unlocked by its video
        Assert.Equal(0, PlayerPrefs.GetInt("Slime3"));
    }

    [Fact]
    public void ValueLoops_sweeps_the_bloom_threshold_only_while_bloom_is_on()
    {
        var camera = Find("Main Camera");
        var bloom = camera.AddComponent<Bloom>();
        bloom.enabled = false;
        camera.AddComponent<ValueLoops>();
        Run("wait 0.5");
        Assert.Equal(0.5f, bloom.bloomThreshold);
        bloom.enabled = true;
        float min = 1, max = 0;
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.02");
            min = Math.Min(min, bloom.bloomThreshold);
            max = Math.Max(max, bloom.bloomThreshold);
        }
        Assert.InRange(max, 0.7f, 0.73f);
        Assert.InRange(min, 0.37f, 0.4f);
    }

    [Fact]
    public void FadeScreen_fades_the_loading_canvas_in_and_out()
    {
        var canvas = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LoadingCanvas"));
        var images = new[] { "Panel/LoadingImg", "Panel/LoadingImg/Image" }.Select(p => canvas.transform.Find(p).GetComponent<Image>()).ToArray();
        canvas.GetComponent<FadeScreen>().FadeInLoadingScreen(0.5f);
        Run("wait 0.6");
        Assert.All(images, i => Assert.Equal(1, i.color.a, 3));
        canvas.GetComponent<FadeScreen>().FadeOutLoadingScreen(0.5f);
        Run("wait 0.6");
        Assert.All(images, i => Assert.Equal(0, i.color.a, 3));
    }

    [Fact]
    public void GameManager_keeps_the_colour_for_the_next_scene()
    {
        var kept = GameManager.Instance.ItemColorSelect;
        try
        {
            GameManager.Instance.ItemColorSelect = 3;
            Run("scene ActivityScreen3", "wait 0.1");
            Assert.Equal("BowlColorLayer3", Find("MBMix2").GetComponent<SpriteRenderer>().sprite.name);
        }
        finally { GameManager.Instance.ItemColorSelect = kept; }
    }

    // 16. AdsHandler

    static AdsHandler Ads()
    {
        var ads = new GameObject("AdsHandler").AddComponent<AdsHandler>();
        ads.UnityAndroid = "unity-game";
        return ads;
    }

    [Theory]
    [InlineData("ShowIntestitial", "ad: interstitial AdMob")]
    [InlineData("ShowIntestitialAdmob", "ad: interstitial AdMob")]
    [InlineData("ChartboostInit", "ad: interstitial Chartboost")]
    [InlineData("ShowChartbost", "ad: interstitial Chartboost")]
    [InlineData("ShowUnityAd", "ad: interstitial Unity")]
    [InlineData("loadInterstitial", "ad: reload AdMob")]
    public void Interstitial_calls_show_their_network(string call, string line)
    {
        Ads().SendMessage(call);
        Assert.Contains(line, Log());
    }

    [Theory]
    [InlineData(true, "ad: banner TOP")]
    [InlineData(false, "ad: banner BOTTOM")]
    public void StartAds_shows_the_banner_and_again_2_s_later_and_survives_scene_loads(bool top, string banner)
    {
        var ads = Ads();
        ads.bannerPositionTop = top;
        ads.StartAds();
        var log = Log();
        Assert.Contains("ad: init Gley", log);
        Assert.Contains(banner, log);
        Assert.Contains("ad: init Unity unity-game", log);
        Run("scene SMScene11stick", "wait 2");
        Assert.Equal(1, Count(Log(), banner));
        Assert.Same(ads, AdsHandler.Instance);
        ads.HideBanner();
        Assert.Contains("ad: banner hidden", Log());
    }

    [Theory]
    [InlineData(ShowResult.Finished, "Ad Finished. Rewarding player...", true)]
    [InlineData(ShowResult.Skipped, "Ad skipped", false)]
    [InlineData(ShowResult.Failed, "never happened", false)]
    public void Rewarded_videos_reward_only_when_watched_to_the_end(ShowResult result, string line, bool reward)
    {
        var ads = Ads();
        int rewards = 0;
        bool? played = null;
        AdsHandler.callback = () => rewards++;
        Advertisements.Instance.debug = true;
        try
        {
            Advertisement.NextResult = result;
            ads.ShowRewardedVideo();
            Assert.Contains(line, Log());
            Assert.Equal(reward ? 1 : 0, rewards);
            Advertisement.NextResult = result;
            AdsHandler.PlayUnityVideoAd(r => played = r);
            Assert.Equal(reward, played);
            Advertisement.NextResult = result;
            ads.ShowRewardedVedioGleyUnity();
            var log = Log();
            Assert.Contains("ad: rewarded video Unity", log);
            Assert.Contains("Completed " + reward, log);
        }
        finally
        {
            AdsHandler.callback = null;
            Advertisements.Instance.debug = false;
        }
    }

    [Fact]
    public void ShowAd_waits_for_a_video_to_be_ready()
    {
        var ads = Ads();
        int rewards = 0;
        AdsHandler.callback = () => rewards++;
        try
        {
            Advertisement.isSupported = false;
            ads.ShowAd();
            ads.ShowRewardedVideo(); // not ready: asks for a load, which an unsupported device skips
            Run("wait 0.5");
            Assert.DoesNotContain("ad:", Log());
            Advertisement.isSupported = true;
            Run("wait 0.1");
            Assert.Contains("ad: rewarded video Unity rewardedVideo Finished", Log());
            Assert.Equal(1, rewards);
        }
        finally
        {
            Advertisement.isSupported = true;
            AdsHandler.callback = null;
        }
    }

    [Fact]
    public void AppLovin_interstitial_pauses_time_and_sound_until_it_closes()
    {
        var ads = Ads();
        ads.LoadIntestitialApplovin();
        ads.ShowIntestitialApplovin();
        var log = Log();
        Assert.Contains("ad: interstitial AppLovin", log);
        Assert.Contains("DISPLAYEDINTER", log);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Run("wait 0.1");
        Assert.Contains("HIDDENINTER", Log());
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(AppLovin.HasPreloadedInterstitial());
    }
}
