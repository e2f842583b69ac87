/*
 * Logs and then plays the configured movie full screen on black with full controls.
 */
using UnityEngine;

public class VideoThumb : Thumb {
	
	public string MovieToPlay;
	
	public override void Run() {
		string movie = MovieToPlay;
		Debug.Log("Play "+movie);
		Handheld.PlayFullScreenMovie(movie, Color.black, FullScreenMovieControlMode.Full );
	}
}
