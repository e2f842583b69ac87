/*
 * Exercises a loaded level end to end through a simulated host. Helpers press keys for a set
 * number of frames, send pointer events to touch buttons and click world points through a camera,
 * while Host.Run and Host.Frame advance time so the monkeys, camera, panels and props can react.
 * Each test loads a fresh level, sometimes adding objects through the load callback, drives input,
 * then asserts positions, states, scene names and saved completion. Every key press ends with a
 * released frame, so code that reads key-down and key-up edges sees both.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>A pointer event on a touch button, over another button (none: released).</summary>
    static void Touch(UIActionBtn btn, POINTER_INFO.INPUT_EVENT evt, UIActionBtn over)
    {
        // The pointer counts as active only while it is over some button. Its hit collider is the
        // button it is over, so a DRAG that ends on a different button reports that button as the
        // one under the pointer.
        POINTER_INFO p = new POINTER_INFO { evt = evt, active = over != null };
        if (over != null) p.hitInfo.collider = over.collider;
        btn.OnInput(ref p);
    }

    /// <summary>
    /// Holds the key through the given number of frames, then releases it and runs one more frame.
    /// With frames = 5 the key is down for five frames and the release is seen on the sixth.
    /// </summary>
    static void Key(KeyCode key, int frames = 1)
    {
        Host.SetKey(key, true);
        for (int i = 0; i < frames; i++) Host.Frame();
        Host.SetKey(key, false);
        Host.Frame();
    }

    /// <summary>
    /// Projects the world point to the screen through the given camera and presses the mouse there
    /// for one frame. It then releases the mouse at the screen origin for a second frame.
    /// </summary>
    static void Click(Camera cam, Vector3 world)
    {
        Host.SetMouse(cam.WorldToScreenPoint(world), true);
        Host.Frame();
        Host.SetMouse(Vector3.zero, false);
        Host.Frame();
    }

    /// <summary>
    /// Reads the saved state for the level, so it shows what completion code stored, not which
    /// scene is loaded.
    /// </summary>
    static bool Completed(GameEnum.LevelEnum level) { return StateController.Load(level).IsCompleted; }

    [Fact]
    public void Controls_KeysTouchAndClicksMoveAndSwitchTheChosenMonkeyAfterTheWait_CameraFollows()
    {
        Level level = Level.Load();
        Transform marco = level.Marco.transform, lulu = level.Lulu.transform, cam = level.Cam.transform;
        // Five frames of right arrow straight after loading leave Marco at -3, his start x, so
        // input is ignored during the start wait.
        Key(KeyCode.RightArrow, 5);
        Assert.Equal(-3f, marco.position.x, 3);

        // After half a second the same five frames move Marco half a unit, from -3 to -2.5.
        Host.Run(0.5f);
        Key(KeyCode.RightArrow, 5);
        Assert.Equal(-2.5f, marco.position.x, 3);
        Key(KeyCode.UpArrow);
        Assert.True(marco.position.y > 0.2f);
        // Two seconds let the camera catch up, so its x must match Marco's to one decimal place.
        Host.Run(2);
        Assert.Equal(marco.position.x, cam.position.x, 1);

        // Space switches the chosen monkey. Toggle state 1 goes with Lulu being moved by the touch
        // buttons, starting from x = 3.
        Key(KeyCode.Space);
        KeyHandler k = level.Keys;
        Assert.Equal(1, k.CharToggleBtn.StateNum);
        // Holding Left for 0.1 s moves Lulu from 3 to 2.5, and holding Right for 0.1 s brings her
        // back to 3.
        Touch(k.Left, POINTER_INFO.INPUT_EVENT.PRESS, k.Left);
        Host.Run(0.1f);
        Assert.Equal(2.5f, lulu.position.x, 3);
        Touch(k.Left, POINTER_INFO.INPUT_EVENT.RELEASE, null);
        Touch(k.Right, POINTER_INFO.INPUT_EVENT.PRESS, k.Right);
        Host.Run(0.1f);
        Assert.Equal(3f, lulu.position.x, 3);
        // The drag ends over Left. The later checks expect Lulu at 2.5, half a unit left of where
        // the Right press left her, while Marco stays at -2.5.
        Touch(k.Right, POINTER_INFO.INPUT_EVENT.DRAG, k.Left);
        Host.Run(0.1f);
        Touch(k.Right, POINTER_INFO.INPUT_EVENT.RELEASE, null);
        Touch(k.Jump, POINTER_INFO.INPUT_EVENT.PRESS, k.Jump);
        Host.Frame();
        Assert.True(lulu.position.y > 0.1f);
        Host.Run(2);
        Assert.Equal(2.5f, lulu.position.x, 3);
        Assert.Equal(-2.5f, marco.position.x, 3);
        Assert.Equal(lulu.position.x, cam.position.x, 1);

        // Clicking just above Marco through the game camera chooses him again and sets the toggle
        // back to 0. The left arrow then moves him from -2.5 back to -3.
        Click(level.Cam.GetCam(), marco.position + Vector3.up);
        Assert.Equal(0, level.Keys.CharToggleBtn.StateNum);
        Key(KeyCode.LeftArrow, 5);
        Assert.Equal(-3f, marco.position.x, 3);
    }

    [Fact]
    public void PauseAndRestart_PToggles_RResetsMonkeysAndRebuildsResetables()
    {
        GameObject original = null;
        // The builder adds a Resetable that holds a crate child at local x 5 with a sphere
        // collider. The copies function finds every active sphere collider, which is how the test
        // counts the crates.
        Level level = Level.Load(extra: l =>
        {
            Resetable r = l.Add("Resetable", Vector3.zero).AddComponent<Resetable>();
            r.Original = original = new GameObject("Crate");
            original.transform.parent = r.transform;
            original.transform.localPosition = new Vector3(5, 0, 0);
            original.AddComponent<SphereCollider>();
        });
        Func<SphereCollider[]> copies = () => (SphereCollider[])UnityEngine.Object.FindObjectsOfType(typeof(SphereCollider));
        // R before input is on restarts without pausing.
        Key(KeyCode.R);
        Assert.True(Time.timeScale == 1 && !level.Background.FadeLayer.enabled);
        // After 0.6 s the original crate is inactive. An active crate with a sphere collider
        // exists and is moved to (9, 9), so the restart can be seen to rebuild it.
        Host.Run(0.6f);
        Assert.False(original.active);
        copies()[0].transform.position = new Vector3(9, 9, 0);
        // Marco, and then Lulu after Space, each get five frames of right arrow. This takes both
        // away from their start positions before the restart.
        Key(KeyCode.RightArrow, 5);
        Assert.Equal(-2.5f, level.Marco.transform.position.x, 3);
        Key(KeyCode.Space);
        Key(KeyCode.RightArrow, 5);

        // P opens the InPause panel, shows the fade layer and sets timeScale to 0. The left arrow
        // then leaves Lulu at 3.5, so movement input is ignored while paused.
        Key(KeyCode.P);
        Assert.Equal("InPause", level.PanelManager.CurrentPanel.name);
        Assert.True(level.Background.FadeLayer.enabled);
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.LeftArrow, 5);
        Assert.Equal(3.5f, level.Lulu.transform.position.x, 3);

        // A second P returns to InGame and restores timeScale to 1. The fade layer is off one
        // second later.
        Key(KeyCode.P);
        Assert.Equal("InGame", level.PanelManager.CurrentPanel.name);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(1);
        Assert.False(level.Background.FadeLayer.enabled);

        // R pressed while paused restarts the level unpaused. Both monkeys are back at -3 and 3,
        // and exactly one crate copy exists again at x 5 while the original stays inactive.
        Key(KeyCode.P);
        Key(KeyCode.R);
        Host.Run(0.1f);
        Assert.Equal("InGame", level.PanelManager.CurrentPanel.name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector3(-3, 0, 0), level.Marco.transform.position);
        Assert.Equal(new Vector3(3, 0, 0), level.Lulu.transform.position);
        SphereCollider[] now = copies();
        Assert.Single(now);
        Assert.Equal(new Vector3(5, 0, 0), now[0].transform.position);
        Assert.False(original.active);
    }

    [Fact]
    public void LevelComplete_LuluStillInTheBirdsTriggerCatchesIt_GoToNextCompletesAndLoadsTheNext()
    {
        // The sequencer last held a world without this level.
        PersistentAudioController.Instance.SequencerAudioSource.Initialize(new GameObject("OtherWorld").AddComponent<SequencerLevelCluster>());
        Level level = Level.Load();
        Host.Run(0.6f);
        Key(KeyCode.Space);
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Run(3);
        // Lulu enters the bird's trigger and does not leave it. Marco only passes through it.
        level.Bird.SendMessage("OnTriggerEnter", level.Lulu.collider);
        // Marco passes through the bird's trigger.
        level.Marco.transform.position = new Vector3(20, 0, 0);
        level.Bird.SendMessage("OnTriggerEnter", level.Marco.collider);
        level.Marco.transform.position = new Vector3(25, 0, 0);
        level.Bird.SendMessage("OnTriggerExit", level.Marco.collider);
        // With right still held, the key handler still exists 0.3 s after Marco leaves. It is gone
        // 0.3 s after the key is released, and there is no current panel and no fade layer.
        Host.Run(0.3f);
        Assert.True(level.Keys != null);
        Host.SetKey(KeyCode.RightArrow, false);
        Host.Run(0.3f);
        Assert.True(level.Keys == null);
        Assert.Null(level.PanelManager.CurrentPanel);
        Assert.False(level.Background.FadeLayer.enabled);
        // One second later the game camera has a field of view under 5, sits near x 18 and the
        // fade layer is back on. The game over button's renderer appears, with its collider
        // enabled, only a further second later.
        Host.Run(1);
        Camera cam = level.Cam.GetCam();
        Assert.True(cam.fov < 5);
        Assert.Equal(18f, cam.transform.position.x, 1);
        Assert.True(level.Background.FadeLayer.enabled);
        Renderer button = level.GameOver.GetComponentsInChildren<Renderer>()[0];
        Assert.False(button.enabled);
        Host.Run(1);
        Assert.True(button.enabled && button.collider.enabled);
        Host.Run(2);
        // Clicking that button through the game over GUI camera saves level_s01e01 as completed
        // and loads level_s01e02.
        Click(level.GameOver.GUICam, button.transform.position);
        Assert.True(Completed(GameEnum.LevelEnum.level_s01e01));
        Assert.Equal("level_s01e02", Application.loadedLevelName);
    }

    [Fact]
    public void LevelComplete_RestartReloadsUncompleted_LevelCompleterSequencerButtonAndDummyLevelComplete()
    {
        // The builder adds a LevelCompleter goal at the origin.
        Level level = Level.Load(extra: l => l.Add("Goal", Vector3.zero).AddComponent<LevelCompleter>());
        MonkeyMarco first = level.Marco;
        // The second game over button restarts the level. One frame later the old Marco is
        // destroyed and a new one exists, and the level is still not saved as completed.
        level.GameOver.GetComponentsInChildren<GameOverButton>()[1].ButtonPres();
        Host.Frame();
        Assert.True(first == null && level.Marco != null);
        Assert.False(Completed(GameEnum.LevelEnum.level_s01e01));

        // The goal needs both monkeys. Marco alone leaves the level uncompleted, and Lulu's entry
        // then completes it and loads the Sequencer scene.
        LevelCompleter goal = (LevelCompleter)UnityEngine.Object.FindObjectOfType(typeof(LevelCompleter));
        goal.SendMessage("OnTriggerEnter", level.Marco.collider);
        Host.Frame();
        Assert.False(Completed(GameEnum.LevelEnum.level_s01e01));
        goal.SendMessage("OnTriggerEnter", level.Lulu.collider);
        Host.Frame();
        Assert.True(Completed(GameEnum.LevelEnum.level_s01e01));
        Assert.Equal("Sequencer", Application.loadedLevelName);

        // In level_s01e02 the first button is switched to the GoToSeqeuncer type. Pressing it
        // completes that level and loads Sequencer.
        level = Level.Load("level_s01e02");
        GameOverButton next = level.GameOver.GetComponentsInChildren<GameOverButton>()[0];
        next.ButtonType = GameOverButton.GameOverButtonEnum.GoToSeqeuncer;
        next.ButtonPres();
        Host.Frame();
        Assert.True(Completed(GameEnum.LevelEnum.level_s01e02));
        Assert.Equal("Sequencer", Application.loadedLevelName);

        // This scene holds only a TestDummyLevel. A click at (100, 728) followed by two frames
        // must complete DummyLevel and load Sequencer.
        Load("DummyLevel", () => new GameObject("Dummy").AddComponent<TestDummyLevel>());
        Host.SetMouse(new Vector3(100, 728, 0), true);
        Host.Frame();
        Host.SetMouse(new Vector3(100, 728, 0), false);
        Host.Frame();
        Host.Frame();
        Assert.True(Completed(GameEnum.LevelEnum.DummyLevel));
        Assert.Equal("Sequencer", Application.loadedLevelName);
    }

    [Fact]
    public void Together_MarcoPushesCarriesAndRollsOffLuluByTheirHeights()
    {
        Level level = Level.Load();
        MonkeyMarco marco = level.Marco;
        MonkeyLulu lulu = level.Lulu;
        // After the start wait Marco walks right for a second.
        Host.Run(0.6f);
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Run(1);
        // On contact Lulu's scale x flips to -1. Ten frames of contact with right held push her to
        // about 3.88, and her scale x returns to 1.
        marco.SendMessage("OnTriggerEnter", lulu.collider);
        Host.Frame();
        Assert.Equal(-1f, lulu.transform.localScale.x);
        for (int i = 0; i < 10; i++) { marco.SendMessage("OnTriggerStay", lulu.collider); Host.Frame(); }
        Assert.Equal(3.88f, lulu.transform.position.x, 2);
        Assert.Equal(1f, lulu.transform.localScale.x);
        Host.SetKey(KeyCode.RightArrow, false);
        marco.SendMessage("OnTriggerExit", lulu.collider);

        // Lulu placed 1.5 above Marco ends up parented to his ClimbPos, 2 above him, after ten
        // frames of right arrow. Leaving the trigger parents her to the world again.
        lulu.transform.position = marco.transform.position + new Vector3(0, 1.5f, 0);
        marco.SendMessage("OnTriggerEnter", lulu.collider);
        Host.Frame();
        marco.SendMessage("OnTriggerExit", lulu.collider);
        Host.Run(0.3f);
        Key(KeyCode.RightArrow, 10);
        Assert.Same(marco.ClimbPos, lulu.transform.parent);
        Assert.Equal(marco.transform.position + new Vector3(0, 2, 0), lulu.transform.position);
        marco.SendMessage("OnTriggerExit", lulu.collider);
        Assert.Same(level.World.transform, lulu.transform.parent);

        // Marco placed 2 above and 0.3 right of Lulu ends up more than 3 to her right within 0.3
        // s, and her rejectMarco clip plays.
        marco.transform.position = lulu.transform.position + new Vector3(0.3f, 2, 0);
        marco.SendMessage("OnTriggerEnter", lulu.collider);
        Host.Run(0.3f);
        Assert.True(marco.transform.position.x > lulu.transform.position.x + 3);
        Assert.True(lulu.GetComponentInChildren<Animation>().IsPlaying("rejectMarco"));
    }

    /// <summary>
    /// Builds a T at (x, y) with a box collider, a rigidbody, an audio source and one generated
    /// push clip of 44100 mono samples at 44100 Hz, which is one second long.
    /// </summary>
    static T Body<T>(Level l, string name, float x, float y) where T : Interactable
    {
        GameObject go = l.Add(name, new Vector3(x, y, 0));
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<AudioSource>();
        T body = go.AddComponent<T>();
        body.PushSounds = new[] { AudioClip.Create("push", 44100, 1, 44100, false) };
        return body;
    }

    [Fact]
    public void Props_MonkeysPushMoveableInteractablesAndRideMovingOnes()
    {
        Crate crate = null, stone = null;
        // Only the crate is marked moveable. The stone sits 3 units further left and is not.
        Level level = Level.Load(extra: l =>
        {
            crate = Body<Crate>(l, "Crate", -1.5f, 0.5f);
            crate.IsMoveable = true;
            stone = Body<Crate>(l, "Stone", -4.5f, 0.5f);
        });
        MonkeyMarco marco = level.Marco;
        CharacterController cc = marco.GetComponent<CharacterController>();
        Host.Run(0.6f);
        // Marco hits the crate on his right and the stone on his left in the same frame. Only the
        // moveable crate gets x velocity 4 and plays its push sound, and Marco plays push.
        marco.SendMessage("OnControllerColliderHit", new ControllerColliderHit(cc, crate.collider, Vector3.right));
        marco.SendMessage("OnControllerColliderHit", new ControllerColliderHit(cc, stone.collider, Vector3.left));
        Host.Frame();
        Assert.Equal(4f, crate.rigidbody.velocity.x, 3);
        Assert.True(crate.audio.isPlaying);
        Assert.True(marco.GetComponentInChildren<Animation>().IsPlaying("push"));
        Assert.Equal(Vector3.zero, stone.rigidbody.velocity);

        // Marco standing on the crate rides it: moving the crate one unit right takes him from
        // -1.5 to -0.5 in one frame. A jump parents him to the world again, and the crate's audio
        // stops.
        marco.transform.position = new Vector3(-1.5f, 1, 0);
        marco.SendMessage("OnControllerColliderHit", new ControllerColliderHit(cc, crate.collider, Vector3.down));
        crate.transform.position += Vector3.right;
        Host.Frame();
        Assert.Equal(-0.5f, marco.transform.position.x, 3);
        crate.rigidbody.velocity = Vector3.zero;
        Key(KeyCode.UpArrow);
        Assert.Same(level.World.transform, marco.transform.parent);
        Assert.False(crate.audio.isPlaying);
    }

    [Fact]
    public void Props_AnAttachableSwingsOnItsLastPartnerAndFallsWhenNoneIsLeft()
    {
        ElectricWire wire = null;
        Explosives[] bombs = new Explosives[2];
        InteractableWithJoint near = null, far = null;
        Attachable plank = null;
        // A fuse box that starts on and stays on feeds one grounded wire. Bombs sit at x 0 and 7,
        // beside the joints at x 1 and 6, and the kinematic plank at x 3 is connected to both
        // joints.
        Level level = Level.Load(extra: l =>
        {
            FuseBox fuse = l.Add("Fuse", new Vector3(0, 20, 0)).AddComponent<FuseBox>();
            fuse.gameObject.AddComponent<AudioSource>();
            fuse.IsInitiallyOn = true;
            fuse.AutomaticOff = false;
            GameObject w = l.Add("Wire", new Vector3(0, 30, 0));
            w.AddComponent<ParticleSystem>();
            wire = w.AddComponent<ElectricWire>();
            wire.IsGrounded = true;
            wire.SlideCollider = w.AddComponent<BoxCollider>();
            fuse.Wires = new System.Collections.Generic.List<ElectricWire> { wire };
            ParticleSystem boom = l.Add("Boom", Vector3.zero).AddComponent<ParticleSystem>();
            for (int i = 0; i < 2; i++)
            {
                bombs[i] = Body<Explosives>(l, "Bomb", i * 7, 10);
                bombs[i].ExplosionParticles = boom;
            }
            near = Body<InteractableWithJoint>(l, "Near", 1, 10);
            far = Body<InteractableWithJoint>(l, "Far", 6, 10);
            near.IsDestructable = far.IsDestructable = true;
            plank = Body<Attachable>(l, "Plank", 3, 10);
            plank.rigidbody.isKinematic = true;
            plank.ConnectedTo = new System.Collections.Generic.List<InteractableWithJoint> { near, far };
            plank.CollisionSounds = plank.PushSounds;
        });
        Host.Frame();
        // After the first bomb touches the wire, the plank's hinge targets the far joint and the
        // plank stops being kinematic. By 0.4 s the near joint and the first bomb are destroyed,
        // and the plank is kinematic again with its collider on.
        wire.SendMessage("OnTriggerEnter", bombs[0].collider);
        Assert.Same(far.rigidbody, plank.GetComponent<HingeJoint>().connectedBody);
        Assert.False(plank.rigidbody.isKinematic);
        Host.Run(0.4f);
        Assert.True(near == null && bombs[0] == null && far != null);
        Assert.True(plank.rigidbody.isKinematic && plank.collider.enabled);

        // The second bomb removes the far joint as well. The hinge is gone and the moving plank
        // falls with its collider on. Once its velocity is zeroed it becomes kinematic, plays
        // audio and turns its collider off.
        wire.SendMessage("OnTriggerEnter", bombs[1].collider);
        plank.rigidbody.velocity = Vector3.down * 3;
        Host.Run(0.5f);
        Assert.True(far == null && plank.GetComponent<HingeJoint>() == null);
        Assert.False(plank.rigidbody.isKinematic);
        Assert.True(plank.collider.enabled);
        plank.rigidbody.velocity = Vector3.zero;
        Host.Run(0.05f);
        Assert.True(plank.rigidbody.isKinematic && plank.audio.isPlaying);
        Assert.False(plank.collider.enabled);
    }
}
