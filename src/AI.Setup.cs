#define USE_sharpziplib

using System.Collections.Generic;

#if USE_sharpziplib
using ICSharpCode.SharpZipLib.Zip;
#endif

using UnityEngine;
using Monster;
using CharacterCombo;

public partial class AI : IComponentBase
{
	private void SettingPassiveSkill()
	{
		for(int i=0, count=_skillManager.PassiveSkillList.Count; i<count; ++i)
		{
			PassiveSkillData psd = _skillManager.PassiveSkillList[i];

			if(psd.skillIcon != null)
			{
				bool bProj = false;

				if(psd.projectile)
				{
					ProjectileData pd = _skillManager.projMgr.FindData("passive"+i);
					
					if(pd != null && pd.trigger)
					{
						psd.iconActiveTime = pd.time + pd.delay;
						bProj = true;
					}
				}

				if(bProj == false)
				{
					psd.SettingPassiveTime_byBuffData();
				}
				
			}

			// 가슴 열림 체크
			if( psd.condition == SkillCondition.Transform_Ghastly)
			{
				_Transform_Ghastly = true;
			}
			
			switch(psd.condition)
			{
				case SkillCondition.None:
				case SkillCondition.Once:
				AddPassive<PassiveBehavior.None>(ref _skillManager.passiveCondition_None, psd, i);
					break;

				case SkillCondition.HpUp:
				AddPassive<PassiveBehavior.HpUp>(ref _skillManager.passiveCondition_HpUp, psd, i);
					break;

				case SkillCondition.HpDown:
				AddPassive<PassiveBehavior.HpDown>(ref _skillManager.passiveCondition_HpDown, psd, i);
					break;

				case SkillCondition.Strike:
				AddPassive<PassiveBehavior.Strike>(ref _skillManager.passiveCondition_Strike, psd, i);
					break;

				case SkillCondition.StrikeCombo:
				AddPassive<PassiveBehavior.StrikeCombo>(ref _skillManager.passiveCondition_StrikeCombo, psd, i);
					break;

				case SkillCondition.Hit:
				AddPassive<PassiveBehavior.Hit>(ref _skillManager.passiveCondition_Hit, psd, i);
					break;

				case SkillCondition.UseSkill:
					AddPassive<PassiveBehavior.UseSkill>(ref _skillManager.passiveCondition_UseSkill, psd, i);
					break;

				case SkillCondition.HasDebuff:
					AddPassive<PassiveBehavior.HasDebuff>(ref _skillManager.passiveCondition_HasDebuff, psd, i);
					break;
				
				case SkillCondition.HasBuff:
					AddPassive<PassiveBehavior.HasBuff>(ref _skillManager.passiveCondition_HasBuff, psd, i);
					break;
				
				case SkillCondition.Polymorph:
					AddPassive<PassiveBehavior.PassiveBehavior_Polymorph>(ref _skillManager.passiveCondition_Polymorph, psd, i);
					break;

				case SkillCondition.IsCritical:
					AddPassive<PassiveBehavior.IsCritical>(ref _skillManager.passiveCondition_IsCritical, psd, i);
					break;
					
				case SkillCondition.Load:
				if(psd.useTeamBuff)
				{
					_skillManager.ActivatePassiveSkill(i);
				}
					break;
				
				case SkillCondition.NoHit:
				{
					PassiveBehavior.Behavior pbehavior = AddPassive<PassiveBehavior.NoHit>(ref _skillManager.passiveCondition_None, psd, i);

					AddEventPassive(ref _skillManager.passiveEvent_NoHit, pbehavior);
				}
					break;
					
				case SkillCondition.UseEnemySkill:
					AddPassive<PassiveBehavior.ActiveSkill>(ref _skillManager.passiveCondition_ActiveSkill, psd, i);

				if(null != LevelManager.instance)
				{
					LevelManager.instance.AddActiveSkillAI(this);
				}
					break;
					
				default:
					if(passiveTable.ContainsKey(psd.condition))
					{
						passiveTable[psd.condition].Add(i);
					}
					else
					{
						List<int> pList = new List<int>();
						pList.Add(i);
						passiveTable.Add(psd.condition, pList);
					}					
					break;
			}
		}
	}

	// 콤보 리스트 받아서 설정하기
	private void SettingComboData() 
	{
		if(null != _comboList && _comboList.data != null) 
		{
			if (ComboManager.bDebug)
				Debug.LogError ("캐릭터 콤보 데이터 셋팅, 콤보 갯수 : " + _comboList.data.Length);

			for(int i=0, count=_comboList.data.Length; i<count; ++i) 
			{
				_comboList.data[i].index = i;

				// 스킬 상황에 따른 콤보 적용
				ComboManager.instance.RegisterComboData(this, i, _comboList.data[i]);

				switch (_comboList.data[i].type) 
				{
					case ComboType.Strike :
						_skillManager.AddComboCondition(ref _skillManager.comboCondition_Strike, ComboManager.instance.OnCombo);
						break;
					case ComboType.Hit :
						_skillManager.AddComboCondition(ref _skillManager.comboCondition_Hit, ComboManager.instance.OnCombo);
						break;
					case ComboType.Strike_Aw :
						_skillManager.AddComboCondition(ref _skillManager.comboCondition_Strike_Aw, ComboManager.instance.OnCombo);
						break;
					case ComboType.SelfBuff :
						_skillManager.AddComboCondition(ref _skillManager.comboCondition_SelfBuff, ComboManager.instance.OnCombo);
						break;
				}
			}
		}
	}

	public TeamBuffManager.Team GetMyTeam()
	{
		if(IsPlayer()) 
		{
			if(IsEnemy()) 
			{
				return TeamBuffManager.Team.Enemy;
			}
			else 
			{
				return TeamBuffManager.Team.Ally;
			}
		}
		else if(IsMob()) 
		{
			return TeamBuffManager.Team.Enemy;
		}

		return TeamBuffManager.Team.None;
	}

	void AddEventPassive(ref PassiveBehavior.Delegate_PassiveEvent _delegate, PassiveBehavior.Behavior _behavior)
	{
		if(_behavior != null)
		{
			_skillManager.AddPassiveEvent(ref _delegate, _behavior.SendEvent);
		}
	}
	
	void ApplyPassiveSkillByEquipData(ref EquipData w, ref List<PassiveSkillData> passiveList_)
	{
		if(w != null)
		{
			PassiveSkillData pSkillData = null;

			if(w.type_1st == EquipAbilityType.PASSIVE)
			{
				ApplySetItemPassiveDetail(passiveList_, w.type_1st, w.value_1st);
			}
			
			if(w.type_2nd == EquipAbilityType.PASSIVE)
			{
				ApplySetItemPassiveDetail(passiveList_, w.type_2nd, w.value_2nd);
			}

			if(w.type_3rd == EquipAbilityType.PASSIVE)
			{
				pSkillData = SkillManager.commonPassive_.GetPassiveSkillData(w.value_3rd);
			}

			// 도핑 통과
			if(pSkillData != null && SharedData.GetAbliltyMode(pSkillData.activeMode))
			{
				pSkillData.bEquipmentPassive = true;
				passiveList_.Add(pSkillData);
			}
		}
	}
	
	void ApplyExclusiveEquip(ref EquipData w)
	{
		if( w != null && string.IsNullOrEmpty(w.exclusivePrefab) == false )
		{
			string path = string.Empty;

			if(IsTransform == false)
			{
				path = w.exclusivePrefab;
			}
			else
			{
				path = string.Format("{0}{1}", w.exclusivePrefab, "_T");	// 변신은 _T가 붙음
			}
			

			GameObject prefab = AssetBundleLoader.Load<GameObject>("characterEquip/" + path + ".prefab");

			if(null != prefab)
			{
				GameObject temp = Object.Instantiate(prefab) as GameObject;
				
				if(null != temp)
				{
					CharacterEquipSkillData skillData = temp.GetComponent<CharacterEquipSkillData>();
					ApplyExclusiveEquipData(skillData, w.limitLv, w.id);
					
					CharacterEquipComboData comboData = temp.GetComponent<CharacterEquipComboData>();
					if(null != _comboList && null != comboData)
					{
						_comboList.SetData(comboData.Get(w.limitLv));	
					}
				}
				
			}
		}
	}

	void ApplySetItemPassive(Dictionary<int, List<EquipData>> setInfo, ref List<PassiveSkillData> passiveList_)
	{		
		Dictionary<int, List<EquipData>>.Enumerator li = setInfo.GetEnumerator();
		
		while (li.MoveNext())
		{
			SetAbilData setData = EquipDataManager.GetSetData(li.Current.Key);
			
			// 이해하기 힘든데 단순 갯수가 아니라
			// 4개 옵션, 6개 옵션  -> 4,5번 옵션의 경우 4개가 발동되면 4번 옵션만 발동되고 6개 구성시 5번도 발동되어야 하므로 아래처럼 설정되어 있다.
			if (setData != null)
			{
				List<SetAbilDataDetail>.Enumerator sadd = setData.optionList.GetEnumerator();
				
				while (sadd.MoveNext())
				{
					SetAbilDataDetail setDetail = sadd.Current;
					
					if (li.Current.Value.Count >= setDetail.enableCondition)
					{
						ApplySetItemPassiveDetail(passiveList_, setDetail.type1, setDetail.value1);
						ApplySetItemPassiveDetail(passiveList_, setDetail.type2, setDetail.value2);												
					}
				}
			}
		}
	}
	
	void ApplySetItemPassiveDetail(List<PassiveSkillData> passiveList_, EquipAbilityType type, int value)
	{		
		PassiveSkillData specialSkillData = null;
		
		if (type == EquipAbilityType.PASSIVE)
			specialSkillData = SkillManager.commonPassive_.GetPassiveSkillData(value);
		
		if (specialSkillData != null && SharedData.GetAbliltyMode(specialSkillData.activeMode))
		{
			specialSkillData.bEquipmentPassive = true;
			passiveList_.Add(specialSkillData);
		}
	}

	/// <summary>
	/// Reset the specified level, characterType and bonus.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="characterType">Character type.</param>
	/// <param name="bonus">Bonus.</param>
	public void Reset(int level, CharacterType characterType, int bonus)
	{
		if(level >= 1) 
		{
			CharacterDataManager.GetStatusData(csn, characterId, level, characterType, ref status);
		}

		// 초기화 시 스테이트 관련

		if(null == dieState)	// 초기화 되지 않은 개체만 초기화
			return;
		
		if(null != idleState)
			idleState.Init(this);
		
		if(null != targetedState)
			targetedState.Init(this);
		
		if(null != hitState)
			hitState.Init(this);
		
		if(null != dieState)
			dieState.Init(this);
		
		if(null != reviveState)
			reviveState.Init(this);
		
		if(bonus == 1) 
		{
			bonusScore = CharacterDataManager.GetCharacterScore(characterId);
		}
		else if(bonus == 0) 
		{
			bonusScore = 0.0f;
		}
		else 
		{
			bonusScore = bonus;
		}
		
		elapsedTime_ = 3.0f;
		GotoIdleState();

		// 초기화 여부 체크를 통해 hp, mp 초기화 할넘만 초기화
		status.hp = status.maxhp;
		
		UpdateHP(status.hp);
	}


	public void ResetStatus(int level, CharacterType characterType) 
	{
		if( IsTransform == false )
		{
			if(level >= 1) 
			{
				CharacterDataManager.GetStatusData(csn, characterId, level, characterType, ref status);
			}
			
			UpdateHP(status.hp);
		}
		else // 레벨 동기화
		{
			if(null != previousAI && level >= 1)
			{
				CharacterDataManager.GetStatusData(previousAI.csn, previousAI.characterId, level, characterType, ref previousAI.status);
				
				status.level = level;
				
				HUDManager.instance.UpdateHP(previousAI.status.hp, previousAI.status.maxhp);	//화면상으로는 트랜스폼으로 출력해 주기위해
				SharedData.UpdatePlayerHP(previousAI.status.hp);								//호출하는 곳에서 업데이트 할때 IsTransform 체크해서 bIsTransform로 호출하기 때문에 hp출력 업데이트는 직접 함
				SharedData.UpdateTrsnformHp(previousAI.status.trsnformHp);
			}
		}
	}
	
	public void LevelUpEffect() 
	{
		if( null == _aniCtrl )
		{
			return;
		}
		
		if(IsTransform == false)
		{
			if(IsDead() == false)
			{
				status.hp = status.maxhp;
			}
			
			UpdateHP(status.hp);
		}
		else if(null != previousAI)
		{
			if(previousAI.IsDead() == false)
			{
				previousAI.status.hp = previousAI.status.maxhp;
			}
			
			previousAI.UpdateHP(previousAI.status.hp);
			if(null != hpBar)
				hpBar.SetPreviousHP(previousAI.status.hp, previousAI.status.maxhp);
		}


		_aniCtrl.SendEffectSignal("levelup", 0.0f);
		_aniCtrl.SendEffectSignal("levelup_txt", 0.0f);
	}

	// 컴포넌트 붙이기
	public void AddComponents()
	{
		if(null == _skillManager)
		{
			_skillManager = ComponentOwner.SkillManager;
			_skillManager.InitSkillManager();
		}
		
		if(null == _aniCtrl)
		{
			_aniCtrl = ComponentOwner.GetCompoent<AnimationController>();
		}
		
		if(null == _buffManager)
		{
			_buffManager = gameObject.AddComponent<BuffManager>();
		}

		if(null == _audioSource)
		{
			_audioSource = _aniCtrl.GetComponent<AudioSource>();
			
			// NOTICE: 0은 일반 모드 1은 팀전 모드
			if(SharedData.GetGameMode(-1) == GameMode.PvP && SharedData.pvpMode == Pvp.PVP_MODE.NORMAL)
			{
				_audioSource.minDistance = 10f;
			}
		}
		
		if(null == _navAgent)
		{
			_navAgent = cachedRootGameObject.GetComponent<UnityEngine.NavMeshAgent>();
		}
		
		if(null == _charMaterial)
		{
			_charMaterial = cachedRootGameObject.GetComponentInChildren<CharacterMaterial>();
			EnableCharacterBlendColor(m_isEnableCharacterBlendColor);
		}

		if(null == _customAIComponent)
		{
			_customAIComponent = gameObject.GetComponent<AIComponent>();
		}

		if(null == _comboList)
		{
			_comboList = cachedRootGameObject.GetComponentInChildren<CharacterCombo.ComboList>();
		}
		
		if(null == _changeeffectname)
		{
			_changeeffectname = cachedRootGameObject.GetComponentInChildren<ChangeHitEffectName>();
		}
	}

	public void LinkAttachInfo()
	{
		if(attachInfoList == null)
			return ;

		if(null == _aniCtrl)
		{
			_aniCtrl = ComponentOwner.GetCompoent<AnimationController>();
		}
		
		for(int i=0, count=attachInfoList.Length; i<count; ++i)
		{
			attachInfoList[i].target = _aniCtrl.modelTransform.FindChildren(attachInfoList[i].name);
		}
	}
	
	public void ChangeSkillIcon()
	{
		if(null == _skillManager)
		{
			return;
		}
		
		LevelUIManager.instance.ClearSkillButton();
		int index = (Monster.TManager<GameConfig>.Instance.IsVirtualPad == 1) ? 0 : 1;
		
		while(true)
		{
			Texture tex = _skillManager.GetSkillIcon(index);
			
			if(null == tex)	// 변신때 문제 발생됨
				break;
			
			LevelUIManager.instance.AddSkillButton(index++, tex);
		}

		// 스킬 봉인일때
		if(SharedData.GetGameMode(-1) == GameMode.Ordeal && null != _buffManager && _buffManager.IsExist(BuffType.SkillLock) == true)
		{
			LevelUIManager.instance.SetChangeOff();	// 버튼 끔
		}
	}
	
	protected void InitTargetState()
	{
		if(_customAIComponent != null) 
		{
			targetedState = CreateState("Targeted","CustomAttack");
			CustomAttack cs = targetedState as CustomAttack;

			if(cs != null) 
			{
				cs.Init(_customAIComponent,this);
			}
		} 
		else if(data.targetedScript.Length > 0) 
		{
			if(null != _targetedState) 
			{
				targetedState = _targetedState;
			} 
			else 
			{
				targetedState = CreateState("Targeted", data.targetedScript);
			}
		}
	}

	protected virtual void InitStates()
	{
		if(data.idleScript.Length > 0)
		{
			if(null != _idleState) 
			{
				idleState = _idleState;
			} 
			else 
			{
				idleState = CreateState("Idle", data.idleScript);
			}
		}

		if(data.hitScript.Length > 0)
		{
			if(null != _hitState) 
			{
				hitState = _hitState;
			} 
			else 
			{
				hitState = CreateState("Hit", data.hitScript);
			}
		}

		if(data.dieScript.Length > 0)
		{
			if(null != _dieState) 
			{
				dieState = _dieState;
			} 
			else 
			{
				dieState = CreateState("Die", data.dieScript);
			}
		}

		if(data.reviveScript.Length > 0)
		{
			if(null != _reviveState) 
			{
				reviveState = _reviveState;
			} 
			else 
			{
				reviveState = CreateState("Revive", data.reviveScript);
			}
		}

		InitTargetState();

		if(null != idleState)
			idleState.Init(this);

		if(null != targetedState)
			targetedState.Init(this);

		if(null != hitState)
			hitState.Init(this);

		if(null != dieState)
			dieState.Init(this);

		if(null != reviveState)
			reviveState.Init(this);

		if(data.scale != 1.0f) 
		{
			cachedRootTransform.localScale = new Vector3(data.scale, data.scale, data.scale);
			
			if(_navAgent != null) 
			{
				_navAgent.radius = _navAgent.radius / data.scale;
			}

			CharacterController cctrl = cachedRootGameObject.GetComponent<CharacterController>();
			cctrl.radius = cctrl.radius / data.scale;
			cctrl.height = cctrl.height / data.scale;
			cctrl.center = new Vector3(0,cctrl.center.y / data.scale,0);
		}
		
		if(data.texture != null) 
		{
			SkinnedMeshRenderer[] smr = cachedRootGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i=0, count=smr.Length; i<count; ++i)
			{
				SkinnedMeshRenderer renderer = smr[i];
				renderer.material.mainTexture = data.texture;				
			}
		}

		if(IsPlayer() == false) 
		{
			GameObject[] linkObjs = LevelData.GetLinkData(cachedRootGameObject);

			if(linkObjs != null) 
			{
				linkedObjects = linkObjs;
			}
		}
	}

	protected virtual State CreateState(string stateName, string scriptName) 
	{
		GameObject go = new GameObject(stateName);
		go.transform.parent = transform;
		State s = go.AddComponent(scriptName) as State;
		return s;
	}

	public virtual void InitUI()
	{
		GameObject popup, pivot;

		// hp bar loading
		GameObject hpPopup = AssetBundleLoader.Load<GameObject>(hpBarPrefabPath);
		
		if(IsSummonPlayer()) 
		{
			if(null == shadowOwnAI_) 
			{
				GameObject textureObj = AssetBundleLoader.Load<GameObject>("ui/ProfileTexture.prefab");

				// profile setting
				pivot = AssetBundleLoader.Load<GameObject>("ui/ProfilePivot.prefab");
				
				if(null == pivot) 
				{
					Debug.LogError("ui/ProfilePivot.prefab is null");
				}
				
				popup = Object.Instantiate(pivot, Vector3.zero, Quaternion.identity) as GameObject;

				popup.transform.parent = cachedRootTransform;
				popup.transform.localRotation = Quaternion.identity;
				
				_profileImage = popup.GetComponentInChildren<ProfileImage>();
				_profileImage.Init(textureObj);
				
				if (IsSummonPlayer())
				{
					UserData pickupUser = FriendManager.instance.FindUserData(FriendManager.pickupFriendUSN);
					
					if (pickupUser != null)
					{
						string charUrl = string.Format("assetbundle://ui/character/{0}.png", CommonUtil.GetCharacterIconName(pickupUser.character, 0));
						
						string profile_url = (pickupUser.isEventUser) ? charUrl : pickupUser.kakaoUserData.profile_image_url;
						string userid = (pickupUser.isEventUser) ? string.Empty : pickupUser.kakaoUserData.userid;
						SetProfile(profile_url, userid);
					}
				}
			}
		}
		else 
		{
			if((IsBoss() || IsMoveBoss()) &&
			   (SharedData.GetGameMode() == GameMode.GUILD_RAID || SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid))
			{
				// 보스전은 UIController::SetBossHp에서 해당 정보 제어
				_hpBar = null;
			}
			else if(null != hpPopup && CheckMask((int)MonsterMask.NoHPBar) == false) 
			{
				// Load pivot object
				if (SharedData.IsPvPMode() && IsEnemy())
				{	// 맞짱이면 적만 변경
					if (IsTransform == false)
					{
						hpPopup = AssetBundleLoader.Load<GameObject>("ui/MonsterHPBar.prefab");
					}
					else
					{
						hpPopup = AssetBundleLoader.Load<GameObject>("ui/MonsterHPBar_Transform.prefab");
					}
				}

				pivot = AssetBundleLoader.Load<GameObject>("ui/HPBarPivot.prefab");
				
				if(null == pivot) 
				{
					Debug.LogError("ui/HPBarPivot.prefab is null");
				}
				
				popup = Object.Instantiate(pivot, Vector3.zero, Quaternion.identity) as GameObject;
				
				popup.transform.parent = cachedRootTransform;
				popup.transform.localRotation = Quaternion.identity;
				
				_hpBar = popup.GetComponentInChildren<HPBar>();
				
				_hpBar.Init(hpPopup);
				
				_hpBar.SetHP(status.hp, status.maxhp);
				_hpBar.SetPreviousHP(0, 1);
				
				if(IsPlayer() == false) 
				{
					try
					{
						if (IsTransform == false)
						{
							if (_hpBar.uiSlider != null)
								NGUITools.SetActive(_hpBar.uiSlider.gameObject, false);
						}
						else
						{
							if (_hpBar.uiSlider != null)
								NGUITools.SetActive(_hpBar.uiSlider.transform.parent.gameObject, false);
						}
					}
					catch(System.Exception e) 
					{
						Debug.LogError(e.ToString());
					}
				}

				if (IsTransform)
				{
					_hpBar.SetPreviousHP(previousAI.status.hp, previousAI.status.maxhp);
				}
			}
		}
		
		// display text pivot
		pivot = AssetBundleLoader.Load<GameObject>("ui/TextPivot.prefab");
		// 09.15 웨이브 진행에 따른 코인 / 스코어 텍스트 부활
		if(IsMob() && SharedData.IsPvEMode() == false) 
		{		
			if(null == pivot) 
			{
				Debug.LogError("ui/TextPivot.prefab is null");
			}
			
			GameObject scorePopup = AssetBundleLoader.Load<GameObject>("ui/ScoreText.prefab");
			popup = Object.Instantiate(pivot, Vector3.zero, Quaternion.identity) as GameObject;
			
			popup.transform.parent = cachedRootTransform;
			popup.transform.localRotation = Quaternion.identity;
			_scoreText = popup.GetComponentInChildren<DamageText>();
			_scoreText.Init(scorePopup);
			
			GameObject coinPopup = AssetBundleLoader.Load<GameObject>("ui/CoinText.prefab");
			popup = Object.Instantiate(pivot, Vector3.zero, Quaternion.identity) as GameObject;
			
			popup.transform.parent = cachedRootTransform;
			popup.transform.localRotation = Quaternion.identity;
			_coinText = popup.GetComponentInChildren<DamageText>();
			_coinText.Init(coinPopup);
		}
	}

	void ResetUI()
	{
		float height = GetHeight();

		if(null != _profileImage)
			_profileImage.transform.localPosition = new Vector3(0, height + 0.35f, 0);
		
		if(null != _hpBar)
			_hpBar.transform.localPosition = new Vector3(0, height + 0.2f, 0);
		
		if(null != _scoreText)
			_scoreText.transform.localPosition = new Vector3(0, height + 0.8f, 0);
		
		if(null != _coinText)
			_coinText.transform.localPosition = new Vector3(0, height + 0.5f, 0);
		
		if(status.hp == 0 || status.hp > status.maxhp) 
		{
			status.hp = status.maxhp;
		}

		UpdateHP(status.hp);
	}

	public void SetProfile(string profile_url, string userid) 
	{
		GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(profile_url, _profileImage.uiTexture, userid);
	}	

	protected void UpdateBonusScore() 
	{
		if(bonusScore > 0.0f && elapsedTime_ <= 0.0f) 
		{
			bonusScore -= 30.0f * UnityEngine.Time.deltaTime;
	
			if(bonusScore <= 0.0f) 
			{
				bonusScore = 0.0f;
			}
		} 
		else 
		{
			elapsedTime_ -= UnityEngine.Time.deltaTime;
		}
	}

	protected void UpdateScale() 
	{
		if(scaleTimer < 0.3f) 
		{
			if(scaleTimer >= 0)
			{
				scaleTimer += Time.deltaTime;			
				if(scaleTimer > 0.3f) 
				{
					scaleTimer = 0.3f;
				}
				
				Vector3 modified = toScale;
				
				if(toScale.x > fromScale.x) 
				{
					modified.Scale(new Vector3(1.25f, 1.25f, 1.25f));
				}
				else 
				{
					modified.Scale(new Vector3(0.8f, 0.8f, 0.8f));
				}
				
				if(scaleTimer <= 0.2f)
				{
					cachedRootTransform.localScale = Vector3.Lerp(fromScale, modified, scaleTimer / 0.2f);
				}
				else 
				{
					cachedRootTransform.localScale = Vector3.Lerp(modified, toScale, (scaleTimer - 0.2f) * 10);
				}
			}
			else
			{
				scaleTimer += Time.deltaTime;
				if(scaleTimer > -0.5f)
				{
					scaleTimer = 0.3f;
				}
				
				cachedRootTransform.localScale = Vector3.Lerp(fromScale, toScale, (scaleTimer + 1) / 0.5f);
			}
		}
	}
}
