// Stands in for the voice chat SDK's engine interface (namespace gcloud_voice; its mode, role and
// error enums are src/gcloud_voice/env.cs). Only the members that src/VoiceTalk calls.
// This assembly cannot see those src enums, so the role and mode come in as System.Enum.

using System;

namespace gcloud_voice
{
	public interface IGCloudVoice
	{
		enum GCloudVoiceCompleteCode
		{
			GV_ON_JOINROOM_SUCC = 1,
			GV_ON_JOINROOM_FAIL = 2,
			GV_ON_QUITROOM_SUCC = 3,
		}

		delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		delegate void QuitRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
		// members holds pairs: member id, then its talk state.
		delegate void MemberVoiceHandler(int[] members, int count);

		event JoinRoomCompleteHandler OnJoinRoomComplete;
		event QuitRoomCompleteHandler OnQuitRoomComplete;
		event MemberVoiceHandler OnMemberVoice;

		int SetServerInfo(string url);
		int SetAppInfo(string appID, string appKey, string openID);
		int Init();
		int SetMode(Enum mode);
		int Poll();
		int Pause();
		int Resume();

		int JoinNationalRoom(string roomName, Enum role, int msTimeout);
		int QuitRoom(string roomName, int msTimeout);
		int OpenMic();
		int CloseMic();
		int OpenSpeaker();
		int CloseSpeaker();
		int GetMicLevel();
		int GetSpeakerLevel();
	}
}
