/*
 * Drives the menu and intro scenes through the simulated host. Each test loads a scene, sometimes
 * configuring it in the load callback, then clicks, drags the icon strip or sends messages
 * directly. It checks fades, icon visibility, strip position and which scene ends up loaded. Click
 * presses and releases at the same screen point over two frames.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static void Click(Vector3 p)
    {
        Host.SetMouse(p, true);
        Host.Frame();
        Host.SetMouse(p, false);
        Host.Frame();
    }

    static void Drag(GameObject strip, float worldX)
    {
        // Presses the mouse at a screen x derived from worldX and sends OnMouseDrag directly. For
        // example, worldX 9 gives 512 + 9 * 38.4 = 857.6.
        Host.SetMouse(new Vector3(512 + worldX * 38.4f, 384, 0), true);
        strip.SendMessage("OnMouseDrag");
    }

    [Fact]
    public void Splash_FadesInHoldsFadesOutEach_AClickEndsOnlyTheCurrent_ThenShowsMenuAndCollidersLater_NotOnReturn()
    {
        // Three splash textures use fade speed 2 and a one-second hold. A quarter second in, alpha
        // is about one half.
        Texture2D[] textures = { new Texture2D(1024, 768), new Texture2D(1024, 768), new Texture2D(1024, 768) };
        Load("MainMenu", () =>
        {
            Launch.BuildMainMenu();
            Splash s = Launch.MenuSplash;
            s.SplashTextures = textures;
            s.UpTimeSpeed = s.DownTimeSpeed = 2;
            s.WaitingTime = 1;
        });
        GUITexture tex = Launch.MenuSplash.splash;
        MeshRenderer icon = Launch.Icons[0].GetComponent<MeshRenderer>();
        Collider box = Launch.Icons[0].collider;
        Assert.False(icon.enabled || box.enabled);
        Host.Run(0.25f);
        Assert.InRange(tex.color.a, 0.4f, 0.6f);
        Host.Run(0.75f);
        Assert.True(tex.color.a >= 1f);
        // A click during the first splash's hold ends only that splash. A second later the second
        // texture is fully shown, and 0.75 s after that it is part way through a fade.
        Click(Vector3.zero);
        Host.Run(1f);
        Assert.True(tex.texture == textures[1] && tex.color.a >= 1f);
        Host.Run(0.75f);
        Assert.InRange(tex.color.a, 0.1f, 0.9f);
        Host.Run(2f);
        Assert.Same(textures[2], tex.texture);
        // Right after the last texture the icons are still hidden and HasShownSplash is unset.
        // Both appear 0.6 s later, the Splash is destroyed, and the icon colliders turn on after a
        // further 0.5 s.
        Assert.False(icon.enabled || StateController.HasShownSplash);

        Host.Run(0.6f);
        Assert.True(icon.enabled && StateController.HasShownSplash);
        Assert.False(box.enabled);
        Assert.Null(Object.FindObjectOfType(typeof(Splash)));
        Host.Run(0.5f);
        Assert.True(box.enabled);

        // Loading MainMenu again once the splash has been shown creates no Splash. The icons and
        // their colliders are enabled at once.
        Load("MainMenu");
        Assert.Null(Object.FindObjectOfType(typeof(Splash)));
        Assert.True(Launch.Icons[0].GetComponent<MeshRenderer>().enabled && Launch.Icons[0].collider.enabled);
    }

    [Fact]
    public void MainMenu_ClickSkipsSplash_StripDragsDamped_TapsLoadOrOpenUrl_StripComesBack()
    {
        // From the Preloader a single click skips the splash.
        Load("Preloader");
        Host.Run(0.2f);
        Vector3 centre = new Vector3(512, 384, 0);
        Click(centre);
        Host.Frame();
        Assert.True(StateController.HasShownSplash);
        Host.Run(0.5f);

        GameObject strip = Launch.IconStrip;
        Host.SetMouse(centre, true);
        strip.SendMessage("OnMouseDown");
        // The first drag from the centre leaves the strip at 0 and the second moves it to 3. A
        // drag to -60 reaches only -54, and after the drag to -8.5 and release the strip rests at
        // -8.5.
        Drag(strip, 9);
        Assert.Equal(0f, strip.transform.position.x);
        Drag(strip, 9);
        Assert.Equal(3f, strip.transform.position.x, 3);
        Drag(strip, -60);
        Assert.Equal(-54f, strip.transform.position.x, 3);
        Drag(strip, -8.5f);
        strip.SendMessage("OnMouseUp");
        Host.Frame();
        Assert.Equal(-8.5f, strip.transform.position.x, 3);

        // Output captures what the tap writes. Tapping icon 3 logs an OpenURL call, and tapping
        // icon 0 loads Intro.
        string url = Output(() => Launch.Tap(strip, Camera.main.WorldToScreenPoint(Launch.Icons[3].transform.position)));
        Assert.Contains("OpenURL http://m.partner.example", url);
        Launch.Tap(strip, Camera.main.WorldToScreenPoint(Launch.Icons[0].transform.position));
        Assert.Equal("Intro", Application.loadedLevelName);

        // With HasPlayed set, the reloaded menu keeps the strip at -8.5, and icon 0 now loads
        // Sequencer.
        StateController.SetHasPlayed(true);
        Load("MainMenu");
        strip = Launch.IconStrip;
        Assert.Equal(-8.5f, strip.transform.position.x, 3);
        Launch.Tap(strip, Camera.main.WorldToScreenPoint(Launch.Icons[0].transform.position));
        Assert.Equal("Sequencer", Application.loadedLevelName);
    }

    [Fact]
    public void OtherMainMenus_ActionButtonWebClickAndGuiButtonsLoadTheirScenes()
    {
        GameObject web = null;
        // The scene has a main camera at z -10 and a 2 x 2 collider carrying the web menu
        // components. A click at (275, 738) loads Book, a click at (700, 384) leaves the scene
        // unchanged, and a centre click loads Sequencer.
        Host.AddScene("WebMainMenu", () =>
        {
            Launch.BuildLoadingScreen();
            GameObject cam = new GameObject("Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            web = new GameObject("Web");
            web.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            web.AddComponent<WebMainMenuInlput>();
            web.AddComponent<TestMainMenu>();
            web.AddComponent<MenuMainActionBtn>();
        });
        Load("WebMainMenu");
        Click(new Vector3(275, 738, 0));
        Host.Frame();
        Assert.Equal("Book", Application.loadedLevelName);

        Load("WebMainMenu");
        Click(new Vector3(700, 384, 0));
        Host.Frame();
        Assert.Equal("WebMainMenu", Application.loadedLevelName);
        Click(new Vector3(512, 384, 0));
        Host.Frame();
        Assert.Equal("Sequencer", Application.loadedLevelName);

        Load("WebMainMenu");
        // Sending GameIconPressed directly also loads Sequencer.
        web.SendMessage("GameIconPressed");
        Host.Frame();
        Assert.Equal("Sequencer", Application.loadedLevelName);
    }

    [Fact]
    public void Intro_SlidesFillTheScreen_ClickMovesOn_AfterLastRecordsSeenAndLoadsFirstLevel()
    {
        FullScreenIntro intro = null;
        Texture2D wide = new Texture2D(1920, 1080), second = new Texture2D(1024, 768);
        Load("Intro", () =>
        {
            Launch.BuildLoadingScreen();
            intro = new GameObject("Intro").AddComponent<FullScreenIntro>();
            intro.splash = intro.gameObject.AddComponent<GUITexture>();
            intro.SplashTextures = new Texture2D[] { wide, second };
            intro.UpTimeSpeed = intro.DownTimeSpeed = 2;
        });
        // The asserted inset matches scaling 1920 x 1080 to a height of 768, giving a width of
        // 1920 * 768 / 1080 = 1365.33. Centring that on a width of 1024 gives an x of (1024 -
        // 1365.33) / 2 = -170.67.
        Rect r = intro.splash.pixelInset;
        Assert.Equal(-170.67f, r.x, 2);
        Assert.Equal(1365.33f, r.width, 2);
        Assert.Equal(768f, r.height, 2);
        Host.Run(2f);
        Assert.True(intro.splash.color.a >= 1f);
        Assert.Same(wide, intro.splash.texture);
        Assert.False(StateController.GetHasSeenIntro());

        // Each click moves on. 0.6 s after the first click the second slide is still fading in.
        // After the last click the scene stays Intro for 0.5 s, then loads level_s01e01 and
        // records the intro as seen.
        Click(Vector3.zero);
        Host.Run(0.6f);
        Assert.Same(second, intro.splash.texture);
        Assert.True(intro.splash.color.a < 0.5f);
        Click(Vector3.zero);
        Host.Run(0.5f);
        Assert.Equal("Intro", Application.loadedLevelName);
        Host.Run(0.6f);
        Assert.Equal("level_s01e01", Application.loadedLevelName);
        Assert.True(StateController.GetHasSeenIntro());
    }
}
