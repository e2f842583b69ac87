/*
 * Hides the mesh renderers and colliders under the listed objects until the splash sequence
 * reports completion, then shows them again; if the splash was already shown, everything is
 * enabled at once in Awake.
 */
using UnityEngine;
using System.Collections;

public class MainMenuActivator : MonoBehaviour {

	public Transform[] ObjectsToAffect;
	
	
	void Awake(){
		if (!StateController.HasShownSplash){
			setRenderersEnabled(false);
			setCollidersEnabled (false);
			
			
			Splash.SplashCompleteEvent += SplashEvent;
			
		}else{
			setRenderersEnabled(true);
			setCollidersEnabled (true);
		}
	}



	private void SplashEvent(){
		StartCoroutine(waitToEnable());
	}

	/// <summary>
	/// Setting HasShownSplash here makes any later Awake of this scene take the enabled branch
	/// directly. Colliders wait half a second after the renderers, so nothing can be pressed while
	/// the items first appear.
	/// </summary>
	private IEnumerator waitToEnable(){
		setRenderersEnabled(true);
		StateController.HasShownSplash = true;
		yield return new WaitForSeconds(0.5f);
		setCollidersEnabled (true);
	}

	private void setRenderersEnabled(bool enable){
		foreach (Transform t in ObjectsToAffect){
			MeshRenderer[] renderers = t.GetComponentsInChildren<MeshRenderer>();
			if (renderers!= null){
				foreach(Renderer rend in renderers){
					rend.enabled = enable;
				}
			}
		}
	}
	
	private void setCollidersEnabled(bool enable){
		foreach (Transform t in ObjectsToAffect){
			Collider[] colliders = t.GetComponentsInChildren<Collider>();
			if (colliders!= null){
				foreach(Collider cldr in colliders ){
					cldr.enabled = enable;
				}
			}
		}	
	}
}
