// Stands in for the movie player component (MediaPlayerCtrl). Only the members that src calls.
// This host has no video decoder or screen: a movie that is loaded is answered, at the next
// frame, with OnVideoError (not found when the file is missing, else unsupported), the error that
// its caller handles by closing the movie.

using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_ERROR
	{
		MEDIAPLAYER_ERROR_NONE = 0,
		MEDIAPLAYER_ERROR_NOT_FOUND = 1,
		MEDIAPLAYER_ERROR_UNSUPPORTED = 2,
	}

	public delegate void VideoReady();
	public delegate void VideoEnd();
	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	public VideoReady OnReady;
	public VideoEnd OnEnd;
	public VideoError OnVideoError;
	public bool m_bLoop;

	string loaded;

	// path is a file path, or a file:// address of one.
	public void Load(string path)
	{
		loaded = path ?? string.Empty;
	}

	public void UnLoad()
	{
		loaded = null;
	}

	// The sound level and the fit to the screen: there is no sound or picture here.
	public void SetVolume(float volume)
	{
	}

	public void Resize()
	{
	}

	void Update()
	{
		if (loaded == null)
			return;
		string file = loaded.StartsWith("file://") ? loaded.Substring("file://".Length) : loaded;
		loaded = null;
		MEDIAPLAYER_ERROR error = File.Exists(file) ? MEDIAPLAYER_ERROR.MEDIAPLAYER_ERROR_UNSUPPORTED : MEDIAPLAYER_ERROR.MEDIAPLAYER_ERROR_NOT_FOUND;
		if (OnVideoError != null)
			OnVideoError(error, MEDIAPLAYER_ERROR.MEDIAPLAYER_ERROR_NONE);
	}
}
