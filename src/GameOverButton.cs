using UnityEngine;

public class GameOverButton : MonoBehaviour {
	
	public GameOverButtonEnum ButtonType;
	
	public GameEnum.LevelEnum NextLevel;
	
	
	public enum GameOverButtonEnum{
		PlaySound = 0,
		GoToSeqeuncer = 1,
		GoToNext = 2,
		Restart = 3
	}
	
	/// <summary>
	/// Called by the UI button; the branch depends on the ButtonType set in the inspector.
	/// </summary>
	public void ButtonPres(){
		// What to do when pressed..?
		if (ButtonType == GameOverButtonEnum.GoToSeqeuncer ){
			// LEVEL #1 HAS BEEN COMPLETED all hard state is now saved....
			
			completeLevel(GameEnum.LevelEnum.Sequencer);
			
		}else if (ButtonType == GameOverButtonEnum.PlaySound){
			// PROBABLY GONNA BE DEPRECIATED
			Bird b = FindObjectOfType(typeof(Bird)) as Bird;
			// Assumes a Bird exists in the scene; FindObjectOfType returns null otherwise.
			b.MakeSound();
			
		}else if(ButtonType == GameOverButtonEnum.GoToNext){
			// Load game..
			
			completeLevel(NextLevel);
		}else if(ButtonType == GameOverButtonEnum.Restart){
			// restart.lol.
			StateController.LoadNewScene(StateController.GetLevelName());
		}
		
		
	}
	
	/// <summary>
	/// Marks the level currently loaded as complete before loading the next, so the save happens
	/// first.
	/// </summary>
	private void completeLevel(GameEnum.LevelEnum newLevel){
		// The current completed.
		GameEnum.LevelEnum levelCompleted = StateController.GetLevelName();
		StateController.CompleteLevel(levelCompleted,true);
		
		StateController.LoadNewScene(newLevel);
		
	}
}
