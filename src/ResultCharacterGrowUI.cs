/*
 * Shows the result of a character's growth: a description, the grade gauge, a grade effect, and
 * HP, attack and defence at the earlier level next to those at the current level. The character
 * model loads after a short delay and then plays its success animation. Opening registers the
 * Escape listener and broadcasts UI_UPDATE; closing unregisters it and shows the max level popup
 * when MaxLevelPopupUI reports it is open.
 */
using UnityEngine;
using System.Collections;

public class ResultCharacterGrowUI : AbstractPopupUI<ResultCharacterGrowUI>, IEscapeListener {
	public UILabel labelDesc_ = null;
	public UIImageGauge gradeGauge_ = null;
	public LobbyCharacterView charView_ = null;

	public UILabel prevLevel = null;
	public UILabel prevHp = null;
	public UILabel prevAtk = null;
	public UILabel prevDef = null;
	public UILabel nextLevel = null;
	public UILabel nextHp = null;
	public UILabel nextAtk = null;
	public UILabel nextDef = null;
	public GameObject whitePanel;

	public EnchantResultEffects _resultEffect;

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Character shown; set on each OnShow.
	/// </summary>
	private CharacterData charData_;

	public static void Show(CharacterData charData, int prevLv)
	{
		instance.OnShow(charData, prevLv);
	}

	private void OnShow(CharacterData charData, int prevLv)
	{
		base.OnShow(null, string.Empty);
		charData_ = charData;
		whitePanel.SetActive(true);
		// Old tweens are cleared before the white panel gets a new alpha tween.
		CommonUtil.ClearTweens( whitePanel );
		CommonUtil.AddTweenAlpha( whitePanel, 1.0f, 0.0f, 1.5f, 0.0f );

		labelDesc_.text = string.Format( Localization.Localize( "POINTSHOP106" ), charData_.name, charData_.level );

		gradeGauge_.SetCountForCharacterGrade( charData, 1.0f );
		
		_resultEffect.Show(charData.grade, -1);


		// Despite its name, statusAfter is computed at prevLv and fills the prev labels, and
		// statusBefore at the current level fills the next labels.
		sStatusData statusAfter = CharacterDataManager.GetStatusData( charData_.csn, charData_.character, prevLv, CharacterType.Player, false, charData_.skinIdx, true );

		prevLevel.text = prevLv.ToString();
		prevHp.text = statusAfter.hp.ToString();
		prevAtk.text = statusAfter.atk.ToString();
		prevDef.text = statusAfter.def.ToString();

		sStatusData statusBefore = CharacterDataManager.GetStatusData( charData_.csn, charData_.character, charData_.level, CharacterType.Player, false, charData_.skinIdx, true );
		nextLevel.text = charData_.level.ToString();
		nextHp.text = statusBefore.hp.ToString();
		nextAtk.text = statusBefore.atk.ToString();
		nextDef.text = statusBefore.def.ToString();

		StartCoroutine( UpdateCharacter(charData.character, charData.skinIdx) );

		AudioManager.PlaySFX( "lv30_potion", 0.4f, false );

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );
		
		LobbySceneBase.AddEscapeUI(this);
	}

	/// <summary>
	/// Waits 0.05 s before loading the model and 0.5 s more before the success clip; WaitForSeconds
	/// follows Time.timeScale.
	/// </summary>
	private IEnumerator UpdateCharacter(int characterId, int skinId)
	{
		yield return new WaitForSeconds(0.05f);
		charView_.LoadCharacter(CHARACTER_LAYER.UI_CHARACTER_LAYER_2,  characterId, true, false, skinId);
		yield return new WaitForSeconds(0.5f);
		charView_.PlayAnimation(CHARACTER_LAYER.UI_CHARACTER_LAYER_2, ExClip.Succ, ExNextClip.WAIT);
	}
	
	protected override void OnClose()
	{
		// Unregisters Escape before the base close, which matches the AddEscapeUI in OnShow.
		LobbySceneBase.RemoveEscapeUI(this);

		base.OnClose();

		// 맥스 레벨 팝업을 출력해야함 
		if(MaxLevelPopupUI.IsOpen())
		{
			AbstractPopupUI<MaxLevelPopupUI>.instance.Show(2);
		}
	}
}
