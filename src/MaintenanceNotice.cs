/*
 * Decides from a JSON list of store names whether the running store build is under maintenance,
 * and shows a maintenance popup filled from a second JSON object. Show parses first and returns
 * false without opening the popup if parsing throws. The parsed values stay in private fields that
 * UpdateUI copies to the labels. The popup starts hidden in Awake, and its OK handler hides it and
 * loads the logo level.
 */
using System;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/title/MaintenanceNotice")]
public class MaintenanceNotice : MonoBehaviour
{
	private string _maintenanceTime = string.Empty;
	private string _noticeMessage = string.Empty;
	private bool _isShowReward = false;
	private string _rewardText = string.Empty;
	private string _rewardEndTime = string.Empty;

	public GameObject _uiObject;
	public UILabel _labelTime;
	public UILabel _labelMessage;
	public UILabel _labelRewardName;
	public UILabel _labelRewardLimitTime;

	// os จ PGอ black list ใ ค ้ ร block list
	// return true : block
	// return false : ok
	public static bool CheckMaintenanceFlag(string data)
	{
		// Null or empty data counts as no maintenance.
		if( string.IsNullOrEmpty(data) ) {
			return false;
		}

		bool isMaintenance = false;
		
		var reader = new JsonReader(data);
		// The outer Read consumes the opening token, and the inner loop walks the elements until
		// the array ends, so with ["google","ios"] on a Google Play build the result is true.
		while( reader.Read() ) {
			while( reader.Read() ) {
				if( JsonUtil.IsArrayStartToken(reader) ) continue;
				if( JsonUtil.IsArrayEndToken(reader) ) break;
				
				// Lowercasing makes the match case-insensitive, so "IOS" matches the App Store
				// branch.
				var strOS = JsonUtil.GetValue(reader).ToLower();
				
				// One matching entry is enough; later entries never reset the flag.
				if( PlatformPlugins.instance.isGooglePlay && strOS.Equals("google") ) {
					isMaintenance = true;
				} else if( PlatformPlugins.instance.isKakaoMarket && strOS.Equals("kakao") ) {
					isMaintenance = true;
				} else if( PlatformPlugins.instance.isAppStore && strOS.Equals("ios") ) {
					isMaintenance = true;
				} else if( PlatformPlugins.instance.isEditorMarket && strOS.Equals("editor") ) {
					isMaintenance = true;
				}
			}
		}
		
		reader.Close();
		
		return isMaintenance;
	}

	private void Awake()
	{
		_uiObject.SetActive(false);
	}

	/// <summary>
	/// ๔ ฝ
	/// </summary>
	/// <returns></returns>
	public bool Show(string jsonData)
	{
		try {
			ParseData(jsonData);
		}
		catch( JsonException e ) {
			Debug.Log( e.Message );
			return false;
		}

		_uiObject.SetActive(true);
		UpdateUI();
		return true;
	}

	/// <summary>
	/// json data
	/// </summary>
	private void ParseData(string jsonData)
	{
		var reader = new JsonReader(jsonData);
		while( reader.Read() ) {
			// Keys other than these five are ignored, and a missing key keeps whatever value an
			// earlier Show call left.
			if( JsonUtil.IsPropertyToken(reader) ) {
				if( JsonUtil.IsPropertyName(reader, "fromTo") ) 		{ _maintenanceTime = JsonUtil.GetValue(reader); }			// ฑึนิตึ
				else if( JsonUtil.IsPropertyName(reader, "notice_text") ) { _noticeMessage = JsonUtil.GetValue(reader); }			// ๑ฯธ
				else if( JsonUtil.IsPropertyName(reader, "reward_onoff")) { _isShowReward = JsonUtil.GetValueBoolean(reader); }		// ๏บิท
				else if( JsonUtil.IsPropertyName(reader, "reward_text") ) { _rewardText = JsonUtil.GetValue(reader); }				// ๔๎ๅศน
				else if( JsonUtil.IsPropertyName(reader, "reward_end_dt")) { _rewardEndTime = JsonUtil.GetValue(reader); } 		// ๔๎ๅศนีึม
			}
		}
		reader.Close();
	}

	/// <summary>
	/// ๗ ๑ อ ฐ
	/// </summary>
	private void UpdateUI()
	{
		_labelTime.text = _maintenanceTime;
		_labelMessage.text = _noticeMessage;

		// ๏บิท ณอ
		_labelRewardName.text = _rewardText;
		_labelRewardLimitTime.text = _rewardEndTime;
	}

	/// <summary>
	/// Hides the popup before loading the logo level.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickOK()
	{
		// ัๅนิ ฝาโ
		_uiObject.SetActive(false);

		// logo level ๗ำ
		LevelLoaderUtil.LoadLogoLevel();
	}
}
