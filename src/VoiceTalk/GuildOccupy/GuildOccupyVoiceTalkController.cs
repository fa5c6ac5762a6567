using System;
using System.Collections.Generic;
using System.Text;
using gcloud_voice;
using Monster;
using UnityEngine;

namespace VoiceTalk.GuildOccupy
{
    public class GuildOccupyVoiceTalkController
    {
        public interface IGuildBattleVoiceTalkControlUI
        {
            void Open();
            void Close();
            void AddProfile(VoiceTalkProfile profile);
            void RemoveProfile(long usn);
            void UpdateProfile(long usn);
            bool IsOpened();
        }

        private string _roomName;

        private static bool _enableVoiceTalk = false;

        private Dictionary<long, VoiceTalkMemberRole> _voiceTalkMemberRoleTable = new Dictionary<long, VoiceTalkMemberRole>(50);
        private Dictionary<long, VoiceTalkProfile> _voiceTalkOnlineMemberTable = new Dictionary<long, VoiceTalkProfile>(50);

        private WeakReference<IGuildBattleVoiceTalkControlUI> _wrefVoiceTalkControlPopup = null;

        private bool _disableSpeak = true;
        private bool _disableListen = true;

        private GuildOccupyVoiceTalkConnectionState _state = GuildOccupyVoiceTalkConnectionState.Initial;

        private GuildOccupyVoiceTalkController()
        {
            _roomName = string.Format("GUILDOCCUPY_{0}", FriendManager.instance.myData.guildData.gid);
        }

        private static GuildOccupyVoiceTalkController _instance = null;
        public static GuildOccupyVoiceTalkController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GuildOccupyVoiceTalkController();
                }
                return _instance;
            }
        }

        public string RoomName { get { return _roomName; } }

        public static bool EnableVoiceTalk
        {
            get { return _enableVoiceTalk && CommonData.IsRecordAudioPermission; }
            set { _enableVoiceTalk = value; }
        }

        public Dictionary<long, VoiceTalkMemberRole> VoiceTalkMemberRoleTable { get { return _voiceTalkMemberRoleTable; } }
        public Dictionary<long, VoiceTalkProfile> VoiceTalkOnlineMemberTable { get { return _voiceTalkOnlineMemberTable; } }

        public bool DisableSpeak
        {
            get { return _disableSpeak; }
            set
            {
                _disableSpeak = value;
                if (_disableSpeak)
                {
					TManager<VoiceTalkController>.Instance.CloseMic();
                }
                else
                {
					TManager<VoiceTalkController>.Instance.OpenMic();
                }
            }
        }

        public bool DisableListen
        {
            get { return _disableListen; }
            set
            {
                _disableListen = value;
                if (_disableListen)
                {
					TManager<VoiceTalkController>.Instance.CloseSpeaker();
                }
                else
                {
					TManager<VoiceTalkController>.Instance.OpenSpeaker();
                }
            }
        }

        public GuildOccupyVoiceTalkConnectionState State
        {
            get { return _state; }
            private set { _state = value; }
        }
        public int RetryJoinCount { get; private set; }

        public void OpenUI()
        {
            _wrefVoiceTalkControlPopup = new WeakReference<IGuildBattleVoiceTalkControlUI>(AbstractPopupUI<VoiceTalk.GuildOccupy.UI.GuildVoiceTalkMemberListPopup>.instance);
            _wrefVoiceTalkControlPopup.Target.Open();
        }

        public void CloseUI()
        {
            if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
            {
                _wrefVoiceTalkControlPopup.Target.Close();
                _wrefVoiceTalkControlPopup = null;
            }
        }

        public bool IsOpenedUI()
        {
            if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
            {
                return _wrefVoiceTalkControlPopup.Target.IsOpened();
            }
            return false;
        }

        public void LoadVoiceTalkRoleInfo()
        {
            LoadVoiceTalkRoleInfo(null, null);
        }

        public void LoadVoiceTalkRoleInfo(WWWEventDelivery.WWWUtilEventDelegateFunc onSuccess, WWWEventDelivery.WWWUtilEventDelegateFunc onFailed)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("getcapturevoicetalkroleinfo");
            sb.Append("?sid=").Append(FriendManager.instance.myData.sid);

            WWWEventDelivery wwwDelivery = WWWEventDelivery.CreateObject();
            wwwDelivery.onSuccessEventFunc += OnSuccessGetVoiceTalkRoleInfo;
            wwwDelivery.onSuccessEventFunc += onSuccess;
            wwwDelivery.onFailedEventFunc += OnFailedGetVoiceTalkRoleInfo;
            wwwDelivery.onFailedEventFunc += onFailed;

            WWWUtil.instance.Get(sb.ToString(), wwwDelivery, false);
        }

        public VoiceTalkMemberRole GetVoiceTalkMemberRoleInfo(long usn)
        {
            VoiceTalkMemberRole member = null;
            this._voiceTalkMemberRoleTable.TryGetValue(usn, out member);
            return member;
        }

        public GCloudVoiceRole GetVoiceTalkMemberRole(long usn)
        {
            VoiceTalkMemberRole member = GetVoiceTalkMemberRoleInfo(usn);
            if (member != null)
            {
                return member.role;
            }
            return default(GCloudVoiceRole);
        }

        public VoiceTalkProfile GetVoiceTalkOnlineMemberProfile(int voicetalkID)
        {
            VoiceTalkProfile profile = null;
            var e = _voiceTalkOnlineMemberTable.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Value.voicetalkID == voicetalkID)
                {
                    profile = e.Current.Value;
                    break;
                }
            }
            return profile;
        }

        public void RegistVoiceTalkListener()
        {
            Debug.Log(string.Format(">>>>> guild_voicetalk:RegistVoiceTalkListener"));
            UnregistVoiceTalkListener();

			TManager<VoiceTalkController>.Instance.OnJoined += OnJoined;
			TManager<VoiceTalkController>.Instance.OnLeaved += OnLeaved;
			TManager<VoiceTalkController>.Instance.OnChangedState += OnChangedState;

			TManager<GuildOccupyClient>.Instance.OnResponseRoomInfo += OnResponseRoomInfo;
			TManager<GuildOccupyClient>.Instance.OnNotifyVoiceTalkID += OnNotifyVoiceTalkID;
			TManager<GuildOccupyClient>.Instance.OnNotifyAddOnlineMember += OnNotifyAddOnlineMember;
			TManager<GuildOccupyClient>.Instance.OnNotifyRemoveOnlineMember += OnNotifyRemoveOnlineMember;
        }

        public void UnregistVoiceTalkListener()
        {
            Debug.Log(string.Format(">>>>> guild_voicetalk:UnregistVoiceTalkListener"));

			TManager<VoiceTalkController>.Instance.OnJoined -= OnJoined;
			TManager<VoiceTalkController>.Instance.OnLeaved -= OnLeaved;
			TManager<VoiceTalkController>.Instance.OnChangedState -= OnChangedState;

			TManager<GuildOccupyClient>.Instance.OnResponseRoomInfo -= OnResponseRoomInfo;
			TManager<GuildOccupyClient>.Instance.OnNotifyVoiceTalkID -= OnNotifyVoiceTalkID;
			TManager<GuildOccupyClient>.Instance.OnNotifyAddOnlineMember -= OnNotifyAddOnlineMember;
			TManager<GuildOccupyClient>.Instance.OnNotifyRemoveOnlineMember -= OnNotifyRemoveOnlineMember;
        }

        public void JoinRoom()
        {
            if (!EnableVoiceTalk)
            {
                return;
            }

			Debug.Log(string.Format(">>>>> guild_voicetalk:JoinRoom"));

            _roomName = string.Format("GUILDOCCUPY_{0}", FriendManager.instance.myData.guildData.gid);

			TManager<VoiceTalkController>.Instance.JoinRoom(_roomName, this.GetVoiceTalkMemberRole(FriendManager.instance.myData.usn));
            _state = GuildOccupyVoiceTalkConnectionState.Joining;
        }

        public void LeaveRoom()
        {
            if (!EnableVoiceTalk)
            {
                return;
            }

			Debug.Log(string.Format(">>>>> guild_voicetalk:LeaveRoom"));

            if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
            {
                _wrefVoiceTalkControlPopup.Target.Close();
            }

            DisableListen = true;
            DisableSpeak = true;
            TManager<GameConfig>.Instance.volumeOnVoicetalk = false;
            RetryJoinCount = 0;
            _state = GuildOccupyVoiceTalkConnectionState.Leaving;
			TManager<VoiceTalkController>.Instance.QuitRoom(_roomName);
        }

        private void OnSuccessGetVoiceTalkRoleInfo(string data)
        {
            VoiceTalkMemberRole memberRole = null;

            LitJson.JsonReader reader = new LitJson.JsonReader(data);
            while (reader.Read())
            {
                if (JsonUtil.IsArrayStartToken(reader))
                {
                    this._voiceTalkMemberRoleTable.Clear();
                    continue;
                }
                if (JsonUtil.IsArrayEndToken(reader))
                {
                    break;
                }

                if (JsonUtil.IsObjectStartToken(reader))
                {
                    memberRole = new VoiceTalkMemberRole();
                }
                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    this._voiceTalkMemberRoleTable.Add(memberRole.usn, memberRole);
                }

                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "usn"))
                    {
                        memberRole.usn = JsonUtil.GetValueLong(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "nick"))
                    {
                        memberRole.nickName = WWW.UnEscapeURL(JsonUtil.GetValue(reader));
                    }
                    else if (JsonUtil.IsPropertyName(reader, "member_grade"))
                    {
                        memberRole.grade = (GuildMemberGrade)JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "is_voice_talk"))
                    {
                        memberRole.isAnchor = JsonUtil.GetValueBoolean(reader);
                    }
                }
            }
            reader.Close();
        }

        private void OnFailedGetVoiceTalkRoleInfo(string reason)
        {
            switch (reason)
            {
                default:
                    PopupUI.instance.ShowOk(reason, null, string.Empty);
                    break;
            }
        }

        private void OnJoined(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int voicetalkID)
        {
            Debug.Log(string.Format(">>>>> guild_voicetalk:OnJoined - room:{0} id:{1}", roomName, voicetalkID));

            if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC)
            {
                if (!roomName.Equals(_roomName))
                {
                    Debug.Log(string.Format(">>>>> guild_voicetalk:OnJoined failed. - not equal roomname. store:{0} receive:{1}", _roomName, roomName));
                    return;
                }
#if UNITY_EDITOR
#else
                TManager<GameConfig>.Instance.volumeOnVoicetalk = true;
#endif
                DisableListen = false;
                DisableSpeak = true;
                RetryJoinCount = 0;
                _state = GuildOccupyVoiceTalkConnectionState.Joined;
                TManager<GuildOccupyClient>.Instance.RequestUpdateVoicetalkID(FriendManager.instance.myData.usn, voicetalkID);
            }
            else
            {
                if (RetryJoinCount < 3)
                {
                    Debug.Log(string.Format(">>>>> guild_voicetalk:OnJoined failed. - code:{0} retry:{1}", code, RetryJoinCount));
                    RetryJoinCount++;
                    JoinRoom();
                }
                else
                {
                    Debug.Log(string.Format(">>>>> guild_voicetalk:OnJoined failed. - code:{0}", code));
                    RetryJoinCount = 0;
                    _state = GuildOccupyVoiceTalkConnectionState.Fail;
                }
            }
        }

        private void OnLeaved(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int voicetalkID)
        {
            Debug.Log(string.Format(">>>>> guild_voicetalk:OnLeaved - room:{0} id:{1}", roomName, voicetalkID));

            if (!roomName.Equals(_roomName))
            {
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnLeaved failed. - not equal roomname. store:{0} receive:{1}", _roomName, roomName));
                return;
            }
            DisableListen = true;
            DisableSpeak = true;
            RetryJoinCount = 0;
            _state = GuildOccupyVoiceTalkConnectionState.Leaved;
            TManager<GuildOccupyClient>.Instance.RequestUpdateVoicetalkID(FriendManager.instance.myData.usn, 0);

            UnregistVoiceTalkListener();
        }

        private void OnChangedState(int[] members, int count)
        {
            for (int i = 0; i < count && 2 * i + 1 < members.Length; ++i)
            {
                int id = members[2 * i];
                int state = members[2 * i + 1];

                Debug.Log(string.Format(">>>>> guild_voicetalk:OnChangedState - id:{0} state:{1}", id, state));

                VoiceTalkProfile profile = GetVoiceTalkOnlineMemberProfile(id);
                if (profile != null)
                {
                    profile.talkState = (VoiceTalkProfile.TalkState)state;

                    if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
                    {
                        _wrefVoiceTalkControlPopup.Target.UpdateProfile(profile.usn);
                    }
                }
            }
        }

        private bool OnResponseRoomInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, eGwERROR error, GwRoomInfo room_info)
        {
            _voiceTalkOnlineMemberTable.Clear();

            List<GwMember> onlines = room_info.online_member_list;
            for (int i = 0; i < onlines.Count; ++i)
            {
                GwMember member = onlines[i];

                VoiceTalkProfile profile = new VoiceTalkProfile();
                profile.usn = (long)member.usn;
                profile.voicetalkID = member.voice_talk_id;
                profile.nickName = WWW.UnEscapeURL(member.nick);
                profile.grade = (GuildMemberGrade)member.guild_member_grade;
                profile.isSpectator = member.is_spectator == 0 ? false : true;

                _voiceTalkOnlineMemberTable.Add(profile.usn, profile);
            }

            // 응답을 받은 후에 입장
            JoinRoom();
            return true;
        }

        private bool OnNotifyVoiceTalkID(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong usn, int voicetalkID)
        {
            VoiceTalkProfile member = null;
            if (_voiceTalkOnlineMemberTable.TryGetValue((long)usn, out member))
            {
                member.voicetalkID = voicetalkID;
            }
            else
            {
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyVoiceTalkID(not exist!!) - usn:{0} voicetalkID:{1}", usn, voicetalkID));
            }

            Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyVoiceTalkID - usn:{0} id:{1}", usn, voicetalkID));

            return true;
        }

        private bool OnNotifyAddOnlineMember(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, GwMember member)
        {
            long usn = (long)member.usn;
            int voicetalkID = member.voice_talk_id;
            string nickName = member.nick;
            GuildMemberGrade grade = (GuildMemberGrade)member.guild_member_grade;
            bool isSpectator = member.is_spectator == 0 ? false : true;

            if (!_voiceTalkOnlineMemberTable.ContainsKey((long)member.usn))
            {
                VoiceTalkProfile profile = new VoiceTalkProfile();
                profile.usn = usn;
                profile.voicetalkID = voicetalkID;
                profile.nickName = WWW.UnEscapeURL(nickName);
                profile.grade = grade;
                profile.isSpectator = isSpectator;

                _voiceTalkOnlineMemberTable.Add(profile.usn, profile);

                if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
                {
                    _wrefVoiceTalkControlPopup.Target.AddProfile(profile);
                }
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyAddOnlineMember - usn:{0} id:{1} name:{2} spectator:{3}", usn, voicetalkID, nickName, isSpectator));
            }
            else
            {
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyAddOnlineMember(already exist!!) - usn:{0} id:{1} name:{2} spectator:{3}", usn, voicetalkID, nickName, isSpectator));
            }

            return true;
        }

        private bool OnNotifyRemoveOnlineMember(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, UInt64 USN)
        {
            long usn = (long)USN;
            if (_voiceTalkOnlineMemberTable.ContainsKey(usn))
            {
                _voiceTalkOnlineMemberTable.Remove(usn);

                if (_wrefVoiceTalkControlPopup != null && _wrefVoiceTalkControlPopup.IsAlive)
                {
                    _wrefVoiceTalkControlPopup.Target.RemoveProfile(usn);
                }
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyRemoveOnlineMember - usn:{0}", usn));
            }
            else
            {
                Debug.Log(string.Format(">>>>> guild_voicetalk:OnNotifyRemoveOnlineMember(not exist!!) - usn:{0}", usn));
            }
            return true;
        }
    }
}
