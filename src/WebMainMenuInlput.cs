/*
 * On left mouse release, casts a ray from Camera.main through the cursor and loads the Sequencer
 * level if it hits any collider.
 */
using UnityEngine;

public class WebMainMenuInlput : MonoBehaviour {

	public Camera MyCam;
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonUp (0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				StateController.LoadNewScene (GameEnum.LevelEnum.Sequencer);
			}
		}
	
	}
}
