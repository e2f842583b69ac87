using UnityEngine;

/// <summary>
/// The AR screen's music panel: each link button gets a level of the current world and switches
/// that level's loop. With no world's loops loaded (the Sequencer not yet opened) no button gets a
/// level, and all are disabled.
/// </summary>
public class ARMusicController : MonoBehaviour {

	public SequencerLinkButton[] Buttons;

	private SequencerPersistentAudio sequencerAudio;

	void Start(){
		sequencerAudio = PersistentAudioController.Instance.SequencerAudioSource;
		foreach (SequencerLinkButton button in Buttons){
			button.SetController(this);
			button.Button.controlIsEnabled &= sequencerAudio.HasSoundclipsAlreadyLoaded();
		}
		sequencerAudio.PopulateButtons(Buttons);
	}

	internal bool GetPlayState(GameEnum.LevelEnum level){
		return sequencerAudio.GetPlayState(level);
	}

	/// <summary>
	/// Switches the button's loop on or off; the audio saves the new state.
	/// </summary>
	internal void ButtonPressed(SequencerLinkButton button){
		sequencerAudio.SwitchAudioState(button.GetLevel());
	}
}
