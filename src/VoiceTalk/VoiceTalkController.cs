/*
 * Wraps the GCloudVoice engine for the game. OnAwake configures it from VoiceTalkConfig and the
 * player's pid, Update polls it every frame, and its join, quit and member-voice callbacks are
 * logged and forwarded to the public handler properties. The runtime methods log and pass straight
 * through to the engine, returning its integer results. OnDestroy detaches the callbacks and drops
 * the engine reference, and application pause pauses or resumes the engine.
 */
using UnityEngine;
using gcloud_voice;
namespace VoiceTalk
{
    public class VoiceTalkController : Monster.TManager<VoiceTalkController>
    {
        public delegate void OnReceivedHandler(string roomID, string name, int voiceTalkMemberID);

        /// <summary>
        /// Each property holds a single delegate that the engine callbacks below invoke. Until a
        /// caller sets it, the matching event is only logged.
        /// </summary>
        public IGCloudVoice.JoinRoomCompleteHandler OnJoined { get; set; }
        public IGCloudVoice.QuitRoomCompleteHandler OnLeaved { get; set; }
        public IGCloudVoice.MemberVoiceHandler OnChangedState { get; set; }

        private IGCloudVoice _voiceengine;
        private bool _isInitialized;

        #region Runtime
        /// <summary>
        /// Joins as the given role using the configured timeout and returns the engine's result
        /// code. Completion is reported through OnJoinRoomComplete and then OnJoined.
        /// </summary>
        public int JoinRoom(string roomName, GCloudVoiceRole role)
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:JoinRoom - room:{0} role:{1}", roomName, role));
            return _voiceengine.JoinNationalRoom(roomName, role, VoiceTalkConfig.TimeOutLimit);
        }
        public void QuitRoom(string roomName)
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:QuitRoom - room:{0}", roomName));
            _voiceengine.QuitRoom(roomName, VoiceTalkConfig.TimeOutLimit);
        }
        public int OpenMic()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:OpenMic"));
            return _voiceengine.OpenMic();
        }
        public int CloseMic()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:CloseMic"));
            return _voiceengine.CloseMic();
        }
        public int OpenSpeaker()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:OpenSpeaker"));
            return _voiceengine.OpenSpeaker();
        }
        public int CloseSpeaker()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:CloseSpeaker"));
            return _voiceengine.CloseSpeaker();
        }
        public int GetMicLevel()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:GetMicLevel"));
            return _voiceengine.GetMicLevel();
        }
        public int GetSpeakerLevel()
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:GetSpeakerLevel"));
            return _voiceengine.GetSpeakerLevel();
        }
        #endregion //_Runtime

        protected override void OnAwake()
        {
            Initialize();
        }

        /// <summary>
        /// The engine is polled every frame while it exists, and a nonzero poll result is only
        /// logged.
        /// </summary>
        private void Update()
        {
            if (_voiceengine != null)
            {
                var pollError = _voiceengine.Poll();
                if (pollError != 0)
                {
                    Debug.Log(string.Format(">>>>> voicetalk_controller:PollError - error:{0}", pollError));
                }
            }
        }
        private void OnDestroy()
        {
            UnregistCallback();

            _voiceengine = null;
        }
        private void OnApplicationPause(bool pause)
        {
            if (pause)
                _voiceengine.Pause();
            else
                _voiceengine.Resume();
        }

        /// <summary>
        /// Server address and app info are set before Init, and real-time mode and callback
        /// registration follow it. When the engine cannot be obtained, this returns false without
        /// configuring anything.
        /// </summary>
        private bool Initialize()
        {
            // voice engine 取得
            _voiceengine = GCloudVoice.GetEngine();
            if (_voiceengine == null)
            {
                Debug.LogError("Failed to get GCloudVoice Engine.");
                return false;
            }

            // 初期化済みチェック
            if (_isInitialized)
            {
                Debug.LogError("Already initialized Voice controller.");
                return false;
            }

            // 初期化情報設定
            Debug.Log(string.Format(">>>>> voicetalk_controller:Initialize - address:{0} appID:{1}", VoiceTalkConfig.Address, VoiceTalkConfig.AppID));
            _voiceengine.SetServerInfo(VoiceTalkConfig.Address);
            _voiceengine.SetAppInfo(VoiceTalkConfig.AppID, VoiceTalkConfig.AppKey, FriendManager.instance.myData.pid);
            _voiceengine.Init();
            _voiceengine.SetMode(GCloudVoiceMode.RealTime);
            RegistCallback();

            return true;
        }

        /// <summary>
        /// Unsubscribing first means that calling this twice still leaves each handler attached
        /// once, since removing an unattached handler from a C# event does nothing.
        /// </summary>
        private void RegistCallback()
        {
            UnregistCallback();

            _voiceengine.OnJoinRoomComplete += OnJoinRoomComplete;
            _voiceengine.OnQuitRoomComplete += OnQuitRoomComplete;
            _voiceengine.OnMemberVoice += OnMemberVoice;
        }
        private void UnregistCallback()
        {
            _voiceengine.OnJoinRoomComplete -= OnJoinRoomComplete;
            _voiceengine.OnQuitRoomComplete -= OnQuitRoomComplete;
            _voiceengine.OnMemberVoice -= OnMemberVoice;
        }

        #region Voice Engine Callbacks
        private void OnJoinRoomComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int voiceTalkMemberID)
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:OnJoinRoomComplete - code:{0} room:{1} memberID:{2}", code, roomName, voiceTalkMemberID));
            
            if (OnJoined != null)
                OnJoined(code, roomName, voiceTalkMemberID);
        }

        private void OnQuitRoomComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
        {
            Debug.Log(string.Format(">>>>> voicetalk_controller:OnQuitRoomComplete - code:{0} room:{1} memberID:{2}", code, roomName, memberID));
            
            if (OnLeaved != null)
                OnLeaved(code, roomName, memberID);
        }

        /// <summary>
        /// Passes the engine's member array and count through unchanged to OnChangedState, if one
        /// is set.
        /// </summary>
        private void OnMemberVoice(int[] voiceTalkMembers, int count)
        {
            if (OnChangedState != null)
                OnChangedState(voiceTalkMembers, count);
        }
        #endregion //_Voice Engine Callbacks
    }
}
