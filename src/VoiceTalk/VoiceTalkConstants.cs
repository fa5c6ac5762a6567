/*
 * Plain data holders for voice chat: a member's role assignment together with guild grade, and a
 * member's voice profile with its talk state.
 */
using UnityEngine;
using gcloud_voice;

namespace VoiceTalk
{
    public class VoiceTalkMemberRole
    {
        public long usn;
        public string nickName;
        public GuildMemberGrade grade;

        public GCloudVoiceRole role;
        /// <summary>
        /// Any role other than ANCHOR reads as false, and assigning false always stores AUDIENCE.
        /// </summary>
        public bool isAnchor { get { return (role == GCloudVoiceRole.ANCHOR); } set { role = value ? GCloudVoiceRole.ANCHOR : GCloudVoiceRole.AUDIENCE; } }
    }
    public class VoiceTalkProfile
    {
        public enum TalkState
        {
            Passive = 0,
            TalkStart,
            Talking,
        }

        public long usn;
        public int voicetalkID;

        public string nickName;
        public GuildMemberGrade grade;

        public TalkState talkState;
        public bool isSpectator;
    }
}
