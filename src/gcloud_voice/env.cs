/*
 * Defines the integer codes for the voice SDK: the mode it runs in, the result a call reports, and
 * the role a room member takes. Every member has an explicit value, so reordering members keeps
 * their numbers, but editing a number changes the code it stands for.
 */
namespace gcloud_voice
{
    //语音sdk的模式
    public enum GCloudVoiceMode
    {
        /// <summary>
        /// As the zero member, RealTime is the value of default(GCloudVoiceMode) and of any
        /// unassigned field of this type.
        /// </summary>
        RealTime = 0,
        /// 本地消息
        Messages = 1,
        /// 拥有翻译功能
        Translation = 2,
        /// 本地消息+实时语音转文字
        RSTT = 3,
        /// 高清听写模式
        HIGHQUALITY = 4,
    };
    //语音SDK的错误码
    public enum GCloudVoiceErr
    {
        //Common
        GCLOUD_VOICE_SUCC = 0,
        /// <summary>
        /// The common codes after success count up from 4097 (0x1001); each later group below
        /// starts one past a higher multiple of 4096.
        /// </summary>
        GCLOUD_VOICE_PARAM_NULL = 4097,
        GCLOUD_VOICE_NEED_SETAPPINFO = 4098,
        GCLOUD_VOICE_INIT_ERR = 4099,
        GCLOUD_VOICE_RECORDING_ERR = 4100,
        GCLOUD_VOICE_POLL_BUFF_ERR = 4101,
        GCLOUD_VOICE_MODE_STATE_ERR = 4102,
        GCLOUD_VOICE_PARAM_INVALID = 4103,
        GCLOUD_VOICE_OPENFILE_ERR = 4104,
        GCLOUD_VOICE_NEED_INIT = 4105,
        GCLOUD_VOICE_ENGINE_ERR = 4106,
        GCLOUD_VOICE_POLL_MSG_PARSE_ERR = 4107,
        GCLOUD_VOICE_POLL_MSG_NO = 4108,

        //RealTime Error
        GCLOUD_VOICE_REALTIME_STATE_ERR = 8193,
        GCLOUD_VOICE_JOIN_ERR = 8194,
        GCLOUD_VOICE_QUIT_ROOMNAME_ERR = 8195,
        GCLOUD_VOICE_OPENMIC_NOTANCHOR_ERR = 8196,

        //Non-RealTime
        GCLOUD_VOICE_AUTHKEY_ERR = 12289,
        GCLOUD_VOICE_PATH_ACCESS_ERR = 12290,
        GCLOUD_VOICE_PERMISSION_MIC_ERR = 12291,
        GCLOUD_VOICE_NEED_AUTHKEY = 12292,
        GCLOUD_VOICE_UPLOAD_ERR = 12293,
        GCLOUD_VOICE_HTTP_BUSY = 12294,
        GCLOUD_VOICE_DOWNLOAD_ERR = 12295,
        GCLOUD_VOICE_SPEAKER_ERR = 12296,
        GCLOUD_VOICE_TVE_PLAYSOUND_ERR = 12297,
        GCLOUD_VOICE_AUTHING = 12298,

        //Internal Error
        GCLOUD_VOICE_INTERNAL_TVE_ERR = 20481,
        GCLOUD_VOICE_INTERNAL_VISIT_ERR = 20482,
        GCLOUD_VOICE_INTERNAL_USED = 20483,

        //Server Error
        GCLOUD_VOICE_BADSERVER = 24577,
        GCLOUD_VOICE_STTING = 28673,
    };

    /// <summary>
    /// No member is zero, so default(GCloudVoiceRole) is neither ANCHOR nor AUDIENCE.
    /// </summary>
    public enum GCloudVoiceRole
    {
        //主播
        ANCHOR = 1,
        //观众
        AUDIENCE = 2,
    };
}
