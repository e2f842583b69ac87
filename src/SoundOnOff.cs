using UnityEngine;


public class SoundOnOff : MonoBehaviour {
	
	private UIStateToggleBtn ThisButton;
	
	void Awake(){
		ThisButton = GetComponent<UIStateToggleBtn>();
	}
	
	void OnEnable(){
		
		// Subscribed while enabled and removed in OnDisable, so there is no duplicate handler.
		StateController.AudioToggleEvent += AudioToggleEvent;
	}
	
	void Start () {
		
		// -- Update the UI based on current settings // Perhaps inside StateController later..? or a GiantEventController thing.
		bool musicOnOff = StateController.GetMusicOnOff();
		
		if (musicOnOff){
			// State 0 means sound on, the reverse of MenuPlayPause.
			ThisButton.SetState(0);
		}else{
			ThisButton.SetState(1);
		}
		
	}
	
	// Executes when inspector button is pressed..
	public void ToggleSound(){
		bool musicOnOff = StateController.GetMusicOnOff();
		// Only saves the setting; the button updates through AudioToggleEvent.
		StateController.SaveMusicOnOff(!musicOnOff);
	}
	
	public void AudioToggleEvent(bool isOn){
		// Reads the stored setting and ignores isOn.
		bool musicOnOff = StateController.GetMusicOnOff();
		
		Debug.Log("Toggle Event received");
		
		if (musicOnOff){
			ThisButton.SetState(0);
		}else{
			ThisButton.SetState(1);
		}
	}
	
	void OnDisable(){
		
		StateController.AudioToggleEvent -= AudioToggleEvent;
	}
	
	
	
}
