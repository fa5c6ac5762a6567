using UnityEngine;

/// <summary>
/// Plays a movie file of the build (e.g. "movie/intro7.mp4") over the whole screen. The call returns when
/// the movie has ended or the player has touched the screen to skip it.
/// </summary>
public static class PlayMovie
{
	public static void Play(string path)
	{
		Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
}
