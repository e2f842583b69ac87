using UnityEngine;
using System.Collections;

/// <summary>
/// Shows each tutorial texture full screen in turn, hiding the GUI camera while it runs; a click
/// advances to the next texture.
/// </summary>
public class FullScreenTutorial : MonoBehaviour {
	
	public float UpTimeSpeed;
	public float DownTimeSpeed;
	
	public GUITexture splash;
	
	public Texture2D[] SplashTextures;
	
	public Camera GuiCam;
	
	private bool readyForNewSplash;
	private bool shouldShowNewSplash;
	private bool isRunning;
	
	void Awake(){
		
		splash.texture = SplashTextures[0];
	}

	// Use this for initialization
	void Start () {
		
		// Plays automatically only when arriving from the main menu the first time in AR; the flag
		// is then stored so it does not play again.
		if (StateController.GetLastScene() == GameEnum.LevelEnum.MainMenu && StateController.IsFirstTimeInAR()){
			#region // SHOW TUTORIAL ///
			
			ShowTutorial();
			
			StateController.HasSeenArTutorial(true);
			#endregion
		}
	}
	
	public void ShowTutorial(){
		Debug.Log("START TUT");
		
		isRunning = true;
		
		showOtherGUI(false);
		
		// Sizing is based on the texture set in Awake, so all tutorial textures are assumed to
		// share its aspect ratio.
		resize();
		
		StartCoroutine(SplashInitializer());
	}
	
	private void showOtherGUI(bool shouldShow){
		
		
		GuiCam.gameObject.active = shouldShow;
	}
	
	
	// Update is called once per frame
	void Update () {
		if (isRunning == true && Input.GetMouseButtonDown(0)){
			
			#region // On pressed further ///
			// Only read by Fade after the fade-in ends, so a click during fade-in still counts and
			// skips the waiting phase.
			shouldShowNewSplash = true;
			#endregion
		}
	}

	
	// SplashInitializer //
	private IEnumerator SplashInitializer(){
		
		
		// Fade runs as its own coroutine and this loop polls readyForNewSplash, which Fade clears
		// first thing and sets only when fully faded out.
		foreach (Texture2D tx2 in SplashTextures){
			StartCoroutine(Fade(tx2));
			while(!readyForNewSplash){
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		
		//were done
		reset();
	}
	
	// Resets so the menu works again //
	private void reset(){
		Debug.Log("END TUT");
		
		isRunning = false;
		
		showOtherGUI(true);
		shouldShowNewSplash = false;
		readyForNewSplash = false;
	}
	
	
	// Fades the image in // waits for input then fadesout again //
	private IEnumerator Fade(Texture2D newTexture){
		readyForNewSplash = false;
		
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
		
		while(!shouldShowNewSplash){
			yield return null;
		}
		
		// we have come to the fadeout part.
		while (c.a > 0){
			c.a -= Time.deltaTime * DownTimeSpeed;
			splash.color = c;
			yield return null;
		}
		
		// Cleared before the next texture so one click advances only one image.
		shouldShowNewSplash = false;
		readyForNewSplash = true;
	}
	
	
	
	
#region // Resize the image ///
	
private void resize(){

	float texHeight = splash.texture.height;
	float texWidth = splash.texture.width;
	
	float currentHeight = Screen.height;
	float currentWidth = Screen.width;
	
	float currentRatio = currentWidth/currentHeight;
	
	float desiredRatio = texWidth/texHeight;
	
	Debug.Log(texWidth +" x "+ texHeight);
	
	float Height =0;
	float Width = 0;
	
	// Fills the screen height and lets the width overflow. Example: a 2048x1024 texture on a
	// 1024x768 screen gives 1536x768, starting at x -256.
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
	
	
	// Centres the image; a negative start crops both sides equally.
	float XStart = currentWidth/2 - (Width/2);
	
	splash.pixelInset = new Rect (XStart, (currentHeight - Height)/2,Width,Height);
}
#endregion

}
