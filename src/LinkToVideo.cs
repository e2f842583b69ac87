/*
 * Plays the named movie full screen on a black background with full playback controls.
 */
using UnityEngine;

public class LinkToVideo : MonoBehaviour {
	
	public string MovieToPlay;
	
	public void Show(){
		Handheld.PlayFullScreenMovie(MovieToPlay, Color.black, FullScreenMovieControlMode.Full);
	}
}
