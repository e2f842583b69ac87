/*
 * Checks props inside a loaded level. Contacts are sent as OnTriggerEnter messages to both sides
 * rather than produced by physics, so each test controls exactly when objects meet. Helpers
 * assemble trampolines and banana leaves from plain objects with the components those props read.
 * Host.Run then advances time so animations, timers and movement can be asserted.
 */
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    /// <summary>The host's contact: each side gets OnTriggerEnter with the other's collider.</summary>
    static void Touch(Component a, Component b)
    {
        a.SendMessage("OnTriggerEnter", b.collider);
        b.SendMessage("OnTriggerEnter", a.collider);
    }

    static Trampoline Tramp(Level l, float x)
    {
        // A trampoline is a trigger child of a solid body that carries the Interactable. The
        // trigger is 1 tall against the body's 0.5, and PigPos sits one unit above the trigger's
        // centre.
        GameObject body = l.Add("TrampBody", new Vector3(x, 0, 0));
        body.AddComponent<BoxCollider>().size = new Vector3(3, 0.5f, 1);
        body.AddComponent<Rigidbody>();
        body.AddComponent<AudioSource>();
        GameObject go = new GameObject("Trampoline");
        go.transform.parent = body.transform;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
        go.collider.isTrigger = true;
        go.AddComponent<AudioSource>();
        go.AddComponent<AnimController>();
        Trampoline t = go.AddComponent<Trampoline>();
        t.animSet = Level.Anims(go);
        t.MyInteractable = body.AddComponent<Interactable>();
        t.PushSounds = new[] { AudioClip.Create("Boing", 44100, 1, 44100, false) };
        t.PigPos = new GameObject("PigPos").transform;
        t.PigPos.parent = go.transform;
        t.PigPos.localPosition = Vector3.up;
        return t;
    }


    [Fact]
    public void Pig_RunsToTrampolineLiesInItFleesWhenZapped_EmptyTrampolineBounces()
    {
        Trampoline t = null;
        Pig pig = null;
        GameObject crate = null;
        Level l = Level.Load(extra: x =>
        {
            t = Tramp(x, -6);
            pig = x.Pig(new Vector3(-10, 0, 0), true);
            // A ledge above the way away, clear of a pig lying in the trampoline.
            x.Add("Ledge", new Vector3(-9, 4.7f, 0)).AddComponent<BoxCollider>().size = new Vector3(1, 0.6f, 1);
            crate = x.Add("Crate", new Vector3(-20, 4, 0));
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<Interactable>();
        });
        // A pig starting at -10 heads for the trampoline at -6. After 0.2 s it is between -8 and
        // -7.5 and playing run.
        Host.Run(0.2f);
        Assert.InRange(pig.transform.position.x, -8f, -7.5f);
        Assert.True(Level.Plays(pig, "run"));

        // Touching the trampoline puts the pig at PigPos and marks the trampoline occupied by it.
        // Lulu touching the occupied trampoline then gets no vertical velocity.
        Touch(pig, t);
        Host.Run(0.2f);
        Assert.Equal(t.PigPos.position, pig.transform.position);
        Assert.Same(pig, t.IsOccupied());
        Assert.True(Level.Plays(pig, "lieDown") && Level.Plays(t, "sqasch"));
        Touch(l.Lulu, t);
        Assert.Equal(0, l.Lulu.velocity.y);

        // Marco's stun clip plays, then the zap from his gun, to the pig's right.
        Touch(l.Marco, pig);
        // About 0.52 s after the zap the pig has left the trampoline and plays electrocute. It is
        // at x -6 0.3 s later, and after another 0.3 s it runs left past -9.2.
        Host.Run(0.52f);
        Assert.True(t.IsOccupied() == null && !pig.IsInTrampoline());
        Assert.True(Level.Plays(pig, "electrocute"));
        Host.Run(0.3f);
        Assert.Equal(-6, pig.transform.position.x);
        Host.Run(0.3f);
        Assert.True(pig.transform.position.x < -9.2f && Level.Plays(pig, "run"));

        // With the trampoline empty, Lulu bounces at BounceSpeed with her jump clip, the fire clip
        // and the boing sound. A crate falling at 5 leaves moving up faster than 20.
        Touch(l.Lulu, t);
        Assert.Equal(l.Lulu.BounceSpeed, l.Lulu.velocity.y);
        Assert.True(Level.Plays(l.Lulu, "jump") && Level.Plays(t, "fire"));
        Assert.True(t.audio.isPlaying && t.audio.clip == t.PushSounds[0]);
        crate.rigidbody.velocity = new Vector3(0, -5, 0);
        Touch(crate.transform, t);
        Assert.True(crate.rigidbody.velocity.y > 20);
    }

    [Fact]
    public void Pig_ChoosesNearestFreeTrampoline()
    {
        Trampoline taken = null;
        Pig first = null, pig = null;
        // Trampolines sit at 8, 0 and 16. The first pig takes the one at 8 before the second pig,
        // at 10, is activated. That pig then moves right, toward 16, the nearest free trampoline
        // at 6 away against 10 for the one at 0.
        Level.Load(extra: x =>
        {
            taken = Tramp(x, 8);
            Tramp(x, 0);
            Tramp(x, 16);
            first = x.Pig(new Vector3(8, 0, 0));
            pig = x.Pig(new Vector3(10, 0, 0), true);
            pig.gameObject.active = false;
        });
        Touch(first, taken);
        pig.gameObject.active = true;
        Host.Run(0.1f);
        Assert.True(pig.transform.position.x > 10.5f);
    }

    [Fact]
    public void Pig_ZappedOnTheGroundFleesBackWhenLuluBlocksTheWayAway()
    {
        Pig pig = null;
        // A pig on the ground at 0 that Marco zaps is left of -0.5 after 1.1 s.
        Level l = Level.Load(extra: x => pig = x.Pig(new Vector3(0, 0, 0)));
        Touch(l.Marco, pig);
        Host.Run(1.1f);
        Assert.True(pig.transform.position.x < -0.5f);
    }

    static BananaLeaf Leaf(Level l)
    {
        // The leaf's trigger is on the root object. The Animation from Level.Anims carries the
        // AnimationEventController and the LeafCollider that CollisionOff and CollisionOn switch.
        GameObject go = l.Add("Leaf", new Vector3(10, 2, 0));
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<AnimController>();
        BananaLeaf leaf = go.AddComponent<BananaLeaf>();
        Animation a = Level.Anims(go);
        a.gameObject.AddComponent<AnimationEventController>();
        leaf.LeafCollider = a.gameObject.AddComponent<BoxCollider>();
        return leaf;
    }

    static Renderer Rend(Level l, string name)
    {
        return l.Add(name, Vector3.zero).AddComponent<MeshRenderer>();
    }

    [Fact]
    public void LevelProps_LeafCrawlDepthAreasRenderDepthsRotatorAndFollowCamera()
    {
        BananaLeaf leaf = null;
        CrawlArea crawl = null;
        RenderDepthAreaTrigger depth = null;
        Renderer set = null, generic = null, z0 = null, z50 = null;
        ZRenderController zr = null;
        Rotator rot = null, still = null;
        FollowCamera follow = null;
        Level l = Level.Load(extra: x =>
        {
            leaf = Leaf(x);
            crawl = x.Add("Crawl", Vector3.zero).AddComponent<CrawlArea>();
            crawl.MyCollider = crawl.gameObject.AddComponent<BoxCollider>();
            crawl.MyCollider.isTrigger = true;
            depth = x.Add("Depth", Vector3.zero).AddComponent<RenderDepthAreaTrigger>();
            depth.MyCollider = depth.gameObject.AddComponent<BoxCollider>();
            depth.MyCollider.isTrigger = true;
            depth.DepthModifier = 5;
            set = Rend(x, "Set");
            set.gameObject.AddComponent<SetRenderDepth>().RenderDepth = 3100;
            generic = Rend(x, "Generic");
            x.Add("Depths", Vector3.zero).AddComponent<GenericRenderDepthController>().Mappings =
                new[] { new ZMappingWithValue { RenderObjects = new[] { generic, null }, RenderDepth = 3200 } };
            z0 = Rend(x, "Z0");
            z50 = Rend(x, "Z50");
            zr = x.Add("ZRender", Vector3.zero).AddComponent<ZRenderController>();
            zr.Mappings = new[] { new ZMap { ZValue = 0, RenderPiece = z0 }, new ZMap { ZValue = 50, RenderPiece = z50 } };
            rot = x.Add("Rot", Vector3.zero).AddComponent<Rotator>();
            rot.ShouldRotate = true;
            rot.TimeToRotate = 1;
            rot.RotateTo = new Vector3(0, 0, 90);
            still = x.Add("Still", Vector3.zero).AddComponent<Rotator>();
            still.RotateTo = rot.RotateTo;
            follow = new GameObject("BgCam").AddComponent<FollowCamera>();
            follow.target = x.Lulu.gameObject;
            follow.offset = new Vector3(0, 0, -10);
            follow.bounds = new Rect(-1, -1, 1.5f, 2);
        });
        Animation anim = leaf.GetComponentInChildren<Animation>();
        Renderer lulu = l.Lulu.GetComponentInChildren<Animation>().gameObject.AddComponent<MeshRenderer>();

        // Lulu landing on the leaf starts leafDown, and CollisionOff turns the leaf collider off.
        // After she leaves, leafUp is not playing at 2.9 s but is by 3.1 s, and CollisionOn turns
        // the collider back on.
        Touch(l.Lulu, leaf);
        Assert.True(anim.IsPlaying("leafDown"));
        anim.SendMessage("CollisionOff", null);
        Assert.False(leaf.LeafCollider.enabled);
        leaf.SendMessage("OnTriggerExit", l.Lulu.collider);
        Host.Run(2.9f);
        Assert.False(anim.IsPlaying("leafUp"));
        Host.Run(0.2f);
        Assert.True(anim.IsPlaying("leafUp"));
        anim.SendMessage("CollisionOn", null);
        Assert.True(leaf.LeafCollider.enabled);

        // Neither an unrelated collider nor Marco starts crawling. Lulu does, and her collider
        // height halves from 2 to 1, then returns to 2 when she exits.
        Collider other = l.Lulu.gameObject.AddComponent<SphereCollider>();
        crawl.SendMessage("OnTriggerEnter", other);
        Touch(l.Marco, crawl);
        Assert.False(l.Lulu.isCrawling);
        Touch(l.Lulu, crawl);
        Assert.True(l.Lulu.isCrawling && Level.Plays(l.Lulu, "crawl"));
        Assert.Equal(1, l.Lulu.collider.bounds.size.y);
        crawl.SendMessage("OnTriggerExit", l.Lulu.collider);
        Assert.Equal(2, l.Lulu.collider.bounds.size.y);

        // Entering the depth area twice adds DepthModifier only once, taking the queue from 2000
        // to 2005. Leaving restores 2000.
        Touch(l.Lulu, depth);
        Touch(l.Lulu, depth);
        Assert.Equal(2005, lulu.material.renderQueue);
        depth.SendMessage("OnTriggerExit", l.Lulu.collider);
        Assert.Equal(2000, lulu.material.renderQueue);

        // Both depth setters have applied their queues by the time the level is loaded. The null
        // entry in the generic mapping does not stop the load.
        Assert.Equal(3100, set.material.renderQueue);
        Assert.Equal(3200, generic.material.renderQueue);
        // Only the piece mapped to the controller's depth is shown. At local z 0 that is z0, and
        // moving the controller to local z 0.5 shows z50 after one frame.
        Assert.True(z0.enabled && !z50.enabled);
        zr.transform.localPosition = new Vector3(0, 0, 0.5f);
        Host.Frame();
        Assert.True(!z0.enabled && z50.enabled);

        // The rotator set to rotate has reached 90 degrees, and the one not set stays at 0. The
        // follow camera is clamped to the bounds' right edge, -1 + 1.5 = 0.5, and keeps its -10 z
        // offset.
        Assert.InRange(rot.transform.eulerAngles.z, 89.9f, 90.1f);
        Assert.Equal(0, still.transform.eulerAngles.z);
        Assert.InRange(follow.transform.position.x, 0.49f, 0.5f);
        Assert.InRange(follow.transform.position.z, -10f, -9.99f);
    }

    [Fact]
    public void BananaLeaf_StaysDownWhileAnythingIsOnIt()
    {
        BananaLeaf leaf = null;
        Level l = Level.Load(extra: x => leaf = Leaf(x));
        Animation anim = leaf.GetComponentInChildren<Animation>();
        // With both monkeys on the leaf, Lulu leaving does not raise it even after 3.2 s. Marco's
        // exit then starts leafUp within a frame.
        Touch(l.Lulu, leaf);
        Touch(l.Marco, leaf);
        anim.SendMessage("CollisionOff", null);
        leaf.SendMessage("OnTriggerExit", l.Lulu.collider);
        Host.Run(3.2f);
        Assert.False(anim.IsPlaying("leafUp"));
        leaf.SendMessage("OnTriggerExit", l.Marco.collider);
        Host.Frame();
        Assert.True(anim.IsPlaying("leafUp"));
    }

    [Fact]
    public void SimpleTutorial_ShowsOncePerScene()
    {
        // Builds a tutorial that waits 0.5 s and fades over 0.5 s.
        System.Action build = () =>
        {
            GameObject go = new GameObject("Tutorial");
            go.AddComponent<MeshRenderer>();
            SimpleTutorial tut = go.AddComponent<SimpleTutorial>();
            tut.WaitTime = 0.5f;
            tut.FadeTime = 0.5f;
        };
        Load("level_s01e01", build);
        Renderer shown = ((SimpleTutorial)Object.FindObjectOfType(typeof(SimpleTutorial))).renderer;
        // At 0.75 s it is about half faded, and by 1.05 s its renderer is destroyed. Loading
        // level_s01e01 again finds no tutorial, while level_s01e02 built with one still has it.
        Host.Run(0.75f);
        Assert.InRange(shown.material.color.a, 0.3f, 0.7f);
        Host.Run(0.3f);
        Assert.True(shown == null);

        Load("level_s01e01");
        Assert.Null(Object.FindObjectOfType(typeof(SimpleTutorial)));
        Load("level_s01e02", build);
        Assert.NotNull(Object.FindObjectOfType(typeof(SimpleTutorial)));
    }

    [Fact]
    public void ParticleSystemDestroyer_GoesWhenParticlesDieOrTwoSecondsAfterItsSound()
    {
        ParticleSystem sparks = null, boom = null;
        // The sparks last one second and the boom loops while its clip, 3 * 44100 samples at 44100
        // Hz, plays from load.
        Level.Load(extra: x =>
        {
            sparks = x.Add("Sparks", Vector3.zero).AddComponent<ParticleSystem>();
            sparks.duration = 1;
            sparks.gameObject.AddComponent<ParticleSystemDestroyer>();
            boom = x.Add("Boom", Vector3.zero).AddComponent<ParticleSystem>();
            boom.loop = true;
            boom.gameObject.AddComponent<AudioSource>();
            boom.gameObject.AddComponent<ParticleSystemDestroyer>().ExplosionSounds =
                new[] { AudioClip.Create("Bang", 44100 * 3, 1, 44100, false) };
        });
        // The sparks still exist at 0.9 s and are gone by 1.1 s while the boom remains. The boom
        // is gone by 2.1 s.
        Assert.True(boom.audio.isPlaying);
        Host.Run(0.9f);
        Assert.True(sparks != null);
        Host.Run(0.2f);
        Assert.True(sparks == null && boom != null);
        Host.Run(1f);
        Assert.True(boom == null);
    }
}
