/*
 * Runs the sequencer screen: it tracks play versus sequencer mode and the current world, and
 * answers the switch, play, forward and back buttons with a success or failure click. Every world
 * change goes through activateNewPanel, which starts or swaps that world's music, brings its panel
 * in, saves it as the initial world and raises WorldChangeEvent. After a forward or back move,
 * isInteractable stays false until the audio controller's UICompletionEvent arrives, and that
 * handler then unsubscribes itself. A successful full-game purchase jumps to the second world.
 */
using UnityEngine;

using System;

public class SequencerController : MonoBehaviour {

    public enum SequencerStateEnum
    {
        PlayMode,
        SequencerMode
    }
	
    public delegate void SequencerSwitchHandler(SequencerStateEnum state);
    public delegate void WorldChangeEventHandler(SequencerLevelCluster.ClusterEnum newWorld);
    /// <summary>
    /// Both events are raised without a null check, so they need a subscriber by the time Start
    /// runs.
    /// </summary>
    public static event SequencerSwitchHandler SequencerSwitchEvent;
	public static event WorldChangeEventHandler WorldChangeEvent;
	
    SequencerLevelCluster[] levelClusters;
    PersistentAudioController myAudioController;
    SequencerStateEnum MyState;
	SequencerLevelCluster.ClusterEnum currentCluster;
	
	PanelAnimController myPanelAnimController;
	
	public UIPanelManager PanelManager;
	
	public AudioClip BtnPressSucces;
	public AudioClip BtnPressFailed;
	
	AudioSource myAudioSource;
	
	public Color GameStateColor;
	public Color MusicStateColor;

	Camera myCam;
	
	bool isInteractable = true;
	
	void Awake() {
		
		myCam = GetComponent<Camera>();
		
		ShopController.PurchaseEvent += this.PurchaseEvent;
		
		myAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		myPanelAnimController = gameObject.GetComponent(typeof(PanelAnimController)) as PanelAnimController;
		myAudioController = PersistentAudioController.Instance;
		
		// Only clusters under the panel manager are searched, and GetComponentsInChildren skips
		// inactive ones by default.
		levelClusters = PanelManager.gameObject.GetComponentsInChildren<SequencerLevelCluster>();
		
		myCam.backgroundColor = GameStateColor;
	}
	
	void PurchaseEvent (ShopController.PurchaseType purchase, bool success)
	{
		if(success && purchase == ShopController.PurchaseType.fullgame){
			Debug.Log("Fullgame purchase success");
			// Reaches activateNewPanel with shouldFade false; coming from the purchase panel, the
			// music is still swapped rather than started.
			activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster2, false);
		}
	}

	void Start() {
		SequencerLevelCluster.ClusterEnum cluster = StateController.GetSavedInitialCluster();
		activateNewPanel(cluster, false);
		// Raised at start so every level button picks its play-mode animation.
		SequencerSwitchEvent(SequencerStateEnum.PlayMode);
	}
	
	/// <summary>
	/// Linear search by enum; returns null when no cluster has that value, and callers use the
	/// result directly.
	/// </summary>
	private SequencerLevelCluster getCluster(SequencerLevelCluster.ClusterEnum clusterEnum){
		foreach (SequencerLevelCluster cluster in levelClusters) {
			if(cluster.MyCluster == clusterEnum){
				return cluster;
			}
		}
		return null;
	}

    internal void SwitchButtonPressed() {
		
		playAudio(BtnPressSucces);
		
	    if(this.MyState == SequencerStateEnum.PlayMode){
	        MyState = SequencerStateEnum.SequencerMode;
			myCam.backgroundColor = MusicStateColor;
	    }else if(this.MyState == SequencerStateEnum.SequencerMode){
	        MyState = SequencerStateEnum.PlayMode;
			myCam.backgroundColor = GameStateColor;
	    }        
	    SequencerSwitchEvent(MyState);
    }

    internal void PlayButtonPressed() {
		
		if(isInteractable){
			playAudio(BtnPressSucces);
			myAudioController.PlayButtonPressed();
		}else{
			Debug.Log("CANT PRESS PLAY, WAITING FOR EVENT");
			playAudio(BtnPressFailed);
		}
    }

    internal void ForwardButtonPressed() {
		
		if(isInteractable){
			// Without the full game, forward opens the purchase panel with no click and without
			// locking input.
			if(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame)){
				SequencerLevelCluster.ClusterEnum nextWorld = getCluster(currentCluster).NextCluster;
				
				// None marks the last world, so forward there only plays the failure click.
				if(nextWorld != SequencerLevelCluster.ClusterEnum.None){
					isInteractable = false;
					playAudio(BtnPressSucces);
					activateNewPanel(nextWorld, true);
				}else{
					playAudio(BtnPressFailed);
				}
			}else{
				activateNewPanel(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, true);
			}
		}else{
			Debug.Log("CANT PRESS FORWARD, WAITING FOR EVENT");
			playAudio(BtnPressFailed);
		}
    }
	
	private void playAudio(AudioClip clipToPlay){
		myAudioSource.clip = clipToPlay;
		myAudioSource.Play();
	}

    internal void BackButtonPressed() {

		if(isInteractable){
			SequencerLevelCluster.ClusterEnum previousCluster = getCluster(currentCluster).PreviousCluster;
			
			// Leaving the purchase panel goes straight to its previous cluster with no click and
			// no lock.
			if(currentCluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel){
				if(previousCluster != SequencerLevelCluster.ClusterEnum.None){
					isInteractable = false;
					playAudio(BtnPressSucces);
					activateNewPanel(previousCluster, true);
				}else{
					playAudio(BtnPressFailed);
				}
			}else{
					activateNewPanel(previousCluster, true);
			}
		}else{
			Debug.Log("CANT PRESS BACK, WAITING FOR EVENT");
			playAudio(BtnPressFailed);
		}
    }

	private void activateNewPanel(SequencerLevelCluster.ClusterEnum cluster, bool shouldFade){
		
		// Removed first, so calls that do not end in UICompletionEvent leave one subscription.
		PersistentAudioController.UICompletionEvent -= this.PersistentAudioController_UICompletionEvent;
		PersistentAudioController.UICompletionEvent += this.PersistentAudioController_UICompletionEvent;
		
		// The purchase panel has no music of its own, so the audio is left untouched.
		if(cluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel){
			// Example: with shouldFade false while the purchase panel is current, the audio is
			// swapped rather than started.
			if(shouldFade || currentCluster == SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel){
				myAudioController.SwapAudioCluster(getCluster(cluster));
			}else{
				myAudioController.StartSequencerMusic(getCluster(cluster));
			}
		}
		
		myPanelAnimController.BringIn(cluster);
		currentCluster = cluster;
		// The purchase panel is never saved, so the next start opens a real world.
		if(currentCluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel){
			StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, currentCluster);
		}
		WorldChangeEvent(currentCluster);
	}

	void PersistentAudioController_UICompletionEvent (GameEnum.UIEventEnum uiEvent)
	{
		PersistentAudioController.UICompletionEvent -= this.PersistentAudioController_UICompletionEvent;
		isInteractable = true;
	}
	
	void OnDisable() {
		try
		{
			PersistentAudioController.UICompletionEvent -= this.PersistentAudioController_UICompletionEvent;
		}
		catch (Exception)
		{
			Debug.Log("Could not remove UICompletionEvent");
		}
	}

    internal SequencerLevelCluster GetCurrentCluster() {
        // Reads the saved world, not currentCluster; the two differ while the purchase panel is
        // shown.
        SequencerLevelCluster.ClusterEnum savedCluster = StateController.GetSavedInitialCluster();
        return getCluster(savedCluster);
    }
}
