/*
 * Shows a loading camera and screen object while a scene loads, driven by StateController's
 * start-load and complete-load events. The object survives scene changes, so the one subscription
 * made in Awake serves every later load, and Start hides both at launch.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	private Camera loadingScreenCam;
	
	private GUITexture loadingScreenTexture;

	public GameObject GameLoadingScreen;
	
	void Awake(){
		
		DontDestroyOnLoad(this);
		
		
		loadingScreenCam = GetComponent<Camera>();
		
		
		StateController.StartLoadLevelEvent += StateController_StartLoadLevelEvent;
		StateController.CompleteLoadLevelEvent += StateController_CompleteLoadLevelEvent;
	}
	
	void Start(){
		loadingScreenCam.enabled = false;
		GameLoadingScreen.SetActiveRecursively(false);
	}

	private void StateController_StartLoadLevelEvent (GameEnum.LevelEnum levelEnum)
	{
		// No loading screen while StateController reports the preloader as the loaded level.
		if (!StateController.IsLoadedLevel(GameEnum.LevelEnum.Preloader)){
			loadingScreenCam.enabled = true;
			GameLoadingScreen.SetActiveRecursively(true);
		}
		
	}

	private void StateController_CompleteLoadLevelEvent ()
	{
		loadingScreenCam.enabled = false;
		GameLoadingScreen.SetActiveRecursively(false);
	}
	
	
}
