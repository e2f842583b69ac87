/*
 * Forwards sequencer navigation presses to the scene's SequencerController, found once at wake.
 * The scene back button loads MainTEST, and MoveCam looks up the camera controller on each press
 * instead of caching it.
 */
using UnityEngine;

public class MenuSequencerActionBtn : MonoBehaviour {
	
	private SequencerController sc;
	
	public void Awake(){
		sc = FindObjectOfType(typeof(SequencerController)) as SequencerController;
	}
	
	public void ForwardButtonPressed(){
		
		sc.ForwardButtonPressed();
	}
	
	public void BackButtonPressed(){
		sc.BackButtonPressed();
	}
	
	public void SceneBackButtonPressed(){
		StateController.LoadNewScene(GameEnum.LevelEnum.MainTEST);
	}
	
	public void MoveCam(){
		
		SequencerCamController scc = FindObjectOfType(typeof(SequencerCamController)) as SequencerCamController;
		scc.MoveCam();
	}
	
}
