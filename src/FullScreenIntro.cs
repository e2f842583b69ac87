/*
 * Shows a series of full-screen splash textures. Each one fades in, waits for a mouse click, then
 * fades out, and after the last one the first level loads. SplashInitializer starts one Fade
 * coroutine per texture and polls until that fade sets readyForNewSplash. Update turns a click
 * into shouldShowNewSplash, which Fade waits on.
 */
using System.Collections;
using UnityEngine;

public class FullScreenIntro : MonoBehaviour
{
    public float UpTimeSpeed;
    public float DownTimeSpeed;

    public GUITexture splash;
    public Texture2D[] SplashTextures;
    bool readyForNewSplash; //Is it done fading in and out
    bool shouldShowNewSplash; //If we have clicked
    private bool isRunning;

    private void Awake()
    {
        // Sets the first texture before Start, because resize measures whatever texture is
        // current.
        splash.texture = SplashTextures[ 0 ];
    }

    private void Start ()
    {
        ShowTutorial();
    }

    public void ShowTutorial()
    {
        isRunning = true;
        // resize runs once, so every slide uses the size computed for the first texture.
        resize();
        StartCoroutine( SplashInitializer () );
    }
	
	void Update () {
        // Clicks count only while the intro runs. A click during a fade-in is kept and skips the
        // wait once the fade-in ends.
        if( isRunning && Input.GetMouseButtonDown( 0 ) ) {
            shouldShowNewSplash = true;
        }
	}

    IEnumerator SplashInitializer () {
        foreach( Texture2D tx2 in SplashTextures ) {
            StartCoroutine( Fade( tx2 ) );
            // StartCoroutine runs Fade up to its first yield right away, so readyForNewSplash is
            // already false here. This keeps the wait from passing through on the previous slide's
            // flag.
            while( !readyForNewSplash ) {
                yield return new WaitForSeconds( Time.deltaTime );
            }
        }
        reset();
    }

    private void reset()
    {
        Debug.Log( "Load Level1" );
        isRunning = false;
        shouldShowNewSplash = false;
        readyForNewSplash = false;
        // After the last slide the intro counts as seen and the first level loads.
        StateController.SetHasPlayed( true );
        StateController.LoadNewScene( GameEnum.LevelEnum.level_s01e01 );
    }

    IEnumerator Fade( Texture2D newTexture ) {
        readyForNewSplash = false;
        splash.texture = newTexture;
        Color c = Color.gray;
        c.a = 0;
        splash.color = c;
        // Alpha rises by UpTimeSpeed per second, so a value of 2 fades in over half a second.
        while( c.a < 1 ) {
            c.a += Time.deltaTime * UpTimeSpeed;
            splash.color = c;
            yield return null;
        }

        while( !shouldShowNewSplash ) {
            yield return null;
        }

        while( c.a > 0 ) {
            c.a -= Time.deltaTime * DownTimeSpeed;
            splash.color = c;
            yield return null;
        }

        shouldShowNewSplash = false;
        readyForNewSplash = true;
        
    }

    /// <summary>
    /// Scales the texture to cover the whole screen while keeping its aspect ratio, then centres it
    /// so the overflow is cut evenly on both sides. For example, a 4:3 texture on a 1920x1080
    /// screen: 1.33 &lt; 1.78, so it becomes 1920 by 1440 with an inset y of (1080 - 1440) / 2 =
    /// -180.
    /// </summary>
    private void resize() {
        float textureHeight = splash.texture.height;
        float textureWidth = splash.texture.width;

        float screenHeight = Screen.height;
        float screenWidth = Screen.width;

        //Screen Ratio
        float screenRatio = screenWidth / screenHeight;

        //Texture Ratio
        float textureRatio = textureWidth / textureHeight;

        Debug.Log(textureWidth + " x " + textureHeight );

        float texTargetHeight;
        float texTargetWidth;

        if (textureRatio >= screenRatio)
        {
            texTargetHeight = screenHeight;
            texTargetWidth = texTargetHeight * textureRatio;
        }
        else
        {
            Debug.Log("Its based on width");
            texTargetWidth = screenWidth;
            texTargetHeight = texTargetWidth / textureRatio;
        }

        float leftOffset = ((screenWidth / 2) - (texTargetWidth / 2));
        splash.pixelInset = new Rect(leftOffset, ((screenHeight - texTargetHeight) / 2), texTargetWidth, texTargetHeight);
        
    }
}
