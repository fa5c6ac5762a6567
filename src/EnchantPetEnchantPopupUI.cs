using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// 강화 팝업.
/// [준비 -> 진행 -> 결과]
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/pet/EnchantPetEnchantPopupUI")]
public class EnchantPetEnchantPopupUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// UI 상태.
	/// </summary>
	public enum STATE
	{
		Ready,				/// 강화 게이지 랜덤 대기.
		Play,				/// 강화중.. 게이지 증가! -> 결과 전환은? 백그라운드 원격 통신으로
		Result,				/// 강화 결과.
	}

	public delegate void OnCloseDelegate();

	#region Insepector values
	public LobbyCharacterView m_petView;						/// 펫 연출. 
	/// 강화 정보 UI
	public EnchantPetEnchantTarget m_targetInfo;				
	/// Ready UI
	public GameObject m_objectReady;
	/// 내 보유 코인
	public UILabel m_labelMyCoin;								
	/// 필요 코인	
	public UILabel m_labelNeedCoin;								
	/// Play UI 루트
	public GameObject m_objectPlay;								
	/// 연출용 
	public GameObject m_objectPlayEffect;
	/// Result UI 루트
	public GameObject m_objectResult;							
	/// 강화 성공 ~!
	public GameObject m_objectResultSucdess;					
	/// 강화 실패 ㅠ.ㅠ
	public GameObject m_objectResultFail;						
	/// 강화 메세지
	public UILabel m_labelResultMsg;							
	public CustomEffectComponent m_effectResult;
	/// 강화 연출시 마지막 하얗게.
	public GameObject m_objectWhitePanel;
	#endregion

	#region Mono & Update.
	/// <summary>
	/// testResult is an inspector toggle. It forces the Play view once and then resets itself.
	/// </summary>
	void Update()
	{
		// 테스트.
		if (testResult)
		{
			testResult = false;
			m_state = STATE.Play;
			UpdateUI();
		}
	}
	#endregion

	#region IEscapeListener
	public bool OnEscapeMessage()
	{
		return false;
	}
	#endregion

	#region Life cycle.
	void OnEnable()
	{
		// Registered only while visible; OnDisable unregisters it.
		LobbySceneBase.AddEscapeUI(this);

		if (null != m_objectWhitePanel)
			m_objectWhitePanel.SetActive(false);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);

		// The popup is reset on close: the pet view is reloaded empty, the result objects are
		// hidden and the effect is destroyed, so the next Show starts clean. m_calData is null
		// after this.
		m_calData = null;

		if (null != m_petView)
		{
			m_petView.gameObject.SetActive(false);
			m_petView.LoadCharacter(1, 0);
		}
		if (null != m_objectWhitePanel)
			m_objectWhitePanel.SetActive(false);

		if (null != m_objectResultSucdess) m_objectResultSucdess.SetActive(false);
		if (null != m_objectResultFail) m_objectResultFail.SetActive(false);

		if (null != m_effectResult)
		{
			m_effectResult.Destroy();
			m_effectResult.gameObject.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// 강화 팝업 보여주기.
	/// </summary>
	/// <param name="calData">강화 계산 데이터</param>
	/// <param name="callBackResultClose">강화 결과.</param>
	public void Show(PetEnchantCalculateData calData, OnCloseDelegate callBackResultClose=null)
	{
		// Activating first runs OnEnable, which registers the escape handler and hides the white
		// panel, before the state is set.
		gameObject.SetActive(true);
	
		this.m_onCloseResultPanel = callBackResultClose;
		this.m_state = STATE.Ready;
		this.m_calData = calData;
	
		UpdateUI();
	}

	/// <summary>
	/// 강화 팝업 UI 업데이트.
	/// </summary>
	private void UpdateUI()
	{
		// All three roots are hidden, then only the one matching m_state is shown. Requires Show
		// to have set m_calData, because Target is read below.
		m_objectReady.SetActive (false);
		m_objectPlay.SetActive (false);
		m_objectResult.SetActive (false);

		if (null != m_petView)
		{
			m_petView.gameObject.SetActive(true);
			m_petView.LoadCharacter (1, m_calData.Target);
		}

		if (STATE.Ready == m_state)
		{
			m_objectReady.SetActive (true);

			// 강화 정보 갱신
			if (null != m_targetInfo)
				m_targetInfo.UpdateUI(m_calData);

			StringBuilder builder = new StringBuilder(32);
			// 내 코인 갱신.
			if (null != m_labelMyCoin)
			{
				builder.Remove(0, builder.Length);
				builder.AppendFormat("{0:#,###0}", FriendManager.instance.myData.coin);
				m_labelMyCoin.text = builder.ToString();
			}

			// 필요 코인 갱신.
			if (null != m_labelNeedCoin)
			{
				builder.Remove(0, builder.Length);
				builder.AppendFormat("{0:#,###0}", m_calData.Price);
				m_labelNeedCoin.text = builder.ToString();
			}
		}
		else if(STATE.Play == m_state)
		{
			m_objectPlay.SetActive (true);

			// 강화 수치만큼 연출
			if (null != m_targetInfo)
				m_targetInfo.Play(m_calData, OnClickPlaySkip);

			if (null != m_labelResultMsg)
			{
				// Levels gained. For example, Level 3 and LevelAfter 5 give plus 2 and the level
				// message. Zero falls back to the exp-only message.
				int plus = m_calData.LevelAfter - m_calData.Level;
				if (0 < plus)
				{
					m_labelResultMsg.text = string.Format(Localization.Localize("PET_ENCHANT_MSG"), m_calData.AddExp, plus);
				}
				else
				{
					m_labelResultMsg.text = string.Format(Localization.Localize("PET_ENCHANT_MSG_PINT"), m_calData.AddExp);
				}
			}

			if (null != m_objectWhitePanel)
				CommonUtil.ResetFadeInOut(m_objectWhitePanel);

			if (null != m_objectPlayEffect)
			{
				CommonUtil.StopTweens(m_objectPlayEffect);
				m_objectPlayEffect.SetActive(true);
				CommonUtil.PlayTweens(m_objectPlayEffect);
			}

			// 강화 성공 연출만 우선 보여준다.
			if (null != m_objectResultSucdess) m_objectResultSucdess.SetActive(true);
			// Success is shown during Play. onFailEnchantPet swaps this to the fail object.
			if (null != m_objectResultFail) m_objectResultFail.SetActive(false);
		}
		else if (STATE.Result == m_state)
		{
			m_objectResult.SetActive (true);

			if (null != m_objectPlayEffect)
			{
				CommonUtil.StopTweens(m_objectPlayEffect);
				m_objectPlayEffect.SetActive(false);
			}

			// 강화 정보 갱신
			if (null != m_targetInfo)
			{
				// 연출 중지
				m_targetInfo.Stop();
				// 변경된 정보로
				m_targetInfo.UpdateUIInfo(m_calData.TargetAfter, m_calData.LevelAfter, m_calData.Level - m_calData.LevelAfter);
				m_targetInfo.UpdateUIExp(m_calData);
			}
		}
	}

	#region Network
	/// <summary>
	/// 강화 버튼 클릭.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickEnchant()
	{
		// UpdateUI is not called here, so the Ready view stays until the server answers.
		// onSuccessEnchantPet or onFailEnchantPet then redraws.
		m_state = STATE.Play;
		requestEnchantPet();
	}

	private void requestEnchantPet()
	{
		StringBuilder builder = new StringBuilder();
		// The query is built as in "enchantpet?sid=S&pet_no=12&src_pets=30&src_pets=31". Null
		// materials and csn values of 0 or less are left out.
		builder.Append("enchantpet?sid=").Append(FriendManager.instance.myData.sid);
		builder.Append("&pet_no=").Append(m_calData.Target.csn);
		for (int i = 0; i < m_calData.MaterialData.Count; i++)
		{
			if (null != m_calData.MaterialData[i])
			{
				long csn = m_calData.MaterialData[i].csn;
				if (0 < csn)
					builder.Append("&src_pets=").Append(csn);
			}
		}

		// Callbacks are invoked by method name.
		WWWUtil.instance.Get(builder.ToString(), gameObject, "onSuccessEnchantPet", "onFailEnchantPet");
	}

	private void onSuccessEnchantPet(string data)
	{
		PetData applyTargetData = m_calData.Target;
		// The clone keeps the pre-enchant level and exp, because applyTargetData is updated in
		// place from the response below.
		PetData orgTargetData = applyTargetData.Clone() as PetData;

		// 강화로 소진된 펫들의 character id
		List<int> materialCharacterIds = new List<int>(10);
		// 강화된 펫중 장착된 펫
		List<long> equipedPetCSNs = new List<long>(10);

		JsonReader reader = new JsonReader(data);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				// 강화된 대상 csn
				if (JsonUtil.IsPropertyName(reader, "pet_no"))
				{
					long csn = JsonUtil.GetValueLong(reader);
					if (csn == applyTargetData.csn)
						applyTargetData.csn = csn;
				}
				// 강화된 대상 character
				else if (JsonUtil.IsPropertyName(reader, "pet_id"))
				{
					int character = JsonUtil.GetValueInt(reader);
					if (character == applyTargetData.character)
						applyTargetData.character = character;
				}
				// 등급.
				else if (JsonUtil.IsPropertyName(reader, "pet_grade"))
				{
				}
				// 희귀도.
				else if (JsonUtil.IsPropertyName(reader, "rare_grade"))
				{
				}
				// 강화 레벨.
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
				{
					int enchant_lv = JsonUtil.GetValueInt(reader);
					applyTargetData.enchant_lv = enchant_lv;
				}
				// 강화 경험치.
				else if (JsonUtil.IsPropertyName(reader, "enchant_exp"))
				{
					int enchant_exp = JsonUtil.GetValueInt(reader);
					// The server's enchant_exp is stored as enchant_pnt.
					applyTargetData.enchant_pnt = enchant_exp;
				}
				// 속성 값.
				else if (JsonUtil.IsPropertyName(reader, "attribute_type"))
				{
				}
				// 보유 스킬 값.
				else if (JsonUtil.IsPropertyName(reader, "skill_info_1"))
				{
				}
				// 보유 스킬 값.
				else if (JsonUtil.IsPropertyName(reader, "skill_info_2"))
				{
					var rare_skill_type = JsonUtil.GetValueInt(reader);
					applyTargetData.rare_unique_skill_type = rare_skill_type;
				}
				// 보유 스킬 값.
				else if (JsonUtil.IsPropertyName(reader, "skill_info_3"))
				{
					var awake_skill_type = JsonUtil.GetValueInt(reader);
					applyTargetData.awake_skill_type = awake_skill_type;
				}
				// 보유 coin.
				else if (JsonUtil.IsPropertyName(reader, "coin"))
				{
					int coin = JsonUtil.GetValueInt(reader);
					// The server balance overwrites the local coin count.
					FriendManager.instance.myData.coin = coin;
				}
				// 강화에 사용된 펫 리스트
				else if (JsonUtil.IsPropertyName(reader, "materials"))
				{
					while (reader.Read())
					{
						if (JsonUtil.IsArrayEndToken(reader))
							break;

						if (reader.Token == JsonToken.Long)
						{
							equipedPetCSNs.Add(JsonUtil.GetValueLong(reader));
						}
					}

					if (equipedPetCSNs.Count >= 1)
					{
						for (int i = 0; i < equipedPetCSNs.Count; i++)
						{
							// The pet data is read before RemoveMyPet so its character id can
							// still be recorded.
							PetData petData = FriendManager.instance.GetMyPetData(equipedPetCSNs[i]);

							materialCharacterIds.Add(petData.character);

							FriendManager.instance.RemoveMyPet(equipedPetCSNs[i]);
						}
					}
				}
				// 미션.
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true, true);
				}
			}
		}
		reader.Close();

		// 펫 리스트 업데이트
		if (null != EnchantPet.instance)
			EnchantPet.instance.SetNeedUpdateUI();

		// 홈 정보 갱신
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		// 로컬 연산 .. 
		m_calData = PetEnchantExpDataManager.instance.Calculate(orgTargetData, applyTargetData, CommonConst.PET_MAX_ENCHANT_LV);
		// 강화도 표기 !!! -> 중간 강화도 경험치에서 연출 끝날때까지 표기하지 않는다. -> 성공 처리로 변경 
		UpdateUI();
		// CyraVan
		CyraVan.EnchantPet(
			applyTargetData.csn,
			applyTargetData.grade,
			(int)applyTargetData.rare_grade,
			applyTargetData.character,
			applyTargetData.enchant_lv,
			orgTargetData.enchant_lv,
			applyTargetData.enchant_pnt,
			orgTargetData.enchant_pnt,
			equipedPetCSNs, materialCharacterIds);

		// Ability
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();

	}

	private void onFailEnchantPet(string error)
	{
		// Known server codes map to localized messages. Any other code shows the raw string and
		// calls LoadTitle on OK.
		if (error == "over-material-count")
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_1"));
		// 강화 대상이 존재하지 않는다.
		else if (error == "not-exists-pet")
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_4"));
		// 코인부족.
		else if (error == "not-enough-coin")
			PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));
		// 잠금(강화) 펫을 재료로 사용하려 했다!!
		else if (error == "material-is-locked")
			PopupUI.instance.ShowOk(Localization.Localize("ERROR219"));
		// 장착된 펫을 재료로 사용하려 했다!
		else if (error == "material-is-equiped")
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_5"));
		else
			PopupUI.instance.ShowOk(error, gameObject, "LoadTitle");

		// 펫 리스트 업데이트
		if (null != EnchantPet.instance)
			EnchantPet.instance.SetNeedUpdateUI();

		// 강화 성공 연출은 안보여준다.
		if (null != m_objectResultSucdess) m_objectResultSucdess.SetActive(false);
		// On failure the Play animation is skipped and the view goes straight to Result with the
		// fail object.
		if (null != m_objectResultFail) m_objectResultFail.SetActive(true);
		// 바로 넘기기 ㅎㅎ
		OnClickPlaySkip();
		AudioManager.PlaySFX("intension_failed", 0.0f, false);
	}
	#endregion Network

	// Test
	public bool testResult;

	#region UI Event
	/// <summary>
	/// 취소 버튼 클릭.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickCancel()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 강화 결과 (스킵 버튼 클릭 임시로 바로 결과로 넘김)
	/// </summary>
	[NGUIEventHandler]
	private void OnClickPlaySkip()
	{
		// Also passed to m_targetInfo.Play, so it runs on the skip button or when that animation
		// calls back.
		m_state = STATE.Result;
		UpdateUI();
	}

	private OnCloseDelegate m_onCloseResultPanel;

	/// <summary>
	/// 결과 확인 버튼 클릭.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickResultOk()
	{
		// Deactivating first runs OnDisable, which clears m_calData, before the owner's close
		// callback runs.
		gameObject.SetActive(false);
		if (null != m_onCloseResultPanel)
			m_onCloseResultPanel();
	}

	/// <summary>
	/// 강화 성공에 따른 시스템 메세지 효과 출력.
	/// </summary>
	void OnEffectEventListener_EnchantPet()
	{
		if (null != m_effectResult)
		{
			m_effectResult.gameObject.SetActive(true);
			m_effectResult.Play();
		}
	}
	#endregion UI Event

	#region member fields
	private PetEnchantCalculateData m_calData;				// 강화 계산

	private STATE m_state;									/// 현재 UI 상태.　
	#endregion member fields
}
