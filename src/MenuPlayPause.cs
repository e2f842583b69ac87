/*
 * Play/pause button for the sequencer. Presses go to the scene's SequencerController, while the
 * button's look follows the saved music setting: it is set once in Start and updated on every
 * audio toggle event. State 1 means music on, 0 off.
 */
using UnityEngine;

public class MenuPlayPause : MonoBehaviour {
	
	private UIStateToggleBtn MyBtn;
	
	private SequencerController sc;
	
	// Use this for initialization

	public void Awake(){
		sc = FindObjectOfType(typeof(SequencerController)) as SequencerController;
		// Unsubscribed when the button is destroyed.
		StateController.AudioToggleEvent += AudioToggleEvent;
		MyBtn = GetComponent<UIStateToggleBtn>();
	}

	void OnDestroy(){
		StateController.AudioToggleEvent -= AudioToggleEvent;
	}
	
	void Start () {
		
		
		bool isOn= StateController.GetMusicOnOff();
		if (isOn){
			MyBtn.SetState(1);
		}else {
			MyBtn.SetState(0);
		}
	}

	public void PlayButtonPressed(){
		
		sc.PlayButtonPressed();
		
	}
	
	private void AudioToggleEvent(bool isOn){
		if (isOn){
			MyBtn.SetState(1);
		}else{
			MyBtn.SetState(0);
		}
	}
}
