/*
 * A pig that walks toward the nearest free trampoline, lies in it, and runs when zapped. pigState
 * drives FixedUpdate: while moving or fleeing it translates along moveDirection, and becomes
 * blocked when its position stops changing or it touches something other than a trampoline or
 * elevator. Zap picks a direction away from the zapper and reverses it if a capsule cast finds a
 * real obstacle. It also leaves any trampoline the pig lies in and plays the electrocute
 * animation. While fleeing, collisions with Marco are ignored; they are restored on stopping or
 * entering a trampoline. AnimController's event returns the pig to moving or holds it
 * Electrocuted.
 */
using UnityEngine;
using System.Collections;

public class Pig : MonoBehaviour, IElectrifiable, iAttachable, iZapable
{
    Trampoline targetTrampoline;

    public bool InitiallySearchForTrampoline;

    private enum PigState
    {
        moving,
        fleeing,
        blocked,
        inTrampoline,
        Electrocuted,
    };

    /// <summary>
    /// Starts blocked, so the pig stands still until Start, a zap or the animation event sets it
    /// moving.
    /// </summary>
    PigState pigState = PigState.blocked;

    /// <summary>
    /// Units per second, scaled by Time.deltaTime in FixedUpdate.
    /// </summary>
    float moveSpeed = 10f;

    Vector3 moveDirection;

    Trampoline currentTrampoline;

    AnimController animController;
    Animation animSet;

    public CapsuleCollider MyCollider;

    Vector3 lastPos;

    void Awake()
    {
        MyCollider = GetComponent<CapsuleCollider>();
        animController = GetComponent<AnimController>();
        // A controllable report resumes moving along the last moveDirection; otherwise the state
        // becomes Electrocuted, which FixedUpdate does not move.
        animController.AnimControlEvent += new AnimController.AnimControlHandler(animController_AnimControlEvent);
        animSet = gameObject.GetComponentInChildren<Animation>();
        animController.setAnimSet(animSet);
        // Saved so Detach can return the pig to this parent after an elevator ride.
        origTransform = transform.parent;
    }

    void animController_AnimControlEvent(bool isControlable)
    {
        if (isControlable)
        {
            pigState = PigState.moving;
        }
        else
        {
            pigState = PigState.Electrocuted;
        }
    }

    void Start()
    {
        if (InitiallySearchForTrampoline)
        {
            var trampolines = FindObjectsOfType(typeof(Trampoline)) as Trampoline[];
            targetTrampoline = getClosest(trampolines);

            if (targetTrampoline != null)
            {
                // With no free trampoline the pig stays blocked.
                runToTarget(targetTrampoline);
            }
        }
    }

    private void runToTarget(Trampoline targetTrampoline)
    {
        pigState = PigState.moving;

        Debug.DrawLine(transform.position, targetTrampoline.transform.position,
            Color.red, 3f);

        // Only x is compared: the pig heads horizontally toward the trampoline and stops there
        // only through OnTriggerEnter.
        if (targetTrampoline.transform.position.x < transform.position.x)
        {
            moveDirection = Vector3.left;
        }
        else
        {
            moveDirection = Vector3.right;
        }

        setOrientationAndPlayAnim();
    }

    public void Zap(Vector3 zapperPos)
    {

        // Only a pig already lying in a trampoline leaves it; otherwise it just flees.
        bool shouldLeave = false;
        Vector3 fleeDirection = Vector3.zero;

        if (pigState == PigState.inTrampoline)
        {
            shouldLeave = true;
            fleeDirection = getMoveDirection(zapperPos);
        }
        flee(zapperPos);
        // Left only after flee, so its cast too runs while the collider is still lying down.
        if (shouldLeave)
        {
            leaveTrampoline();
        }

        StartCoroutine(ElectrifyAndHold(shouldLeave, fleeDirection, zapperPos));
    }

    IEnumerator ElectrifyAndHold(bool shouldLeave, Vector3 fleeDirection, Vector3 zapperPos)
    {
        Electrify(zapperPos);

        // Waits for the electrocute animation's length. A pig that left a trampoline is then
        // shifted 3 units along the moveDirection that flee chose.
        float waitTime = animController.GetTime(AnimController.AnimEnum.electrocute);

        yield return new WaitForSeconds(waitTime);

        if (shouldLeave)
        {
            transform.Translate(moveDirection * 3f);
        }
    }

    /// <summary>
    /// Sets or clears collision ignoring for every pair of one Marco collider and one pig collider.
    /// </summary>
    private void ignoreMarco(bool value)
    {
        var marco = FindObjectOfType(typeof(MonkeyMarco)) as MonkeyMarco;
        var mColliders = marco.GetComponentsInChildren<Collider>();
        var pColliders = GetComponentsInChildren<Collider>();
        foreach (var c in mColliders)
        {
            foreach (var bc in pColliders)
            {
                Physics.IgnoreCollision(c, bc, value);
            }
        }
    }

    private void flee(Vector3 zapperPos)
    {
        ignoreMarco(true);
        moveDirection = getMoveDirection(zapperPos);
        setOrientationAndPlayAnim();
        pigState = PigState.fleeing;
    }

    private void setOrientationAndPlayAnim()
    {
        // moveDirection.x is 1 or -1, so the x scale mirrors the model to face its travel
        // direction.
        transform.localScale = new Vector3(moveDirection.x, 1f, 1f);
        animController.Run();
    }

    /// <summary>
    /// The direction points away from the zapper: a zapper to the left sends the pig right, and
    /// equal x sends it left.
    /// </summary>
    private Vector3 getMoveDirection(Vector3 zapperPos)
    {
        Vector3 moveDirection;
        if (zapperPos.x < transform.position.x)
        {
            Debug.Log("Zapped from left");
            moveDirection = Vector3.right;
        }
        else
        {
            Debug.Log("Zapped from rifht");
            moveDirection = Vector3.left;
        }
        // The cast runs from the capsule's bottom to its top. Example: position (0,0,0), center
        // (0,2,0), height 4 gives start (0,0,0) and end (0,4,0).
        Vector3 start = transform.position + MyCollider.center - (Vector3.up * (MyCollider.height / 2));

        if (IsInTrampoline())
        {
            start.y += 0.7f;
        }

        Vector3 end = start + (Vector3.up * MyCollider.height);
        Debug.DrawLine(start, end, Color.red, 3f);

        // The cast looks 4 units ahead. The first real obstacle flips the direction once, and the
        // flipped direction is not cast again.
        var hits = Physics.CapsuleCastAll(start, end, MyCollider.radius, moveDirection,
            4f);

        if (hits.Length >= 1)
        {
            foreach (var h in hits)
            {
                if (isActualObstacle(h.collider))
                {
                    Debug.Log("Change direction because we hit " +
                        h.collider.gameObject.name);
                    moveDirection *= -1;
                    break;
                }
            }
        }
        return moveDirection;
    }

    /// <summary>
    /// Triggers, free trampolines and elevators do not count; an occupied trampoline and any other
    /// solid collider do. GetComponentInChildren searches the hit object and its children.
    /// </summary>
    private bool isActualObstacle(Collider collider)
    {
        if (collider.isTrigger)
        {
            return false;
        }

        var tramp = collider.gameObject.GetComponentInChildren<Trampoline>();
        var elevator = collider.gameObject.GetComponentInChildren<Elevator>();
        if (tramp != null)
        {
            if (tramp.IsOccupied() == null)
            {
                return false;
            }
        }
        else if (elevator != null)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Returns null when the array is empty or every trampoline is occupied.
    /// </summary>
    private Trampoline getClosest(Trampoline[] trampolines)
    {
        float closest;
        Trampoline target = null;
        if (trampolines.Length >= 1)
        {
            // Only a free trampoline is taken, the closest one.
            closest = float.MaxValue;
            foreach (var tramp in trampolines)
            {
                var dist = getDist(tramp);
                // A closer occupied trampoline does not lower closest, so a farther free one can
                // still win.
                if (dist < closest)
                {
                    if (tramp.IsOccupied() == null)
                    {
                        closest = dist;
                        target = tramp;
                    }
                }
            }
        }
        return target;
    }

    private float getDist(Trampoline trampoline)
    {
        return Vector3.Distance(transform.position, trampoline.transform.position);
    }

    void FixedUpdate()
    {
        if (pigState == PigState.moving || pigState == PigState.fleeing)
        {
            transform.Translate(moveDirection * Time.deltaTime * moveSpeed);
            // lastPos is updated only while moving, so the first step after standing compares
            // against an older position.
            if (lastPos == transform.position)
            {
                stopRunning();
            }
            lastPos = transform.position;
        }

    }

    /// <summary>
    /// A free trampoline is entered only when the pig holds none; an occupied one is ignored
    /// entirely. Any other object except an elevator halts a moving or fleeing pig.
    /// </summary>
    void OnTriggerEnter(Collider cldr)
    {
        var tramp = cldr.gameObject.GetComponentInChildren<Trampoline>();
        if (tramp != null)
        {
            if (currentTrampoline == null)
            {
                if (tramp.IsOccupied() == null)
                {
                    enterTrampoline(tramp);
                    ignoreMarco(false);
                }
            }
        }
        else
        {
            var elevator = cldr.gameObject.GetComponentInChildren<Elevator>();
            if (elevator == null)
            {
                if (pigState == PigState.moving || pigState == PigState.fleeing)
                {
                    stopRunning();
                }
            }
        }
    }

    private void stopRunning()
    {
        pigState = PigState.blocked;
        animController.Idle();
        ignoreMarco(false);
    }

    private void enterTrampoline(Trampoline trampoline)
    {
        // Flips the facing so the pig lies turned the other way in the trampoline.
        transform.localScale = new Vector3(transform.localScale.x * -1, 1f, 1f);
        pigState = PigState.inTrampoline;
        this.currentTrampoline = trampoline;
        // Marks the trampoline taken, so getClosest, isActualObstacle and other pigs treat it as
        // occupied.
        trampoline.GetOccupied(this);
        transform.position = trampoline.GetPigPos();


        animController.LieDown();

        var cldrs = GetComponentsInChildren<Collider>();
        foreach (var c in cldrs)
        {
            if (c.GetType() == typeof(CapsuleCollider))
            {
                if (c.isTrigger)
                {
                    var cap = c as CapsuleCollider;
                    // CapsuleCollider direction 0 is the X axis, so both trigger and solid
                    // capsules lie flat, centred 1 unit up.
                    cap.direction = 0;
                    cap.center = new Vector3(0, 1f, 0f);
                }
                else
                {
                    var cap = c as CapsuleCollider;
                    cap.direction = 0;
                    cap.center = new Vector3(0, 1f, 0f);
                }
            }
        }
    }

    private void leaveTrampoline()
    {
        // Needs a current trampoline; Zap calls this only when the state is inTrampoline.
        currentTrampoline.BreakOccupation();
        this.currentTrampoline = null;

        var cldrs = GetComponentsInChildren<Collider>();
        foreach (var c in cldrs)
        {
            if (c.GetType() == typeof(CapsuleCollider))
            {
                if (c.isTrigger)
                {
                    var cap = c as CapsuleCollider;
                    // Direction 1 is the Y axis: the capsules stand upright again, centred 2 units
                    // up.
                    cap.direction = 1;
                    cap.center = new Vector3(0, 2f, 0f);
                }
                else
                {
                    var cap = c as CapsuleCollider;
                    cap.direction = 1;
                    cap.center = new Vector3(0, 2f, 0f);
                }
            }
        }
    }


    internal bool IsInTrampoline()
    {
        if (currentTrampoline == null)
        {
            return false;
        }
        return true;
    }

    internal Trampoline GetCurrentTrampoline()
    {
        return currentTrampoline;
    }

    public void Electrify(Vector3 zapPos)
    {
        animController.Electrocute();
    }

    public void ElectrifyOnWire()
    {
        animController.ElectrocuteOnWire();
    }

    public void GetOffWire()
    {
        animController.PigStop();
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    Transform origTransform;

    bool inactiveOnElevator;
    /// <summary>
    /// Unlike Interactable, the pig is parented with no angle check.
    /// </summary>
    public void Attach(Elevator elevator)
    {
        transform.parent = elevator.ElevatorParenter;
    }

    public void Detach()
    {
        transform.parent = origTransform;
    }

    public void MoveByElevator(bool isMoving)
    {
        inactiveOnElevator = isMoving;
    }
}
