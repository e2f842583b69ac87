/*
 * Tests for hazards, collectables and lifts that build a level through Level.Load, add props in
 * its extra callback, then drive the game by sending OnTriggerEnter and OnTriggerExit by hand and
 * advancing time with Host.Run and Host.Frame. Helpers build props with a collider, an AudioSource
 * and the script under test, register particle objects as resources, and shape wires, fuses, lifts
 * and their calls as the scene holds them. Most checks sit in pairs just before and just after a
 * clip, timer or trip should end, so the waits between them carry the expected durations.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Filter = SequencerFilterChoice.AudioFilterEnum;
using World = SequencerLevelCluster.ClusterEnum;

public class HazardTests : GameTest
{
    /// <summary>
    /// The collider, solid or trigger as asked, and the AudioSource are added before the script, so
    /// both already exist when the script is added.
    /// </summary>
    static T Prop<T>(Level l, string name, Vector3 pos, bool trigger) where T : Component
    {
        GameObject go = l.Add(name, pos);
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A solid prop with a Rigidbody, named after its type, so the tests can read the velocity a
    /// push gives it.
    /// </summary>
    static T Body<T>(Level l, Vector3 pos) where T : Interactable
    {
        T body = Prop<T>(l, typeof(T).Name, pos, false);
        body.gameObject.AddComponent<Rigidbody>();
        return body;
    }

    /// <summary>
    /// Registers a particle object as a resource under the name; copies made from it carry the
    /// (Clone) suffix that Count matches.
    /// </summary>
    static ParticleSystem Asset(string name)
    {
        GameObject go = new GameObject(name);
        ParticleSystem p = go.AddComponent<ParticleSystem>();
        Host.AddResource(name, go);
        return p;
    }

    /// <summary>
    /// Matches the whole name, so the registered original, which has no suffix, is never counted.
    /// </summary>
    static int Count(string name)
    {
        int n = 0;
        foreach (ParticleSystem p in Object.FindObjectsOfType(typeof(ParticleSystem))) if (p.name == name) n++;
        return n;
    }

    /// <summary>
    /// A wire counts as live while its own particle system plays; Wire turns playOnAwake off, so it
    /// plays only once the code starts it.
    /// </summary>
    static bool Live(ElectricWire w) { return w.GetComponent<ParticleSystem>().isPlaying; }

    /// <summary>
    /// The slide collider is a child box that the tests read as the wire's off state: enabled while
    /// the wire is dead, disabled while it is live.
    /// </summary>
    static ElectricWire Wire(Level l, Vector3 pos)
    {
        GameObject go = l.Add("Wire", pos);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<ParticleSystem>().playOnAwake = false;
        ElectricWire w = go.AddComponent<ElectricWire>();
        w.IsGrounded = true;
        w.SlideCollider = new GameObject("Slide").AddComponent<BoxCollider>();
        w.SlideCollider.transform.parent = go.transform;
        return w;
    }

    /// <summary>
    /// The fuse sits at x -3, where Marco starts, and powers only the given wire; the hum clip is
    /// 44100 samples at 44100 Hz, so one second long.
    /// </summary>
    static FuseBox Fuse(Level l, ElectricWire wire)
    {
        FuseBox fuse = Prop<FuseBox>(l, "Fuse", new Vector3(-3, 0, 0), true);
        fuse.Wires = new List<ElectricWire> { wire };
        fuse.OnSound = AudioClip.Create("Hum", 44100, 1, 44100, false);
        return fuse;
    }

    /// <summary>A lift as the scene holds it: body with the Rigidbody, platform, trigger with the Elevator.</summary>
    static Elevator Lift(Level l, Vector3 pos, float rise)
    {
        // The root holds the Rigidbody; the platform box is 4 wide and 1 tall, centred on the
        // root, so its top is 0.5 above pos.
        GameObject root = l.Add("Lift", pos);
        root.AddComponent<Rigidbody>();
        GameObject deck = new GameObject("Platform");
        deck.transform.parent = root.transform;
        deck.transform.localPosition = Vector3.zero;
        deck.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        GameObject zone = new GameObject("Zone");
        zone.transform.parent = deck.transform;
        zone.transform.localPosition = Vector3.zero;
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Centre 1.5 up with height 2 puts the zone from 0.5 to 2.5 above the deck, from its top
        // surface up through the space where riders stand.
        box.center = new Vector3(0, 1.5f, 0);
        box.size = new Vector3(4, 2, 1);
        Elevator lift = zone.AddComponent<Elevator>();
        // The tests read TargetPos as the height the deck travels: a lift at y 1.5 with rise 4
        // ends with its deck at 5.5.
        lift.TargetPos = new Vector3(0, rise, 0);
        // Riders are made children of this platform while carried, as the elevator test asserts.
        lift.ElevatorParenter = deck.transform;
        return lift;
    }

    /// <summary>The lift's call, with Lulu standing at it.</summary>
    static ElevatorTrigger Call(Level l, Elevator lift)
    {
        // The call sits at x -10, clear of both monkeys' starts at -3 and 3; Lulu is placed on it,
        // but the tests send the trigger themselves.
        ElevatorTrigger call = Prop<ElevatorTrigger>(l, "Call", new Vector3(-10, 0, 0), true);
        l.Lulu.transform.position = call.transform.position;
        call.ConnectedElevator = lift;
        return call;
    }

    [Fact]
    public void Collectable_OwnedIsGone_LuluCollectsItForTheWorldAndItGoesAfterItsClip()
    {
        // Both filters are saved as owned, each in a different world; the test then expects only
        // the Echo button to be gone after loading, so ownership counts only in the loaded level's
        // world.
        StateController.SaveWorldRelativeFilterInPrefs(World.LevelCluster1, Filter.Echo, 1);
        StateController.SaveWorldRelativeFilterInPrefs(World.LevelCluster2, Filter.LowPass, 1);
        ParticleSystem sparkle = Asset("Sparkle");
        CollectableButton owned = null, free = null;
        Level level = Level.Load(extra: l =>
        {
            owned = Prop<CollectableButton>(l, "Echo", new Vector3(5, 1, 0), true);
            owned.Button = Filter.Echo;
            free = Prop<CollectableButton>(l, "LowPass", new Vector3(6, 1, 0), true);
            free.Button = Filter.LowPass;
            free.Particles = sparkle;
            free.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "collected");
        });
        // A destroyed component compares equal to null through Object's == operator, which is how
        // these tests check for removal.
        Assert.True(owned == null);
        // Marco touching the button buys nothing; only Lulu's touch sets the purchase.
        free.SendMessage("OnTriggerEnter", level.Marco.collider);
        Assert.False(StateController.GetPurchaseState(Filter.LowPass));

        free.SendMessage("OnTriggerEnter", level.Lulu.collider);
        Assert.True(StateController.GetPurchaseState(Filter.LowPass));
        Assert.Equal(1, Count("Sparkle(Clone)"));
        Assert.True(free.GetComponent<Animation>().IsPlaying("collected"));
        // The clip lasts 0.5 s: at 0.46 s the button is still there, at 0.52 s it is gone, so
        // removal waits for the clip to end.
        Host.Run(0.46f);
        Assert.True(free != null);
        Host.Run(0.06f);
        Assert.True(free == null);
    }

    [Fact]
    public void Fuse_MarcoZapsItsWiresOnAndOff_LiveWireElectrifiesMonkeysAndPigs_LuluGetsTheFaultyReaction()
    {
        ElectricWire wire = null;
        FuseBox fuse = null;
        Pig pig = null, gone = null;
        Level level = Level.Load(extra: l =>
        {
            wire = Wire(l, new Vector3(3, 0.5f, 0));
            // Automatic switching is off, so only Marco's zaps change this wire.
            wire.IsGrounded = false;
            wire.LowerPos = -1;
            fuse = Fuse(l, wire);
            fuse.AutomaticOn = fuse.AutomaticOff = false;
            pig = l.Pig(new Vector3(5, 0, 0));
            gone = l.Pig(new Vector3(3, 0, 0));
        });
        // A pig walks off the unpowered wire.
        wire.SendMessage("OnTriggerEnter", gone.collider);
        // The pig is moved away before its exit is sent, and the test later expects it not to be
        // electrocuted.
        gone.transform.position = new Vector3(20, 0, 0);
        wire.SendMessage("OnTriggerExit", gone.collider);
        Host.Run(0.6f);
        Assert.True(wire.SlideCollider.enabled);
        // Lulu is on the wire while it is off; her touch on the fuse only plays faultyButton.
        wire.SendMessage("OnTriggerEnter", level.Lulu.collider);
        fuse.SendMessage("OnTriggerEnter", level.Lulu.collider);
        Assert.True(Level.Plays(level.Lulu, "faultyButton"));

        // Marco's touch plays stun, and the wire comes on between 0.38 and 0.42 s later, with the
        // fuse humming and the slide collider off.
        fuse.SendMessage("OnTriggerEnter", level.Marco.collider);
        Assert.True(Level.Plays(level.Marco, "stun"));
        Host.Run(0.38f);
        Assert.False(Live(wire));
        Host.Run(0.04f);
        Assert.True(Live(wire) && fuse.audio.isPlaying && !wire.SlideCollider.enabled);
        // A pig entering the live wire electrocutes it and also Lulu, who entered the wire while
        // it was dead.
        wire.SendMessage("OnTriggerEnter", pig.collider);
        Assert.True(Level.Plays(level.Lulu, "electrocuteOnWire") && Level.Plays(pig, "electrocuteOnWire"));
        Assert.False(Level.Plays(gone, "electrocuteOnWire"));
        // While the wire is live, holding the right arrow does not move Marco.
        float x = level.Marco.transform.position.x;
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Frame();
        Assert.Equal(x, level.Marco.transform.position.x);

        Host.SetKey(KeyCode.RightArrow, false);
        // Exit then enter is a second zap: after the same delay the wire dies, the hum stops, the
        // slide collider is back, the pig plays pigStop and Marco can walk again.
        fuse.SendMessage("OnTriggerExit", level.Marco.collider);
        fuse.SendMessage("OnTriggerEnter", level.Marco.collider);
        Host.Run(0.42f);
        Assert.False(Live(wire) || fuse.audio.isPlaying);
        Assert.True(wire.SlideCollider.enabled && Level.Plays(pig, "pigStop"));
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Frame();
        Assert.True(level.Marco.transform.position.x > x);
    }

    [Fact]
    public void Wire_TimersCycleIt_ExplosivesGoOffOnALiveWireOrStoredWhenItTurnsOn_DestroyingOrPushing()
    {
        ParticleSystem boom = Asset("Boom");
        ElectricWire wire = null;
        FuseBox fuse = null;
        Explosives live = null, stored = null, gone = null;
        Interactable brittle = null, loose = null, fixedOne = null;
        Level level = Level.Load(extra: l =>
        {
            wire = Wire(l, new Vector3(30, 0.5f, 0));
            fuse = Fuse(l, wire);
            // A null entry is placed ahead of the wire, and the test expects the fuse to pass over
            // it.
            fuse.Wires.Insert(0, null);
            fuse.IsInitiallyOn = true;
            // Read by the asserts below as on-time and off-time: the wire starts live, dies at
            // about 1 s and is back at about 1.5 s.
            fuse.OffTimer = 1;
            fuse.OnTimer = 0.5f;
            live = Body<Explosives>(l, new Vector3(10, 0.5f, 0));
            stored = Body<Explosives>(l, new Vector3(30, 0.5f, 0));
            gone = Body<Explosives>(l, new Vector3(50, 0.5f, 0));
            live.ExplosionParticles = stored.ExplosionParticles = gone.ExplosionParticles = boom;
            brittle = Body<Interactable>(l, new Vector3(32, 0.5f, 0));
            brittle.IsDestructable = true;
            loose = Body<Interactable>(l, new Vector3(28, 0.5f, 0));
            loose.IsMoveable = true;
            fixedOne = Body<Interactable>(l, new Vector3(31, 2, 0));
        });
        Assert.True(Live(wire));
        // Entering a live wire sets the explosive off at once: one Boom copy, and the explosive is
        // gone 0.1 s later.
        wire.SendMessage("OnTriggerEnter", live.collider);
        Assert.Equal(1, Count("Boom(Clone)"));
        Host.Run(0.1f);
        Assert.True(live == null);

        // At 1.02 s the wire is dead; stored enters and stays, while gone enters and leaves, so
        // only stored is still on the wire when power returns.
        Host.Run(0.92f);
        Assert.False(Live(wire));
        wire.SendMessage("OnTriggerEnter", stored.collider);
        wire.SendMessage("OnTriggerEnter", gone.collider);
        wire.SendMessage("OnTriggerExit", gone.collider);
        Host.Run(0.46f);
        Assert.True(stored != null && brittle != null && loose.rigidbody.velocity == Vector3.zero);

        // At 1.52 s the wire is live again: stored goes off, making the second Boom, and loose at
        // x 28, left of stored at x 30, is pushed toward negative x.
        Host.Run(0.04f);
        Assert.True(Live(wire));
        Assert.Equal(2, Count("Boom(Clone)"));
        Assert.True(loose.rigidbody.velocity.x < 0);
        // Marco zaps it off: it comes on OnTimer later and stays on OffTimer, no older timer left.
        fuse.SendMessage("OnTriggerEnter", level.Marco.collider);
        // With a zap delay of about 0.4 s, as in the fuse test, the wire dies near 0.4 s, returns
        // near 0.9 s and dies near 1.9 s, so it is live at 1.1 s and dead at 1.96 s.
        Host.Run(0.1f);
        Assert.True(stored == null && brittle == null);
        // gone left before the blast, and fixedOne is neither destructible nor movable, so the
        // explosion leaves both as they were.
        Assert.True(gone != null && fixedOne != null && fixedOne.rigidbody.velocity == Vector3.zero);
        Host.Run(1f);
        Assert.True(Live(wire));
        Host.Run(0.86f);
        Assert.False(Live(wire));
    }

    [Fact]
    public void Charge_RunsAlongItsWireAndMovesOnToAnotherWire()
    {
        Charge charge = null;
        GameObject first = null, second = null;
        Level.Load(extra: l =>
        {
            first = l.Add("WireA", new Vector3(0, 2, 0));
            second = l.Add("WireB", new Vector3(4, 1, 0));
            // Turning WireB 90 degrees about z makes its local x axis point along world y.
            second.transform.localEulerAngles = new Vector3(0, 0, 90);
            foreach (GameObject w in new[] { first, second })
            {
                w.tag = "Wire";
                w.AddComponent<BoxCollider>().isTrigger = true;
            }
            charge = new GameObject("Charge").AddComponent<Charge>();
            charge.transform.parent = first.transform;
            charge.transform.localPosition = new Vector3(1, 0, 0);
            // With first listed in grandparents, entering it again later leaves the charge on
            // second, as asserted below.
            charge.grandparents.Add(first);
        });
        // In 0.18 s the charge moves 0.05 along first's x axis: from local 1 to 1.05, which is
        // world (1.05, 2, 0).
        Host.Run(0.18f);
        Assert.Equal(new Vector3(1.05f, 2, 0), charge.transform.position);

        // Switching wires reparents the charge and puts it at world (4, 2, 0), on second's
        // vertical axis at first's height.
        charge.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        Assert.Same(second.transform, charge.transform.parent);
        charge.SendMessage("OnTriggerEnter", first.GetComponent<Collider>());
        Assert.Same(second.transform, charge.transform.parent);
        Assert.Equal(new Vector3(4, 2, 0), charge.transform.position);
        // In 0.2 s it moves 0.05 along second's turned axis, which now means up.
        Host.Run(0.2f);
        Assert.Equal(new Vector3(4, 2.05f, 0), charge.transform.position);
    }

    [Fact]
    public void Elevator_LuluCallsIt_ItCarriesMonkeysAndPigsUpAndBackOnEveryTripAndLetsThemGo()
    {
        Elevator lift = null;
        ElevatorTrigger call = null;
        Pig pig = null;
        Level level = Level.Load(extra: l =>
        {
            // The deck is centred at y 1.5 with its top at 2, so Marco at y 2 and the pig at (4,
            // 2) stand on it, inside the zone.
            lift = Lift(l, new Vector3(3, 1.5f, 0), 4);
            call = Call(l, lift);
            l.Marco.transform.position = new Vector3(3, 2, 0);
            pig = l.Pig(new Vector3(4, 2, 0));
        });
        Transform deck = lift.transform.parent, world = level.World.transform, marco = level.Marco.transform;
        lift.SendMessage("OnTriggerEnter", level.Marco.collider);
        lift.SendMessage("OnTriggerEnter", pig.collider);
        // Riders alone do not start the lift; the deck stays at 1.5 until the call is used.
        Host.Frame();
        Assert.Equal(1.5f, deck.position.y);

        call.SendMessage("OnTriggerEnter", level.Lulu.collider);
        Assert.True(Level.Plays(level.Lulu, "pushButton"));
        Host.Run(0.5f);
        // After 0.5 s both riders are deck children, and Marco's feet stay on the deck top, 0.5
        // above its centre.
        Assert.True(marco.parent == deck && pig.transform.parent == deck && deck.position.y > 2.5f);
        Assert.Equal(deck.position.y + 0.5f, marco.position.y, 3);
        Assert.Same(lift, level.Marco.currentElevator);
        // By 1.7 s the deck has reached 5.5; the riders are back under World, Marco is grounded at
        // 6, and the zone still holds both.
        Host.Run(1.2f);
        Assert.Equal(5.5f, deck.position.y, 3);
        Assert.True(marco.parent == world && pig.transform.parent == world && level.Marco.IsGrounded());
        Assert.True(level.Marco.currentElevator == null && lift.Contains(marco.gameObject) && lift.Contains(pig.gameObject));
        Assert.Equal(6, marco.position.y, 3);

        // Lulu steps off the call and back for each trip; Marco and the pig stay in the lift.
        for (int trip = 2; trip <= 3; trip++)
        {
            level.Lulu.transform.position = new Vector3(-14, 0, 0);
            call.SendMessage("OnTriggerExit", level.Lulu.collider);
            level.Lulu.transform.position = call.transform.position;
            call.SendMessage("OnTriggerEnter", level.Lulu.collider);
            Host.Run(1.7f);
            // Each new call takes the lift to the other end within 1.7 s, 5.5 down to 1.5 and
            // back, with both riders kept on the deck top.
            Assert.Equal(trip == 2 ? 1.5f : 5.5f, deck.position.y, 3);
            Assert.Equal(deck.position.y + 0.5f, marco.position.y, 3);
            Assert.Equal(deck.position.y + 0.5f, pig.transform.position.y, 3);
        }
    }

    [Fact]
    public void ElevatorTrigger_LuluArrivingInTheAirCallsOnceLandedFacingIt_MarcoGetsTheFaultyReactionUnlessHeLeftBeforeLanding()
    {
        Elevator lift = null;
        ElevatorTrigger call = null;
        Level level = Level.Load(extra: l =>
        {
            lift = Lift(l, new Vector3(10, 1.5f, 0), 4);
            call = Call(l, lift);
            // Lulu starts 3 up and 0.8 left of the call, so she reaches it in the air.
            l.Lulu.transform.position = new Vector3(-10.8f, 3, 0);
            l.Marco.transform.position = new Vector3(-8, 0, 0);
        });
        call.SendMessage("OnTriggerEnter", level.Lulu.collider);
        // At 0.4 s she has not landed and the lift has not moved; by 0.8 s she has, and it is
        // rising.
        Host.Run(0.4f);
        Assert.Equal(1.5f, lift.transform.position.y);
        Host.Run(0.4f);
        Assert.True(lift.transform.position.y > 1.5f);

        // Marco jumps over the call to the left: in it and out again before he lands.
        level.Marco.jump();
        // Pushes Marco left, so the jump carries him across the call and out of it before he
        // lands.
        level.Marco.AffectMovement(new Vector3(-5, 0, 0));
        Host.Run(0.2f);
        call.SendMessage("OnTriggerEnter", level.Marco.collider);
        Host.Run(0.4f);
        call.SendMessage("OnTriggerExit", level.Marco.collider);
        Host.Run(0.6f);
        // Having left before landing, Marco does not get faultyButton.
        Assert.False(Level.Plays(level.Marco, "faultyButton"));
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Run(0.2f);
        // Walking back in on the ground, Marco gets faultyButton.
        call.SendMessage("OnTriggerEnter", level.Marco.collider);
        Assert.True(Level.Plays(level.Marco, "faultyButton"));
    }

    [Fact]
    public void Elevator_TurnsBackWhenSomethingIsUnderItOnTheWayDown_NotAboveBareGround()
    {
        Elevator lift = null, bare = null;
        ElevatorTrigger call = null, callBare = null;
        Level level = Level.Load(extra: l =>
        {
            // This lift goes down 4 from 5.5, with a solid body at y 0.5, top 1.0, under it; the
            // bare lift goes down 3.9 from 4.5 over open ground.
            lift = Lift(l, new Vector3(10, 5.5f, 0), -4);
            call = Call(l, lift);
            Body<Interactable>(l, new Vector3(10, 0.5f, 0));
            bare = Lift(l, new Vector3(30, 4.5f, 0), -3.9f);
            callBare = Call(l, bare);
            l.Pig(new Vector3(100, 0, 0));
        });
        Transform deck = lift.transform.parent;
        call.SendMessage("OnTriggerEnter", level.Lulu.collider);
        callBare.SendMessage("OnTriggerEnter", level.Lulu.collider);
        // Tracks the deck's lowest point over 150 frames.
        float low = 9;
        for (int i = 0; i < 150; i++)
        {
            Host.Frame();
            low = Mathf.Min(low, deck.position.y);
        }
        // The deck turns back between 2 and 2.2, above the body, and ends at 5.5 again, while the
        // bare lift completes its trip to 0.6.
        Assert.InRange(low, 2, 2.2f);
        Assert.Equal(5.5f, deck.position.y, 3);
        Assert.Equal(0.6f, bare.transform.parent.position.y, 3);
    }

    [Fact]
    public void Elevator_CarriesAnInteractableOnlyAtARightAngle()
    {
        Elevator lift = null;
        ElevatorTrigger call = null;
        Interactable square = null, tilted = null;
        Level level = Level.Load(extra: l =>
        {
            lift = Lift(l, new Vector3(10, 1.5f, 0), 4);
            call = Call(l, lift);
            square = Body<Interactable>(l, new Vector3(9, 2.5f, 0));
            // A 90 degree turn still counts as a right angle; tilted's 30 degrees does not.
            square.transform.localEulerAngles = new Vector3(0, 0, 90);
            tilted = Body<Interactable>(l, new Vector3(11, 2.5f, 0));
            tilted.transform.localEulerAngles = new Vector3(0, 0, 30);
        });
        // tilted enters before the call and square after it; only square is carried, ending at 6.5
        // (2.5 plus 4), while tilted stays at 2.5 and is not held by the zone.
        lift.SendMessage("OnTriggerEnter", tilted.collider);
        call.SendMessage("OnTriggerEnter", level.Lulu.collider);
        lift.SendMessage("OnTriggerEnter", square.collider);
        Host.Run(1.5f);
        Assert.Equal(6.5f, square.transform.position.y, 3);
        Assert.Equal(2.5f, tilted.transform.position.y);
        Assert.True(lift.Contains(square.gameObject) && !lift.Contains(tilted.gameObject));
    }
}
