// Stands in for the voice chat SDK's engine factory. There is no voice server here: the engine
// sets up, but every room join fails (reported through OnJoinRoomComplete at the next Poll, which
// the caller retries and then gives up on), a quit is reported done, and the microphone and
// speaker calls answer that no room is joined.

using System;
using System.Collections.Generic;

namespace gcloud_voice
{
	public static class GCloudVoice
	{
		static IGCloudVoice engine;

		public static IGCloudVoice GetEngine()
		{
			if (engine == null)
				engine = new OfflineEngine();
			return engine;
		}

		sealed class OfflineEngine : IGCloudVoice
		{
			const int Succ = 0;
			const int RealtimeStateErr = 8193;	// GCloudVoiceErr.GCLOUD_VOICE_REALTIME_STATE_ERR

			readonly Queue<Action> pending = new Queue<Action>();

			public event IGCloudVoice.JoinRoomCompleteHandler OnJoinRoomComplete;
			public event IGCloudVoice.QuitRoomCompleteHandler OnQuitRoomComplete;
			public event IGCloudVoice.MemberVoiceHandler OnMemberVoice;

			public int SetServerInfo(string url) { return Succ; }
			public int SetAppInfo(string appID, string appKey, string openID) { return Succ; }
			public int Init() { return Succ; }
			public int SetMode(Enum mode) { return Succ; }
			public int Pause() { return Succ; }
			public int Resume() { return Succ; }

			// Delivers the results queued since the last Poll; results queued by a handler wait
			// for the next one.
			public int Poll()
			{
				for (int n = pending.Count; n > 0; --n)
					pending.Dequeue()();
				return Succ;
			}

			public int JoinNationalRoom(string roomName, Enum role, int msTimeout)
			{
				pending.Enqueue(() => OnJoinRoomComplete?.Invoke(IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_FAIL, roomName, 0));
				return Succ;
			}

			public int QuitRoom(string roomName, int msTimeout)
			{
				pending.Enqueue(() => OnQuitRoomComplete?.Invoke(IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_QUITROOM_SUCC, roomName, 0));
				return Succ;
			}

			public int OpenMic() { return RealtimeStateErr; }
			public int CloseMic() { return RealtimeStateErr; }
			public int OpenSpeaker() { return RealtimeStateErr; }
			public int CloseSpeaker() { return RealtimeStateErr; }
			public int GetMicLevel() { return 0; }
			public int GetSpeakerLevel() { return 0; }
		}
	}
}
