using UnityEngine;

public class SwitchARSeq : MonoBehaviour {

	private UIStateToggleBtn myBtn;
	private string currentSceneName;
	
	void Start () {
	
		myBtn = GetComponent<UIStateToggleBtn>();
		
		// Cached at Start, so the check matches any scene name containing "sequencer", in any
		// case.
		currentSceneName = Application.loadedLevelName;
		
		setState();
	}
	
	private void setState(){
		
		if (currentSceneName.ToLower().Contains("sequencer")){
			// we are in Sequencer - so tell it to switch to ar..
			myBtn.SetState(0);
		}else{
			// we are in ar, and should switch to sequencer..
			myBtn.SetState(1);
		}
		
	}
	
	public void SwitchScene(){
		
		
		if (currentSceneName.ToLower().Contains("sequencer")){
			// we are in Sequencer - so tell it to switch to ar..
			StateController.LoadNewScene(GameEnum.LevelEnum.AR);
			// Set after the load call starts; it only matters if this object lives on until the
			// load finishes.
			myBtn.SetState(0);
		}else{
			// we are in ar, and should switch to sequencer..
			
			if (!StateController.GetHasSeenIntro()){
				StateController.LoadNewScene(GameEnum.LevelEnum.Intro);
			} else{
				StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
			}
			
			// State 2 is only used here, while leaving for the sequencer.
			myBtn.SetState(2);
		}
		
	}
	
	
}
