/*
 * Adds Marco's interactions with Lulu, pigs and loose physics objects on top of MonkeyController.
 * Trigger contacts compare the heights of the two characters' spheres to decide whether Marco
 * rolls off Lulu, lifts her to carry, or pushes her sideways. A slide coroutine keeps moving him
 * sideways while isSliding holds. Pig contacts stun and then start a zap coroutine. The short
 * justStartedToCarry window stops a trigger exit from ending a carry that has just begun.
 */
using System.Collections;
using UnityEngine;

public class MonkeyMarco : MonkeyController
{

    public Transform ClimbPos;

    private MonkeyLulu LuluSlide;
    [HideInInspector]
    public FuseBox AffectingFuse;

    private bool justStartedToCarry;

    private bool checkingLuluClimb;

    public ParticleSystem ZapParticles;


    public override void Awake()
    {
        
        base.Awake(); //Let base awake be called first! 
    
    }

    /// <summary>
    /// Runs every physics step while the colliders touch. It checks again whether Marco stands on
    /// Lulu, and keeps pushing while he is focused, grounded and level with her.
    /// </summary>
    private void OnTriggerStay( Collider cldr )
    {
        MonkeyLulu lulu = cldr.gameObject.transform.GetComponent<MonkeyLulu>();
        if( lulu != null && !lulu.isClimbing )
        {
            // Marco's lower sphere above Lulu's centre means he is on top of her, so he is thrown
            // off.
            if( GetLowerSpherePos().y > lulu.GetCenter().y )
            {               
                
                rollOffLulu(lulu);
                
            }
            else if( GetUpperSpherePos().y >= lulu.GetLowerSpherePos().y )
            {
                
                if( isFocused && !lulu.IsCarried() && !lulu.isCurrentlyClimbing() && (collisions & CollisionFlags.Below) != 0 )
                {
                    animController.Push();
                    isPushing = true;
                    // dir is +1 when Lulu is to Marco's right and -1 otherwise. It is used for
                    // both the push and the way she faces.
                    int dir = transform.position.x < lulu.transform.position.x ? 1 : -1;                    
                    lulu.AffectMovement( dir * 4);
                    lulu.FaceDirection( dir );
                }
            }
        }
    }

    public override void OnTriggerEnter( Collider other )
    {
        MonkeyLulu lulu = other.gameObject.transform.GetComponent<MonkeyLulu>();
        if( lulu != null )
        {
            if( !lulu.isClimbing )
            {
                if( GetLowerSpherePos().y > lulu.GetCenter().y )
                {
                     rollOffLulu(lulu);
                }
                else if( GetUpperSpherePos().y < lulu.GetLowerSpherePos().y + .2f )
                { 
                    
                    if (!checkingLuluClimb)
                    {
                        StartToCarry(lulu);
                        // If Marco rides an elevator and Lulu does not, she is given the same
                        // elevator.
                        if (currentElevator != null && lulu.currentElevator == null)
                        {
                            lulu.Elevator_ElevatorMoveEvent(currentElevator);
                        }
                    }
                    
                }
                else if( isFocused && !lulu.IsCarried() && !lulu.isCurrentlyClimbing() )
                {

                    if (lulu.IsAttachedToRigidBody)
                    {
                        lulu.Detach();
                    }

                    // Stops every coroutine running on Marco, including slide and carry timers,
                    // before the push or roll-off. Here Lulu faces -dir, the opposite of the push
                    // in OnTriggerStay.
                    StopAllCoroutines();                    
                    if( ( collisions & CollisionFlags.Below ) != 0)                    
                    {
                        animController.Push();
                        int dir = transform.position.x < lulu.transform.position.x ? 1 : -1;
                        lulu.AffectMovement( dir * 4 );
                        lulu.FaceDirection( -dir );
                        isPushing = true;
                    }
                    else
                    {                        
                        rollOffLulu(lulu);
                    }
                }
            }
            // The base handler runs for any Lulu contact, whether she is climbing or not.
            base.OnTriggerEnter( other );
        }


        // The pig and Attachable checks run for every collider, separate from the Lulu branch.
        Pig pig = other.GetComponent<Pig>();
        if( pig != null )
        {
            // A pig on a trampoline is zapped only when it sits above Marco's feet while he is
            // grounded. Otherwise a grounded Marco zaps any pig within 2 units vertically.
            if( pig.IsInTrampoline() )
            {
                if( pig.GetCurrentTrampoline().GetPigPos().y > GetLowerSpherePos().y && (collisions & CollisionFlags.Below) != 0 )
                {
                    animController.Stun();
                    StartCoroutine( waitToZapPig( pig, StunGunPos.position ) );
                }
                
            }
           
            else if( ( collisions & CollisionFlags.Below ) != 0 )
            {
                if( Mathf.Abs((pig.transform.position.y - transform.position.y )) < 2 )
                {
                    animController.Stun();
                    StartCoroutine( waitToZapPig( pig, StunGunPos.position ) );
                }
            }
        }
        Attachable thing = other.GetComponent<Attachable>();
        // A moving physics object knocks Marco 20 units in the direction of its x velocity. A
        // velocity of zero counts as positive.
        if (thing != null && !thing.rigidbody.isKinematic )
        {
            Debug.Log( "Become pushed" );
            int dir = thing.rigidbody.velocity.x < 0 ? -1 : 1;
            AffectMovement( 20 * dir );
        }
        
    }

   

    /// <summary>
    /// Checks on every wait until Marco's feet reach Lulu's centre, then records her and starts the
    /// slide.
    /// </summary>
    private IEnumerator CheckLuluClimbRoutine()
    {
        checkingLuluClimb = true;
        MonkeyLulu lulu = FindObjectOfType( typeof( MonkeyLulu ) ) as MonkeyLulu;
        while( checkingLuluClimb )
        {
            if( GetLowerSpherePos().y >= lulu.GetCenter().y )
            {
                LuluSlide = lulu;

                StartCoroutine( waitToStartSliding() );
                checkingLuluClimb = false;
            }
            yield return new WaitForSeconds( Time.deltaTime );
        }
    }


    /// <summary>
    /// Any exit ends a push. An exit by Lulu ends a carry unless the carry began less than 0.1
    /// seconds ago.
    /// </summary>
    private void OnTriggerExit( Collider other )
    {
        MonkeyLulu lulu = other.gameObject.transform.GetComponent<MonkeyLulu>();
        if( isPushing )
        {
            isPushing = false;
            
            animController.Stop( true );
        }
        if( lulu != null && isCarrying && !justStartedToCarry )
        {
            isCarrying = false;
            lulu.NoLongerCarried();
            animController.Stop( true );            
        }
    }

    IEnumerator waitToStopSliding()
    {
        yield return new WaitForSeconds( .5f );
        Debug.Log( "Slide false" );
        isSliding = false;
    }

    /// <summary>
    /// Moves Marco 4 along currentDirection and 2 up, clears the horizontal part after one second,
    /// then rolls him off the recorded Lulu.
    /// </summary>
    IEnumerator waitToStartSliding()
    {
        velocity += new Vector3(currentDirection * 4, 2, 0);
        yield return new WaitForSeconds( 1 );
        velocity.x = 0;
        
        if( LuluSlide != null )
        {            
            rollOffLulu( LuluSlide );

            StartCoroutine( waitToStopSliding() );
            
        }

    }

    /// <summary>
    /// Picks the side to slide to. The default is away from Lulu, but if the capsule casts hit
    /// fewer things on one side, that side wins: 1 hit left and 3 right gives -1. Lulu faces the
    /// default direction. Marco then gets a kick of (10·dir, 5, 0).
    /// </summary>
    private void rollOffLulu( MonkeyLulu lulu )
    {
        Transform luluTransform = lulu.gameObject.transform;
        int dir = luluTransform.position.x > transform.position.x ? -1 : 1;
        lulu.FaceDirection( dir );

        RaycastHit[] testLeft = getHits( -1 );
        RaycastHit[] testRight = getHits( 1 );

        if( testLeft.Length == testRight.Length )
        {
            affectSlide( dir );
        }
        else
        {
            dir = testLeft.Length < testRight.Length ? -1 : 1;
            affectSlide( dir );
        }
        lulu.PlayRejectMarcoAnim();
        AffectMovement( ( Vector3.up + Vector3.right * dir * 2 ) * 5 );
    }

    /// <summary>
    /// Sets isSliding and moves Marco by 3 times the direction every frame. Within this class only
    /// waitToStopSliding clears the flag, half a second after it starts.
    /// </summary>
    private void affectSlide( float direction )
    {
        isSliding = true;
        StartCoroutine( slideRoutine( direction * 3 ) );
    }

    private IEnumerator slideRoutine( float direction )
    {
        while( isSliding )
        {
            AffectMovement( direction );
            yield return null;
        }
    }

    /// <summary>
    /// Sweeps a capsule of the controller's radius, from its bottom to its top, 2 units left (-1)
    /// or right (+1). Returns every hit.
    /// </summary>
    private RaycastHit[] getHits( int direction )
    {
        Vector3 from = transform.position + characterController.center + Vector3.up * -characterController.height * .5f;
        Vector3 to = from + Vector3.up * characterController.height;
        return Physics.CapsuleCastAll( from, to, characterController.radius, new Vector3( direction, 0, 0 ), 2 );
    }

    /// <summary>
    /// Marks Lulu as carried, plays the lift animation and opens the 0.1-second window in which
    /// trigger exits are ignored.
    /// </summary>
    public void StartToCarry( MonkeyLulu lulu )
    {
        lulu.GetCarried();
        isCarrying = true;
        animController.Lift();
        StartCoroutine( justStartedCarrying() );
    }

    private IEnumerator justStartedCarrying()
    {
        justStartedToCarry = true;
        yield return new WaitForSeconds( .1f );
        justStartedToCarry = false;
    }

    internal void SpawnZapParticles()
    {
        // The effect spawns at the stun gun with z set to 0.
        Vector3 pos = StunGunPos.position;
        pos.z = 0 ;
        Instantiate( ZapParticles , pos, Quaternion.identity );
    }

    internal void SetIsCarrying( bool val )
    {
        isCarrying = val;
    }

    internal void StartToWalk()
    {
        animController.Walk(true);
    }

    /// <summary>
    /// Acts only when a fuse box is assigned. It then stuns and zaps that fuse from the gun
    /// position.
    /// </summary>
    internal void StartToStun()
    {
        if (AffectingFuse != null)
        {
            animController.Stun();
            AffectingFuse.Zap(StunGunPos.transform.position);
        }
    }
}
