/*
 * Builds a platform level's objects in code as the builder of a scene registered with the host,
 * then loads that scene and runs one frame so the scripts start. Load runs build first and then
 * the extra callback, so the callback can use Marco, Lulu and World, and add props through Add
 * under World as the scene's own props are. The Level object keeps references to the scripts it
 * built. Parts that a script uses, such as colliders, audio and animations, go on an object before
 * the script is added.
 */
using System;
using UnityEngine;

/// <summary>
/// A platform level as its scene holds it: the ground, both monkeys, the bird, the key handler with
/// its touch buttons, the game camera, the panels, the fade background and the game-over buttons,
/// with the loading screen that the Preloader left.
/// </summary>
public class Level
{
    public MonkeyMarco Marco;
    public MonkeyLulu Lulu;
    public KeyHandler Keys;
    public GameCam Cam;
    public Bird Bird;
    public PanelAnimController Panels;
    public UIPanelManager PanelManager;
    public BackgroundController Background;
    public GameOverButtonsController GameOver;
    public GameObject World;

    /// <summary>Registers and loads the level; extra adds the objects a job needs.</summary>
    public static Level Load(string name = "level_s01e01", Action<Level> extra = null)
    {
        Level level = new Level();
        // The builder runs when LoadLevel loads the scene, so the fields are filled only then, and
        // not while this call registers it.
        Host.AddScene(name, () =>
        {
            level.build();
            if (extra != null) extra(level);
        });
        Application.LoadLevel(name);
        // One frame runs the scripts' start-up before the caller inspects them.
        Host.Frame();
        return level;
    }

    /// <summary>An object under the level's World, as the level's props are.</summary>
    public GameObject Add(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = World.transform;
        go.transform.position = position;
        return go;
    }

    /// <summary>An Animation on a child, holding every AnimController clip.</summary>
    public static Animation Anims(GameObject owner, float length = 0.5f)
    {
        // The Animation sits on a child named after the owner plus Model; every AnimEnum name
        // becomes a clip of the given length, 0.5 s by default, so Plays can check any clip.
        GameObject model = new GameObject(owner.name + "Model");
        model.transform.parent = owner.transform;
        Animation anim = model.AddComponent<Animation>();
        foreach (AnimController.AnimEnum a in Enum.GetValues(typeof(AnimController.AnimEnum)))
            anim.AddClip(new AnimationClip { length = length }, a.ToString());
        return anim;
    }

    public Pig Pig(Vector3 position, bool searchForTrampoline = false)
    {
        GameObject go = Add("Pig", position);
        // A capsule centred 1 up with the default height 2 spans from the pig's feet to 2 above
        // them, so at y 0 it stands on the ground.
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<AnimController>();
        Anims(go);
        Pig pig = go.AddComponent<Pig>();
        pig.InitiallySearchForTrampoline = searchForTrampoline;
        return pig;
    }

    /// <summary>
    /// Finds the first Animation under the component, which is the child that Anims adds.
    /// </summary>
    public static bool Plays(Component c, string clip) { return c.GetComponentInChildren<Animation>().IsPlaying(clip); }

    public T Monkey<T>(string name, Vector3 position) where T : MonkeyController
    {
        GameObject go = Add(name, position);
        CharacterController cc = go.AddComponent<CharacterController>();
        // Centred 1 up with height 2, the controller's bottom is at the monkey's position, so Move
        // lands it on the ground top at y 0.
        cc.center = new Vector3(0, 1, 0);
        go.AddComponent<AudioSource>();
        go.AddComponent<AnimController>();
        Anims(go);
        return go.AddComponent<T>();
    }

    static UIActionBtn button(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<BoxCollider>();
        return go.AddComponent<UIActionBtn>();
    }

    void build()
    {
        // A loading screen is built only when none exists, so the one already there is kept.
        if (UnityEngine.Object.FindObjectOfType(typeof(LoadingScreen)) == null) Launch.BuildLoadingScreen();
        World = new GameObject("World");
        // The ground is 200 wide and 1 thick, centred at y -0.5, so its top is at y 0, where
        // objects placed at height 0 stand.
        Add("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(200, 1, 10);

        // Marco starts at x -3 and Lulu at 3; ClimbPos is 2 above Marco, and StunGunPos is 1 ahead
        // and 1 up.
        Marco = Monkey<MonkeyMarco>("Marco", new Vector3(-3, 0, 0));
        Marco.ClimbPos = new GameObject("ClimbPos").transform;
        Marco.ClimbPos.parent = Marco.transform;
        Marco.ClimbPos.localPosition = new Vector3(0, 2, 0);
        Marco.StunGunPos = new GameObject("StunGun").transform;
        Marco.StunGunPos.parent = Marco.transform;
        Marco.StunGunPos.localPosition = new Vector3(1, 1, 0);
        Lulu = Monkey<MonkeyLulu>("Lulu", new Vector3(3, 0, 0));

        GameObject bird = Add("Bird", new Vector3(20, 0, 0));
        bird.AddComponent<AudioSource>();
        bird.AddComponent<AnimController>();
        bird.AddComponent<BoxCollider>().isTrigger = true;
        Anims(bird);
        Bird = bird.AddComponent<Bird>();

        GameObject cam = new GameObject("GameCam");
        cam.AddComponent<Camera>();
        Cam = cam.AddComponent<GameCam>();
        Cam.FixedZPos = -20;
        Cam.BirdFOV = 30;
        Cam.MinFOV = 20;
        Cam.MaxFOV = 40;
        Cam.MonkeyMinDist = 2;
        Cam.MonkeyMaxDist = 10;
        // Both bounds span 100 by 40 around the origin, with no depth.
        Cam.PlayerBounds = new Bounds(Vector3.zero, new Vector3(100, 40, 0));
        Cam.CamBounds = new Bounds(Vector3.zero, new Vector3(100, 40, 0));

        // The GUI stands apart from the level, as its own layer does.
        GameObject gui = new GameObject("GUI");
        // Raised to y 1000, so the GUI's colliders lie far from the level's.
        gui.transform.position = new Vector3(0, 1000, 0);
        Camera guiCam = gui.AddComponent<Camera>();
        PanelManager = gui.AddComponent<UIPanelManager>();
        // One child with a UIPanel for each GamePanelEnum name, named after it.
        foreach (string panel in Enum.GetNames(typeof(PanelAnimController.GamePanelEnum)))
        {
            GameObject p = new GameObject(panel);
            p.transform.parent = gui.transform;
            p.AddComponent<UIPanel>();
        }

        GameObject overButtons = new GameObject("GameOverButtons");
        overButtons.transform.parent = gui.transform;
        overButtons.transform.localPosition = new Vector3(0, 0, 5);
        GameOver = overButtons.AddComponent<GameOverButtonsController>();
        GameOver.GUICam = guiCam;
        foreach (GameOverButton.GameOverButtonEnum type in new[] { GameOverButton.GameOverButtonEnum.GoToNext, GameOverButton.GameOverButtonEnum.Restart })
        {
            GameObject b = new GameObject(type.ToString());
            b.transform.parent = overButtons.transform;
            // GoToNext sits 3 to the left and Restart 3 to the right; both start with collider and
            // renderer off.
            b.transform.localPosition = new Vector3(type == GameOverButton.GameOverButtonEnum.Restart ? 3 : -3, 0, 0);
            b.AddComponent<BoxCollider>().enabled = false;
            b.AddComponent<MeshRenderer>().enabled = false;
            GameOverButton gob = b.AddComponent<GameOverButton>();
            gob.ButtonType = type;
            gob.NextLevel = GameEnum.LevelEnum.level_s01e02;
        }

        GameObject fade = new GameObject("FadeLayer");
        Background = fade.AddComponent<BackgroundController>();
        Background.FadeLayer = fade.AddComponent<MeshRenderer>();
        // The fade layer starts hidden.
        Background.FadeLayer.enabled = false;
        Background.GameOverMat = new Material();
        Background.PauseMat = new Material();
        Background.GameOverButtons = GameOver;

        Panels = gui.AddComponent<PanelAnimController>();
        Panels.MyPanelManager = PanelManager;
        Panels.BgController = Background;

        GameObject keys = new GameObject("KeyHandler");
        Keys = keys.AddComponent<KeyHandler>();
        // Each touch button is a child of the GUI object at its origin, with its own box collider.
        Keys.TimeToInitPlay = 0.5f;
        Keys.CharToggleBtn = keys.AddComponent<UIStateToggleBtn>();
        Keys.Left = button("Left", gui.transform);
        Keys.Right = button("Right", gui.transform);
        Keys.Jump = button("Jump", gui.transform);
    }
}
