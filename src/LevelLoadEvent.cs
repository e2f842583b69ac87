/*
 * Reads the persistent audio instance on wake and reports every finished scene load to
 * StateController.
 */
using UnityEngine;

public class LevelLoadEvent : MonoBehaviour {
	
	
	public void Awake(){
		PersistentAudioController pac = PersistentAudioController.Instance;
	}
	
	public void OnLevelWasLoaded(int level){
		
		StateController.LevelHasBeenLoaded();
	}
}
