using System.Collections;
using UnityEngine;

/// <summary>
/// One of the two monkeys, moved by its CharacterController: gravity, the frame's walk and pushes,
/// jumps and bounces. It rides elevators and moving objects, pushes what it walks against, and is
/// electrified by zaps and live wires.
/// </summary>
public class MonkeyController : MonoBehaviour, IElectrifiable, iAttachable
{
    public delegate void MonkeyControlHandler(bool acceptInput);
    /// <summary>
    /// Static: false while a monkey is electrocuted and the player has no control, true when it
    /// comes back.
    /// </summary>
    public static event MonkeyControlHandler MonkeyControlEvent;

    public float WalkSpeed = 5f;
    public float JumpSpeed = 10f;
    public float BounceSpeed = 15f;
    public float Gravity = 25f;
    public float PushForce = 200f;
    public Transform StunGunPos;
    public MonkeySounds Sounds;

    protected AnimController animController;
    protected CharacterController characterController;
    protected CollisionFlags collisions;
    [HideInInspector]
    public Vector3 velocity;
    protected int currentDirection = 1;
    protected bool isFocused;
    protected bool isPushing;
    protected bool isCarrying;
    protected bool isSliding;

    /// <summary>
    /// The elevator this monkey rides, from its move event until it stops.
    /// </summary>
    internal Elevator currentElevator;
    /// <summary>
    /// What Detach puts the monkey back under: its own parent, or what carries it.
    /// </summary>
    protected Transform restParent;
    protected Transform startParent;

    private Vector3 startPos;
    private int walkDirection;
    private Vector3 frameMovement;
    protected Vector3 lastMovement;
    private bool movedByElevator;
    private AudioSource myAudioSource;

    public bool IsAttachedToRigidBody { get; private set; }

    public virtual void Awake()
    {
        characterController = GetComponent<CharacterController>();
        animController = GetComponent<AnimController>();
        animController.setAnimSet(GetComponentInChildren<Animation>());
        animController.AnimControlEvent += animController_AnimControlEvent;
        myAudioSource = GetComponent<AudioSource>();
        startPos = transform.position;
        startParent = transform.parent;
        restParent = startParent;
    }

    void OnEnable()
    {
        Elevator.ElevatorMoveEvent += Elevator_ElevatorMoveEvent;
        Elevator.ElevatorStopEvent += Elevator_ElevatorStopEvent;
    }

    void OnDisable()
    {
        Elevator.ElevatorMoveEvent -= Elevator_ElevatorMoveEvent;
        Elevator.ElevatorStopEvent -= Elevator_ElevatorStopEvent;
    }

    /// <summary>
    /// Moves once per frame, after every script has given its walk and pushes for it.
    /// </summary>
    void LateUpdate()
    {
        bool wasGrounded = IsGrounded();
        if (!movedByElevator)
        {
            velocity.y -= Gravity * Time.deltaTime;
        }
        Vector3 movement = (velocity + Vector3.right * walkDirection * WalkSpeed + frameMovement) * Time.deltaTime;
        walkDirection = 0;
        frameMovement = Vector3.zero;

        Vector3 before = transform.position;
        collisions = characterController.Move(movement);
        lastMovement = transform.position - before;

        if (IsGrounded() && velocity.y < 0)
        {
            // Landing stops the fall, the drift and a slide.
            velocity = Vector3.zero;
            if (!wasGrounded)
            {
                isSliding = false;
                if (Sounds != null)
                {
                    playSound(Sounds.GetRandomLand());
                }
            }
        }
        if (IsAttachedToRigidBody && !IsGrounded())
        {
            Detach();
        }
    }

    public void Move(int dir)
    {
        if (movedByElevator)
        {
            return;
        }
        walkDirection = dir;
        FaceDirection(dir);
        animController.Walk(true);
    }

    public void jump()
    {
        if (IsGrounded())
        {
            if (IsAttachedToRigidBody)
            {
                Detach();
            }
            velocity.y = JumpSpeed;
            animController.Jump();
            if (Sounds != null)
            {
                playSound(Sounds.GetRandomJump());
            }
        }
    }

    public void Bounce()
    {
        velocity.y = BounceSpeed;
        animController.Jump();
    }

    public void Focus(bool shouldFocus)
    {
        isFocused = shouldFocus;
    }

    public GameObject GetCamFocusObj()
    {
        return gameObject;
    }

    public bool IsGrounded()
    {
        return (collisions & CollisionFlags.Below) != 0;
    }

    /// <summary>
    /// A push for this frame only, in units per second along x.
    /// </summary>
    public void AffectMovement(float x)
    {
        frameMovement.x += x;
    }

    /// <summary>
    /// A knock that goes on as velocity until the monkey lands.
    /// </summary>
    public void AffectMovement(Vector3 force)
    {
        velocity += force;
    }

    /// <summary>
    /// Facing is the sign of localScale.x.
    /// </summary>
    public void FaceDirection(int dir)
    {
        currentDirection = dir;
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * dir;
        transform.localScale = scale;
    }

    public Vector3 GetCenter()
    {
        return transform.position + characterController.center;
    }

    public Vector3 GetLowerSpherePos()
    {
        return GetCenter() + Vector3.down * (characterController.height * .5f - characterController.radius);
    }

    public Vector3 GetUpperSpherePos()
    {
        return GetCenter() + Vector3.up * (characterController.height * .5f - characterController.radius);
    }

    /// <summary>
    /// Back to where and under what the level started it.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        transform.parent = startParent;
        restParent = startParent;
        transform.position = startPos;
        velocity = Vector3.zero;
        walkDirection = 0;
        frameMovement = Vector3.zero;
        movedByElevator = false;
        currentElevator = null;
        IsAttachedToRigidBody = false;
        isPushing = false;
        isCarrying = false;
        isSliding = false;
        animController.Stop(true);
    }

    /// <summary>
    /// Takes the monkey out of every trigger for a restart, so each of them lets it go.
    /// </summary>
    public void MomentarilyDisplace()
    {
        transform.position += Vector3.down * 1000f;
    }

    /// <summary>
    /// The reaction when the other monkey's button was pressed.
    /// </summary>
    public void FaultyButtonPressed()
    {
        animController.FaultyButton();
    }

    private void playSound(AudioClip clip)
    {
        if (myAudioSource != null)
        {
            myAudioSource.clip = clip;
            myAudioSource.Play();
        }
    }

    void animController_AnimControlEvent(bool isControlable)
    {
        if (MonkeyControlEvent != null)
        {
            MonkeyControlEvent(isControlable);
        }
    }

    #region IElectrifiable

    public void Electrify(Vector3 zapperPos)
    {
        animController.Electrocute();
    }

    public void ElectrifyOnWire()
    {
        animController.ElectrocuteOnWire();
        if (Sounds != null)
        {
            playSound(Sounds.GetZap());
        }
    }

    public void GetOffWire()
    {
        animController.Stop(true);
    }

    public Transform GetTransform()
    {
        return transform;
    }

    #endregion

    #region iAttachable

    public void Attach(Elevator elevator)
    {
        transform.parent = elevator.ElevatorParenter;
    }

    public void Detach()
    {
        IsAttachedToRigidBody = false;
        transform.parent = restParent;
    }

    /// <summary>
    /// While the elevator carries it, the monkey stands still on it.
    /// </summary>
    public void MoveByElevator(bool isMoving)
    {
        movedByElevator = isMoving;
        if (isMoving)
        {
            velocity = Vector3.zero;
        }
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    /// <summary>
    /// Every monkey hears every elevator; the one holding this monkey takes it along and lets it
    /// go when it stops. A monkey carried onto it, not in its trigger, is held until the next stop.
    /// </summary>
    internal void Elevator_ElevatorMoveEvent(Elevator elevator)
    {
        if (!elevator.Contains(gameObject))
        {
            if (!transform.IsChildOf(elevator.ElevatorParenter))
            {
                return;
            }
            elevator.CustomAttachMonkey(this);
        }
        currentElevator = elevator;
        MoveByElevator(true);
    }

    void Elevator_ElevatorStopEvent(Elevator elevator)
    {
        if (currentElevator == elevator)
        {
            currentElevator = null;
        }
    }

    #endregion

    /// <summary>
    /// Entering a travelling elevator asks it to say so again, so this monkey rides along.
    /// </summary>
    public virtual void OnTriggerEnter(Collider cldr)
    {
        Elevator elevator = cldr.gameObject.GetComponent<Elevator>();
        if (elevator != null)
        {
            elevator.IfMovingSendSignal();
        }
    }

    /// <summary>
    /// The engine reports what the controller ran into: walking against an Interactable pushes it
    /// (a trampoline's body through its Trampoline), standing on a moving one rides it.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Interactable body = hit.gameObject.GetComponent<Interactable>();
        if (body == null)
        {
            return;
        }
        if (hit.moveDirection.y < -0.5f)
        {
            if (!body.rigidbody.IsSleeping() && !IsAttachedToRigidBody)
            {
                IsAttachedToRigidBody = true;
                transform.parent = body.transform;
            }
            return;
        }
        if (Mathf.Abs(hit.moveDirection.x) < 0.5f)
        {
            return;
        }
        Vector3 force = new Vector3(Mathf.Sign(hit.moveDirection.x) * PushForce, 0, 0);
        foreach (Trampoline trampoline in FindObjectsOfType(typeof(Trampoline)))
        {
            if (trampoline.MyInteractable == body)
            {
                trampoline.Push(force);
                return;
            }
        }
        if (body.IsMoveable)
        {
            animController.Push();
            body.SetForce(force);
            body.StartMoving();
            body.rigidbody.AddForce(force);
        }
    }

    /// <summary>
    /// Waits until the stun has played, then zaps the pig from where the gun was.
    /// </summary>
    protected IEnumerator waitToZapPig(Pig pig, Vector3 zapperPos)
    {
        yield return new WaitForSeconds(animController.GetTime(AnimController.AnimEnum.stun));
        if (pig != null)
        {
            pig.Zap(zapperPos);
        }
    }
}
