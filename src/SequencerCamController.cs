/*
 * Slides the sequencer camera and the level camera together by TranslateFactor with iTween,
 * between a music position and a dance position. Start builds one shared argument table that every
 * tween reuses, changing only the target. isAnimating blocks new moves until iTween calls
 * translationComplete.
 */
using UnityEngine;
using System.Collections;

public class SequencerCamController : MonoBehaviour {

    public enum CamPosition
    {
        MusicPos,
        DancePos
    }
	

	public Camera sequencerCam;
	public Camera levelCam;
	
	/// <summary>
	/// Position the cameras are at now; it starts at the music position.
	/// </summary>
	CamPosition initialPos = CamPosition.MusicPos;

    public Vector3 TranslateFactor;
    public float AnimTime;
	
	public iTween.EaseType EaseType;
	
	bool isAnimating;
    Hashtable camTranslateArgs;
    void Start(){
		camTranslateArgs = new Hashtable();
		camTranslateArgs.Add("position", new Vector3(0, 0, 0));
		camTranslateArgs.Add("time", AnimTime);
		camTranslateArgs.Add("transition", EaseType.ToString());
		// iTween calls this method by name on this object when the tween ends.
		camTranslateArgs.Add("oncomplete", "translationComplete");
		camTranslateArgs.Add("oncompletetarget", gameObject);
    }

    public void translationComplete()
    {
		isAnimating = false;
	}

    internal void MoveCam()
    {
		if(!isAnimating){
			startCamTween(sequencerCam);
			startCamTween(levelCam);
	        // Flipped only after both tweens start, so both cameras move in the same direction.
	        initialPos = togglePos(initialPos);
		}else{
			Debug.Log("Cant move. Callback has not been called");
		}
    }

	private void startCamTween(Camera cam){
		camTranslateArgs["position"] = getTargetPos(cam);
		iTween.MoveTo(cam.gameObject, camTranslateArgs);
		isAnimating = true;
	}
	
	private Vector3 getTargetPos(Camera cam){
		// From the music position the cameras move by +TranslateFactor, from the dance position by
		// -TranslateFactor.
		return cam.transform.position + (TranslateFactor * ((initialPos == CamPosition.MusicPos) ? 1 : -1));
	}
	
	
	private CamPosition togglePos(CamPosition initialPos) {
        return (initialPos == CamPosition.MusicPos) ? CamPosition.DancePos : CamPosition.MusicPos;
    }
}
