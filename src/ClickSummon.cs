/*
 * Drives the friend-summon button. UpdateSummonBtn hides it in modes without summons; otherwise it
 * shows the enabled or disabled look by whether a friend is picked and loads that friend's picture
 * and icon. A click summons the party, and SummonStart then disables the button and starts a
 * countdown that Update runs down in the label. SummonEnd clears the picked friend unless the game
 * is over.
 */
using NaClass;
using UnityEngine;
using NSDefine;
using NSGameServerDefine;

[AddComponentMenu("Script/UI/newLobby/game/ClickSummon")]
public class ClickSummon : MonoBehaviour
{
	/// <summary>
	/// The remaining time lives in the TorraLorFloat wrapper, and every read and write goes through
	/// its get/set.
	/// </summary>
	TORRALOR.TorraLorFloat	remainSummonTimer_ = new TORRALOR.TorraLorFloat (0.0f);
	float remainSummonTimer {
		get { return remainSummonTimer_.get(); }
		set { remainSummonTimer_.set(value); }
	}

	public GameObject enabledObject;
	public GameObject disabledObject;
	public UISprite   charSprite;
	public UILabel    label_;
	public UITexture  texture_;
	private bool bUpdate_ = false;

	void Awake()
	{
		UpdateSummonBtn();
	}

	public void UpdateSummonBtn()
	{
		GameMode	GameMd	=	SharedData.GetGameMode(-1);

		// These modes offer no summon, so the whole button object is deactivated.
		if( SharedData.IsTutorial() || SharedData.IsCostumePreview() || SharedData.IsEventDefence() || 
			SharedData.IsEventStage(-1) || GameMd == GameMode.AWRaid || GameMd == GameMode.Crack || GameMd == GameMode.BossRaid || 
			GameMd == GameMode.Ordeal || GameMd == GameMode.CHANCELAND)
		{
			gameObject.SetActive( false );
		}
		else
		{
			if(null != label_)
			{
				label_.gameObject.SetActive(false);
			}

			// -1 means no friend is picked, so the disabled look is shown.
			if (FriendManager.pickupFriendUSN == -1)
			{
				enabledObject.SetActive( false );
				disabledObject.SetActive( true );
			}
			else
			{
				enabledObject.SetActive( true );
				disabledObject.SetActive( false );
			}
		}

		// Runs in every mode, even right after the button was deactivated. Event users get an
		// empty URL and cache key, and a nonzero skinIdx takes priority over the base character.
		UserData data = FriendManager.instance.FindUserData(FriendManager.pickupFriendUSN);
		if( texture_ != null )
		{
			if(data != null)
			{	
				string url = data.isEventUser ? string.Empty : data.kakaoUserData.profile_image_url;
				string cacheKey = data.isEventUser ? string.Empty : data.kakaoUserData.userid;
				ImageCacheLoader.Instance.LoadImage(url, texture_, cacheKey);
				CommonUtil.SetCharacterIcon(charSprite, (data.skinIdx != 0) ? data.skinIdx : data.character, data.enchant_lv);
			}
			else
			{
				texture_.mainTexture = null;
				CommonUtil.SetCharacterIcon(charSprite, 0, 0);
			}
		}
	}

	void OnClick()
	{
		if(!LevelManager.instance.isControlEnabled())
			return;

		if(Time.timeScale <= 0f)
			return;

		// The disabled look blocks clicks both when no friend is picked and while a summon runs.
		if(disabledObject.activeSelf)
			return;

		LevelManager.instance.SummonParty();

		AudioManager.PlaySFX("summon_friend");
	}

	void SummonStart(float timer)
	{
		remainSummonTimer = timer;

		// Swapping to the disabled look also makes OnClick ignore clicks.
		label_.gameObject.SetActive(true);

		disabledObject.SetActive(true);
		enabledObject.SetActive(false);

		bUpdate_ = true;
	}

	void SummonEnd()
	{
		remainSummonTimer = 0.0f;

		if (!LevelManager.instance.IsGameOver())
			FriendManager.pickupFriendUSN = -1;
	}

	void Update()
	{
		if(!bUpdate_)
			return;

		// Example: a timer of 5.0 and a 0.3 s frame leave 4.7, shown as 5. Once it is at or below
		// 0, the label hides and updates stop.
		if(remainSummonTimer>0f)
		{
			remainSummonTimer-= Time.deltaTime;
			label_.text = Mathf.CeilToInt(remainSummonTimer).ToString();
		}
		else
		{
			label_.gameObject.SetActive(false);
			bUpdate_ = false;
		}
	}

	/// <summary>
	/// Resumes the countdown with whatever time remains. Unity also calls a method named Reset when
	/// the component is reset in the editor.
	/// </summary>
	public void Reset()
	{
		bUpdate_ = true;
	}
}
