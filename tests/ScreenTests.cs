/*
 * Scene tests for the screens around the sequencer: AR with its music panel, dancers, tracking and
 * static switch; the full-screen tutorial and info replay; the book reader; video links; back
 * buttons and test menus; and screen placement helpers. Each test builds only the objects a scene
 * needs using the small helpers below. It registers or loads the scene through the host, then
 * drives the components with direct calls, sent messages, simulated clicks and frames. Locals are
 * assigned inside scene builders so asserts can reach objects the scene created.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using L = GameEnum.LevelEnum;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Asks StateController for the level's scene, then runs one frame so the scene is in place
    /// before the next assert.
    /// </summary>
    static void Go(L level)
    {
        StateController.LoadNewScene(level);
        Host.Frame();
    }

    /// <summary>
    /// Press and release at one point, each followed by a frame, so components that poll the mouse
    /// see a whole click.
    /// </summary>
    static void Click(float x, float y)
    {
        Host.SetMouse(new Vector3(x, y), true);
        Host.Frame();
        Host.SetMouse(new Vector3(x, y), false);
        Host.Frame();
    }

    /// <summary>
    /// Returns the first object of that type found in the scene, or null cast to T if there is
    /// none.
    /// </summary>
    static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Every button tested here sits on a UIStateToggleBtn, whose StateNum the asserts read.
    /// </summary>
    static T Btn<T>(string name) where T : MonoBehaviour
    {
        GameObject go = Obj(name);
        go.AddComponent<UIStateToggleBtn>();
        return go.AddComponent<T>();
    }

    /// <summary>The Sequencer scene as far as its loops need.</summary>
    static void Sequencer()
    {
        // The loading screen comes first, as in every sequencer setup in these tests.
        Launch.BuildLoadingScreen();
        GameObject cam = Obj("Cam");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        PanelAnimController panels = cam.AddComponent<PanelAnimController>();
        SequencerController seq = cam.AddComponent<SequencerController>();
        // The sequencer and the panel animation share one panel manager, and the world panel is
        // its child.
        seq.PanelManager = panels.MyPanelManager = Obj("Panels").AddComponent<UIPanelManager>();
        GameObject world = Obj("LevelCluster1", seq.PanelManager.gameObject);
        world.AddComponent<UIPanel>();
        foreach (L e in new[] { L.level_s01e01, L.level_s01e02 })
        {
            SequencerLevel level = Obj(e.ToString(), world).AddComponent<SequencerLevel>();
            level.MyLevel = e;
            // A one-sample clip is enough for the level to have a loop.
            level.Clip = AudioClip.Create("Loop", 1, 1, 1, false);
            // With no unlocking parents, both levels count as unlocked.
            level.UnlockedBy = new SequencerLevel[0];
            level.MyBtnAnim = level.MyOnOffAnim = level.gameObject.AddComponent<PackedSprite>();
        }
        world.AddComponent<SequencerLevelCluster>();
        // A high-pass filter button whose render the filter choice switches.
        GameObject filter = Obj("HighPass");
        filter.AddComponent<UIStateToggleBtn>();
        filter.AddComponent<AudioHighPassFilter>();
        filter.AddComponent<SequencerFilterChoice>().FilterTypeRender = filter.AddComponent<MeshRenderer>();
        Btn<SwitchARSeq>("ToAR");
    }

    /// <summary>The AR scene's tracked target "A", static content "S" and the switch between them.</summary>
    static ARScene ARSwitch()
    {
        GameObject target = Obj("A");
        // The target carries the tracking component and the event handler that the tests drive
        // through OnTrackerUpdate.
        target.AddComponent<TrackableBehaviour>().mTrackableName = "Marker";
        target.AddComponent<OverrideTrackableEventHandler>();
        ARScene ar = Obj("ARScene").AddComponent<ARScene>();
        ar.ARContent = new[] { target };
        ar.StaticContent = new[] { Obj("S") };
        // The static and AR switch button is bound to this scene controller.
        Btn<SwithARStatic>("ARStatic").ARSceneController = ar;
        return ar;
    }

    [Fact]
    public void AR_MusicPanelSwitchesLoops_DancersFollow()
    {
        // s01e01 is completed with its loop on before any scene loads, so it is the one loop the
        // AR panel can switch.
        StateController.CompleteLevel(L.level_s01e01, true);
        StateController.ModifyAndSavePlayState(L.level_s01e01, true);
        SequencerLinkButton[] links = null;
        Animation dance = null;
        List<Renderer> faces = new List<Renderer>();
        // Joins the names of faces whose object is active and renderer enabled, for example "S1"
        // when only the static dancer's face for audio number 1 shows.
        System.Func<string> shown = () => string.Join("", faces.FindAll(r => r.gameObject.active && r.enabled).ConvertAll(r => r.name));
        TrackableBehaviour tracker = null;
        Host.AddScene("AR", () =>
        {
            links = new[] { Btn<SequencerLinkButton>("Loop1"), Btn<SequencerLinkButton>("Loop2") };
            foreach (SequencerLinkButton b in links) b.Button = b.GetComponent<UIStateToggleBtn>();
            Obj("Music").AddComponent<ARMusicController>().Buttons = links;
            ARScene ar = ARSwitch();
            tracker = ar.ARContent[0].GetComponent<TrackableBehaviour>();
            DanceController dc = Obj("Dance").AddComponent<DanceController>();
            // One dancer under the static content and one under the tracked target, with faces S0
            // and S1 or A0 and A1. dance ends up holding the target dancer's Animation, and both
            // dancers are given the same clip names.
            dc.DanceTargets = System.Array.ConvertAll(new[] { ar.StaticContent[0], ar.ARContent[0] }, content =>
            {
                ARDanceTarget dancer = Obj("Dancer", content).AddComponent<ARDanceTarget>();
                dance = dancer.AnimSet = dancer.gameObject.AddComponent<Animation>();
                foreach (string d in new[] { "idle", "arAnim1_03" }) dance.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.Loop }, d);
                dancer.Faces = System.Array.ConvertAll(new[] { 0, 1 }, i =>
                {
                    GameObject face = Obj(content.name + i, dancer.gameObject);
                    faces.Add(face.AddComponent<MeshRenderer>());
                    // Face i is shown when audio number i is active, so 0 means no loop on and 1
                    // means one loop on.
                    return new FaceRenderInfo { EnabledAtAudioNum = new[] { i }, Face = face };
                });
                return dancer;
            });
            // World 1 maps its dance to arAnim1_03, which the asserts show playing while a loop is
            // on.
            dc.Worlds = new List<WorldDanceMapping> { new WorldDanceMapping { World = SequencerLevelCluster.ClusterEnum.LevelCluster1,
                Dances = new[] { new DanceMap { DanceMove = DanceMap.ARDances.arAnim1_03 } } } };
        });
        // When AR is entered directly, before the sequencer has run, neither loop button is
        // enabled and the static dancer idles with face 0.
        Load("AR");
        Assert.False(links[0].Button.controlIsEnabled || links[1].Button.controlIsEnabled);
        Assert.True(shown() == "S0" && dance.IsPlaying("idle"));
        // Going through the sequencer's AR switch, whose button starts at state 0, reloads AR with
        // the first loop button on. The second stays disabled because s01e02 is not completed.
        Load("Sequencer", Sequencer);
        SwitchARSeq toAR = Find<SwitchARSeq>();
        Assert.Equal(0, toAR.GetComponent<UIStateToggleBtn>().StateNum);
        toAR.SwitchScene();
        Host.Frame();
        Assert.Equal(1, links[0].Button.StateNum);
        Assert.False(links[1].Button.controlIsEnabled);
        // One loop on gives audio number 1, so face S1 shows and the world's mapped dance plays.
        Assert.True(shown() == "S1" && dance.IsPlaying("arAnim1_03"));

        // Toggling the first loop off writes IsSoundOn false into the level's save and sends the
        // dancer back to face 0 and idle. Toggling again restores both.
        links[0].Toggle();
        Assert.False(StateController.Load(L.level_s01e01).IsSoundOn);
        Assert.True(shown() == "S0" && dance.IsPlaying("idle"));
        links[0].Toggle();
        Assert.True(StateController.Load(L.level_s01e01).IsSoundOn);
        Assert.True(dance.IsPlaying("arAnim1_03"));

        SwithARStatic sw = Find<SwithARStatic>();
        // In AR mode with the marker tracked, the target's faces show in place of the static ones.
        sw.SwitchARSTATIC();
        tracker.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
        Assert.Equal("A1", shown());
        links[0].Toggle();
        Assert.Equal("A0", shown());
        links[0].Toggle();
        Assert.Equal("A1", shown());
        // While the marker is lost, no face shows even when the loop is toggled. Once tracking
        // returns, the next toggle shows A1 again.
        tracker.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
        links[0].Toggle();
        Assert.Equal("", shown());
        tracker.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
        links[0].Toggle();
        Assert.Equal("A1", shown());
        // Back in static mode the static dancer shows face 1, as the loop is still on.
        sw.SwitchARSTATIC();
        Assert.Equal("S1", shown());
    }

    [Fact]
    public void AR_TrackingShowsContent_ARStaticSwitch_Panel_GuiChoice()
    {
        GameObject target = null, still = null;
        Renderer content = null;
        GUICamElementChoser gui = null;
        // Only ShowHome and ShowSound are set, so only those two GUI elements end up active.
        Load("AR", () =>
        {
            ARScene ar = ARSwitch();
            content = Obj("Dancer", target = ar.ARContent[0]).AddComponent<MeshRenderer>();
            still = ar.StaticContent[0];
            UIPanelManager panels = Obj("Panels").AddComponent<UIPanelManager>();
            Obj("MusicPanel", panels.gameObject).AddComponent<UIPanel>();
            Obj("PanelBtn").AddComponent<ARMusicPanelToggle>().MyPanelManager = panels;
            gui = Obj("GuiCam").AddComponent<GUICamElementChoser>();
            gui.ShowHome = gui.ShowSound = true;
            gui.GuiHome = Obj("Home");
            gui.GuiInfo = Obj("Info");
            gui.GuiSound = Obj("Sound");
            gui.GuiSwitchScene = Obj("Switch");
        });
        Assert.True(gui.GuiHome.active && gui.GuiSound.active);
        Assert.False(gui.GuiInfo.active || gui.GuiSwitchScene.active);

        // The switch button starts at state 0, static mode: static content active, target
        // inactive, renderer off.
        SwithARStatic sw = Find<SwithARStatic>();
        UIStateToggleBtn btn = sw.GetComponent<UIStateToggleBtn>();
        Assert.Equal(0, btn.StateNum);
        Assert.True(still.active && !target.active && !content.enabled);
        // AR mode activates the target and its child, but the renderer turns on only when the
        // tracker reports TRACKED and off again on NOT_FOUND.
        sw.SwitchARSTATIC();
        Assert.Equal(1, btn.StateNum);
        Assert.True(target.active && content.gameObject.active);
        Assert.False(still.active || content.enabled);
        TrackableBehaviour tracker = target.GetComponent<TrackableBehaviour>();
        tracker.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
        Assert.True(content.enabled);
        tracker.OnTrackerUpdate(TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(content.enabled);
        sw.SwitchARSTATIC();
        Assert.True(btn.StateNum == 0 && still.active);

        // The panel toggle is sent as a message. The first opens the music panel; the second
        // closes it and leaves no current panel.
        UIPanelManager manager = Find<UIPanelManager>();
        GameObject panelBtn = Find<ARMusicPanelToggle>().gameObject;
        panelBtn.SendMessage("Toggle");
        Assert.Equal("MusicPanel", manager.CurrentPanel.name);
        panelBtn.SendMessage("Toggle");
        Assert.Null(manager.CurrentPanel);
    }

    [Fact]
    public void AR_TutorialOnceFromMenu_ShowInfoReplays_SwitchToIntroThenSequencer()
    {
        Texture2D[] slides = { new Texture2D(2048, 1024), new Texture2D(2048, 1024) };
        FullScreenTutorial tut = null;
        GameObject guiCam = null;
        // The GUI camera's active flag shows whether the tutorial is covering the screen: inactive
        // while it runs.
        Host.AddScene("AR", () =>
        {
            (guiCam = Obj("GuiCam")).AddComponent<Camera>();
            tut = Obj("Tutorial").AddComponent<FullScreenTutorial>();
            tut.splash = tut.gameObject.AddComponent<GUITexture>();
            tut.SplashTextures = slides;
            tut.GuiCam = guiCam.GetComponent<Camera>();
            tut.UpTimeSpeed = tut.DownTimeSpeed = 10;
            Obj("Info").AddComponent<ShowInfo>();
            Btn<SwitchARSeq>("ToSequencer");
        });
        Host.AddScene("MainMenu", () => { });
        // Coming from the sequencer, AR opens without the tutorial. The first arrival from the
        // main menu starts it.
        Load("Sequencer", () => Launch.BuildLoadingScreen());
        Go(L.AR);
        Assert.True(guiCam.active);
        Go(L.MainMenu);
        Go(L.AR);
        Assert.False(guiCam.active);
        // The splash's inset x starts at -256 for these 2048 by 1024 slides.
        Assert.Equal(-256, tut.splash.pixelInset.x);
        // Each click after a short run moves to the next slide. After the last slide the GUI
        // camera returns.
        Host.Run(0.2f);
        Assert.Same(slides[0], tut.splash.texture);
        Click(0, 0);
        Host.Run(0.2f);
        Assert.Same(slides[1], tut.splash.texture);
        Click(0, 0);
        Host.Run(0.2f);
        Assert.True(guiCam.active);

        // A later arrival from the menu skips the tutorial, since it has been seen once.
        Go(L.MainMenu);
        Go(L.AR);
        Assert.True(guiCam.active);
        // ShowInfo replays the tutorial and hides the GUI camera again.
        Find<ShowInfo>().Show();
        Assert.False(guiCam.active);

        // The scene's only toggle button is the sequencer switch, here at state 1.
        Assert.Equal(1, Find<UIStateToggleBtn>().StateNum);
        // Before the intro has been played, the switch goes to Intro. After SetHasPlayed(true),
        // the same switch opens the Sequencer.
        Find<SwitchARSeq>().SwitchScene();
        Host.Frame();
        Assert.Equal("Intro", Application.loadedLevelName);
        StateController.SetHasPlayed(true);
        Go(L.AR);
        Find<SwitchARSeq>().SwitchScene();
        Host.Frame();
        Assert.Equal("Sequencer", Application.loadedLevelName);
    }

    /// <summary>
    /// A page with a half-second PageTurn clip, a mesh morpher, a renderer, and its own front and
    /// back materials, which the reader fills with page textures.
    /// </summary>
    static Page MakePage(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "PageTurn");
        go.AddComponent<MeshMorpher>();
        go.AddComponent<MeshRenderer>();
        Page page = go.AddComponent<Page>();
        page.FrontMat = new Material();
        page.BackMat = new Material();
        return page;
    }

    [Fact]
    public void Books_ThumbPicksBook_PagesTurnBothWays_ButtonsHiddenInTurnsAndAtEnds()
    {
        Texture[] pages = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        BookReaderController reader = null;
        Host.AddScene("BookReader", () =>
        {
            reader = Obj("Reader").AddComponent<BookReaderController>();
            // Marco1 has two empty pages. Marco3 holds the three textures and is the book the
            // thumb opens.
            reader.Books = new[] { new BookSetup { BookName = BookThumb.BookEnum.Marco1, Pages = new Texture[2] },
                new BookSetup { BookName = BookThumb.BookEnum.Marco3, Pages = pages } };
            reader.Page1 = MakePage("Page1");
            reader.Page2 = MakePage("Page2");
            reader.ForwardBtn = Obj("Forward").AddComponent<UIActionBtn>();
            reader.BackBtn = Obj("Back").AddComponent<UIActionBtn>();
            Obj("Controls").AddComponent<BookControls>();
        });
        Load("Book", () =>
        {
            Launch.BuildLoadingScreen();
            Obj("Thumb3").AddComponent<BookThumb>().BookToRead = BookThumb.BookEnum.Marco3;
        });
        // After the thumb press and one frame, the reader shows Marco3 with pages 0 and 1 on the
        // two page fronts.
        Find<BookThumb>().ThumbPressed();
        Host.Frame();
        Page p1 = reader.Page1, p2 = reader.Page2;
        GameObject fwd = reader.ForwardBtn.gameObject, back = reader.BackBtn.gameObject;
        Assert.Same(pages[0], p1.FrontMat.mainTexture);
        Assert.Same(pages[1], p2.FrontMat.mainTexture);
        // On the first spread Page2 sits at local z 1, forward is shown and back is hidden.
        Assert.Equal(1, p2.transform.localPosition.z);
        Assert.True(fwd.active && !back.active);

        BookControls controls = Find<BookControls>();
        // While a page turns, both buttons hide. The turn's finished message brings Page2 to z 0,
        // hides Page1's renderer and shows both buttons.
        controls.Next();
        Assert.False(fwd.active || back.active);
        p1.SendMessage("PageTurnForwardFinished", null);
        Assert.Equal(0, p2.transform.localPosition.z);
        Assert.False(p1.renderer.enabled);
        Assert.True(fwd.active && back.active);

        // The next turn puts page 2 on Page1. At the last page forward stays hidden.
        controls.Next();
        Assert.Same(pages[2], p1.FrontMat.mainTexture);
        p2.SendMessage("PageTurnForwardFinished", null);
        Assert.True(!fwd.active && back.active);

        // Turning back puts page 1 on Page2 and plays its PageTurn at speed -1, so the clip runs
        // in reverse.
        controls.Previous();
        Assert.Same(pages[1], p2.FrontMat.mainTexture);
        Assert.Equal(-1, p2.GetComponent<Animation>()["PageTurn"].speed);
        Assert.Equal(0, p2.transform.localPosition.z);
        // The buttons come back only on PageTurnBackFinished, not on the forward-finished message.
        p2.SendMessage("PageTurnForwardFinished", null);
        Assert.False(fwd.active || back.active);
        p2.SendMessage("PageTurnBackFinished", null);
        Assert.True(fwd.active && back.active);
    }

    [Fact]
    public void Video_ThumbAndLinkPlayTheirMovieFullScreen()
    {
        Load("Film", () =>
        {
            Obj("Thumb").AddComponent<VideoThumb>().MovieToPlay = "marco1.mp4";
            Obj("Link").AddComponent<LinkToVideo>().MovieToPlay = "trailer.mp4";
        });
        // Each thumb or link writes the call it makes with its movie name, and Output captures
        // that text.
        Assert.Contains("PlayFullScreenMovie marco1.mp4", Output(Find<VideoThumb>().ThumbPressed));
        Assert.Contains("PlayFullScreenMovie trailer.mp4", Output(Find<LinkToVideo>().Show));
    }

    [Fact]
    public void Back_MenuBackRestoresTime_TestScreensGoBack_EffectsToggle()
    {
        Behaviour[] fx = null;
        Host.AddScene("Sequencer", () => Obj("Back").AddComponent<MenuBack>());
        Host.AddScene("MainMenu", () => Obj("TestBack").AddComponent<TestBackGUI>());
        Host.AddScene("MainTEST", () =>
        {
            Obj("Back").AddComponent<TestBackGeneric>().SceneToLoad = "AR";
            TestImageEffectsGUI e = Obj("Cam").AddComponent<TestImageEffectsGUI>();
            fx = new Behaviour[] { e.BloomAndLens = e.gameObject.AddComponent<BloomAndLensFlares>(),
                e.ColorCorrection = e.gameObject.AddComponent<ColorCorrectionCurves>(),
                e.ContrastStretch = e.gameObject.AddComponent<ContrastStretchEffect>() };
        });
        Load("Book", () =>
        {
            Launch.BuildLoadingScreen();
            Obj("Back").AddComponent<MenuBack>();
        });
        // Time is stopped before each back press to show that MenuBack sets timeScale to 1 itself.
        // The scene change lands after the next frame.
        Time.timeScale = 0;
        Find<MenuBack>().GoToSequencer();
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("Sequencer", Application.loadedLevelName);
        Time.timeScale = 0;
        Find<MenuBack>().GoBack();
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // Y is given as 768 minus an offset, turning a distance from the top into mouse
        // coordinates on a 768-pixel-high screen. This hits TestBackGUI's button.
        Click(150, 768 - 75);
        Host.Frame();
        Assert.Equal("MainTEST", Application.loadedLevelName);

        // Three clicks along y 373 switch the three effects off, and clicking the first again
        // turns bloom back on.
        Click(85, 373);
        Click(245, 373);
        Click(400, 373);
        Assert.DoesNotContain(fx, b => b.enabled);
        Click(85, 373);
        Assert.True(fx[0].enabled);
        // TestBackGeneric's button loads its SceneToLoad, AR.
        Click(512, 768 - 340);
        Host.Frame();
        Assert.Equal("AR", Application.loadedLevelName);
    }

    [Fact]
    public void ScreenHelpers_PercentPlacement_SplashFitsHeight_CollidersDrawn()
    {
        EZScreenPlacementPercentage centre = null, relative = null;
        Load("MainMenu", () =>
        {
            GameObject cam = Obj("Cam");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            // The centre object is aligned to the top centre: 25 percent of screen width to the
            // right and 192 pixels down.
            centre = Obj("Centre").AddComponent<EZScreenPlacementPercentage>();
            centre.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.CenterHorizontal;
            centre.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.Top;
            centre.ScreenPosPercent = new Vector3(25, 0);
            centre.screenPos = new Vector3(0, -192, 10);
            // Placed relative to the centre object: a quarter width back to the left and 384
            // pixels further down.
            relative = Obj("Relative").AddComponent<EZScreenPlacementPercentage>();
            relative.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.RelativePercent;
            relative.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.RelativePercent;
            relative.relativeObject = centre.transform;
            relative.ScreenPosPercent = new Vector3(-25, 0);
            relative.screenPos = new Vector3(0, -384, 10);
            GameObject splash = Obj("Splash");
            splash.AddComponent<GUITexture>().texture = new Texture2D(512, 1024);
            splash.AddComponent<StaticSplashResizer>();
        });
        // The asserts imply 192 pixels map to 2.5 units. So 20/6 is 256 pixels, a quarter of a
        // 1024-wide screen, and the relative object lands at x 0 and y 2.5 - 5 = -2.5.
        Assert.Equal(new Vector3(20f / 6, 2.5f), centre.transform.position);
        Assert.Equal(new Vector3(0, -2.5f), relative.transform.position);
        // WorldToScreenPos moves each object straight to the given world point, whatever its
        // alignment.
        centre.WorldToScreenPos(new Vector3(1, 1));
        relative.WorldToScreenPos(new Vector3(-1, 2));
        Assert.Equal(new Vector3(1, 1), centre.transform.position);
        Assert.Equal(new Vector3(-1, 2), relative.transform.position);
        // The 512 by 1024 splash is scaled to the 768 height, which gives a width of 384, and
        // centred: (1024 - 384) / 2 = 320.
        Rect inset = Find<GUITexture>().pixelInset;
        Assert.Equal(new[] { 320f, 0, 384, 768 }, new[] { inset.x, inset.y, inset.width, inset.height });

        // Every child collider is drawn in world terms. The wall's box sits at its position plus
        // its scaled centre, y 2 + 0.5 = 2.5, and is drawn green.
        GameObject root = Obj("World");
        root.AddComponent<ShowAllChildColliders>();
        GameObject wall = Obj("Wall", root);
        wall.transform.position = new Vector3(1, 2);
        wall.transform.localScale = new Vector3(2, 1, 1);
        wall.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f);
        GameObject area = Obj("Area", root);
        area.AddComponent<BoxCollider>().isTrigger = true;
        // A trigger box with RenderDepthAreaTrigger is drawn as a yellow unit cube.
        area.AddComponent<RenderDepthAreaTrigger>();
        GameObject zone = Obj("Zone", root);
        zone.transform.localScale = new Vector3(1, 3, 2);
        // The trigger sphere is drawn blue, with the default radius 0.5 times the largest scale 3,
        // so 1.5.
        zone.AddComponent<SphereCollider>().isTrigger = true;
        root.SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { "cube " + new Vector3(1, 2.5f) + " " + new Vector3(2, 1, 1) + " " + Color.green,
            "cube " + Vector3.zero + " " + Vector3.one + " " + Color.yellow,
            "sphere " + Vector3.zero + " " + 1.5f + " " + Color.blue }, Gizmos.drawn);
    }
}
