/*
 * Shows a tinted full-screen layer for pause and game over. Pausing switches it straight to the
 * pause material at the target alpha. Game over switches to the game-over material, raises alpha
 * over several frames, then reveals the game-over buttons. Unpausing or cancelling game over runs
 * the reverse ramp from the target alpha down to zero and then disables the layer. The render
 * queue set in Awake is also handed to the buttons when they appear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundController : MonoBehaviour {

	public MeshRenderer FadeLayer;

	public GameOverButtonsController GameOverButtons;
	public Material GameOverMat;
	public Material PauseMat;
	public float AlphaFadeValue = .9f;
	private float fadeTime = .7f;
	public int RenderDepth = 5000;
	public Color FadeLayerColor = Color.black;

	public void Awake(){
		FadeLayer.material.renderQueue = RenderDepth;
	}

	public void Pause( bool shouldPause ){
		if(shouldPause){
			
			FadeLayer.material = PauseMat;
			FadeLayer.enabled = true;
			Color newTmpColor = FadeLayerColor;
			newTmpColor.a = AlphaFadeValue;
			FadeLayer.material.color = newTmpColor;
		}
		else{
			
			fadeIn();
		}
	}

	public void FadeToGameOver(bool shouldFade){
		FadeLayer.material = GameOverMat;
		if(shouldFade){
			fade(true);
		}
		else{
			fadeIn();
		}
	}

	private void fade(bool ShouldShowGameOver){
		StartCoroutine(fadeAlphaOut(ShouldShowGameOver));
	}

	private void fadeIn(){
		StartCoroutine(fadeAlphaIn());
	}

	private IEnumerator fadeAlphaOut(bool ShouldShowButtons){
		FadeLayer.enabled = true;
		Color newTmpColor = FadeLayerColor;
		newTmpColor.a = 0;
		FadeLayer.material.color = newTmpColor;
		while(newTmpColor.a < AlphaFadeValue){
			// With fadeTime 0.7, alpha rises about 1.43 per second, so reaching 0.9 takes roughly
			// 0.63 s; the last frame can overshoot 0.9 slightly.
			newTmpColor.a += Time.deltaTime  * (1/fadeTime);
			FadeLayer.material.color = newTmpColor;
			yield return null;
		}
		if(ShouldShowButtons){
			StartCoroutine( showButtons() );
		}
	} 

	private IEnumerator fadeAlphaIn(){
		Color newTmpColor = FadeLayerColor;
		newTmpColor.a = AlphaFadeValue;
		FadeLayer.material.color = newTmpColor;
		while(newTmpColor.a > 0){
			// The last step can leave alpha just below zero, but the layer is disabled right after
			// the loop, so this does not show.
			newTmpColor.a -= Time.deltaTime  * (1/fadeTime);
			FadeLayer.material.color = newTmpColor;
			yield return null;
		}
		FadeLayer.enabled = false;
	}

	private IEnumerator showButtons(){
		// The buttons become visible and clickable 0.1 s after the fade ends.
		yield return new WaitForSeconds(.1f);

		GameOverButtons.MakeAvaliable(RenderDepth);
	}
}
