// The start: does the engine's part at launch. It registers the persistent audio controller and the
// scenes Preloader and MainMenu as the game's scene files hold them, loads Preloader, runs frames
// until the splash is over, taps the Sequencer icon and runs on until the next scene has loaded.
using UnityEngine;

public static class Launch
{
    public const string AudioControllerPath = "Prefabs/PersistentAudioController";
    /// <summary>The main menu's splash, icon strip and icons, as the last MainMenu build made them.</summary>
    public static Splash MenuSplash;
    public static GameObject IconStrip;
    public static GameObject[] Icons;

    public static void Main()
    {
        Register();
        Application.LoadLevel("Preloader");
        for (int i = 0; i < 2000 && !StateController.HasShownSplash; i++) Host.Frame();
        // The menu's colliders come on half a second after the splash.
        Host.Run(0.6f);

        Tap(IconStrip, Camera.main.WorldToScreenPoint(Icons[0].transform.position));
        for (int i = 0; i < 50 && Application.loadedLevelName == "MainMenu"; i++) Host.Frame();
        Host.Frame();
    }

    /// <summary>A tap on a dragged object: press, one frame, release.</summary>
    public static void Tap(GameObject target, Vector3 screenPosition)
    {
        Host.SetMouse(screenPosition, true);
        target.SendMessage("OnMouseDown");
        Host.Frame();
        Host.SetMouse(screenPosition, false);
        target.SendMessage("OnMouseUp");
        Host.Frame();
    }

    public static void Register()
    {
        Host.AddResource(AudioControllerPath, AudioControllerPrefab());
        Host.AddScene("Preloader", BuildPreloader);
        Host.AddScene("MainMenu", BuildMainMenu);
    }

    /// <summary>Built inactive, so that it runs nothing before it is an asset.</summary>
    public static GameObject AudioControllerPrefab()
    {
        GameObject go = new GameObject("PersistentAudioController");
        go.active = false;
        go.AddComponent<AudioSource>();
        PersistentAudioController pac = go.AddComponent<PersistentAudioController>();
        pac.SequencerAudioSource = go.AddComponent<SequencerPersistentAudio>();
        return go;
    }

    public static void BuildPreloader()
    {
        Preloader preloader = new GameObject("Preloader").AddComponent<Preloader>();
        preloader.MusicClip = AudioClip.Create("MenuMusic", 44100 * 60, 2, 44100, false);
        BuildLoadingScreen();
    }

    /// <summary>The Preloader's loading screen, which stays for every later scene.</summary>
    public static LoadingScreen BuildLoadingScreen()
    {
        GameObject loading = new GameObject("LoadingScreen");
        loading.AddComponent<Camera>();
        LoadingScreen screen = loading.AddComponent<LoadingScreen>();
        loading.AddComponent<LevelLoadEvent>();
        screen.GameLoadingScreen = new GameObject("LoadingOverlay");
        screen.GameLoadingScreen.transform.parent = loading.transform;
        screen.GameLoadingScreen.AddComponent<GUITexture>();
        return screen;
    }

    public static void BuildMainMenu()
    {
        GameObject camera = new GameObject("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10f;
        camera.transform.position = new Vector3(0, 0, -10);

        Splash splash = MenuSplash = new GameObject("Splash").AddComponent<Splash>();
        splash.splash = splash.gameObject.AddComponent<GUITexture>();
        splash.SplashTextures = new Texture2D[] { new Texture2D(1024, 768) };

        GameObject strip = IconStrip = new GameObject("IconStrip");
        strip.transform.position = new Vector3(0, 0, 5);
        MultiControlEvent control = strip.AddComponent<MultiControlEvent>();
        control.MyCam = camera.GetComponent<Camera>();
        string[] icons = { "Sequencer", "AR", "Book", "Web" };
        Icons = new GameObject[icons.Length];
        for (int i = 0; i < icons.Length; i++)
        {
            GameObject icon = Icons[i] = new GameObject(icons[i]);
            icon.transform.parent = strip.transform;
            icon.transform.localPosition = new Vector3(control.gridSpace * i, 0, 0);
            icon.AddComponent<BoxCollider>().size = new Vector3(8, 8, 1);
            icon.AddComponent<MeshRenderer>();
            if (icons[i] == "Web") icon.AddComponent<MenuItemGummiTarzan>();
            else icon.AddComponent<MenuItem>().LevelToLoad = (GameEnum.LevelEnum)System.Enum.Parse(typeof(GameEnum.LevelEnum), icons[i]);
        }

        MainMenuActivator activator = new GameObject("MainMenuActivator").AddComponent<MainMenuActivator>();
        activator.ObjectsToAffect = new Transform[] { strip.transform };
    }
}
