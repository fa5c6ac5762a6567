/*
 * Runs the confirmation, server request and result display for a spirit pet enchant. Show checks
 * the calculation and opens in Ready. The enchant button moves to Play and sends the request;
 * onSuccessEnchantPet applies the reply to the target pet, the coin total and the pet list, then
 * redraws, which starts the exp animation in EnchantPetEnchantTarget. When that animation ends or
 * the request fails, OnClickPlaySkip switches to Result. The result OK button closes the popup and
 * runs the caller's callback. m_state selects the panel UpdateUI shows, and m_calData is the
 * caller's object, rewritten on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/enchant/pet/EnchantPetEnchantSpiritPopupUI")]
public class EnchantPetEnchantSpiritPopupUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Ready shows the cost and confirmation, Play the running animation, Result the final values.
	/// </summary>
	public enum STATE
	{
		Ready,
		Play,
		Result
	}

	public delegate void OnCloseDelegate();

	// 대상 펫 정보 3D 뷰
	public LobbyCharacterView m_petView;
	// 대상 펫 경험치 정보
	public EnchantPetEnchantTarget m_targetInfo;

	public GameObject m_objectReady;						// 정령펫 강화 팝업창
	public UILabel m_labelMyCoin;
	public UILabel m_labelNeedCoin;

	public GameObject m_objectPlay;							// 정령펫 강화중...
	public GameObject m_objectPlayEffect;					// 강화 진행중 화면 효과3D
	
	public GameObject m_objectResult;						// 결과창
	public GameObject m_objectResultSucdess;				// 결과 재료 펫리스트
	public GameObject m_objectResultFail;					// 결과 재료 펫리스트
	public UILabel m_labelResultMsg;						// 결과를 알리는 메시지
	public CustomEffectComponent m_effectResult;			// 결과창 팡파레
	public GameObject m_objectWhitePanel;					// 결과창 순간적인 밝아지는 효과를 위해

	private STATE m_state;
	private PetEnchantCalculateData m_calData;
	/// <summary>
	/// Set by Show and invoked only from the result OK button.
	/// </summary>
	private OnCloseDelegate m_onCloseResultPanel;

	public bool testResult = false;

	/// <summary>
	/// Setting testResult replays the Play view once and then clears itself.
	/// </summary>
	void Update()
	{
		if ( testResult)
		{
			testResult = false;
			m_state = STATE.Play;
			UpdateUI();
		}
	}

	public bool OnEscapeMessage()
	{
		return false;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);

		if (null != m_objectWhitePanel)
		{
			m_objectWhitePanel.SetActive(false);
		}
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);

		// With this cleared, UpdateUI must not run again until Show supplies new data, because it
		// reads m_calData.Target.
		m_calData = null;

		if (null != m_petView)
		{
			m_petView.gameObject.SetActive(false);
			m_petView.LoadCharacter((int)CHARACTER_TYPE.PET, 0, true, false, 0, false);
		}

		if (null != m_objectWhitePanel)
		{
			m_objectWhitePanel.SetActive(false);
		}

		if (null != m_objectResultSucdess)
		{
			m_objectResultSucdess.SetActive(false);
		}

		if (null != m_objectResultFail)
		{
			m_objectResultFail.SetActive(false);
		}

		if (null != m_effectResult)
		{
			m_effectResult.Destroy();
			m_effectResult.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens only for a unique target whose enchant level is at least PET_MAX_ENCHANT_LV and below
	/// PET_SPRITE_MAX_ENCHANT_LV; any other input, or null data, returns without showing anything.
	/// </summary>
	public void Show(PetEnchantCalculateData calData, OnCloseDelegate callBackResultClose = null)
	{
		// 진입 조건 확인
		if (null == calData ||
			null == calData.Target)
		{
			return;
		}
		// unique이상인 펫만 가능
		if (calData.Target.rare_grade != PET_RARE_GRADE.UNIQUE)
		{
			return;
		}
		if (calData.Target.enchant_lv < CommonConst.PET_MAX_ENCHANT_LV)
		{
			return;
		}
		if (calData.Target.enchant_lv >= CommonConst.PET_SPRITE_MAX_ENCHANT_LV)
		{
			return;
		}

		// 팝업을 열때 화면 구성 초기화
		m_state = STATE.Ready;

		// 안에서 사용하는 멤버들 연결
		m_calData = calData;
		m_onCloseResultPanel = callBackResultClose;

		// 팝업을 활성화 하고
		gameObject.SetActive(true);

		UpdateUI();
	}

	/// <summary>
	/// Hides all three panels first so that only the one matching m_state is shown; the pet view is
	/// reloaded with the current Target on every call.
	/// </summary>
	private void UpdateUI()
	{
		// 일단 안보이게 하고
		m_objectReady.SetActive(false);
		m_objectPlay.SetActive(false);
		m_objectResult.SetActive(false);

		if (null != m_petView)
		{
			// 뷰는 무조건
			m_petView.gameObject.SetActive(true);
			m_petView.LoadCharacter((int)CHARACTER_TYPE.PET, m_calData.Target, true);
		}

		// 상태에 따라 처리
		if (m_state == STATE.Ready)
		{
			m_objectReady.SetActive(true);
			if (null != m_targetInfo)
			{
				m_targetInfo.UpdateUI(m_calData);
			}

			StringBuilder sb = new StringBuilder(32);

			if (null != m_labelMyCoin)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("{0:#,###0}", FriendManager.instance.myData.coin);
				m_labelMyCoin.text = sb.ToString();
			}

			if (null != m_labelNeedCoin)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("{0:#,###0}", m_calData.Price);
				m_labelNeedCoin.text = sb.ToString();
			}
		}
		else if (m_state == STATE.Play)
		{
			m_objectPlay.SetActive(true);
			if (null != m_targetInfo)
			{
				// Starts the exp animation and passes OnClickPlaySkip, so Result follows when the
				// animation finishes.
				m_targetInfo.Play(m_calData, OnClickPlaySkip);
			}

			if (null != m_labelResultMsg)
			{
				// After a one-level gain this is LevelAfter minus Level, e.g. 11 - 10 = 1.
				int addLevel = m_calData.LevelAfter - m_calData.Level;
				m_labelResultMsg.text = string.Format( Localization.Localize("PET_ENCHANT_MSG_LV"), addLevel );
			}

			if (null != m_objectWhitePanel)
			{
				CommonUtil.ResetFadeInOut(m_objectWhitePanel);
			}

			if ( null != m_objectPlayEffect )
			{
				CommonUtil.StopTweens(m_objectPlayEffect);
				m_objectPlayEffect.SetActive(true);
				CommonUtil.PlayTweens(m_objectPlayEffect);
			}

			// Play presets the success visuals; onFailEnchantPet flips them before jumping to
			// Result.
			if (null != m_objectResultSucdess)
			{
				m_objectResultSucdess.SetActive(true);
			}
			
			if (null != m_objectResultFail)
			{
				m_objectResultFail.SetActive(false);
			}
		}
		else if (m_state == STATE.Result)
		{
			m_objectResult.SetActive(true);

			if ( null != m_objectPlayEffect )
			{
				CommonUtil.StopTweens(m_objectPlayEffect);
				m_objectPlayEffect.SetActive(false);
			}

			if (null != m_targetInfo)
			{
				m_targetInfo.Stop();
				// Shows TargetAfter at its new level; the negative Level minus LevelAfter makes
				// UpdateUIInfo pick the up text.
				m_targetInfo.UpdateUIInfo(m_calData.TargetAfter, m_calData.LevelAfter, m_calData.Level - m_calData.LevelAfter);
				m_targetInfo.UpdateUIExp(m_calData);
			}
		}
	}

	/// <summary>
	/// Only sets the state; the Play panel is drawn from onSuccessEnchantPet once the reply
	/// arrives, so the Ready panel stays up while waiting.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickEnchant()
	{
		m_state = STATE.Play;

		requestEnchantPet();
	}

	private void requestEnchantPet()
	{
		StringBuilder spriteStr = new StringBuilder();

		// Builds a GET path with the session id and the target csn, then one src_pets pair per
		// material.
		spriteStr.Append("spiritenchantpet?sid=").Append(FriendManager.instance.myData.sid);
		spriteStr.Append("&pet_no=").Append(m_calData.Target.csn);

		for(int i=0 ; i < m_calData.MaterialData.Count ; i++)
		{
			if ( null != m_calData.MaterialData[i])
			{
				long csn = m_calData.MaterialData[i].csn;
				// Null entries and non-positive csn values are left out of the request.
				if ( csn > 0 )
				{
					spriteStr.Append("&src_pets=").Append(csn);
				}
			}
		}

		// The result arrives through the named methods on this object.
		WWWUtil.instance.Get(spriteStr.ToString(), gameObject, "onSuccessEnchantPet", "onFailEnchantPet");
	}

	private void onSuccessEnchantPet(string data)
	{
		// 강화된 펫의 데이터를 저장
		PetData originalData = m_calData.Target;
		// copyOriginalData is taken before parsing and later becomes Target, while originalData,
		// the object that came in as Target, receives the parsed values.
		PetData copyOriginalData = originalData.Clone() as PetData;

		// 강화에 사용된 펫로그를 남기기 위해 
		List<int> petIdList = new List<int>(10);
		List<long> petCsnList = new List<long>(10);

		JsonReader reader = new JsonReader(data);
		// Only property-name tokens are inspected; the value of a skipped name comes back as a
		// non-property token and falls to the final continue.
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader) == true)
			{
				if (JsonUtil.IsPropertyName(reader, "pet_no") == true)
				{
					long petno = JsonUtil.GetValueLong(reader);
					if (petno == originalData.csn)
					{
						originalData.csn = petno;
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "pet_id") == true)
				{
					int petid = JsonUtil.GetValueInt(reader);
					if (petid == originalData.character)
					{
						originalData.character = petid;
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "pet_grade") == true)
				{
					continue;
				}
				else if (JsonUtil.IsPropertyName(reader, "rare_grade") == true)
				{
					continue;
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv") == true)
				{
					// The level and points from the reply replace the target's values.
					int enchant_lv = JsonUtil.GetValueInt(reader);
					originalData.enchant_lv = enchant_lv;
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_exp") == true)
				{
					int enchant_pnt = JsonUtil.GetValueInt(reader);
					originalData.enchant_pnt = enchant_pnt;
				}
				else if (JsonUtil.IsPropertyName(reader, "attribute_type") == true)
				{
					continue;
				}
				else if (JsonUtil.IsPropertyName(reader, "skill_info_1") == true)
				{
					continue;
				}
				else if (JsonUtil.IsPropertyName(reader, "skill_info_2") == true)
				{
					originalData.rare_unique_skill_type = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "skill_info_3") == true)
				{
					originalData.awake_skill_type = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "coin") == true)
				{
					// 강화비용을 차감한다.
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "materials") == true)
				{
					// Reads the materials array and keeps each long element as a consumed csn
					// until the array ends.
					while (reader.Read() == true)
					{
						if (JsonUtil.IsArrayEndToken(reader) == true)
						{
							break;
						}
						else if (reader.Token == JsonToken.Long)
						{
							petCsnList.Add(JsonUtil.GetValueLong(reader));
						}
					}

					// 제물로 사용된 펫을 리스트에서 완전히 삭제한다.
					for (int i = 0; i < petCsnList.Count; i++)
					{
						// Each consumed pet is looked up for its character id, which goes into the
						// log below, before RemoveMyPet takes it out of the player's list.
						PetData petData = FriendManager.instance.GetMyPetData(petCsnList[i]);
						petIdList.Add(petData.character);
						FriendManager.instance.RemoveMyPet(petCsnList[i]);
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list") == true)
				{
					// Mission data in the reply is handed to MissionManager together with the same
					// reader.
					MissionManager.UpdateMissionList(reader, true, true);
				}
				else
				{
					continue;
				}
			}
			else
			{
				continue;
			}
		}
		reader.Close();

		// Flags the main enchant screen for refresh and broadcasts UI_UPDATE, since coins and pets
		// changed.
		if (null != EnchantPet.instance)
		{
			EnchantPet.instance.SetNeedUpdateUI();
		}

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		// 이제 원본 데이터와 강화 후 데이터를 설정한다.
		m_calData.Target = copyOriginalData;
		// The before values are the copy with Exp 0; the after values are the updated pet with a
		// full bar from GetLastMaxExp.
		m_calData.Level = copyOriginalData.enchant_lv;
		m_calData.Exp = 0;

		m_calData.TargetAfter = originalData;
		m_calData.LevelAfter = originalData.enchant_lv;
		m_calData.ExpAfter = m_calData.GetLastMaxExp();

		// m_state is still Play here, so this call starts the animation.
		UpdateUI();
		// Passes the target csn, character, new and old level, and the consumed csn and id lists
		// to CyraVan.SpiritEnchantPet.
		CyraVan.SpiritEnchantPet(originalData.csn, originalData.character, originalData.enchant_lv, copyOriginalData.enchant_lv, petCsnList, petIdList);
		CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
	}

	/// <summary>
	/// Maps known server error strings to localized messages; any other string is shown as it is,
	/// with LoadTitle as the OK action.
	/// </summary>
	private void onFailEnchantPet(string error)
	{
		// 성공외에는 다시 원래화면으로 돌아가서
		if (error == "over-material-count")
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_6"));
		}
		else if (error == "not-exists-pet")
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_4"));
		}
		else if (error == "not-enough-coin")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));
		}
		else if (error == "material-is-locked")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR219"));
		}
		else if (error == "material-is-equiped")
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_5"));
		}
		else 
		{ 
			PopupUI.instance.ShowOk(error, gameObject, "LoadTitle"); 
		}

		if (null != EnchantPet.instance)
		{
			EnchantPet.instance.SetNeedUpdateUI();
		}

		// Swaps to the failure visuals and skips straight to Result without the animation.
		if (null != m_objectResultSucdess)
		{
			m_objectResultSucdess.SetActive(false);
		}

		if (null != m_objectResultFail)
		{
			m_objectResultFail.SetActive(true);
		}

		OnClickPlaySkip();
		AudioManager.PlaySFX("intension_failed");
	}

	[NGUIEventHandler]
	private void OnClickCancel()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Also used as the animation callback and by the failure path.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickPlaySkip()
	{
		m_state = STATE.Result;
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickResultOk()
	{
		// Hiding triggers OnDisable, which drops only this popup's reference; the callback still
		// reads the caller's calculation, which after a success holds TargetAfter.
		gameObject.SetActive(false);

		if (null != m_onCloseResultPanel)
		{
			m_onCloseResultPanel();
		}
	}

	/* Animation events */
	// 강화확정후 팡파레 나오는 시점
	void OnEffectEventListener_EnchantPet()
	{
		if (null != m_effectResult)
		{
			m_effectResult.gameObject.SetActive(true);
			m_effectResult.Play();
		}
	}
}	// end class EnchantPetEnchantSpiritPopupUI
