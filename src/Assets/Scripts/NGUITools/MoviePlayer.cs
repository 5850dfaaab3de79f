using UnityEngine;

public class MoviePlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hidden mode shows no playback controls; black fills any area around the video.
		Handheld.PlayFullScreenMovie ("CG.mp4", Color.black, FullScreenMovieControlMode.Hidden);
    }

}
