/*
 * Checks one game part at a time. Each test builds its objects by hand in the SlimeSelection scene
 * that the constructor loads, drives them with text commands passed to Run (down, move, up, tap,
 * wait, scene), then checks positions, component state and the printed output read through Log.
 * The helpers below make placed objects, one-clip animators and a shared receiver for the next
 * step. The ad tests change static switches (callback, result, support, debug) and put them back
 * in finally blocks, so later tests start from the same values.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static System.FormattableString;

// Jobs 11-16: parts of no build-list scene, made in an empty one as the editor would.
public class Parts : Play
{
    public Parts()
    {
        Run("scene SlimeSelection");
        // Reads the output once, right after the scene load. The StartAds test finds its banner
        // line in one read and then counts it once more after a later read, so each read gives
        // only what was printed since the one before.
        Log();
    }

    /// <summary>
    /// The two-argument Vector3 constructor leaves z at 0, so every object made here sits on the z
    /// = 0 plane.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Returns the single component rather than its object. The callers that need the object use
    /// .gameObject.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0) where T : Component => Obj(name, x, y, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Compares x and y only, within 0.02 each, and ignores z. A failure message names the object
    /// and its actual position.
    /// </summary>
    static void Near(float x, float y, GameObject go)
    {
        var p = go.transform.position;
        Assert.True(Math.Abs(p.x - x) < 0.02f && Math.Abs(p.y - y) < 0.02f, go.name + " at " + p);
    }

    /// <summary>
    /// The stub Animator treats clip names as state names. A controller holding this one clip,
    /// which lasts one second, can therefore enter the state of that name through SetBool or
    /// SetTrigger.
    /// </summary>
    static Animator Animate(GameObject go, string clip, params AnimationEvent[] events)
    {
        var c = new AnimationClip { name = clip, length = 1 };
        foreach (var e in events) c.AddEvent(e);
        var a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = new RuntimeAnimatorController(c);
        return a;
    }

    // The next step the parts call: Drop moves it from y 8 to y -4.
    static GameObject Next() => Obj("Next", 0, 8, typeof(FallingScreen), typeof(ParticleSystem));

    /// <summary>
    /// n matches split the text into n + 1 pieces. For example "a X b X" split on "X" gives three
    /// pieces, so the count is 2.
    /// </summary>
    static int Count(string log, string line) => log.Split(line).Length - 1;

    // 11. Drag's tools

    [Theory]
    [InlineData(0, -2, false)] // on the tray: stays there
    [InlineData(5, 3, true)]   // missed: back to its rest spot, shadow shown again
    public void Mold_lifts_off_its_shadow_and_a_missed_drop_goes_back(int x, int y, bool back)
    {
        var shadow = Add<SpriteRenderer>("MShadow");
        var mold = Obj("Mold", -1.75f, 0.07f, typeof(Drag));
        Run("down Mold");
        Assert.False(shadow.enabled);
        // Picking up the mold should tilt it to 45 degrees about z. The range allows for float
        // error in eulerAngles.
        Assert.InRange(mold.transform.rotation.eulerAngles.z, 44.9f, 45.1f);
        Assert.Contains("sound: Click1", Log());
        // Invariant formats the numbers in the command text the same way whatever the machine's
        // culture.
        Run(Invariant($"move {x} {y} 0.3"), "up", "wait 0.5");
        // back chooses the expected spot: the mold's rest spot (-1.75, 0.07) if true, otherwise
        // the drop point itself.
        Near(back ? -1.75f : x, back ? 0.07f : y, mold);
        Assert.Equal(back, shadow.enabled);
    }

    [Fact]
    public void Roller_rolls_the_dough_only_over_it()
    {
        var dough = Animate(Obj("Dough"), "Dough");
        Obj("Roller", 5, 3, typeof(Drag));
        Run("down Roller", "move 0 -1 0.3");
        // While the roller is over the dough the Dough state must play. Moving the roller back to
        // (5, 3) must leave the Dough bool false.
        Assert.True(dough.GetCurrentAnimatorStateInfo(0).IsName("Dough"));
        Run("move 5 3 0.3");
        Assert.False(dough.GetBool("Dough"));
    }

    [Fact]
    public void PipingBag_fills_the_tray_cream_over_the_tray_then_locks()
    {
        var cream = Obj("TrayCream").transform;
        cream.localScale = new Vector3(0.95f, 0.95f, 1);
        var bag = Obj("PipingBag", 5, 3, typeof(Drag));
        Run("down PipingBag", "move 4 0 0.2");
        // (4, 0) is expected to miss the tray, so the cream must keep its 0.95 scale, checked to
        // three decimals.
        Assert.Equal(0.95f, cream.localScale.x, 3);
        Run("move 0 0 0.2", "wait 0.3");
        // Over the tray at (0, 0) the cream should grow to about full size. The bag's Drag must
        // then be removed so the bag can no longer be picked up.
        Assert.InRange(cream.localScale.x, 1f, 1.01f);
        Assert.Null(bag.GetComponent<Drag>());
    }

    [Fact]
    public void Spray_released_goes_back_and_stops_particles_and_sound()
    {
        var (particle, music) = (Add<ParticleSystem>("SprayParticle"), Add<AudioSource>("SprayMusic"));
        // A 10 s clip is still playing when the spray is released after less than a second. A
        // false isPlaying then shows the sound was stopped, not that the clip ran out.
        music.clip = new AudioClip("Spray", 10);
        particle.Play();
        music.Play();
        var spray = Obj("Spray", 5, 3, typeof(Drag));
        Run("down Spray", "move 0 0 0.3", "up", "wait 0.5");
        // The rest spot the spray returns to is (1.75, 1), not its starting point (5, 3).
        Near(1.75f, 1, spray);
        Assert.False(particle.isPlaying);
        Assert.False(music.isPlaying);
    }

    // 12. DragForEggs

    static DragForEggs Egg(DragForEggs.ObjectCall call)
    {
        // The egg starts at (5, 2), which is also where it should return. The tests drop it at (0,
        // -1) to land in the bowl, where it should snap to (0, 0.5), and at (6, -3) to miss.
        var egg = Obj("Egg", 5, 2, typeof(SpriteRenderer), typeof(DragForEggs)).GetComponent<DragForEggs>();
        (egg.XArea, egg.YArea) = (new Vector2(-2, 2), new Vector2(-3, 1));
        (egg.ItemPositionInArea, egg.ItemOldPosToGoBack) = (new Vector3(0, 0.5f), new Vector3(5, 2));
        egg.EggBreak = new Sprite("EggBreak");
        (egg.EggLayerScale = Obj("EggLayer")).SetActive(false);
        (egg.materialInBowl = Obj("InBowl")).transform.localScale = Vector3.zero;
        egg.isPlayMusicAndParticles = egg.isPlay = true;
        egg.eggCrackSound = new AudioClip("EggCrack");
        (egg.call, egg.MethodName, egg.itemPos) = (call, "Drop", new Vector2(3, 0));
        // One Next object is both the message receiver and the item to move. MethodCall should
        // send Drop (y 8 to -4), and ItemCall should move it to itemPos (3, 0).
        egg.reciverObject = egg.nextItem = Next();
        // The particles belong to the same Next object and are expected to play once the step is
        // done.
        egg.partic = egg.nextItem.GetComponent<ParticleSystem>();
        return egg;
    }

    [Theory]
    [InlineData(DragForEggs.ObjectCall.MethodCall, 0, -4)] // Drop sent to the receiver
    [InlineData(DragForEggs.ObjectCall.ItemCall, 3, 0)]    // next item moved to itemPos
    public void Egg_dropped_in_the_bowl_cracks_and_calls_the_next_step(DragForEggs.ObjectCall call, int x, int y)
    {
        var egg = Egg(call);
        // 1.1 s after the drop the egg should sit at its bowl spot with the cracked sprite, and
        // the crack sound should have been printed.
        Run("down Egg", "move 0 -1 0.2", "up", "wait 1.1");
        Near(0, 0.5f, egg.gameObject);
        Assert.Equal("EggBreak", egg.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("sound: EggCrack", Log());
        // 0.2 s more should show the egg layer. After a further 3 s the egg should be hidden,
        // parked at (50, 50) and the layer gone, the bowl contents at full scale, and the next
        // step done in the row's mode.
        Run("wait 0.2");
        Assert.True(egg.EggLayerScale.activeSelf);
        Run("wait 3");
        Assert.False(egg.GetComponent<SpriteRenderer>().enabled);
        Assert.False(egg.EggLayerScale.activeSelf);
        Assert.Equal(Vector3.one, egg.materialInBowl.transform.localScale);
        Near(50, 50, egg.gameObject);
        Near(x, y, egg.nextItem);
        Assert.True(egg.partic.isPlaying);
    }

    [Fact]
    public void Egg_dropped_outside_goes_back_uncracked_for_another_try()
    {
        var egg = Egg(DragForEggs.ObjectCall.MethodCall);
        // After a miss and 2 s the egg must be back at (5, 2) with a null sprite, as Egg left it,
        // so it shows no crack. A second drop in the bowl must still crack it.
        Run("down Egg", "move 6 -3 0.2", "up", "wait 2");
        Near(5, 2, egg.gameObject);
        Assert.Null(egg.GetComponent<SpriteRenderer>().sprite);
        Run("down Egg", "move 0 -1 0.2", "up", "wait 1.1");
        Assert.Equal("EggBreak", egg.GetComponent<SpriteRenderer>().sprite.name);
    }

    // 13. MixerDrag

    static MixerDrag Mixer()
    {
        var go = new GameObject("Spoon");
        go.SetActive(false); // Awake reads anim: fields go in first, as in the editor
        var mixer = go.AddComponent<MixerDrag>();
        (mixer.anim, mixer.boolName) = (Animate(go, "Stir"), "Stir");
        (mixer.XArea, mixer.YArea) = (new Vector2(-3, 3), new Vector2(-3, 1));
        (mixer.animMixer, mixer.boolNameMixer) = (Animate(Obj("Motor", 6, 4), "Spin"), "Spin");
        (mixer.type, mixer.call) = (MixerDrag.MixerTyper.Mixer, DragForEggs.ObjectCall.MethodCall);
        (mixer.reciverObject, mixer.MethodName) = (Next(), "Drop");
        // With both flags true, moving the receiver and playing the stir sound are both expected.
        mixer.isPlay = mixer.isItemSoundPlay = true;
        mixer.partic = mixer.reciverObject.GetComponent<ParticleSystem>();
        // A 5 s clip outlasts the stir, so a second "sound: Stir" line could only come from a
        // fresh start during the drag.
        mixer.soundClip = new AudioClip("Stir", 5);
        go.SetActive(true);
        return mixer;
    }

    [Fact]
    public void Stirring_inside_for_a_clip_calls_the_next_step_and_ends_the_drag()
    {
        var mixer = Mixer();
        // Moving inside the area should set the spoon's Stir bool and the motor's Spin bool
        // together.
        Run("down Spoon", "move 1 0 0.2");
        Assert.True(mixer.anim.GetBool("Stir"));
        Assert.True(mixer.animMixer.GetBool("Spin"));
        Run("wait 0.5");
        Assert.Equal(1, Count(Log(), "sound: Stir")); // started once, not each drag frame
        // Stirring lasts 0.2 + 0.5 + 0.5 = 1.2 s, which is past the one-second clip. After release
        // and 1.1 s the MixerDrag should be gone, Drop should have moved the receiver to y -4, the
        // spoon should sit at (10, 0), the particles should play and the cheer sound should be
        // printed.
        Run("wait 0.5", "up", "wait 1.1");
        Assert.Null(mixer.GetComponent<MixerDrag>());
        Near(0, -4, mixer.reciverObject);
        Near(10, 0, mixer.gameObject);
        Assert.True(mixer.partic.isPlaying);
        Assert.Contains("sound: YeahKids", Log());
    }

    [Theory]
    [InlineData("up")]           // released
    [InlineData("move 8 4 0.2")] // pushed out: held on the edge, which is outside
    public void Stirring_freezes_when_released_or_outside_the_area(string stop)
    {
        var mixer = Mixer();
        // 0.5 s of stirring is only half the clip. After the stop the animator must be frozen at
        // speed 0 with both bools cleared, and the receiver must stay at y 8.
        Run("down Spoon", "move 1 0 0.5", stop, "wait 1.5");
        Assert.Equal(0, mixer.anim.speed);
        Assert.False(mixer.anim.GetBool("Stir"));
        Assert.False(mixer.animMixer.GetBool("Spin"));
        Near(0, 8, mixer.reciverObject);
    }

    // 14. TouchMasking

    [Fact]
    public void Rubbing_TotalMaskNumber_masks_sends_the_message()
    {
        var marks = Obj("Marks");
        Add<AudioSource>("Cream").clip = new AudioClip("Cream", 10);
        // Three masks with BoxColliders at x = 3i - 6, that is -3, 0 and 3, all tagged Mask.
        for (int i = 1; i <= 3; i++) Obj("Mask" + i, 3 * i - 6, 0, typeof(BoxCollider)).tag = "Mask";
        var rub = Add<TouchMasking>("Rub");
        (rub.ParentObject, rub.reciverObject, rub.MethodName, rub.TotalMaskNumber) = (marks, Next(), "Drop", 3);
        rub.Mask = Host.Prefab("Mark", typeof(SpriteRenderer));
        Run("down Mask1", "move 0 0 0.3", "move -3 0 0.3", "wait 1.2"); // two masks, each rubbed twice
        // With two of the three masks rubbed, nothing is sent yet. Marks must already be parented
        // under Marks, and the cream sound must have started just once.
        Near(0, 8, rub.reciverObject);
        Assert.True(marks.transform.childCount > 0);
        Assert.Equal(1, Count(Log(), "sound: Cream"));
        // Rubbing the third mask at x 3 reaches TotalMaskNumber, so Drop should move the receiver
        // to y -4.
        Run("move 3 0 0.3", "wait 1.2");
        Near(0, -4, rub.reciverObject);
    }

    // 15. Small parts

    [Fact]
    public void TouchMousePosition_follows_the_pointer_only_while_pressed()
    {
        var marker = Add<TouchMousePosition>("Marker").gameObject;
        Run("down Marker", "move 2 3 0.2");
        Near(2, 3, marker);
        // After release the marker must stay at (2, 3) even though the pointer goes on to (-4,
        // -2).
        Run("up", "move -4 -2 0.2");
        Near(2, 3, marker);
    }

    [Fact]
    public void RotateInCircle_turns_50_degrees_a_second()
    {
        var wheel = Obj("Wheel", 0, 0, typeof(RotateInCircle));
        Run("wait 1");
        // One second at 50 degrees a second gives z 50. The range allows for the error of stepping
        // by frames.
        Assert.InRange(wheel.transform.rotation.eulerAngles.z, 49.5f, 50.5f);
    }

    [Fact]
    public void SlimBreak_waits_2_s_fades_for_2_s_then_goes()
    {
        var piece = Obj("Piece", 0, 0, typeof(SpriteRenderer), typeof(SlimBreak));
        var sprite = piece.GetComponent<SpriteRenderer>();
        Run("wait 1.9");
        // At 1.9 s no fade has begun, so alpha is still exactly 1.
        Assert.Equal(1, sprite.color.a);
        Run("wait 1.1");
        // At 3.0 s the object is one second into its 2 s fade, so alpha must lie strictly between
        // opaque and clear.
        Assert.InRange(sprite.color.a, 0.05f, 0.95f);
        Run("wait 1.1");
        // By 4.1 s the object should be destroyed, which the test checks through == null.
        Assert.True(piece == null);
    }

    [Fact]
    public void AnimationComplete_sends_its_message_when_the_clip_ends()
    {
        var next = Next();
        var bowl = new GameObject("Bowl");
        // An event at time 1 of a one-second clip fires as the clip ends. The trigger plays the
        // clip for a single pass before the state returns to Idle.
        var anim = Animate(bowl, "Pour", new AnimationEvent { functionName = "Complete", time = 1 });
        var complete = bowl.AddComponent<AnimationComplete>();
        (complete.Receiver, complete.MethodName) = (next, "Drop");
        anim.SetTrigger("Pour");
        Run("wait 0.9");
        // At 0.9 s the event has not fired, so the receiver is still at y 8. By 2.2 s it has fired
        // and Drop has moved it to y -4.
        Near(0, 8, next);
        Run("wait 1.3");
        Near(0, -4, next);
    }

    [Theory]
    [InlineData(NextSceneLoad.SceneType.ByName, "SMScene11stick", 0, "SMScene11stick")]
    [InlineData(NextSceneLoad.SceneType.ByName, "", 0, "SlimeSelection")] // no name: stays
    [InlineData(NextSceneLoad.SceneType.BySceneNumber, "", 10, "SMScene10Stratch")]
    [InlineData(NextSceneLoad.SceneType.nextScene, "", 0, "SMScene10Stratch")] // SlimeSelection is 9
    public void NextSceneLoad_clicks_then_opens_its_scene_a_second_later(NextSceneLoad.SceneType type, string name, int number, string scene)
    {
        var loader = Add<NextSceneLoad>("Loader");
        (loader.myScene, loader.mySceneName, loader.SceneNumber) = (type, name, number);
        // The click sound comes at once, but the scene must still be SlimeSelection at 0.9 s and
        // the chosen scene by 1.1 s. No "error" line may appear; the stub LoadScene prints one for
        // a scene that is not in the build list.
        loader.NextScene();
        Run("wait 0.9");
        Assert.Contains("sound: ClickBtn", Log());
        Assert.Equal("SlimeSelection", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("error", Log());
    }

    [Fact]
    public void ScrollGenrator_makes_buttons_that_send_their_number()
    {
        // SlimeSelection2 holds the Selection object that is sent ItemSelection.
        Run("scene SlimeSelection2");
        // The slot template has an Icon child Image, and the generator should fill it with each
        // sprite in order.
        var slot = Host.Prefab("Slot", typeof(RectTransform), typeof(Image), typeof(Button));
        new GameObject("Icon", typeof(Image)).transform.SetParent(slot.transform, false);
        var list = Add<ScrollGenrator>("List");
        list.ScrollItemPrefab = slot;
        list.ItemImageList = new[] { new Sprite("Gem"), new Sprite("Jelly"), new Sprite("Goo") };
        (list.ScriptObject, list.methodName) = (Find("Selection"), "ItemSelection");
        (list.IsChildSpriteChange, list.SetToChild) = (true, Obj("Content"));
        Run("wait 0.1");
        var items = Enumerable.Range(0, 3).Select(i => list.SetToChild.transform.GetChild(i)).ToArray();
        // All three items are expected to be named Gem1 to Gem3, whatever their own sprite.
        Assert.Equal(new[] { "Gem1", "Gem2", "Gem3" }, items.Select(t => t.name));
        Assert.Equal(new[] { "Gem", "Jelly", "Goo" }, items.Select(t => t.GetChild(0).GetComponent<Image>().sprite.name));
        Run("tap Gem2", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Slime2")); // slime 2 unlocked by its video
    }

    [Fact]
    public void ValueLoops_sweeps_the_threshold_only_while_bloom_is_on()
    {
        var bloom = Find("Main Camera").AddComponent<Bloom>();
        bloom.enabled = false;
        bloom.gameObject.AddComponent<ValueLoops>();
        Run("wait 0.5");
        // While the bloom is disabled the threshold must stay at 0.5.
        Assert.Equal(0.5f, bloom.bloomThreshold);
        bloom.enabled = true;
        // Sixty samples 0.02 s apart cover 1.2 s of enabled bloom. Over that time the threshold
        // should sweep from about 0.37–0.4 up to about 0.7–0.73.
        var seen = Enumerable.Range(0, 60).Select(_ => { Run("wait 0.02"); return bloom.bloomThreshold; }).ToArray();
        Assert.InRange(seen.Max(), 0.7f, 0.73f);
        Assert.InRange(seen.Min(), 0.37f, 0.4f);
    }

    [Fact]
    public void FadeScreen_fades_the_loading_canvas_in_and_out()
    {
        var canvas = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LoadingCanvas"));
        var fade = canvas.GetComponent<FadeScreen>();
        // Checks both the panel's loading image and its child image, each found by path under the
        // canvas.
        var images = new[] { "Panel/LoadingImg", "Panel/LoadingImg/Image" }.Select(p => canvas.transform.Find(p).GetComponent<Image>());
        fade.FadeInLoadingScreen(0.5f);
        Run("wait 0.6");
        // A 0.5 s fade followed by a 0.6 s wait leaves a margin, and alpha is compared to three
        // decimals.
        Assert.All(images, i => Assert.Equal(1, i.color.a, 3));
        fade.FadeOutLoadingScreen(0.5f);
        Run("wait 0.6");
        Assert.All(images, i => Assert.Equal(0, i.color.a, 3));
    }

    [Fact]
    public void GameManager_keeps_the_colour_for_the_next_scene()
    {
        var kept = GameManager.Instance.ItemColorSelect;
        GameManager.Instance.ItemColorSelect = 3;
        // The old colour choice is put back in finally, even if the scene change throws, so other
        // tests see it. The check then expects choice 3 to give the BowlColorLayer3 sprite in the
        // new scene.
        try { Run("scene ActivityScreen3", "wait 0.1"); }
        finally { GameManager.Instance.ItemColorSelect = kept; }
        Assert.Equal("BowlColorLayer3", Find("MBMix2").GetComponent<SpriteRenderer>().sprite.name);
    }

    // 16. AdsHandler

    static AdsHandler Ads()
    {
        var ads = new GameObject("AdsHandler").AddComponent<AdsHandler>();
        // This id must appear in the "ad: init Unity unity-game" line that StartAds prints.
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
        // SendMessage calls each method by name with no argument.
        Ads().SendMessage(call);
        Assert.Contains(line, Log());
    }

    [Theory]
    [InlineData(true, "ad: banner TOP")]
    [InlineData(false, "ad: banner BOTTOM")]
    public void StartAds_shows_the_banner_twice_and_stays_across_scenes(bool top, string banner)
    {
        var ads = Ads();
        ads.bannerPositionTop = top;
        ads.StartAds();
        var log = Log();
        Assert.Contains("ad: init Gley", log);
        Assert.Contains(banner, log);
        Assert.Contains("ad: init Unity unity-game", log);
        Run("scene SMScene11stick", "wait 2");
        // After a scene change and 2 s, the banner line must appear exactly once in the new
        // output. That is the second showing, and Instance must still be the same handler.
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
        // Stays null until the video callback runs, so a callback that never comes fails against
        // both true and false.
        bool? played = null;
        AdsHandler.callback = () => rewards++;
        Advertisements.Instance.debug = true;
        try
        {
            // Each of the three calls consumes a result, so NextResult is set again before every
            // call.
            Advertisement.NextResult = result;
            ads.ShowRewardedVideo();
            Assert.Contains(line, Log());
            Assert.Equal(reward ? 1 : 0, rewards);
            Advertisement.NextResult = result;
            AdsHandler.PlayUnityVideoAd(r => played = r);
            Assert.Equal(reward, played);
            Advertisement.NextResult = result;
            ads.ShowRewardedVedioGleyUnity();
            // The Gley Unity path should print the network line and then "Completed" with the
            // reward flag on the next line.
            Assert.Contains($"ad: rewarded video Unity{Environment.NewLine}Completed {reward}", Log());
        }
        finally { (AdsHandler.callback, Advertisements.Instance.debug, Advertisement.NextResult) = (null, false, ShowResult.Finished); }
    }

    [Fact]
    public void ShowAd_waits_for_a_video_to_be_ready_then_rewards()
    {
        int rewards = 0;
        (AdsHandler.callback, Advertisement.isSupported) = (() => rewards++, false);
        try
        {
            Ads().ShowAd();
            Run("wait 0.5");
            Assert.Equal(0, rewards);
            Advertisement.isSupported = true;
            Run("wait 0.1");
            // Within 0.1 s of support turning on, the video should play and reward exactly once.
            Assert.Equal(1, rewards);
        }
        finally { (AdsHandler.callback, Advertisement.isSupported) = (null, true); }
    }

    [Fact]
    public void AppLovin_interstitial_pauses_time_and_sound_until_it_closes()
    {
        var ads = Ads();
        ads.LoadIntestitialApplovin();
        ads.ShowIntestitialApplovin();
        Assert.Contains("ad: interstitial AppLovin", Log());
        // Showing the interstitial should pause time and sound at once. After 0.1 s it should have
        // closed, both should be back on, and a new interstitial should be preloaded.
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Run("wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(AppLovin.HasPreloadedInterstitial());
    }
}
