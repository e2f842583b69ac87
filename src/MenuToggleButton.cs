/*
 * Mode switch button: presses are forwarded to the scene's SequencerController, and the icon
 * follows the controller's static mode-switch event. Pressing does not change the icon itself; it
 * changes only when the controller reports the new mode.
 */
using UnityEngine;

public class MenuToggleButton : MonoBehaviour {
	
	private SequencerController sc;
	private UIStateToggleBtn MyBtn;

	public void Awake(){
		MyBtn = GetComponent<UIStateToggleBtn>();
		sc = FindObjectOfType(typeof(SequencerController)) as SequencerController;
		// Static event, unsubscribed when the button is destroyed.
		SequencerController.SequencerSwitchEvent += SequencerController_SequencerSwitchEvent;
	}

	void OnDestroy(){
		SequencerController.SequencerSwitchEvent -= SequencerController_SequencerSwitchEvent;
	}

	private void SequencerController_SequencerSwitchEvent (SequencerController.SequencerStateEnum state)
	{
		// Sequencer mode shows state 1; play mode shows 0.
		if (state == SequencerController.SequencerStateEnum.SequencerMode){
			MyBtn.SetState(1);
		}else{
			MyBtn.SetState(0);
		}
	}

	public void SwitchButtonPressed(){
		sc.SwitchButtonPressed();
	}
}
