/*
 * Shows one level's saved completion and play state on a toggle button and forwards presses to its
 * ARMusicController. For a completed level, setState asks that controller for the play state, so
 * SetController must come before SetLevel.
 */
using UnityEngine;

[System.Serializable]
public class SequencerLinkButton : MonoBehaviour {
    public UIStateToggleBtn Button;    
    private GameEnum.LevelEnum levelEnum;
    private ARMusicController myController;
    
    public void SetController(ARMusicController Controller) {
        myController = Controller;
    }

    internal void SetLevel(GameEnum.LevelEnum _levelEnum) {
        levelEnum = _levelEnum;
        setState();
    }

    private void setState() {
        SerializedLevel sl = StateController.Load(levelEnum);
        bool isCompleted = sl.IsCompleted;
        if(!isCompleted) {
            // An unfinished level only gets its button disabled; its toggle state is left as it
            // was.
            Button.controlIsEnabled = false;
        }
        else {
            bool isPlaying = myController.GetPlayState(levelEnum);
            Button.SetState(isPlaying ? 1 : 0);
            Button.SetToggleState(isPlaying ? 1 : 0);
        }
    }

    public void Toggle() {
        myController.ButtonPressed(this);
    }

    public GameEnum.LevelEnum GetLevel() {
        return levelEnum;
    }


}
