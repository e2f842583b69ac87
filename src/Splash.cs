using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	
#region //- Events ///
	public delegate void SplashCompleteHandler();

	/// <summary>
	/// Static and called without a null check, so at least one subscriber must exist when the
	/// splash ends.
	/// </summary>
	public static SplashCompleteHandler SplashCompleteEvent;
#endregion
	
	public GUITexture splash;
	
	public Texture2D[] SplashTextures;
	
	private bool readyForNewSplash;

	public float UpTimeSpeed = 1;
	public float WaitingTime =3;
	public float DownTimeSpeed = 1;
		
	void Awake(){
		
		splash.texture = SplashTextures[0];
	}
	
	// Use this for initialization
	void Start () {
	
		if (!StateController.HasShownSplash){
			resize();
			StartCoroutine(SplashInitializer());
		} else {
			DestroyMeAndMySplash();
		}
	}
	
	private void DestroyMeAndMySplash(){
		// Removes only the GUITexture and this component, not the GameObject.
		Destroy(splash);
		Destroy(this);
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)){
			StopCoroutine("Fade");
			
			Color c = Color.gray;
			c.a =0f;
			
			splash.color =c;
			readyForNewSplash = true;
		}
	}
	
	
	
	
	private IEnumerator SplashInitializer(){
		
		foreach (Texture2D tx2 in SplashTextures){
			StartCoroutine("Fade", tx2);
			while(!readyForNewSplash){
				// Waits about one frame between checks of readyForNewSplash.
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		
		SplashCompleteEvent();
		
		//were done
		DestroyMeAndMySplash();
		
			
	}
	
	
	private IEnumerator Fade(Texture2D newTexture){
		
		readyForNewSplash =false;
		
		splash.texture = newTexture;
		
		// fix it with new awesome.
		Color c = Color.gray;
		c.a = 0;
		splash.color = c;
		
		// here we go.
		while (c.a < 1){
			c.a += Time.deltaTime * UpTimeSpeed;
			splash.color = c;
			yield return null;
		}
		
		// Holds the fully visible image for WaitingTime seconds before fading out.
		yield return new WaitForSeconds(WaitingTime);
		
		// here we go.
		while (c.a > 0){
			c.a -= Time.deltaTime * DownTimeSpeed;
			splash.color = c;
			yield return null;
		}
		
		readyForNewSplash = true;
	}
	
	
	// Resize the image to fit the screen wholly keeping aspect ratio..
private void resize(){

	float texHeight = splash.texture.height;
	float texWidth = splash.texture.width;
	
	float currentHeight = Screen.height;
	float currentWidth = Screen.width;
	
	float currentRatio = currentWidth/currentHeight;
	
	float desiredRatio = texWidth/texHeight;
	
	float Height =0;
	float Width = 0;
	
	// Fills the height; a wider texture overflows and is cropped equally on both sides.
	if (desiredRatio >= currentRatio){
		//the width of the texture will fill the entire screen. yay!
		
		Height = currentHeight;
		Width = Height* desiredRatio;		
	}else{
		// it will be sized based on the height/width ratio..
		Debug.Log("Its based on width");
		
		
		Width = currentWidth;
		Height = Width/desiredRatio;
	}	
	
	
	float XStart = currentWidth/2 - (Width/2);
	
	splash.pixelInset = new Rect (XStart, (currentHeight - Height)/2,Width,Height);
}
	
}
