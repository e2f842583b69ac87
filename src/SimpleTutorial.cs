/*
 * Tutorial overlay that waits WaitTime seconds, then fades its material from opaque white to clear
 * over FadeTime seconds and destroys itself. With OnlyShowOnce set, it destroys itself at once if
 * the tutorial was already seen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleTutorial : MonoBehaviour {

	private bool hasBeenSeenAlready;
	
	public float WaitTime;
	
	public float FadeTime;
	
	public bool OnlyShowOnce = true;
	
	private Material myMaterial;
	
	
	void Awake(){
		//check if it has been seen.
		hasBeenSeenAlready = StateController.TutorialHasBeenSeen();
		
		MeshRenderer mesh = GetComponent<MeshRenderer>();
		myMaterial = mesh.material;
	}
	
	void Start () {
	
		if (OnlyShowOnce && hasBeenSeenAlready){
			//destroy ourselves.
			Destroy(gameObject);
		} else {
			StateController.SetTutorialSeen(true);
			show();
		}
	}
	
	void show(){
		StartCoroutine(fadeAlphaOut());
	}
	
	private IEnumerator<WaitForSeconds> fadeAlphaOut(){
		yield return new WaitForSeconds(WaitTime);
		
		Color c = Color.white;
		c.a = 1f;
		myMaterial.color = c;
		
		while (c.a > 0){
			// Alpha drops by 1/FadeTime per second. With FadeTime 2 at 60 frames per second, each
			// frame removes about 0.0083, so alpha reaches zero after about 120 frames.
			c.a -= Time.deltaTime * (1f/FadeTime);
			myMaterial.color = c;
			yield return null;
			
		}
		
		Destroy(gameObject);
		
	}
	
	
}
