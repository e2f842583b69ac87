/*
 * Button action that loads the sequencer scene directly, with no intro check.
 */
using UnityEngine;

public class MenuMainActionBtn : MonoBehaviour {
	
	public void GameIconPressed(){
		StateController.LoadNewScene(GameEnum.LevelEnum.Sequencer);
	}
}
