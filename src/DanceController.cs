/*
 * Keeps the AR dance targets in step with the persistent sequencer audio by subscribing to its
 * world and source-count events. A world event looks up that world's dance mapping and passes it
 * to every target. A count event updates each target's face rendering, then reapplies the dance
 * using the last world and mapping. At Start it finds the sequencer and calls CheckWorld on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DanceController : MonoBehaviour {

	public List<WorldDanceMapping> Worlds;
	private SequencerLevelCluster.ClusterEnum currentWorld;

	private int currentAudioSourceCount;
	private SequencerPersistentAudio sequencerPersistentAudio;

	public ARDanceTarget[] DanceTargets;

	private WorldDanceMapping worldDanceMap;

	public void Start(){
		SequencerPersistentAudio.SequencerAudioChangeSourceNumEvent += new SequencerPersistentAudio.SequencerAudioChangeSourceNumEventHandler(SequencerPersistentAudio_SequencerAudioChangeSourceNumEvent);
		SequencerPersistentAudio.SequencerAudioChangeWorldEvent += new SequencerPersistentAudio.SequencerAudioChangeWorldEventHandler(SequencerPersistentAudio_SequencerAudioChangeWorldEvent);
		// If the scene has no sequencer, FindObjectOfType returns null and the next call throws.
		sequencerPersistentAudio = FindObjectOfType(typeof(SequencerPersistentAudio)) as SequencerPersistentAudio;
		sequencerPersistentAudio.CheckWorld();
	}

	private IEnumerator checkWorldState(){
		// Waits three seconds before asking the sequencer to check the world again.
		yield return new WaitForSeconds(3);
		sequencerPersistentAudio.CheckWorld();
	}

	private void OnDisable(){
		SequencerPersistentAudio.SequencerAudioChangeWorldEvent -= new SequencerPersistentAudio.SequencerAudioChangeWorldEventHandler(SequencerPersistentAudio_SequencerAudioChangeWorldEvent);
		SequencerPersistentAudio.SequencerAudioChangeSourceNumEvent -= new SequencerPersistentAudio.SequencerAudioChangeSourceNumEventHandler(SequencerPersistentAudio_SequencerAudioChangeSourceNumEvent);
	}

	private void SequencerPersistentAudio_SequencerAudioChangeWorldEvent(SequencerLevelCluster.ClusterEnum world){
		// Find returns null when no mapping lists this world, and that null is what the targets
		// receive.
		worldDanceMap = Worlds.Find((item)=>{return item.World == world;});
		currentWorld = world;
		foreach (var target in DanceTargets)
		{
			target.ChangeDance(currentWorld, worldDanceMap);
		}
	}

	private void SequencerPersistentAudio_SequencerAudioChangeSourceNumEvent(int count){
		Debug.Log("NumChanvgeEvent " + count);
		currentAudioSourceCount = count;
		foreach (var target in DanceTargets)
		{
			target.ChangeFaceRender(currentAudioSourceCount);
			// Until a world event arrives, this passes the default world and a null mapping.
			target.ChangeDance(currentWorld, worldDanceMap);
		}
	}
}
