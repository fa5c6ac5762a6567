/*
 * Holds the game's user options. Most are stored in PlayerPrefs, and several are cached in fields
 * that use -1 or NaN to mean "not loaded yet". Setters for display, input and audio options call
 * ResetOptions, which applies the current values to the frame rate, fog, screen keep-on and
 * AudioManager volumes. Two profile options and the guild master alarm send GET requests built
 * from FriendManager's own data; the alarm reply's push_flag is passed back to FriendManager. The
 * login flags decide the reported channel type.
 */
using UnityEngine;
using LitJson;
using System.Text;
using Monster;

[GlobalManager]
public class GameConfig : TManager<GameConfig>
{
	public bool isKakaoLogined;
	public bool isAppleLogined;
	public bool isGuestLogined;
	/// <summary>
	/// 게임서버로 채널접속할때, 사용할 OPTION입니다.
	/// </summary>
	public const int CONNECT_CHANNEL_OPTION_USED_CHANNELID = 327682;

	/// <summary>
	/// 게임서버로 채널접속할때, 사용할 OPTION입니다.
	/// </summary>
	public const int CONNECT_CHANNEL_OPTION_NEW_CHANNELID = 327683;

	public GameConfig()
	{
	}

	protected override void OnAwake()
	{
		Debug.Log( string.Format("Start GameConfig") );
	}
	
	/// <summary>
	/// Flags are checked in the order guest, Kakao, Apple, and the first one set wins. For example,
	/// guest and Kakao both true gives GUEST, and no flag set gives NONE. The enum is then returned
	/// as an int.
	/// </summary>
	public int loginedChannelType {
		get {
			GameDefines.LOGIN_CHANNEL_TYPE loginType = GameDefines.LOGIN_CHANNEL_TYPE.NONE;
			if(isGuestLogined){
				loginType = GameDefines.LOGIN_CHANNEL_TYPE.GUEST;
			}
			else if(isKakaoLogined ){
				loginType = GameDefines.LOGIN_CHANNEL_TYPE.KAKAO;
			} else if( isAppleLogined){
				loginType = GameDefines.LOGIN_CHANNEL_TYPE.APPLE;
			}

			return (int)loginType;
		}
	}
	
	
	public int alarmForKakaoMsg
	{
		get {
			return ( (FriendManager.instance.myData.isMessageBlocked) ? 1 : 0);
		}
		set {
			// A request goes out only when the stored flag differs from (value == 1), so setting
			// the same value twice sends one request. The local flag is updated straight away with
			// no callback, so it never waits on the server reply.
			if ( FriendManager.instance.myData.message_blocked != ( value == 1 ) )
			{
				string res = "blockmessage?sid=" + FriendManager.instance.myData.sid;
				res += "&block=" + value;
				WWWUtil.instance.Get(res, null);
				FriendManager.instance.myData.message_blocked = ((value == 0 ) ? false : true);
			}
		}
	}

	public int showProfileThumb
	{
		get {
			// Without a Kakao login this reports 1 whatever block_info holds.
			if(TManager<GameConfig>.Instance.isKakaoLogined){
				return (FriendManager.instance.myData.block_info ? 1 : 0);
			}else{
				return 1;
			}
		}
		set {
			if ( FriendManager.instance.myData.block_info != ( value == 1 ) )
			{
				string res = "blockmyinfo?sid=" + FriendManager.instance.myData.sid;
				res += "&block=" + value;
				WWWUtil.instance.Get(res, null);
				FriendManager.instance.myData.block_info = ((value == 0 ) ? false : true);
			}
		}
	}

	/// <summary>
	/// -1 means not read yet; the first get loads the value from PlayerPrefs and keeps it here.
	/// </summary>
	int _frame = -1;
	/// <summary>
	/// 프레임 조절 (0=high(60), 1=medium(30), 2=low(20))
	/// </summary>
	public int frame {
		get {
			if (_frame == -1) {
				_frame = PlayerPrefs.GetInt("frame", 0);
			}
			// Stored values are clamped to 0..2 on read, for example 5 reads as 2 (low). The
			// setter stores the raw value unclamped.
			return Mathf.Clamp(_frame, 0, 2);
		}
		set {
			_frame = value;
			PlayerPrefs.SetInt("frame", value);
			ResetOptions();
		}
	}

	/// <summary>The values of quality, as Projectile compares them.</summary>
	public static class Quality
	{
		/// <summary>
		/// Matches quality value 0, the only value for which ResetOptions turns fog on.
		/// </summary>
		public const int HIGH = 0;
	}

	int _quality = -1;
	/// <summary>
	/// 화질 조절 (0=high, 1=medium, 2=low)
	/// </summary>
	public int quality {
		get {
			if (_quality == -1) {
				_quality = PlayerPrefs.GetInt("quality", 0);
			}
			// Reads are clamped to 0..1, so a stored 2 (written by FirstSetting on single-core
			// devices) reads as 1.
			return Mathf.Clamp(_quality, 0, 1);
		}
		set {
			_quality = value;
			PlayerPrefs.SetInt("quality", _quality);
			ResetOptions();
		}
	}

	int _springCamera = -1;
	/// <summary>
	/// 카메라 조절 (0=보통, 1=좀더 넓게)
	/// </summary>
	public int springCamera {
		get {
			if (_springCamera == -1) {
				_springCamera = PlayerPrefs.GetInt("springCamera", 0);
			}
			return Mathf.Clamp(_springCamera, 0, 1);
		}
		set {
			_springCamera = value;
			PlayerPrefs.SetInt("springCamera", value);
			ResetOptions();
		}
	}
	
	public bool useSpringCamera {
		// The spring camera is used only when the option is 0 and frame is not low. For example,
		// springCamera 0 with frame 2 gives false.
		get { return springCamera == 0 && frame < 2; }
	}

	/// <summary>
	/// 진동 효과 (0=on, 1=off)
	/// </summary>
	public int vibration {
		get {
			// Unlike frame or quality, this value is not cached and is read from PlayerPrefs on
			// every get.
			return Mathf.Clamp(PlayerPrefs.GetInt("vibration", 0), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("vibration", value);
			ResetOptions();
		}
	}

	/// <summary>
	/// 화면꺼짐 방지 (0=on, 1=off)
	/// </summary>
	public int autoScreenOff {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("autoScreenOff", 0), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("autoScreenOff", value);
			ResetOptions();
		}
	}

	int _autoReversalAttack = -1;
	/// <summary>
	/// 자동 역습 (0=on, 1=off)
	/// </summary>
	public int autoReversalAttack 
	{
		get {
			if ( _autoReversalAttack == -1 )
				_autoReversalAttack = PlayerPrefs.GetInt("auto", 0);
			
			return Mathf.Clamp(_autoReversalAttack, 0, 1);
		}
		set {
			_autoReversalAttack = value;
			PlayerPrefs.SetInt("auto", _autoReversalAttack);
			ResetOptions();
		}
	}

	int _isVirtualPad = -1;
	/// <summary>
	/// 가상패드 (0=off, 1=on)
	/// </summary>
	public int IsVirtualPad
	{
		get {
			// When the feature is disabled, this returns 0 whatever is stored.
			if ( true == CommonConst.virtual_pad_enabled )
			{
				if ( _isVirtualPad == -1 )
				{
					// On the first read with the feature enabled, isVirtualPad is written as 1 so
					// the pad defaults to on. IsVPFirst records that this was done so it happens
					// only once.
					int isVPFirst = PlayerPrefs.GetInt("IsVPFirst", 0);
					if(isVPFirst == 0)
					{
						PlayerPrefs.SetInt("IsVPFirst", 1);
						PlayerPrefs.SetInt("isVirtualPad", 1);
					}
					_isVirtualPad = PlayerPrefs.GetInt("isVirtualPad", 0);
				}
				// Even a cached 1 reports 0 while CheckConditionVirtualPad fails. The cache is
				// kept, so the pad comes back once the condition holds.
				int val = (false == CommonUtil.CheckConditionVirtualPad()) ? 0 : Mathf.Clamp(_isVirtualPad, 0, 1);
				return val;
			}
			else
				return 0;
		}
		set {
			if ( true == CommonConst.virtual_pad_enabled )
			{
				_isVirtualPad = value;
				PlayerPrefs.SetInt("isVirtualPad", _isVirtualPad);
				
				// Refreshes the player's input UI instead of calling ResetOptions.
				ChangeControlType();
			}
			else
			{
				_isVirtualPad = 0;
				PlayerPrefs.SetInt("isVirtualPad", _isVirtualPad);
			}
		}
	}

	/// <summary>
	///	기본 채팅 월드 (0=off, 1=on)
	/// </summary>
	public int normalChatting
	{
		get
		{
			// Defaults to 1 (on), while most options here default to 0.
			return Mathf.Clamp( PlayerPrefs.GetInt( "normalChatting", 1 ), 0, 1 );
		}
		set
		{
			PlayerPrefs.SetInt( "normalChatting", value );
		}
	}

	/// <summary>
	///	배경음 볼륨
	/// </summary>
	public float bgmVolume
	{
		get
		{
			return Mathf.Clamp01( PlayerPrefs.GetFloat( "bgm", 1 ) );
		}
		set
		{
			PlayerPrefs.SetFloat( "bgm", Mathf.Clamp01( value ) );
			ResetOptions();
		}
	}

	/// <summary>
	///	효과음 볼륨
	/// </summary>
	public float sfxVolume
	{
		get
		{
			return Mathf.Clamp01( PlayerPrefs.GetFloat( "sfx", 1 ) );
		}
		set
		{
			PlayerPrefs.SetFloat( "sfx", Mathf.Clamp01( value ) );
			ResetOptions();
		}
	}



	/// <summary>
	/// Not persisted, so every new instance starts with false.
	/// </summary>
	bool _volumeOnVoicetalk = false;
	/// <summary>
	///	볼륨을 _voicetalk 계열로 조정
	/// </summary>
	public bool volumeOnVoicetalk
	{
		get
		{
			return _volumeOnVoicetalk;
		}
		set
		{
			_volumeOnVoicetalk = value;
			ResetOptions();
		}
	}

	/// <summary>
	///	배경음 볼륨 (음성톡 전용)
	/// </summary>
	public float bgmVolumeOnVoicetalk
	{
		get
		{
			// The voice talk volumes default to 0, while the normal volumes default to 1.
			return Mathf.Clamp01( PlayerPrefs.GetFloat( "bgm_voicetalk", 0 ) );
		}
		set
		{
			PlayerPrefs.SetFloat( "bgm_voicetalk", Mathf.Clamp01( value ) );
			ResetOptions();
		}
	}

	/// <summary>
	///	효과음 볼륨 (음성톡 전용)
	/// </summary>
	public float sfxVolumeOnVoicetalk
	{
		get
		{
			return Mathf.Clamp01( PlayerPrefs.GetFloat( "sfx_voicetalk", 0 ) );
		}
		set
		{
			PlayerPrefs.SetFloat( "sfx_voicetalk", Mathf.Clamp01( value ) );
			ResetOptions();
		}
	}

	/// <summary>
	/// 알림 기능 활성화
	/// </summary>
	public int guide {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("guide", 0), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("guide", value);
		}
	}

	/// <summary>
	/// Boss 연출 ON
	/// </summary>
	public int bossAnimation {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("bossAnimation", 0), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("bossAnimation", value);
		}
	}

	/// <summary>
	/// 줌 In/Out 플래그 (1 = full)
	/// </summary>
	public int zoomInOut {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("zoomInOut", 1), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("zoomInOut", value);
		}
	}

	/// <summary>
	/// NaN marks "not loaded" because 0 is a valid rate. The setter caches the raw value but stores
	/// it clamped, and the getter clamps on every read.
	/// </summary>
	private float _characterChangeRate = float.NaN;
	/// <summary>
	/// 캐릭터 변경 스크롤 배율 (0~0.7)
	/// </summary>
	public float characterChangeRate {
		get {
			if (float.IsNaN(_characterChangeRate)) {
				_characterChangeRate = PlayerPrefs.GetFloat("characterChangeRate", 0.3f);
			}
			return Mathf.Clamp(_characterChangeRate, 0f, 0.7f);
		}

		set {
			_characterChangeRate = value;
			PlayerPrefs.SetFloat("characterChangeRate", Mathf.Clamp(_characterChangeRate, 0f, 0.7f));
		}
	}
	
	public int characterChangeRateInt {
		get {
			// Scales the rate to a percent, for example 0.3 gives 30, so the result ranges over
			// 0..70.
			return CommonUtil.RoundToInt(characterChangeRate * 100f); 
		}
	}
	
	/// <summary>
	/// Returns 0 both for the first quality level and for a name that is not found, so callers
	/// cannot tell these apart.
	/// </summary>
	public int GetQualityLevelIndex(string name)
	{
		for(int i=0; i < QualitySettings.names.Length; i++)
		{
			if(QualitySettings.names[i] == name)
				return i;
		}
		return 0;
	}

	/// <summary>
	/// 가신에서 시작하는 게임 옵션
	/// </summary>
	public void FirstSetting() {
		// On the first run, frame is set to high and frameDefaultSet is marked; single-core
		// devices are dropped to frame 2 and quality 2. On later runs without frameDefaultSet,
		// frame is reset to 0 once. These writes bypass _frame, so a value already cached stays
		// until the setter runs.
		if (PlayerPrefs.GetInt("first_setting", 0) == 0) {
			PlayerPrefs.SetInt("frame", 0);
			PlayerPrefs.SetInt("frameDefaultSet", 1);
			if(SystemInfo.processorCount == 1){
				PlayerPrefs.SetInt("frame", 2);
				PlayerPrefs.SetInt("quality", 2);
			}
			
			PlayerPrefs.SetInt("first_setting", 1);
		} else if (PlayerPrefs.GetInt("frameDefaultSet", 0) == 0) {
			PlayerPrefs.SetInt("frame", 0);
			PlayerPrefs.SetInt("frameDefaultSet", 1);
		}
		// Applies the values just written, through the getters.
		ResetOptions();
	}

	public void ChangeControlType()
	{
		// With no level loaded there is no player whose controls need updating.
		if ( null == LevelManager.instance )
			return;
		
		AI targetAI = LevelManager.instance.GetMyPlayerAI();
		// Uses Unity's object truth check, so a destroyed AI also counts as false.
		if (targetAI)
		{		
			targetAI.ChangeSkillIcon();
			
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_CHANGE_INPUT));
		}
	}
	
	public void ResetOptions() {
		// Picks the frame rate first; fog, keep-on and volumes follow from the current getters.
		ResetFrameRate();

		switch (quality) {
			case 0:
				RenderSettings.fog = true;
				break;
			case 1:
				RenderSettings.fog = false;
				break;
			case 2:
				RenderSettings.fog = false;
				break;
		}
		
		switch (autoScreenOff) {
			case 0:
				PlatformPlugins.instance.KeepScreenOn(true);
				break;
			case 1:
				PlatformPlugins.instance.KeepScreenOn(false);
				break;
		}
		
		// The voice talk flag chooses which volume pair is sent to AudioManager.
		if ( _volumeOnVoicetalk )
		{
			AudioManager.bgmVolume = bgmVolumeOnVoicetalk;
			AudioManager.sfxVolume = sfxVolumeOnVoicetalk;
		} else
		{
			AudioManager.bgmVolume = bgmVolume;
			AudioManager.sfxVolume = sfxVolume;
		}
	}
	
	#region 프레임 변경
	public void ResetFrameRate()
	{
		// The game level is checked before PvP, and anything else counts as the lobby.
		if (LevelBase.instance != null)
		{
			ResetGameFrameRate();
		}
		else if (LevelBase_pvp.instance != null)
		{
			ResetPVPFrameRate();
		}
		else
		{
			ResetLobbyFrameRate();
		}
	}

	public bool isActiveLocalPushAlarm(PushType type)
	{
		// Reports false for every push type.
		return false;
	}

	private void ResetPVPFrameRate()
	{
		switch (frame)
		{
		case 0:
			Application.targetFrameRate = 60;
			break;
		case 1:
			Application.targetFrameRate = 30;
			break;
		case 2:
			Application.targetFrameRate = 20;
			break;
		}
	}

	private void ResetGameFrameRate()
	{
		switch (frame)
		{
		case 0:
			Application.targetFrameRate = 60;
			break;
		case 1:
			Application.targetFrameRate = 30;
			break;
		case 2:
			Application.targetFrameRate = 20;
			
			break;
		}
	}

	private void ResetLobbyFrameRate()
	{
		// The lobby uses higher medium and low rates (50 and 40) than game and PvP (30 and 20).
		switch (frame)
		{
		case 0:
			Application.targetFrameRate = 60;
			break;
		case 1:
			Application.targetFrameRate = 50;
			break;
		case 2:
			Application.targetFrameRate = 40;
			break;
		}
	}
	#endregion  프레임 변경

	/// <summary>
	/// 길드장 웹 알림 설정 (4:길드 전체 자동 5) 길드 가입 요청 6) 문파전 예약 알림 (사용하지 않음) 
	/// </summary>
	[HideInInspector]
	public int alarmNoticeGuildMaster = 1;
	public void SendAlarmNoticeGuildMaster(int idx)
	{
		// A request is sent only when idx differs from the current value. When idx is equal, the
		// same value is simply reassigned. The request path does not change this field itself.
		if (alarmNoticeGuildMaster != idx)
		{
			StringBuilder res = new StringBuilder(100);
			res.Append("updateoptionflag?sid=").Append(FriendManager.instance.myData.sid);
			res.Append("&option="+idx.ToString());	
			WWWUtil.instance.Get(res.ToString(), gameObject, "onSuccessAlarmNoticeGuildMaster", "onFailedAlarmNoticeGuildMaster");
		}
		else
		{
			alarmNoticeGuildMaster = idx;
		}
	}

	private void onSuccessAlarmNoticeGuildMaster(string data)
	{
		Debug.Log("[ConfigUI::onSuccessAlarmNoticeGuildMaster] " + data);
		// Walks the JSON tokens and forwards every push_flag value to FriendManager, ignoring
		// other properties. The reader is closed after the walk.
		JsonReader pops = new JsonReader(data);
		while(pops.Read ())
		{
			if(JsonUtil.IsPropertyName(pops, "push_flag"))
			{
				FriendManager.instance.SetOptionFlagFromServer(JsonUtil.GetValueInt(pops));
			}
		}
		pops.Close();

	}

	private void onFailedAlarmNoticeGuildMaster(string error)
	{
		// On failure the error is only logged and no option state is changed.
		Debug.Log("[ConfigUI::onFailedAlarmNoticeGuildMaster] " + error);
	}

	#region 알림 서비스
	/// <summary>
	/// 일반알림 수신 여부 (PersonalSetting 에서 사용중)
	/// </summary>
	public int alarmNotice {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("alarmNotice", 0), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("alarmNotice", value);
		}
	}
	/// <summary>
	/// 야간알림 수신 여부 (PersonalSetting 에서 사용중)
	/// </summary>
	public int alarmNoticeNight {
		get {
			// When alarmNotice is 1, night alarms report 1 whatever their stored value.
			if(alarmNotice == 1){
				return 1;
			}else{
				return Mathf.Clamp(PlayerPrefs.GetInt("alarmNoticeNight", 1), 0, 1);
			}
		}
		set {
			PlayerPrefs.SetInt("alarmNoticeNight", value);
		}
	}

	/// <summary>
	/// 이벤트 공지시(야간에도 받을지)
	/// </summary>
	public int  eventNoticeAlarm {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("eventNoticeAlarm", 1), 0, 1);
		}
		set {
			PlayerPrefs.SetInt("eventNoticeAlarm", value);
		}
	}
	#endregion
}

/// <summary>
/// A plain data holder with an item id, a day count, an item count and an item type, and no
/// behaviour.
/// </summary>
public class AccLoginRewardData
{
	public long item_id;
	public int day_count;
	public int item_count;
	public int item_type;
}
