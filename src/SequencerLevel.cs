/*
 * One level button on the sequencer screen. Awake loads the level's saved completion and sound
 * state. Start works out whether it is unlocked and sets the on/off indicator. On each mode switch
 * it picks a button animation by checking playing, then completed, then unlocked. A press in
 * sequencer mode turns a completed level's loop on or off; in play mode it loads the level's
 * scene.
 */
using UnityEngine;

public class SequencerLevel : MonoBehaviour {

	/// <summary>
	/// Names are passed through ToString to the sprite, so they must match its animation names.
	/// </summary>
	public enum BtnAnims {
		seqOffToPlay = 0,
		seqOnToPlay = 1,
		playToSeqOn = 2,
		playToSeqOff = 3,
		playUncomplete = 4,
		playComplete = 5,
		playUncompleteToSeq = 6,
		seqOff = 7,
		seqOn = 8
	}

	public GameEnum.LevelEnum MyLevel;
	bool isCompleted;
	bool isUnlocked;
	bool isPlaying;
	SequencerController.SequencerStateEnum myState;
	
	public AudioClip Clip;
	
	public PackedSprite MyBtnAnim;
	public PackedSprite MyOnOffAnim;
	
	public SequencerLevel[] UnlockedBy;

	void Awake() {
		SerializedLevel lvl = StateController.Load(MyLevel);
		isCompleted = lvl.IsCompleted;
		isPlaying = lvl.IsSoundOn;
		SequencerController.SequencerSwitchEvent += this.SequencerController_SequencerSwitchEvent;
	}

	void OnDestroy() {
		SequencerController.SequencerSwitchEvent -= this.SequencerController_SequencerSwitchEvent;
	}

	void Start() {
		isUnlocked = decideLockState();
		setIsPlayingAnim();
	}

	private bool decideLockState() {
		// Unlocked when there are no prerequisites or the level is already completed.
		if (UnlockedBy.Length == 0 || isCompleted) {
			return true;
		} else {
			// Any one completed prerequisite unlocks the level; null entries are skipped. Parents'
			// completion is read here after every Awake has run.
			foreach (SequencerLevel parentLevel in UnlockedBy) {
                if(parentLevel != null){
                    if (parentLevel.IsCompleted) {
                            return true;
                    }
                }
			}
			return false;
		}
	}

	private void SequencerController_SequencerSwitchEvent (SequencerController.SequencerStateEnum state) {
		myState = state;
		
		if(myState == SequencerController.SequencerStateEnum.PlayMode){
			if(this.isPlaying){
				playAnAnimation(BtnAnims.seqOnToPlay);
			}else if(this.isCompleted){
				playAnAnimation(BtnAnims.seqOffToPlay);
			}else if(this.isUnlocked){
				// An unlocked level that is not yet completed plays the sequencer transition
				// backwards to return to play mode.
				playAnAnimationReverse(BtnAnims.playUncompleteToSeq);
			}else{
				playStaticAnim();
			}
		} else if(myState == SequencerController.SequencerStateEnum.SequencerMode){
			if(this.isPlaying){
				playAnAnimation(BtnAnims.playToSeqOn);
			}else if(this.isCompleted){
				playAnAnimation(BtnAnims.playToSeqOff);
			}else if(this.isUnlocked){
				playAnAnimation(BtnAnims.playUncompleteToSeq);
			}else{
				playStaticAnim();
			}
		}
	}

	private void playAnAnimationReverse(BtnAnims btn) {
		// Animation errors are logged rather than thrown, so a missing animation does not stop the
		// switch.
		try {
			MyBtnAnim.PlayAnimInReverse(btn.ToString());
		} catch (System.Exception e) {
			Debug.Log(e);
		}
	}

	private void playAnAnimation(BtnAnims btn) {
		try {
			MyBtnAnim.PlayAnim(btn.ToString());
		} catch (System.Exception e) {
			Debug.Log(e);
		}
	}
	private void playStaticAnim() {
		try {
			MyBtnAnim.RevertToStatic();
		} catch (System.Exception e) {
			Debug.Log(e);
		}
	}


	public bool IsPlaying {
		get {
			return this.isPlaying;
		}
	}
	
	public bool IsCompleted {
		get {
			return this.isCompleted;
		}
	}

	public void BtnPressed() {
		if(isUnlocked)
		{
			if(myState == SequencerController.SequencerStateEnum.SequencerMode)
			{
				if(isCompleted)
				{
					// The flip comes first because SwitchAudioState reads IsPlaying to set the
					// loop's volume.
					isPlaying = !isPlaying;
					playAnAnimation((isPlaying ? BtnAnims.seqOn : BtnAnims.seqOff));
					PersistentAudioController.Instance.SwitchAudioState(this);
					StateController.ModifyAndSavePlayState(MyLevel, isPlaying);
					setIsPlayingAnim();
				}
			}else if(myState == SequencerController.SequencerStateEnum.PlayMode)
			{
				// The level scene then loads through StateController.
				StateController.ModifyFilterStateOnLoad(true);
				StateController.LoadNewScene(MyLevel);
			}
		}
	}
	
	void setIsPlayingAnim(){
		if(isPlaying){
			MyOnOffAnim.PlayAnim(0);
		}else{
			MyOnOffAnim.StopAnim();
		}
	}

	internal void SetIsPlaying(bool value) {
		// Changes only the flag; nothing is saved and the indicator is not updated.
		isPlaying = value;
	}
}
