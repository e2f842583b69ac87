/*
 * Tests of the Sequencer scene: which loops play and which level buttons show at start, the switch
 * between play and sequencer modes, the unlock rule, moving between worlds and the purchase gate,
 * music on and off, per-world filter steps, the camera moves and the shop. The constructor
 * registers the billing manager resource. Each test seeds saved state through StateController
 * before calling Open, so start-up reads it. Open builds the scene from World and stores the parts
 * in fields. Asserts read the loop AudioSources under the persistent sequencer source, matched to
 * levels by clip.
 */
using System;
using UnityEngine;
using Xunit;
using C = SequencerLevelCluster.ClusterEnum;
using L = GameEnum.LevelEnum;
using Object = UnityEngine.Object;

public class SequencerTests : GameTest
{
    SequencerController Seq;
    Camera Cam, LevelCam;
    UIPanelManager Panels;
    AudioLowPassFilter LowPass;
    SequencerLevel[] W1, W2;
    MenuToggleButton Toggle;
    MenuPlayPause Play;
    SoundOnOff Sound;
    MenuSequencerActionBtn Action;
    SequencerFilterChoice Filter;
    ShopItem Shop;

    public SequencerTests()
    {
        // Registered inactive under Prefabs/IABAndroidManager. The shop test later finds the
        // manager instance and reports a purchase through it.
        GameObject billing = new GameObject("IABAndroidManager");
        billing.active = false;
        billing.AddComponent<IABAndroidManager>();
        Host.AddResource("Prefabs/IABAndroidManager", billing);
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static int State(Component c) { return c.GetComponent<UIStateToggleBtn>().StateNum; }

    /// <summary>A completed level as its save holds it, its loop on or off.</summary>
    static void Done(L level, bool on) { StateController.Save(new SerializedLevel(level, true) { IsSoundOn = on }); }

    /// <summary>
    /// Finds the source playing this level's clip under the persistent sequencer audio. It is null
    /// when no loop exists for the level, as for a world that was never opened.
    /// </summary>
    static AudioSource Loop(SequencerLevel level)
    {
        return Array.Find(PersistentAudioController.Instance.SequencerAudioSource.GetComponentsInChildren<AudioSource>(), s => s.clip == level.Clip);
    }

    string Panel { get { return Panels.CurrentPanel.name; } }

    /// <summary>The Sequencer scene: world panels of four chained levels under the panel manager,
    /// the purchase panel with its shop item, the buttons, the sequencer camera (controller, audio,
    /// listener filter, panel animation), the camera mover, the level camera and the loading screen.</summary>
    void Open()
    {
        Load("Sequencer", () =>
        {
            Launch.BuildLoadingScreen();
            Panels = Make<UIPanelManager>("PanelManager");
            W1 = World(C.LevelCluster1, C.None, C.LevelCluster2, L.level_s01e01);
            W2 = World(C.LevelCluster2, C.LevelCluster1, C.None, L.level_s02e01);
            World(C.PurchaseFullGamePanel, C.LevelCluster1, C.None, L.None);
            // Child 2 is the purchase panel, the third panel World made.
            Shop = Make<ShopItem>("BuyFullGame", Panels.transform.GetChild(2).gameObject);
            Shop.Item = ShopController.PurchaseType.fullgame;

            Toggle = Make<UIStateToggleBtn>("SwitchBtn").gameObject.AddComponent<MenuToggleButton>();
            Play = Make<UIStateToggleBtn>("PlayBtn").gameObject.AddComponent<MenuPlayPause>();
            Sound = Make<UIStateToggleBtn>("SoundBtn").gameObject.AddComponent<SoundOnOff>();
            Action = Make<MenuSequencerActionBtn>("ActionBtns");
            GameObject filter = Make<UIStateToggleBtn>("LowPassBtn").gameObject;
            Filter = filter.AddComponent<SequencerFilterChoice>();
            Filter.FilterEnum = SequencerFilterChoice.AudioFilterEnum.LowPass;
            Filter.FilterTypeRender = filter.AddComponent<MeshRenderer>();

            Cam = Make<Camera>("SequencerCam");
            GameObject cam = Cam.gameObject;
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.AddComponent<AudioSource>();
            LowPass = cam.AddComponent<AudioLowPassFilter>();
            cam.AddComponent<PanelAnimController>().MyPanelManager = Panels;
            Seq = cam.AddComponent<SequencerController>();
            Seq.PanelManager = Panels;
            Seq.GameStateColor = Color.green;
            Seq.MusicStateColor = Color.blue;
            Seq.BtnPressSucces = AudioClip.Create("Ok", 4410, 1, 44100, false);
            Seq.BtnPressFailed = AudioClip.Create("No", 4410, 1, 44100, false);
            LevelCam = Make<Camera>("LevelCam");
            LevelCam.transform.position = new Vector3(0, -30, -10);
            SequencerCamController mover = Make<SequencerCamController>("CamMover");
            mover.sequencerCam = Cam;
            mover.levelCam = LevelCam;
            // The mover shifts both cameras by -30 in y over one second, as the camera test
            // checks.
            mover.TranslateFactor = new Vector3(0, -30, 0);
            mover.AnimTime = 1f;
            SequencerCamModifier sizer = Make<SequencerCamModifier>("CamModifier");
            sizer.MainCam = Cam;
            sizer.LevelCam = LevelCam;
            sizer.CamBounds = new Bounds(Vector3.zero, new Vector3(32, 18, 0));
        });
    }

    /// <summary>
    /// Builds one world panel named after its cluster, with previous and next links. first + i
    /// relies on the world's level enum values being consecutive, and L.None gives an empty panel.
    /// </summary>
    SequencerLevel[] World(C my, C previous, C next, L first)
    {
        GameObject panel = Make<UIPanel>(my.ToString(), Panels.gameObject).gameObject;
        SequencerLevelCluster cluster = panel.AddComponent<SequencerLevelCluster>();
        cluster.MyCluster = my;
        cluster.PreviousCluster = previous;
        cluster.NextCluster = next;
        SequencerLevel[] levels = new SequencerLevel[first == L.None ? 0 : 4];
        for (int i = 0; i < levels.Length; i++)
        {
            SequencerLevel level = levels[i] = Make<SequencerLevel>((first + i).ToString(), panel);
            level.MyLevel = first + i;
            // Eight-second stereo loops at 44100 Hz.
            level.Clip = AudioClip.Create(level.name, 44100 * 8, 2, 44100, false);
            level.MyBtnAnim = level.gameObject.AddComponent<PackedSprite>();
            // The button sprite lists every BtnAnims name, so CurrentAnim can report any of them.
            level.MyBtnAnim.animations = Enum.GetNames(typeof(SequencerLevel.BtnAnims));
            level.MyOnOffAnim = Make<PackedSprite>("OnOff", level.gameObject);
            level.MyOnOffAnim.animations = new[] { "on" };
            // Each level after the first is unlocked by the one before, which makes a chain of
            // four.
            level.UnlockedBy = i == 0 ? new SequencerLevel[0] : new[] { levels[i - 1] };
        }
        return levels;
    }

    [Fact]
    public void Start_OpensTheSavedWorldPlaysOnlyCompletedLoopsThatAreOnAndShowsEachLevelsLock()
    {
        // World 2 is saved as the start. s02e01 is completed with its loop on and s02e02 completed
        // with it off.
        StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, C.LevelCluster2);
        Done(L.level_s02e01, true);
        Done(L.level_s02e02, false);
        Open();

        // Completed loops and the next unlocked one play, but only the loop that is on has volume
        // 1.
        Assert.Equal("LevelCluster2", Panel);
        Assert.True(Loop(W2[0]).isPlaying && Loop(W2[1]).isPlaying && Loop(W2[2]).isPlaying);
        Assert.Equal(new float[] { 1, 0, 0, 0 }, Array.ConvertAll(W2, l => Loop(l).volume));
        Assert.Null(Loop(W1[0]));
        // Completed levels show their on or off animation. s02e03 is unlocked by a completed
        // parent but not completed itself, so it plays the uncompleted animation reversed. s02e04
        // is locked and shows none.
        Assert.Equal(new[] { "seqOnToPlay", "seqOffToPlay", "playUncompleteToSeq", null }, Array.ConvertAll(W2, l => l.MyBtnAnim.CurrentAnim));
        Assert.True(W2[2].MyBtnAnim.Reversed);
        Assert.True(W2[0].MyOnOffAnim.IsAnimating());
        Assert.False(W2[1].MyOnOffAnim.IsAnimating());
    }

    [Fact]
    public void Modes_SwitchFlipsModeAndColourSequencerModeTurnsACompletedLoopOnPlayModeFadesFiltersAndLoads()
    {
        Done(L.level_s01e01, false);
        // Step 3 of the low-pass filter is saved for world 1, which gives the 2700 Hz cutoff
        // asserted below.
        StateController.SaveWorldRelativeFilterInPrefs(C.LevelCluster1, SequencerFilterChoice.AudioFilterEnum.LowPass, 3);
        Open();
        // Sequencer mode means toggle state 1 and the music colour. The completed level whose loop
        // is off shows playToSeqOff, and pressing it turns the loop on and saves IsSoundOn.
        Toggle.SwitchButtonPressed();
        Assert.Equal(1, State(Toggle));
        Assert.Equal(Seq.MusicStateColor, Cam.backgroundColor);
        Assert.Equal("playToSeqOff", W1[0].MyBtnAnim.CurrentAnim);
        W1[0].BtnPressed();
        Assert.Equal(1, Loop(W1[0]).volume);
        Assert.True(StateController.Load(L.level_s01e01).IsSoundOn);
        Assert.True(W1[0].MyOnOffAnim.IsAnimating());

        // Back in play mode the saved filter step applies.
        Toggle.SwitchButtonPressed();
        Assert.Equal(0, State(Toggle));
        Assert.Equal(Seq.GameStateColor, Cam.backgroundColor);
        Assert.Equal(2700f, LowPass.cutoffFrequency);
        // The second level, unlocked by the completed first, loads its scene within 0.1 s.
        // Meanwhile the cutoff rises and the loops fade.
        W1[1].BtnPressed();
        Host.Run(0.1f);
        Assert.Equal("level_s01e02", Application.loadedLevelName);
        Assert.True(LowPass.cutoffFrequency > 2700 && Loop(W1[0]).volume < 1);
    }

    [Fact]
    public void LockRule_NoParentsOrOwnCompletionUnlockAnUncompletedParentLocksAndLockedOrUncompletedIgnorePresses()
    {
        // Only the last level is completed, and its parent is not.
        Done(L.level_s01e04, false);
        Open();
        // In play mode a locked level ignores the press and the scene stays.
        W1[1].BtnPressed();
        Host.Frame();
        Assert.Equal("Sequencer", Application.loadedLevelName);
        // s01e01 has no parents, so it is unlocked but uncompleted. s01e02 and s01e03 are locked.
        // s01e04 is unlocked by its own completion despite its parent.
        Toggle.SwitchButtonPressed();
        Assert.Equal(new[] { "playUncompleteToSeq", null, null, "playToSeqOff" }, Array.ConvertAll(W1, l => l.MyBtnAnim.CurrentAnim));
        // Only the completed s01e04 can turn its loop on. Presses on uncompleted or locked levels
        // change nothing, not even the save.
        foreach (SequencerLevel level in W1) level.BtnPressed();
        Assert.Equal(new float[] { 0, 0, 0, 1 }, Array.ConvertAll(W1, l => Loop(l).volume));
        Assert.False(StateController.Load(L.level_s01e01).IsSoundOn);
    }

    [Fact]
    public void Worlds_ForwardAndBackSwapTheLoopsWithAFadeAndLockInputUntilItEnds()
    {
        StateController.SavePurchaseInPrefs(ShopController.PurchaseType.fullgame, true);
        Done(L.level_s02e02, true);
        Open();
        // The panel changes at once, while the listener fades for the rest of the second.
        Action.ForwardButtonPressed();
        Assert.Equal("LevelCluster2", Panel);
        Host.Run(0.2f);
        Assert.True(AudioListener.volume < 1);
        // Back and play presses during the fade are ignored: the panel stays on world 2 and music
        // stays on.
        Action.BackButtonPressed();
        Play.PlayButtonPressed();
        Assert.Equal("LevelCluster2", Panel);
        Assert.True(StateController.GetMusicOnOff());

        Host.Run(1f);
        Assert.Equal(1, AudioListener.volume);
        // After the fade, only the completed s02e02 loop is on, and world 2 is saved as the
        // starting world.
        Assert.Equal(new float[] { 0, 1, 0, 0 }, Array.ConvertAll(W2, l => Loop(l).volume));
        Assert.Equal(C.LevelCluster2, StateController.GetSavedInitialCluster());
        Action.BackButtonPressed();
        Assert.Equal("LevelCluster1", Panel);
    }

    [Fact]
    public void Gate_WithoutThePurchaseForwardShowsThePurchasePanelUnsavedAndUnlockedBackReturnsFirstWorldHasNoBack()
    {
        // The first world has no previous world, so back does nothing.
        Open();
        Action.BackButtonPressed();
        Assert.Equal("LevelCluster1", Panel);
        // Without the purchase, forward shows the purchase panel without saving it as the start,
        // and back returns to world 1.
        Action.ForwardButtonPressed();
        Assert.Equal("PurchaseFullGamePanel", Panel);
        Assert.Equal(C.LevelCluster1, StateController.GetSavedInitialCluster());
        Action.BackButtonPressed();
        Assert.Equal("LevelCluster1", Panel);
    }

    [Fact]
    public void Music_PlayPauseSoundButtonAndAudioControllerSwitchAllSoundSaveItButtonsFollowAndWorldsSwapSilently()
    {
        StateController.SavePurchaseInPrefs(ShopController.PurchaseType.fullgame, true);
        Done(L.level_s02e01, true);
        Open();
        // With music on, Play is at state 1 and Sound at 0. Each control flips the listener, the
        // saved flag and both buttons.
        Assert.Equal(new[] { 1, 0 }, new[] { State(Play), State(Sound) });
        Play.PlayButtonPressed();
        Assert.Equal(0, AudioListener.volume);
        Assert.False(StateController.GetMusicOnOff());
        Assert.Equal(new[] { 0, 1 }, new[] { State(Play), State(Sound) });
        Sound.ToggleSound();
        Assert.Equal(1, AudioListener.volume);
        Assert.True(StateController.GetMusicOnOff());
        Assert.Equal(new[] { 1, 0 }, new[] { State(Play), State(Sound) });
        PersistentAudioController.Instance.PlayButtonPressed();
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(new[] { 0, 1 }, new[] { State(Play), State(Sound) });

        // Sound off: a world swap has no fade and no lock, and stays silent.
        Action.ForwardButtonPressed();
        // The swapped-in world sets its loops at once, so s02e01's loop is already at volume 1
        // while the listener stays at 0.
        Assert.Equal(1, Loop(W2[0]).volume);
        Assert.Equal(0, AudioListener.volume);
        Action.BackButtonPressed();
        Assert.Equal("LevelCluster1", Panel);
    }

    [Fact]
    public void Filter_ACollectedFilterShowsItsStepAndATapStepsTheScenesFilterAndSavesItForTheWorld()
    {
        // Step 1 of the low-pass filter is saved for world 1, so the button shows and starts at
        // state 1.
        StateController.SaveWorldRelativeFilterInPrefs(C.LevelCluster1, SequencerFilterChoice.AudioFilterEnum.LowPass, 1);
        Open();
        UIStateToggleBtn button = Filter.GetComponent<UIStateToggleBtn>();
        Assert.True(Filter.FilterTypeRender.enabled);
        Assert.Equal(1, button.ToggleState);
        Assert.Equal(21000f, LowPass.cutoffFrequency);
        // A tap steps the filter to 2, sets the 8000 Hz cutoff and saves the step for world 1.
        Filter.TapFilter();
        Assert.Equal(2, button.ToggleState);
        Assert.Equal(8000f, LowPass.cutoffFrequency);
        Assert.Equal(2, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster1, SequencerFilterChoice.AudioFilterEnum.LowPass));
    }

    [Fact]
    public void FilterSteps_TheLastStepWrapsToOneAndAWorldWithoutTheFilterKeepsItOffAndHidden()
    {
        StateController.SavePurchaseInPrefs(ShopController.PurchaseType.fullgame, true);
        // Step 5 is saved for world 1, giving a 230 Hz cutoff.
        StateController.SaveWorldRelativeFilterInPrefs(C.LevelCluster1, SequencerFilterChoice.AudioFilterEnum.LowPass, 5);
        Open();
        UIStateToggleBtn button = Filter.GetComponent<UIStateToggleBtn>();
        // Tapping at step 5 wraps to step 1 and 21000 Hz, and saves 1.
        Assert.Equal(230f, LowPass.cutoffFrequency);
        Filter.TapFilter();
        Assert.Equal(1, button.ToggleState);
        Assert.Equal(21000f, LowPass.cutoffFrequency);
        Assert.Equal(1, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster1, SequencerFilterChoice.AudioFilterEnum.LowPass));

        // World 2 has no step for this filter, so the button is hidden, a tap leaves it at 0, and
        // 0 is what world 2 reads.
        Action.ForwardButtonPressed();
        Host.Run(1.5f);
        Assert.False(Filter.FilterTypeRender.enabled);
        Filter.TapFilter();
        Assert.Equal(0, button.ToggleState);
        Assert.Equal(0, StateController.LoadWorldRelativeFilterFromPrefs(C.LevelCluster2, SequencerFilterChoice.AudioFilterEnum.LowPass));
        // Returning to world 1 shows the button again at its saved step.
        Action.BackButtonPressed();
        Assert.True(Filter.FilterTypeRender.enabled);
        Assert.Equal(1, button.ToggleState);
    }

    [Fact]
    public void Cameras_MoveCamTweensBothCamerasAndBackTheModifierSizesThemAndSceneBackLoadsMainTest()
    {
        // With these bounds both cameras come up with an orthographic size of 12.
        Open();
        Assert.Equal(12f, Cam.orthographicSize, 3);
        Assert.Equal(12f, LevelCam.orthographicSize, 3);
        Action.MoveCam();
        Host.Run(0.5f);
        // A second MoveCam during the one-second tween is ignored: after 1.1 s both cameras have
        // moved only once, by -30.
        Action.MoveCam();
        Host.Run(0.6f);
        Assert.Equal(new Vector3(0, -30, -10), Cam.transform.position);
        Assert.Equal(new Vector3(0, -60, -10), LevelCam.transform.position);
        // The next MoveCam moves both cameras back up by 30.
        Action.MoveCam();
        Host.Run(1.1f);
        Assert.Equal(new Vector3(0, 0, -10), Cam.transform.position);
        Assert.Equal(new Vector3(0, -30, -10), LevelCam.transform.position);
        // The scene back button loads MainTEST.
        Action.SceneBackButtonPressed();
        Host.Frame();
        Assert.Equal("MainTEST", Application.loadedLevelName);
    }

    [Fact]
    public void Shop_BillingAnswersUnpaidAndOnlyAPurchaseEventSavesTheGameAndGoesToWorld2()
    {
        Done(L.level_s02e01, true);
        Open();
        Action.ForwardButtonPressed();
        // Buying reports that billing is supported but does not mark the game paid, and the
        // purchase panel stays up.
        string said = Output(() => { Shop.PurchaseItem(); Host.Frame(); });
        Assert.Contains("Billing Supported", said);
        Assert.False(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
        Assert.Equal("PurchaseFullGamePanel", Panel);

        ((IABAndroidManager)Object.FindObjectOfType(typeof(IABAndroidManager))).purchaseSucceeded("fullgame");
        // Only the billing manager's purchase success saves the purchase and moves to world 2.
        // After the fade, its completed loop plays at full volume.
        Assert.True(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
        Assert.Equal("LevelCluster2", Panel);
        Host.Run(1.2f);
        Assert.Equal(1, Loop(W2[0]).volume);
    }
}
