using UnityEngine;

/// <summary>
/// Shows the camera-tracked content in AR and the fixed content in STATIC, hiding the other.
/// </summary>
public class ARScene : MonoBehaviour {

	public GameObject[] ARContent;
	public GameObject[] StaticContent;

	public void SetState(SwithARStatic.ARState state){
		bool isAR = state == SwithARStatic.ARState.AR;
		foreach (GameObject content in ARContent){
			content.SetActiveRecursively(isAR);
		}
		foreach (GameObject content in StaticContent){
			content.SetActiveRecursively(!isAR);
		}
		// Showing content turns all its faces on: each shown dancer takes back the face for its count.
		foreach (ARDanceTarget dancer in FindObjectsOfType(typeof(ARDanceTarget))){
			dancer.ChangeFaceRender(dancer.audioCount);
		}
	}
}
