using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the named clips of one Animation for its owner (monkeys, pig, bird, leaf, trampoline). A
/// clip that takes control away from the owner says so through AnimControlEvent, and says again
/// when control comes back.
/// </summary>
public class AnimController : MonoBehaviour
{
    /// <summary>
    /// The clip names of the Animation, as the scene's Animation holds them.
    /// </summary>
    public enum AnimEnum
    {
        idle, walk, run, jump, push, lift, stop, stun, fire, sqasch, lieDown, electrocute,
        electrocuteOnWire, pigStop, leafUp, leafDown, birdMakeSound, faultyButton, catchBird,
        crawl, pushButton, rejectMarco
    }

    public delegate void AnimControlHandler(bool isControlable);
    public event AnimControlHandler AnimControlEvent;

    Animation animSet;
    bool controlTaken;

    public void setAnimSet(Animation anim)
    {
        animSet = anim;
    }

    /// <summary>
    /// The clip's length, 0 when the Animation does not hold it.
    /// </summary>
    public float GetTime(AnimEnum anim)
    {
        AnimationState state = animSet[anim.ToString()];
        return state != null ? state.length : 0;
    }

    void play(AnimEnum anim)
    {
        animSet.Play(anim.ToString());
    }

    void takeControl()
    {
        controlTaken = true;
        if (AnimControlEvent != null)
        {
            AnimControlEvent(false);
        }
    }

    void giveControlBack()
    {
        if (controlTaken)
        {
            controlTaken = false;
            if (AnimControlEvent != null)
            {
                AnimControlEvent(true);
            }
        }
    }

    IEnumerator giveControlAfter(AnimEnum anim, AnimEnum next)
    {
        yield return new WaitForSeconds(GetTime(anim));
        giveControlBack();
        play(next);
    }

    public void Idle() { play(AnimEnum.idle); }
    public void Walk(bool isWalking) { play(isWalking ? AnimEnum.walk : AnimEnum.idle); }
    public void Run() { play(AnimEnum.run); }
    public void Jump() { play(AnimEnum.jump); }
    public void Push() { play(AnimEnum.push); }
    public void Lift() { play(AnimEnum.lift); }
    public void Stun() { play(AnimEnum.stun); }
    public void Fire() { play(AnimEnum.fire); }
    public void Sqasch() { play(AnimEnum.sqasch); }
    public void LieDown() { play(AnimEnum.lieDown); }
    public void LeafUp() { play(AnimEnum.leafUp); }
    public void LeafDown() { play(AnimEnum.leafDown); }
    public void BirdMakeSound() { play(AnimEnum.birdMakeSound); }
    public void FaultyButton() { play(AnimEnum.faultyButton); }
    public void CatchBird() { play(AnimEnum.catchBird); }
    public void Crawl() { play(AnimEnum.crawl); }
    public void PushButton() { play(AnimEnum.pushButton); }
    public void RejectMarco() { play(AnimEnum.rejectMarco); }

    /// <summary>
    /// Ends what plays; control that a clip took comes back.
    /// </summary>
    public void Stop(bool shouldIdle)
    {
        StopAllCoroutines();
        giveControlBack();
        if (shouldIdle)
        {
            Idle();
        }
        else
        {
            play(AnimEnum.stop);
        }
    }

    /// <summary>
    /// A shock: control is gone until the clip has played; then an owner that ran (a fleeing pig)
    /// runs on, any other stands idle.
    /// </summary>
    public void Electrocute()
    {
        AnimEnum next = animSet.IsPlaying(AnimEnum.run.ToString()) ? AnimEnum.run : AnimEnum.idle;
        play(AnimEnum.electrocute);
        takeControl();
        StartCoroutine(giveControlAfter(AnimEnum.electrocute, next));
    }

    /// <summary>
    /// On a live wire: control is gone until the owner gets off it.
    /// </summary>
    public void ElectrocuteOnWire()
    {
        StopAllCoroutines();
        play(AnimEnum.electrocuteOnWire);
        takeControl();
    }

    public void PigStop()
    {
        play(AnimEnum.pigStop);
        giveControlBack();
    }
}
