/*
 * Draws four immediate-mode buttons in OnGUI, and a click on one loads the matching scene through
 * StateController.
 */
using UnityEngine;

public class TestMainMenu : MonoBehaviour {

	public TestMainMenu () {
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI() {
		// Each Rect is x, y, width and height in screen pixels, which puts four 150 by 40 buttons
		// in a two-by-two grid.
		if (GUI.Button(new Rect(10f, 10f, 150f, 40f), "SEQUENCER")) {
			loadLevel(GameEnum.LevelEnum.Sequencer);
		}		
		if (GUI.Button(new Rect(10f,80f,150f,40f), "AR")) {
			loadLevel(GameEnum.LevelEnum.AR);
		}
		if (GUI.Button(new Rect(200f,10f,150f,40f), "BOOK")) {
			loadLevel(GameEnum.LevelEnum.Book);
		}
		if (GUI.Button(new Rect(200f,80f,150f,40f), "FILM")) { 
			loadLevel(GameEnum.LevelEnum.Film);
		}
	}
	
	private void loadLevel(GameEnum.LevelEnum levelEnum) {
		StateController.LoadNewScene(levelEnum);
	}
}
