/*
 * Turns clicks on the game-over screen into button presses by raycasting from the GUI camera.
 * After the background fade calls MakeAvaliable, its child buttons become visible and clickable.
 */
using UnityEngine;

public class GameOverButtonsController : MonoBehaviour {

	public Camera GUICam;

	private void Update(){
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = GUICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Only the nearest hit is checked, so any collider in front of a button takes the
			// click.
			if (Physics.Raycast(ray, out hit))
			{
				GameOverButton btn = hit.collider.gameObject.GetComponent<GameOverButton>();
				if(btn != null){
					btn.ButtonPres();
				}
			}
		}
	}

	internal void MakeAvaliable(int RenderDepth){
		MeshRenderer[] rends = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (var rend in rends)
		{
			// Uses the fade layer's render queue value passed in by the caller.
			rend.material.renderQueue = RenderDepth;
			rend.enabled = true;
		}
		
		BoxCollider[] colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (var col in colliders)
		{
			col.enabled = true;
		}
	}
}
