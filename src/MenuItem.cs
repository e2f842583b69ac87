/*
 * Loads this icon's level when the icon-pressed event names this object. Choosing the sequencer
 * before the intro has been seen sends the player to the intro instead.
 */
using UnityEngine;



public class MenuItem : MonoBehaviour {
	
	public GameEnum.LevelEnum LevelToLoad;
	private bool HasSeenIntro;
	
	void Start(){
		HasSeenIntro = StateController.GetHasSeenIntro();
		MultiControlEvent.IconPressedEvent += MultiControlEvent_IconPressedEvent;
	}

	private void MultiControlEvent_IconPressedEvent (GameObject go)
	{
		// The event is static and fires for every icon, so each item checks for its own object.
		if (go ==this.gameObject){
			if (!HasSeenIntro && LevelToLoad == GameEnum.LevelEnum.Sequencer){
				StateController.LoadNewScene(GameEnum.LevelEnum.Intro);
			}else{
				StateController.LoadNewScene(LevelToLoad);
			}
		}
	}
	
	void OnDisable(){
		MultiControlEvent.IconPressedEvent -= MultiControlEvent_IconPressedEvent;
	}
}
