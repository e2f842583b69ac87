/*
 * A trampoline that bounces interactables and monkeys landing in it while it holds no pig, and can
 * hold one pig at a time. It can be pushed through its Interactable's rigidbody. Half a second
 * after Start or a push, LateUpdate makes that body kinematic again as soon as it falls asleep.
 */
using UnityEngine;
using System.Collections;

public class Trampoline : MonoBehaviour
{
    /// <summary>
    /// Null means free; IsOccupied returns this pig, and callers test it against null.
    /// </summary>
    Pig occupier;

    public Transform PigPos;

    public Interactable MyInteractable;

    bool isPushable;

    AnimController animController;
    public Animation animSet;

    protected AudioSource myAudioSource;

    public AudioClip[] PushSounds;


    void Awake()
    {
        animController = GetComponent<AnimController>();
        animController.setAnimSet(animSet);
        myAudioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        StartCoroutine(BecomePushable());
    }

    void OnTriggerEnter(Collider cldr)
    {
        // An occupied trampoline bounces nothing.
        if (occupier == null)
        {
            // An Interactable is checked first; a monkey is bounced only when the collider has no
            // Interactable.
            var interactable = cldr.gameObject.GetComponent<Interactable>();
            if (interactable != null)
            {
                playBounceSound();
                animController.Fire();

                // The entering collider's rigidbody velocity becomes the bounce direction.
                interactable.Bounce(cldr.rigidbody.velocity);
            }
            else
            {
                var monkey = cldr.gameObject.GetComponent<MonkeyController>();
                if (monkey != null)
                {
                    playBounceSound();
                    animController.Fire();
                    monkey.Bounce();
                }
            }
        }
    }

    private void playBounceSound()
    {
        myAudioSource.clip = getRandom(PushSounds);
        myAudioSource.Play();
    }

    protected AudioClip getRandom(AudioClip[] soundArray)
    {
        int i = UnityEngine.Random.Range(0, soundArray.Length);
        return soundArray[i];
    }

    internal void GetOccupied(Pig pig)
    {
        animController.Sqasch();
        occupier = pig;
    }

    internal void BreakOccupation()
    {
        animController.Idle();
        occupier = null;
    }

    internal Vector3 GetPigPos()
    {
        return PigPos.position;
    }

    internal Pig IsOccupied()
    {
        return occupier;
    }

    internal void Push(Vector3 force)
    {
        // The body is made dynamic so the force can move it.
        MyInteractable.rigidbody.isKinematic = false;

        MyInteractable.rigidbody.AddForce(force);

        // The 0.5 s delay gives the body time to start moving before LateUpdate's sleep check can
        // freeze it again.
        StartCoroutine(BecomePushable());
    }

    IEnumerator BecomePushable()
    {
        yield return new WaitForSeconds(.5f);
        isPushable = true;
    }

    void LateUpdate()
    {
        if (isPushable)
        {
            // Once the body sleeps it becomes kinematic again, and checking stops until the next
            // push.
            if (MyInteractable.rigidbody.IsSleeping())
            {
                MyInteractable.rigidbody.isKinematic = true;
                isPushable = false;
            }
        }
    }
}
