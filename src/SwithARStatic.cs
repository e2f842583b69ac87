using UnityEngine;

public class SwithARStatic : MonoBehaviour {
	
	public ARScene ARSceneController;
	
	private UIStateToggleBtn myBtn;
	private GameEnum.LevelEnum lastScene;
	
	private ARState currentARState;
	
	public enum ARState{
		AR = 0,
		STATIC = 1
	}
	
	void Start () {
		lastScene = StateController.GetLastScene();
		
		myBtn = GetComponent<UIStateToggleBtn>();
		
		setState();
	}
	
	/// <summary>
	/// Every start begins in the static state, whatever the last scene was.
	/// </summary>
	private void setState(){
		
		// We are currently and ONLY allowed to be at the static state..
		
		gotoStaticState();
	}
	
	public void SwitchARSTATIC(){
		
		// Toggles; any state other than AR goes to AR.
		if (currentARState == ARState.AR){
			gotoStaticState();
		}else{
			gotoARState();
		}
		
	}
	
	// set the state to static..//the button//the AR script
	private void gotoStaticState(){
	
		myBtn.SetState(0);
		currentARState = ARState.STATIC;
		ARSceneController.SetState(currentARState);
	}
	
	private void gotoARState(){
		
		myBtn.SetState(1);
		currentARState = ARState.AR;
		ARSceneController.SetState(currentARState);
	}
	

}
