/*
 * Moves a platform between its start position and start plus TargetPos, carrying whatever stands
 * on its trigger. Trigger callbacks collect monkeys, pigs and non-Attachable interactables into
 * elevatorAttachees. Switch flips the direction, attaches all of them and raises
 * ElevatorMoveEvent; FixedUpdate then steps the platform each physics tick until it snaps onto the
 * target, raises ElevatorStopEvent and detaches everyone. While moving down, a capsule cast below
 * the platform reverses it when it finds a monkey, pig or interactable, and monkeys added by
 * CustomAttachMonkey leave the list at the stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Elevator : MonoBehaviour {

    public delegate void ElevatorMoveEventHandler(Elevator elevator);
    public delegate void ElevatorStopEventHandler(Elevator elevator);

    /// <summary>
    /// Static, so one subscription hears every elevator in the scene.
    /// </summary>
    public static event ElevatorMoveEventHandler ElevatorMoveEvent;
    public static event ElevatorStopEventHandler ElevatorStopEvent;

    public Vector3 TargetPos;
    private Vector3 startPos;
    /// <summary>
    /// World units per second; also sets the snap distance in FixedUpdate.
    /// </summary>
    float speed = 3.0f;
    public bool AutoReturn;
    public bool ReturnTimer;
    /// <summary>
    /// Holds monkeys, pigs and interactables, all read back as iAttachable.
    /// </summary>
    private System.Collections.ArrayList elevatorAttachees = new System.Collections.ArrayList();
    /// <summary>
    /// Monkeys joined through CustomAttachMonkey; detach removes them from elevatorAttachees at the
    /// stop and then replaces this list.
    /// </summary>
    private List<iAttachable> customMonkeysToRemove = new List<iAttachable>();
    private Vector3 movementTarget;
    /// <summary>
    /// True while heading for startPos + TargetPos; Switch toggles it before use, so the first call
    /// heads for that offset position.
    /// </summary>
    private bool movingToStartingPos;
    private bool movementValid;
    private Vector3 lastPlatformPoint;
    private BoxCollider myTriggerBox;
    public Transform ElevatorParenter;

	public void Start () {
        myTriggerBox = GetComponent<BoxCollider>();
        // startPos comes from this object's position, while movement and the stop check use the
        // parent's.
        startPos = transform.position;
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Switch();
        }
    }

    private void FixedUpdate()
    {
        if (movementValid)
        {
            // Snaps when the gap is under one tick's step: with speed 3 and a 0.02 s tick that is
            // 0.06, so a gap of 0.05 snaps instead of overshooting.
            if(Vector3.Distance(transform.parent.position, movementTarget) < Time.fixedDeltaTime * speed)
            {
                transform.parent.position = movementTarget;
                ElevatorStopEvent(this);
                movementValid = false;
                detach();
            }
            // The translate is applied to the grandparent's transform, while distance is measured
            // on the parent. A stopped elevator checks nothing more.
            else if (!collisionEmminent())
            {
                Vector3 movement = ((movementTarget - transform.parent.position).normalized) * Time.fixedDeltaTime * speed;
                transform.parent.parent.rigidbody.transform.Translate(movement);
            }
        }
    }

    public void Switch()
    {
        movingToStartingPos = !movingToStartingPos;
        movementTarget = movingToStartingPos ? TargetPos + startPos : startPos;
        // Those already on board attach before movement starts; later arrivals attach in
        // OnTriggerEnter while movementValid is true.
        foreach (iAttachable monkey in elevatorAttachees)
        {
            monkey.Attach(this);            
        }
        movementValid = true;
        ElevatorMoveEvent(this);
    }

    /// <summary>
    /// Move attachees to new parent if it has been chaning one
    /// </summary>
    private void detach()
    {
        if (customMonkeysToRemove != null)
        {
            foreach(iAttachable mon in customMonkeysToRemove)
            {
                if (elevatorAttachees.Contains(mon))
                {
                    // Custom monkeys are detached through their MonkeyController and removed, so
                    // the loop below no longer sees them.
                    MonkeyController controller = mon.GetGameObject().GetComponent<MonkeyController>();
                    controller.MoveByElevator(false);
                    controller.Detach();

                    elevatorAttachees.Remove(mon);
                }
            }
        }
        // The remaining attachees stay listed after detaching, so the next Switch attaches them
        // again.
        foreach (iAttachable monkey in elevatorAttachees)
        {
            monkey.MoveByElevator(false);
            monkey.Detach();
        }
        customMonkeysToRemove = new List<iAttachable>();
    }

    private bool collisionEmminent()
    {
        //only check if movement is downwards 
        if (movementTarget.y < transform.position.y)
        {
            // Half the trigger box width, scaled by the parent; pt1 and pt2 span the full width,
            // so extents.x 0.5 and scale 4 give dist 2 and a 4-unit capsule.
            float dist = myTriggerBox.extents.x * transform.parent.localScale.x;
            Vector3 pt1 = transform.parent.position + (Vector3.left * dist);
            Vector3 pt2 = pt1 + (Vector3.right * dist * 2);
            Vector3 dir = Vector3.down;
            // A 0.1-radius capsule swept 1 unit down; the first hit carrying any of the three
            // components reverses the elevator, and returning true skips this tick's step.
            RaycastHit[] hits = Physics.CapsuleCastAll(pt1, pt2, 0.1f, dir, 1f);
            if (hits.Length >= 1)
            {
                foreach (RaycastHit hit in hits)
                {
                    Interactable i = hit.collider.gameObject.GetComponentInChildren<Interactable>();
                    MonkeyController mc = hit.collider.gameObject.GetComponentInChildren<MonkeyController>();
                    Pig pig = hit.collider.gameObject.GetComponentInChildren<Pig>();
                    
                    if (i != null || mc != null || pig != null)
                    {
                        Switch();
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }

    private void OnTriggerEnter(Collider cldr)
    {
        MonkeyController mon = cldr.gameObject.GetComponent<MonkeyController>();
        Interactable interact = cldr.gameObject.GetComponent<Interactable>();
        Pig pig = cldr.gameObject.GetComponent<Pig>();
        if (mon != null)
        {
            if (!elevatorAttachees.Contains(mon))
            {
                elevatorAttachees.Add(mon);
                if (movementValid)
                {
                    mon.Attach(this);
                }
            }
        }
        else if (interact != null)
        {

            // The exact-type check excludes Attachable itself but not types derived from it.
            if (interact.GetType() != typeof(Attachable) && !elevatorAttachees.Contains(interact))
            {
                elevatorAttachees.Add(interact);
                if (movementValid)
                {
                    interact.Attach(this);
                }
            } 
        }
        else if (pig != null)
        {
            if (!elevatorAttachees.Contains(pig))
            {
                elevatorAttachees.Add(pig);
                if (movementValid)
                {
                    pig.Attach(this);
                }
            }
        }
        else
        {
            // Anything else entering stops this component's coroutines and detaches all attachees,
            // while the movement itself goes on.
            StopAllCoroutines();
            detach();
        }
    }

    private void OnTriggerExit(Collider cldr)
    {
        Pig p = cldr.gameObject.GetComponent<Pig>();
        Interactable i = cldr.gameObject.GetComponent<Interactable>();

        //movement is currently going, that means it is currently being triggered by this and shouldnt be able to leave the trigger elevator
        if (!movementValid)
        {
            MonkeyController mc = cldr.gameObject.GetComponent<MonkeyController>();
            if (mc != null)
            {
                elevatorAttachees.Remove(mc);
                mc.Detach();
            }
        }

        // Pigs and non-Attachable interactables leave the list whenever they exit, moving or not.
        if (p != null)
        {
            elevatorAttachees.Remove(p);
            p.Detach();
        }
        else if (i != null && i.GetType() != typeof(Attachable))
        {
            elevatorAttachees.Remove(i);
            i.Detach();
        }
    }

    internal bool Contains(GameObject cldrObj)
    {
        foreach (iAttachable mon in elevatorAttachees)
        {
            if (mon.GetGameObject() == cldrObj)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike OnTriggerEnter this does not attach the monkey; the next Switch does.
    /// </summary>
    internal void CustomAttachMonkey(MonkeyController monkey)
    {
        customMonkeysToRemove.Add(monkey);
        if (!elevatorAttachees.Contains(monkey))
        {
            elevatorAttachees.Add(monkey);
        }
    }

    internal void Remove(iAttachable interactable)
    {
        if (elevatorAttachees.Contains(interactable))
        {
            elevatorAttachees.Remove(interactable);
            interactable.Detach();
        }
    }

    /// <summary>
    /// Re-raises the move event only while moving; a stopped elevator stays silent.
    /// </summary>
    internal void IfMovingSendSignal()
    {
        if (movementValid)
        {
            ElevatorMoveEvent(this);
        }
    }
}
