/*
 * Acts as the level goal: a bird that chirps shortly after start, tells any BannerController the
 * game has begun, and ends the level once Lulu stands still inside its trigger. OnTriggerEnter
 * starts a named polling coroutine that OnTriggerExit can stop by the same name. When Lulu is
 * found stationary, the catch is reported, gameOver ends the polling, and WaitToCompleteLevel
 * removes input, dismisses the panel, zooms the camera, fades the background and restarts the
 * level sound. MakeSound plays the clip and returns the animation to idle when it ends.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour {
    private AudioSource myAudioSource;
    public AudioClip BirdAudio;
    private AnimController animController;
    private Animation animSet;
    private MonkeyLulu luluToCheck;

    private bool gameOver = false;
    private BannerController bc;
    public float ZoomTime = 1.0f;

    void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        animController = GetComponent<AnimController>();
        animSet = gameObject.GetComponentInChildren<Animation>();
        animController.setAnimSet(animSet);
    }

	public void Start () {
        StartCoroutine(saySound());
        bc = FindObjectOfType(typeof(BannerController)) as BannerController;
        if (bc != null)
        {
            bc.GameStart();
        }
	}

    private void OnTriggerEnter(Collider cldr)
    {
        MonkeyLulu ml = cldr.gameObject.GetComponent<MonkeyLulu>();
        if (ml != null)
        {
            luluToCheck = ml;
            // Started by string so that OnTriggerExit can stop it with the same name.
            StartCoroutine("CheckIfLuluIsStationary");
        }
    }

    private void OnTriggerExit(Collider cldr)
    {
        MonkeyLulu ml = cldr.gameObject.GetComponent<MonkeyLulu>();
        if (ml != null)
        {
            // Only Lulu leaving stops the stationary check; the sound and level-complete
            // coroutines run on.
            StopCoroutine("CheckIfLuluIsStationary");
            luluToCheck = null;
        }
    }

    /// <summary>
    /// Polls every 0.2 s rather than each frame; luluToCheck is set before this starts and cleared
    /// together with stopping it.
    /// </summary>
    IEnumerator CheckIfLuluIsStationary()
    {
        while (!gameOver){
            if (luluToCheck.IsStationary())
            {
                luluToCheck.CatchBird(this);
                StartCoroutine(WaitToCompleteLevel());
                // Setting gameOver ends the loop after this pass, so the catch and the level
                // completion happen only once.
                gameOver = true;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    void OnDestroy()
    {
        Debug.Log("ON DESTROY BIRD");
        if (bc != null)
        {
            Debug.Log("Call GameOver");
            bc.GameOver();
        }
    }

    private IEnumerator WaitToCompleteLevel()
    {
        KeyHandler kh = FindObjectOfType(typeof(KeyHandler)) as KeyHandler;
        kh.RemoveAllInput();
        PanelAnimController panelController = FindObjectOfType(typeof(PanelAnimController)) as PanelAnimController;
        panelController.Dismiss(UIPanelManager.MENU_DIRECTION.RIGHT);
        GameCam cam = FindObjectOfType(typeof(GameCam)) as GameCam;

        // The zoom runs for ZoomTime, which the first wait below matches before the fade begins.
        cam.LevelCompleteZoomIn(gameObject, luluToCheck, ZoomTime);

        yield return new WaitForSeconds(ZoomTime);
        BackgroundController bgc = FindObjectOfType(typeof(BackgroundController)) as BackgroundController;
        bgc.FadeToGameOver(true);
        yield return new WaitForSeconds(0.5f);
        // The bird chirps again half a second into the fade, and the level sound restarts a second
        // later.
        MakeSound();
        yield return new WaitForSeconds(1.0f);
        PersistentAudioController.Instance.StartCurrentLevelSound();
    }

    private IEnumerator saySound()
    {
        yield return new WaitForSeconds(0.5f);        
        MakeSound();
    }

    public void MakeSound()
    {
        animController.BirdMakeSound();
        myAudioSource.clip = BirdAudio;
        myAudioSource.Play();
        StartCoroutine(waitForSound());
    }

    /// <summary>
    /// Checks every frame until the clip stops playing, then puts the bird back to idle.
    /// </summary>
    IEnumerator waitForSound()
    {
        while (myAudioSource.isPlaying)
        {
            yield return null;
        }
        animController.Idle();
    }
}
