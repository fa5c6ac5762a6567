/*
 * Popup that evolves the guild monster. In the ready state it shows the current and next forms,
 * guild ruby and the cost. Evolve validates, enters the effect state and tweens the remaining
 * character; a separate NGUI event then plays the effect for four seconds and sends the request. A
 * successful reply updates the guild data, broadcasts UI_UPDATE, shows the result, posts a guild
 * chat line and reports analytics. Every state change goes through SetState, which toggles objects
 * before refreshing the UI.
 */
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine;


public class GuildMonsterEvolvePopupUI : AbstractPopupUI<GuildMonsterEvolvePopupUI>, IEscapeListener
{
	public LobbyCharacterView _charView;
	public TweenPositionX _moveCenterTween;
	public UILabel _haveLabel;
	public UILabel _costLabel;
	public GameObject _readyObj;
	public GameObject _resultObj;

	public GuildMonsterEvolveInfoItem _curEvolveInfoItem;
	public GuildMonsterEvolveInfoItem _nextEvolveInfoItem;

	public CustomEffectComponent _evolveEffect;

	public GuildMonsterCallingCard _resultCallingCard;

	/// <summary>
	/// Escape handling and object visibility both depend on this state.
	/// </summary>
	private GUILDMONSTER_EVOLVE_STATE m_curState = GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_READY;


	/// <summary>
	/// Slot indices in the character view: the current form sits on the left and the next form on
	/// the right.
	/// </summary>
	private enum GUILDMONSTER_EVOLVE_VIEWDATA_INDEX
	{
		GUILDMONSTER_EVOLVE_VIEWDATA_NONE = 0,
		GUILDMONSTER_EVOLVE_VIEWDATA_LEFT,
		GUILDMONSTER_EVOLVE_VIEWDATA_RIGHT,
	}


	private enum GUILDMONSTER_EVOLVE_STATE
	{
		GUILDMONSTER_EVOLVE_READY = 0,
		GUILDMONSTER_EVOLVE_EFFECT,
		GUILDMONSTER_EVOLVE_RESULT,
		GUILDMONSTER_EVOLVE_END,
	}

	[System.Serializable]
	public class GuildMonsterCallingCard
	{
		public UIGuildMonsterGrade uiGrade;
		public UILabel nameLabel;

		/// <summary>
		/// Each widget is optional; the name comes from the character type in the grade data.
		/// </summary>
		public virtual void SetData(int grade)
		{
			if (uiGrade != null) {
				uiGrade.Init(grade);
			}

			if (nameLabel != null) {
				nameLabel.text = CharacterDataManager.GetCharacterName(GuildDataManager.Instance.GetMonsterGradeData(grade).ctype);
			}
		}
	}

	[System.Serializable]
	public class GuildMonsterEvolveInfoItem : GuildMonsterCallingCard
	{
		public UILabel descLabel;

		public override void SetData(int grade)
		{
			base.SetData(grade);

			if (descLabel != null) {
				string gradeText = CommonUtil.GetCommonCharacterGradeText(grade, true, true);
				// The same grade text fills all three placeholders of the description format.
				descLabel.text = string.Format(Localization.Localize("GUILD_MONSTER_EVOLVEPOPUP3"), gradeText, gradeText, gradeText);
			}
		}
	}

	/// <summary>
	/// Escape is refused in the effect state, which lasts from the evolve click until a successful
	/// reply switches to the result state.
	/// </summary>
	public bool OnEscapeMessage()
	{
		if(m_curState == GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_EFFECT)
		{
			return false;
		}

		OnClose();
		return true;
	}

	/// <summary>
	/// Each enable rewinds the tween and returns to ready, so reopening after a result starts
	/// fresh.
	/// </summary>
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		_moveCenterTween.ResetToBeginning();
		SetState(GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_READY);
	}
	void OnDisable()
	{
		// [!] PopupManager 에서 Hide()처리 하면 컴퍼넌트도 비활성화 됨. OnDisable 에서 미리 정리하면 문제 생김...
		LobbySceneBase.RemoveEscapeUI(this);
	}



	/// <summary>
	/// The request goes out only after the four-second effect has played.
	/// </summary>
	IEnumerator PlayEvolveCoroutine() // UIButtonMessage 로 딜레이 보낼때, 처리안됨.
	{
		WaitForSeconds effectEndDelay = new WaitForSeconds(4.0f);

		_evolveEffect.Play();
		yield return effectEndDelay;
		SendGuildMonsterEvolve();
	}



	/// <summary>
	/// Objects are toggled before the UI refresh; the effect state has no UI refresh case.
	/// </summary>
	private void SetState(GUILDMONSTER_EVOLVE_STATE state)
	{
		m_curState = state;
		SetActiveObject();
		UpdateUI();
	}
	private void SetActiveObject()
	{
		switch (m_curState) {
		case GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_READY:
			{
				_readyObj.SetActive(true);
				_evolveEffect.gameObject.SetActive(false);
				_resultObj.SetActive(false);
			}
			break;
		case GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_EFFECT:
			{
				_readyObj.SetActive(false);
				_evolveEffect.gameObject.SetActive(true);
				_resultObj.SetActive(false);
			}
			break;
		case GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_RESULT:
			{
				_readyObj.SetActive(false);
				_evolveEffect.gameObject.SetActive(false);
				_resultObj.SetActive(true);
			}
			break;
		}
	}


	private void UpdateUI()
	{
		switch (m_curState) {
		case GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_READY:
		{
			UpdateUI_Ready();
		}
		break;
		case GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_RESULT:
			{
				UpdateUI_Result();
			}
			break;
		}
	}

	/// <summary>
	/// The next form is looked up from the evolve table and its grade from that character.
	/// "{0:#,###0}" groups thousands, so 12345 shows as 12,345 and 0 as 0.
	/// </summary>
	private void UpdateUI_Ready()
	{
		GuildMonsterData monsterData = FriendManager.instance.myData.guildData.monster;
		_charView.LoadCharacter((int)GUILDMONSTER_EVOLVE_VIEWDATA_INDEX.GUILDMONSTER_EVOLVE_VIEWDATA_LEFT, monsterData.character);
		_curEvolveInfoItem.SetData(monsterData.grade);


		int nextCharacter = CharacterDataManager.GetEvolveNextCharacter(monsterData.character);
		int nextGrade = CharacterDataManager.GetCharacterGrade(nextCharacter);
		_charView.LoadCharacter((int)GUILDMONSTER_EVOLVE_VIEWDATA_INDEX.GUILDMONSTER_EVOLVE_VIEWDATA_RIGHT, nextCharacter);
		_nextEvolveInfoItem.SetData(nextGrade);

		_haveLabel.text = string.Format("{0:#,###0}", GuildMain.instance.guildData.guild_ruby);
		_costLabel.text = string.Format("{0:#,###0}", GuildDataManager.Instance.GetMonsterNextEvolveCostRuby(monsterData.grade));
	}

	private void UpdateUI_Result() // [!] Set Data only.
	{
		GuildMonsterData monsterData = GuildMain.instance.guildData.monster;
		_charView.LoadCharacter((int)GUILDMONSTER_EVOLVE_VIEWDATA_INDEX.GUILDMONSTER_EVOLVE_VIEWDATA_LEFT, monsterData.character);

		// Plays the success animation and then falls back to the wait animation.
		_charView.PlayAnimation((int)GUILDMONSTER_EVOLVE_VIEWDATA_INDEX.GUILDMONSTER_EVOLVE_VIEWDATA_LEFT, "succ", "wait");

		_resultCallingCard.SetData(monsterData.grade);
	}

	// [!] Message

	[NGUIEventHandler]
	private void OnClickEvolve()
	{
		// Shows an error popup and stays in the ready state when evolving is not allowed.
		if (GuildDataManager.Instance.IsMonsterEvolve() == false) {
			GuildDataManager.Instance.ShowEvolveErrorPopup();
			return;
		}

		SetState(GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_EFFECT);

		_charView.LoadCharacter((int)GUILDMONSTER_EVOLVE_VIEWDATA_INDEX.GUILDMONSTER_EVOLVE_VIEWDATA_RIGHT, 0); // remove char

		_moveCenterTween.PlayForward(); // position move

		AudioManager.PlaySFX("guild_monster_evolve");
	}


	[NGUIEventHandler]
	private void OnPlayEffect()
	{
		// Restarting by name keeps repeated events from stacking effects or requests.
		StopCoroutine("PlayEvolveCoroutine");
		StartCoroutine("PlayEvolveCoroutine");
	}



	private void SendGuildMonsterEvolve()
	{
		StringBuilder url = new StringBuilder(100);
		url.Append("guildmonsterevolve?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(url.ToString(), this, typeof(WWWPacket.GuildMonsterEvolve), "onSuccessGuildMonsterEvolve", true, false, true);
	}

	private void onSuccessGuildMonsterEvolve(IJsonPacket packet, string text, bool failed)
	{
		// Most errors close the popup through OnClose; guild-not-exists moves to the lobby. Shared
		// error codes are handled by OnFailCommonError when it returns true; anything else is
		// shown as raw text.
		if (failed) {
			if (text == "guild-not-exists") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
			} else if (text == "not-enough-guild-ruby") {
				PopupUI.instance.ShowOk(Localization.Localize("SHOP81"), gameObject, "OnClose");
			} else if (text == "not-guild-master") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD47"), gameObject, "OnClose");
			} else if (text == "not-required-monster-grade") {
				GuildDataManager.Instance.ShowEvolveErrorPopup(gameObject, "OnClose");
			} else if (text == "not-required-monster-level") {
				GuildDataManager.Instance.ShowEvolveErrorPopup(gameObject, "OnClose");
			} else if (text == "cooltime-levelup") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD_ERROR1"), gameObject, "OnClose");
			} else if (GuildBattleFieldDataManager.OnFailCommonError(text, gameObject, "OnClose")) {
				Debug.Log(string.Format("OnFailCommonError : {0}", text));
			} else {
				PopupUI.instance.ShowOk(text, gameObject, "OnClose");
			}
			return;
		}

		WWWPacket.GuildMonsterEvolve data = packet as WWWPacket.GuildMonsterEvolve;
		if (data.detail == null) return;

		GuildData guildData = FriendManager.instance.myData.guildData;
		GuildMonsterData monsterData = guildData.monster;
		// Kept so the analytics call can report the grade before and after.
		int beforeGrade = monsterData.grade;

		FriendManager.instance.myData.now = data.now;
		guildData.guild_ruby = data.detail.guild_ruby;
		monsterData.grade = data.detail.monster_grade;
		monsterData.exp = data.detail.monster_exp;

		// Broadcast before the result state so listeners such as the feed slots refresh against
		// the new grade and ruby.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		SetState(GUILDMONSTER_EVOLVE_STATE.GUILDMONSTER_EVOLVE_RESULT);

		// chat 전송
		ChatUI.SendOnlyGuildChat("GMONUP", CommonUtil.GetCommonCharacterGradeText(GuildMain.instance.guildData.monster.grade, true, false));

		CyraVan.Guild_ManagementByLevelUp(GUILD_BUILDING_TYPE.MONSTER, beforeGrade, monsterData.grade);
	}
}
