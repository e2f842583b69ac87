/*
 * Serializable set of character sound clips. Each accessor returns either a fixed clip or a random
 * pick from its matching array.
 */
using UnityEngine;
using System;

[Serializable]
public class MonkeySounds{
	
	public AudioClip[] LandingSounds;
	public AudioClip[] JumpSounds;
	public AudioClip SkateLoopSound;
	public AudioClip[] SkateDownSounds;
	public AudioClip[] SkateUpSounds;
	public AudioClip[] FootstepSounds;
	public AudioClip ZapSound;
	
	private AudioClip getRandom(AudioClip[] soundArray)
	{
		// The integer overload of Range excludes its upper bound, so r falls between 0 and Length
		// - 1. An empty array throws here.
		int r = UnityEngine.Random.Range(0,soundArray.Length);
		return soundArray[r];
	}

	/// <summary>
	/// Same pool as GetRandomFootStep; both pick from FootstepSounds.
	/// </summary>
	internal AudioClip GetRandomWalk()
	{
		return getRandom(FootstepSounds);
	}

	internal AudioClip GetRandomLand()
	{		
		return getRandom(LandingSounds);
	}

	internal AudioClip GetRandomJump()
	{
		return getRandom(JumpSounds);
	}

	internal AudioClip GetRandomFootStep()
	{
		return getRandom(FootstepSounds);
	}

	internal AudioClip GetZap()
	{
		return ZapSound;
	}

	internal AudioClip GetRandomSkateUp()
	{
		return getRandom(SkateUpSounds);
	}

	internal AudioClip GetRandomSkateDown()
	{
		return getRandom(SkateDownSounds);
	}

	internal AudioClip GetSkateLoop()
	{
		return SkateLoopSound;
	}
}
