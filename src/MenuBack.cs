/*
 * Sets time scale back to 1 before loading the main menu or sequencer scene, since time scale
 * carries over across scene loads.
 */
using UnityEngine;

public class MenuBack : MonoBehaviour {
	
	private string currentSceneName;
	
	public void GoBack(){
		Time.timeScale = 1;
		
		StateController.LoadNewScene(GameEnum.LevelEnum.MainMenu);
	}

	public void GoToSequencer(){
		Time.timeScale = 1;
		
		StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
	}
}
