/*
 * A physics object the monkeys can push, carry on elevators, bounce on trampolines or blow away. A
 * push begins in StartMoving, using the direction last given to SetForce. A short ray from the
 * centre in that direction must hit nothing before the push sound starts, and FixedUpdate stops
 * the sound once the rigidbody slows below 0.2. Attach parents the object to an elevator only when
 * it sits square; Detach restores the parent saved in Awake. Destruction first has Lulu release
 * the object, then destroys it 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using System;

public class Interactable: MonoBehaviour, iAttachable
{
    public bool IsDestructable;
    public bool IsMoveable;
    /// <summary>
    /// Holds the parent captured in Awake, not this object's own transform, so Detach can put the
    /// object back under it.
    /// </summary>
    Transform origTransform;

    bool isBeingPushed;

    protected AudioSource myAudioSource;

    public AudioClip[] PushSounds;

    Vector3 appliedForce;
    BoxCollider myBoxCldr;

    /// <summary>
    /// Set through MoveByElevator; while true, StartMoving refuses to begin a push, but FixedUpdate
    /// still watches for the body coming to rest.
    /// </summary>
    bool inactiveOnElevator;


    public void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        origTransform = transform.parent;
        myBoxCldr = GetComponent<BoxCollider>();
    }
    public virtual void InitiateDestruction()
    {
        var lulu = FindObjectOfType(typeof(MonkeyLulu)) as MonkeyLulu;
        if (lulu != null)
        {
            lulu.ReleaseIfParented(this);
        }
        StartCoroutine(waitAndDestroy());
    }

    IEnumerator waitAndDestroy()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }

    internal void InitiateExplosionForce(Vector3 explosionPos)
    {
        // The force always has magnitude 650, whatever the distance. Example: explosion at
        // (0,0,0), object at (3,4,0) gives direction (0.6,0.8,0) and force (390,520,0).
        rigidbody.AddForce((transform.position - explosionPos).normalized * 650f);
    }

    internal void Bounce(Vector3 movement)
    {
        // y is negated, so a downward landing velocity becomes an upward push. Example: movement
        // (3,-4) normalizes to (0.6,0.8). x is then remapped from -1..1 to -0.5..0.5 and the
        // vector renormalized before a force of 1500 is applied.
        Vector2 moveVector = new Vector2(movement.x, -movement.y).normalized;
        moveVector.x = moveVector.x.Remap(-1f, 1f, -0.5f, 0.5f);
        rigidbody.AddForce(moveVector.normalized * 1500);
    }

    public void Attach(Elevator elevator)
    {
        // Only a z rotation within one degree of a multiple of 90 counts as square. Example: 89.5
        // passes, 91 fails; a tilted object is handed back to the elevator for removal after 0.1
        // s.
        if (isAtRightAngle(transform.localEulerAngles.z))
        {
            rigidbody.Sleep();
            transform.parent = elevator.ElevatorParenter;
        }
        else
        {
            StartCoroutine(detachMomentarily(elevator));
        }
    }

    IEnumerator detachMomentarily(Elevator elevator)
    {
        yield return new WaitForSeconds(0.1f);
        elevator.Remove(this);
    }

    private bool isAtRightAngle(float angle)
    {
        if (ninetyDegreeTester(angle, 0) || ninetyDegreeTester(angle, 90) || ninetyDegreeTester(angle, 180) || ninetyDegreeTester(angle, 270) || ninetyDegreeTester(angle, 360))
        {
            return true;
        }
        return false;
    }

    private bool ninetyDegreeTester(float angle, float testVal)
    {
        // The interval is open, so an angle of exactly testVal ± 1 fails.
        if (angle > testVal - 1f && angle < testVal + 1f)
        {
            return true;
        }
        return false;
    }

    public void Detach()
    {
        transform.parent = origTransform;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public void MoveByElevator(bool isMoving)
    {
        inactiveOnElevator = isMoving;
    }

    internal void StartMoving()
    {
        if (!isBeingPushed && !inactiveOnElevator)
        {
            Vector3 dir = Vector3.zero;
            // The sign of the applied x force picks the probe side; a zero force probes to the
            // left.
            dir.x = appliedForce.x > 0 ? 1 : -1;
            // The ray reaches only 0.1 past the box's half width, so just something touching that
            // side blocks the push; any hit at all cancels it.
            float dist = myBoxCldr.extents.x + 0.1f;
            var hits = Physics.RaycastAll(transform.position, dir, dist);

            if (hits.Length == 0)
            {
                playAudio(true);
                isBeingPushed = true;
            }
        }
    }

    public void SetForce(Vector3 force)
    {
        appliedForce = force;
    }

    private void playAudio(bool shouldPlay)
    {
        if (shouldPlay)
        {
            // A clip that is already playing is left running rather than restarted on every call.
            if (!myAudioSource.isPlaying)
            {
                myAudioSource.clip = getRandom(PushSounds);
                myAudioSource.Play();
            }
        }
        else
        {
            myAudioSource.Stop();
        }
    }

    protected AudioClip getRandom(AudioClip[] soundArray)
    {
        // The integer overload of Random.Range excludes its upper bound, giving an index from 0 to
        // Length-1.
        int i = UnityEngine.Random.Range(0, soundArray.Length);
        return soundArray[i];
    }

    void FixedUpdate()
    {
        if (isBeingPushed || inactiveOnElevator)
        {
            // The push ends, and its sound stops, once speed drops below 0.2 units per second.
            if (rigidbody.velocity.magnitude < 0.2)
            {
                playAudio(false);
                isBeingPushed = false;
            }
        }
    }
}
