using UnityEngine;

public class StaticSplashResizer : MonoBehaviour {

	private GUITexture splash;
	
	// Use this for initialization
	void Awake () {
		splash = GetComponent(typeof(GUITexture)) as GUITexture;
	}
	
	// Use this for initialization
	void Start () {
	
	
		Resize();
		
		
	}
	
	// resize the image to the new limits..
	public void Resize(){

		float texHeight = splash.texture.height;
		float texWidth = splash.texture.width;
		
		float currentHeight = Screen.height;
		float currentWidth = Screen.width;
		
		float currentRatio = currentWidth/currentHeight;
		
		float desiredRatio = texWidth/texHeight;
		
		float Height =0;
		float Width = 0;
		
		// This result is overwritten below.
		if (desiredRatio >= currentRatio){
			//the width of the texture will fill the entire screen. yay!
			
			Height = currentHeight;
			Width = Height* desiredRatio;		
		}else{
			// it will be sized based on the height/width ratio..
			Width = currentWidth;
			Height = Width/desiredRatio;
		}
		
		
		// Always fits the height. Example: a 1024x1024 texture on a 1024x768 screen gives 768x768
		// at x 128.
		Height = currentHeight;
		Width = Height* desiredRatio;	
		
		
		
		
		float XStart = currentWidth/2 - (Width/2);
		
		splash.pixelInset = new Rect (XStart, (currentHeight - Height)/2,Width,Height);
		
		
		
	}
	
}
