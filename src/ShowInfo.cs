/*
 * Replays the full-screen tutorial on the first FullScreenTutorial found in the scene.
 */
using UnityEngine;

public class ShowInfo : MonoBehaviour {
	
	public void Show(){
		FullScreenTutorial fst = FindObjectOfType(typeof(FullScreenTutorial)) as FullScreenTutorial;
		
		fst.ShowTutorial();
	}
}
