/*
 * Models a wire that, when switched on, blows up explosives and electrifies monkeys and pigs
 * touching it. The trigger callbacks track what is currently on the wire: explosives wait in
 * affectables until TurnOn, while monkeys and pigs stay in affectableTargets so TurnOff can
 * release them. An ungrounded wire also has a SlideCollider that Update enables only while Lulu is
 * above the wire's height plus LowerPos and the wire is off, with every collider of Marco ignored
 * by it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElectricWire : MonoBehaviour
{
    public bool IsGrounded;
    public Transform Pos1;
    public Transform Pos2;
    public BoxCollider SlideCollider;
    private bool isOn;
    private ParticleSystem particles;
    private List<Explosives> affectables = new List<Explosives>();
    private List<IElectrifiable> affectableTargets = new List<IElectrifiable>();

    public float LowerPos;
    private MonkeyLulu lulu;
    private Transform luluTrans;
    /// <summary>
    /// World height, set in Start, that Lulu must be above for the slide collider to be on.
    /// </summary>
    private float yCollisionValue;

	void Awake () {
        lulu = FindObjectOfType(typeof(MonkeyLulu)) as MonkeyLulu;
        luluTrans = lulu.transform;
        particles = GetComponent<ParticleSystem>();
        if (IsGrounded)
        {
            // A grounded wire never uses its slide collider.
            SlideCollider.enabled = false;
        }
	}

    void Start()
    {
        // Example: a wire at y 4 with LowerPos -0.5 gives 3.5, so Lulu at y 3.6 turns the collider
        // on and at y 3.4 turns it off.
        yCollisionValue = transform.position.y + LowerPos;
        if (!IsGrounded)
        {
            MonkeyMarco marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
            // Only Marco's colliders are ignored, so Marco passes through the slide collider.
            foreach (Collider marcoCollider in marco.GetComponentsInChildren<Collider>())
            {
                Physics.IgnoreCollision(SlideCollider, marcoCollider);
            }
        }
    }

    void Update()
    {
        if (luluTrans.position.y > yCollisionValue)
        {
            // The isOn check keeps Update from re-enabling the collider that TurnOn disabled.
            if (!IsGrounded && !SlideCollider.enabled && !isOn)
            {
                SlideCollider.enabled = true;
                // A re-enabled collider has lost its ignore pairs, so they are set again.
                MonkeyMarco marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
                foreach (Collider marcoCollider in marco.GetComponentsInChildren<Collider>())
                {
                    Physics.IgnoreCollision(SlideCollider, marcoCollider);
                }
            }
        }
        else
        {
            if (!IsGrounded && SlideCollider.enabled)
            {
                SlideCollider.enabled = false;
            }
        }
    }
	
    public void OnTriggerEnter(Collider cldr)
    {
        Explosives ex = cldr.gameObject.GetComponent<Explosives>();
        if (ex != null)
        {
            // An explosive entering a live wire explodes at once and is never listed.
            if (isOn)
            {
                ex.Explode();
            }
            else
            {
                affectables.Add(ex);
            }
        }
        else
        {
            MonkeyController mon = cldr.gameObject.GetComponent<MonkeyController>();
            Pig pig = cldr.gameObject.GetComponent<Pig>();
            // Monkeys and pigs are listed whether the wire is on or off, so a later TurnOn or
            // TurnOff reaches them.
            if (mon != null)
            {
                affectableTargets.Add(mon);
                if (isOn)
                {
                    mon.ElectrifyOnWire();
                }
            } 
            else if (pig != null)
            {
                affectableTargets.Add(pig);
                if (isOn)
                {
                    pig.ElectrifyOnWire();
                }
            }
        }
    }

    public void OnTriggerExit(Collider cldr)
    {
        Explosives exp = cldr.gameObject.GetComponent<Explosives>();
        if (exp != null)
        {
            affectables.Remove(exp);
        }
        // Monkeys and pigs are checked even after an explosive, and each one leaving is told to
        // get off the wire whether it was on or not.
        MonkeyController mon = cldr.gameObject.GetComponent<MonkeyController>();
        Pig pig = cldr.gameObject.GetComponent<Pig>();
        if (mon != null)
        {
            mon.GetOffWire();
            affectableTargets.Remove(mon);
        }
        else if (pig != null)
        {
            pig.GetOffWire();
            affectableTargets.Remove(pig);
        }
    }

    internal void TurnOn()
    {
        if (!IsGrounded)
        {
            SlideCollider.enabled = false;
        }
        isOn = true;
        particles.Play();
        if (affectables.Count >= 1)
        {
            foreach(Explosives exp in affectables)
            {
                exp.Explode();
            }
        }
        // The explosives are gone, so their list is emptied; monkeys and pigs stay listed for
        // TurnOff.
        affectables.Clear();
        if (affectableTargets.Count >= 1)
        {
            foreach (IElectrifiable mon in affectableTargets)
            {
                mon.ElectrifyOnWire();
            }
        }
    }

    internal void TurnOff()
    {
        if (!IsGrounded)
        {
            // The slide collider comes back on even if Lulu is below the height; Update turns it
            // off again on its next frame.
            SlideCollider.enabled = true;
            MonkeyMarco marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
            foreach (Collider marcoCollider in marco.GetComponentsInChildren<Collider>())
            {
                Physics.IgnoreCollision(SlideCollider, marcoCollider);
            }
        }
        if (affectableTargets.Count >= 1)
        {
            foreach (IElectrifiable mon in affectableTargets)
            {
                mon.GetOffWire();
            }
        }
        isOn = false;
        particles.Stop();
    }
}
