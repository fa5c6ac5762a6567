using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORRALOR;


public sealed class LevelManager_Arena : LevelManager
{
	// pvp 매니저
	private List<AI> myAIList = new List<AI>();			// 유저팀 캐릭터 정보들
	private List<AI> enemyAIList = new List<AI>();		// 상대방 캐릭터 정보들
	private AI cameraAI = null;
	private List<AI> myPetAIList = new List<AI>();			// 유저 펫
	private List<AI> enemyPetAIList = new List<AI>();		// 상대방 펫	
		
	private TorraLorInt enemyDeadCount_ = new TorraLorInt(0);	// 상대방 죽은 횟수 -> 내가 이김
	private int enemyDeadCount
	{
		get
		{
			return enemyDeadCount_.get();
		}
		set
		{
			enemyDeadCount_.set( value );
		}
	}
	private TorraLorInt pvpDeadCount_ = new TorraLorInt(0);	// 유저 죽은 횟수 -> 상대방 이김
	private int pvpDeadCount
	{
		get
		{
			return pvpDeadCount_.get();
		}
		set
		{
			pvpDeadCount_.set( value );
		}
	}
	
	private TorraLorFloat endTimer_ = new TorraLorFloat(2 * 60f);
	private float endTimer
	{
		get
		{
			return endTimer_.get();
		}
		set
		{
			endTimer_.set( value );
		}
	}
	private bool _hasPlayed	= false;		// 중복 애니메이션방지	

	private ResultPvP[] _arenaReslutPvp = new ResultPvP[3];

	
	public override void Restart()
	{
		myAIList.Clear();
		enemyAIList.Clear();
		cameraAI = null;
		
		myPetAIList.Clear();
		enemyPetAIList.Clear();
		
		enemyDeadCount_.set( 0 );
		pvpDeadCount_.set( 0 );
		endTimer_.set( 2 * 60f );
		
		base.Restart();
	}

	protected override void OnRestart()
	{
		Debug.Log( "LevelManager_PvP::OnRestart" );
		LevelUIManager.instance.SetTimer( endTimer );
		
		LevelBase_pvp.instance.Restart();
		ResultPanel.RestartPanel();	
		
		LevelUIManager.instance.SetCameraDesc(true);		
		
		base.OnRestart();
	}

	// 아레나용 고유의 Update
	protected override void Update()
	{
		if( updateEnabled_ == false ) return;
		if( LevelUIManager.IsFading() ) return;
		
		if( isGameOver_ == false )
		{
			endTimer -= Time.deltaTime;
		}
		
		LevelUIManager.instance.SetTimer( endTimer );
		
		if( endTimer < 118 )
		{
			LevelUIManager.instance.SetCameraDesc(false);	
		}
		
		// 마지막 검토
		if( pvpDeadCount >= 3 || enemyDeadCount >= 3 || endTimer <= 0.0f )
		{
			isGameOver_ = true;

			if( GetResultPvP() == ResultPvP.Draw )
			{
				LevelUIManager.instance.SendMessage( "OnDraw" );
			}
			else if( GetResultPvP() == ResultPvP.Lose )
			{
				LevelUIManager.instance.SendMessage( "OnGameOver" );
			}
			else
			{
				LevelUIManager.instance.SendMessage( "OnLevelClear" );
			}

			PlayWinAnimation();
			
			controlEnabled_ = false;
			return;
		}
		else if( cameraAI != null && cameraAI.IsDead() == true )
 		{
			TargetSwitchCamera cameraObject = GetTargetSwitchCamera();
			if(null == cameraObject)
			{
				return;
			}
			
			if(cameraObject.switchObject == null)
			{
				return;
			}
			
			foreach( AI ai in myAIList )
			{
				if( ai.IsDead() == true )
				{
					continue;	
				}
				
				cameraAI = ai;
				if(cameraObject.targetObject != null)
				{
					cameraObject.SwitchTarget( ai.cachedRootGameObject );
				}
			}
		}
		
		if(isControlEnabled())
		{
			UpdatePlayTime();
		}
		
	}

	private TargetSwitchCamera GetTargetSwitchCamera()
	{
		TargetSwitchCamera cameraObject = FindObjectOfType(typeof(TargetSwitchCamera)) as TargetSwitchCamera;
		if( null == cameraObject )
		{
			GameObject go      = AssetBundleLoader.Load<GameObject>( @"etc/CameraZoom.prefab" );
			GameObject clone = Instantiate(go) as GameObject;
			clone.transform.position = clone.transform.position + GetStartPointPosition();
			cameraObject = clone.GetComponent<TargetSwitchCamera>();
		}
		
		return cameraObject;
	}
	
	
		#region Loading Contents
	protected override void OnLoadLevelStart()
	{
		
	}

	protected override void OnLoadLevelComplete()
	{
		ChatUI.Show(true);
		InitPvpMode();
		HUDManager.instance.SetPlayerImages();
	}
	
	private void InitPvpMode()
	{
		LevelUIManager.instance.FadeIn();
	
		LevelUIManager.instance.SetActiveHUD(false);
		LevelUIManager.instance.SetActivePvPBaseMainUI(false);

		TargetSwitchCamera cameraObject = GetTargetSwitchCamera();
		if(null == cameraObject)
		{
			return;
		}
	
		cameraAI = GetPvPAI(0);
		cameraObject.InitTarget(cameraAI.cachedRootGameObject,false);
	
		DisableLights();
		AttachAudioListener( true );
		PlayBGM();
				
		StartCoroutine("ShowPvPInfo");
	}
	
	private IEnumerator ShowPvPInfo()
	{		
		string profile = string.Empty;
		string nick = string.Empty;
		string enemyProfile = string.Empty;
		string enemyNick = string.Empty;
		
		if(FriendManager.instance.myData.kakaoUserData != null)
		{
			if(!string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.profile_image_url))
			{
				profile = FriendManager.instance.myData.kakaoUserData.profile_image_url;
			}
		}
		
		if(!string.IsNullOrEmpty(FriendManager.instance.myData.nick))
		{
			nick = FriendManager.instance.myData.nick;
		}
		
		if(!string.IsNullOrEmpty(FriendManager.instance.enemyData.profile_image_url))
		{
			enemyProfile = FriendManager.instance.enemyData.profile_image_url;
		}
		
		if(FriendManager.instance.enemyData.nick != null)
		{
			enemyNick = FriendManager.instance.enemyData.nick;
		}
		
		
		
		yield return new WaitForSeconds(0.5f);
		
		AI ai1_ = GetPvPAI(0);
		AI ai2_ = GetPvPAI(1);
		AI ai3_ = GetPvPAI(2);
		
		AI enemyAi1_ = GetEnemyAI(0);
		AI enemyAi2_ = GetEnemyAI(1);
		AI enemyAi3_ = GetEnemyAI(2);
		
		CharacterData myData1 = null;
		CharacterData myData2 = null;
		CharacterData myData3 = null;	
		myData1 = FriendManager.instance.GetMyCharacterData(ai1_.csn);
		myData2 = FriendManager.instance.GetMyCharacterData(ai2_.csn);
		myData3 = FriendManager.instance.GetMyCharacterData(ai3_.csn);
		
		CharacterData enemyData1 = null;
		CharacterData enemyData2 = null;
		CharacterData enemyData3 = null;
		
		if ( SharedData.pvpMode == PVP_Mode.GrandArena )
		{
			int selet = SharedData.arenaRound * 3;
			enemyData1 = FriendManager.instance.enemyData.character_list[0 + selet];
			enemyData2 = FriendManager.instance.enemyData.character_list[1 + selet];
			enemyData3 = FriendManager.instance.enemyData.character_list[2 + selet];
		}
		else
		{
			enemyData1 = FriendManager.instance.GetEnemyCharacterData(enemyAi1_.csn);
			enemyData2 = FriendManager.instance.GetEnemyCharacterData(enemyAi2_.csn);
			enemyData3 = FriendManager.instance.GetEnemyCharacterData(enemyAi3_.csn);
		}

		int[] chaaractedId = new int[6];
	
		chaaractedId[0] = myData1.skinIdx> 0 ? myData1.skinIdx : ai1_.characterId;
		chaaractedId[1] = myData2.skinIdx> 0 ? myData2.skinIdx : ai2_.characterId;
		chaaractedId[2] = myData3.skinIdx> 0 ? myData3.skinIdx : ai3_.characterId;		           
	
		chaaractedId[3] = enemyData1.skinIdx> 0 ? enemyData1.skinIdx : enemyAi1_.characterId;
		chaaractedId[4] = enemyData2.skinIdx> 0 ? enemyData2.skinIdx : enemyAi2_.characterId;
		chaaractedId[5] = enemyData3.skinIdx> 0 ? enemyData3.skinIdx : enemyAi3_.characterId;	

#if UNITY_EDITOR
Debug.Log ("ShowPvPInfo myData1 skinIdx :  " +myData1.skinIdx +" characterId : " + ai1_.characterId);

Debug.Log ("ShowPvPInfo myData2 skinIdx :  " +myData2.skinIdx +" characterId : " + ai2_.characterId);

Debug.Log ("ShowPvPInfo myData3 skinIdx :  " +myData3.skinIdx +" characterId : " + ai3_.characterId);


Debug.Log ("ShowPvPInfo enemyData1 skinIdx :  " +enemyData1.skinIdx +" enemyAi1_.characterId : " + enemyAi1_.characterId);

Debug.Log ("ShowPvPInfo enemyData2 skinIdx :  " +enemyData2.skinIdx +" enemyAi2_.id : " + enemyAi2_.characterId);

Debug.Log ("ShowPvPInfo enemyData3 skinIdx :  " +enemyData3.skinIdx +" enemyAi3_.id : " + enemyAi3_.characterId);


		#endif
			
		LevelUIManager.instance.ShowPVPRoundPanel
		(
			profile,
			nick,
			FriendManager.instance.myData.guildData.name,
			
			enemyProfile,
			enemyNick,
			FriendManager.instance.enemyData.guildName,
			
			chaaractedId[0], ai1_.strategyType, myData1.grade, myData1.enchant_lv,
		    chaaractedId[1], ai2_.strategyType, myData2.grade, myData2.enchant_lv,
			chaaractedId[2], ai3_.strategyType, myData3.grade, myData3.enchant_lv,

			chaaractedId[3], enemyAi1_.strategyType, enemyData1.grade, enemyData1.enchant_lv,
			chaaractedId[4], enemyAi2_.strategyType, enemyData2.grade, enemyData2.enchant_lv,
			chaaractedId[5], enemyAi3_.strategyType, enemyData3.grade, enemyData3.enchant_lv
		);
		
		LevelUIManager.instance.InitPvPCharacterView();
		LevelUIManager.instance.SetActivePvPBaseMainUI(false);
		LevelUIManager.instance.SetActivePvPRoundPanel(true);
		
		yield return new WaitForSeconds(4f);
		
		LevelUIManager.instance.SetActiveHUD(true);
		LevelUIManager.instance.SetActivePvPBaseMainUI(true);
		LevelUIManager.instance.SetActivePvPRoundPanel(false);
		LevelUIManager.instance.DestoryBuffIcon();
		
		for( int i = 0; i < 3; ++i )
		{
			AI activeAI = GetPvPAI( i );
			for( int j = 0; j < activeAI._skillManager.PassiveSkillList.Count; ++j )
			{
				LevelUIManager.instance.AddBuffIconPvp( activeAI._skillManager.PassiveSkillList[j], activeAI.csn, j, i );
			}
		}
		
		for( int i = 0; i < 3; ++i )
		{
			AI activeAI = GetEnemyAI( i );
			for( int j = 0; j < activeAI._skillManager.PassiveSkillList.Count; ++j )
			{
				LevelUIManager.instance.AddEnemyBuffIconPvp( activeAI._skillManager.PassiveSkillList[j], activeAI.csn, j, i );
			}
		}	

		TeamBuffManager.instance.OnStartGame();
		updateEnabled_ 		= true;
		controlEnabled_ 	= true;
	}
		#endregion Loading Contents
	
	//===================================================================
	//
	//					       PVP Control
	//
	//===================================================================	
	public override void SetCameraAI( AI _ai )
	{
		cameraAI		= _ai;
		TargetSwitchCamera cameraObject = GetTargetSwitchCamera();
		if(null == _ai)
		{
			cameraObject.ResetTarget();
		}
		else
		{
			cameraObject.SwitchTarget( _ai.cachedRootGameObject );	
		}
	}

	// 유저 팀정보
	public override List<AI> GetPvPAIList()
	{
		return myAIList;
	}
	
	// 적팀 정보
	public override List<AI> GetEnemyAIList()
	{
		return enemyAIList;
	}
	
	public override AI GetPvPAI( int index )
	{
		if(index < 0 || myAIList.Count <= index)
		{
			return null;
		}

		return myAIList[index];		
	}
	
	public override AI GetEnemyAI( int index )
	{	
		return enemyAIList[index];		
	}
	
	public override void AddMyPvPAI( AI _ai )
	{
		myAIList.Add( _ai );
	}
	
	public override void AddEnemyPvPAI( AI _ai )
	{
		enemyAIList.Add( _ai );
	}





	// 유저팀 펫 정보
	public override List<AI> GetPvPPetAIList()
	{
		return myPetAIList;
	}
	
	// 적팀 펫 정보
	public override List<AI> GetEnemyAIPetList()
	{
		return enemyPetAIList;
	}
	
	public override void AddMyPvPPetAI( AI _ai )
	{
		myPetAIList.Add( _ai );
	}
	
	public override void AddEnemyPvPPetAI( AI _ai )
	{
		enemyPetAIList.Add( _ai );
	}





	// 적군이 죽었다! 나 이김!
	public override void AddEnemyDeadCount()
	{
		enemyDeadCount++;
	}
	
	// 용사가 죽었다! 나 짐...
	public override void AddPvPDeadCount()
	{
		pvpDeadCount++;
	}





	// 결과! 칭찬 또는 좌절
	public override ResultPvP GetResultPvP()
	{	
		if( endTimer > 0.0f )
		{
			if( enemyDeadCount > pvpDeadCount ) // 승리했다!
			{
				_arenaReslutPvp[SharedData.arenaRound] = ResultPvP.Win;
				return ResultPvP.Win;	
			}
			else if( enemyDeadCount < pvpDeadCount ) // 패배!
			{
				_arenaReslutPvp[SharedData.arenaRound] = ResultPvP.Lose;
				return ResultPvP.Lose;
			}
			
			_arenaReslutPvp[SharedData.arenaRound] = ResultPvP.Draw;
			return ResultPvP.Draw;
		}

		_arenaReslutPvp[SharedData.arenaRound] = ResultPvP.Draw;
		return ResultPvP.Draw;
	}
	
	
	
	// Decide Life Cycle
	public override bool IsUpdateEnabled()
	{
		return updateEnabled_;
	}
	
	
	void PlayWinAnimation()
	{
		if( !_hasPlayed ) // one time for animation time
		{
			_hasPlayed = true;
		}
		else
		{
			return;
		}
		
		List<AI> aiList = null;
		
		if( GetResultPvP() == ResultPvP.Win )
		{
			aiList = myAIList;
		}
		else if( GetResultPvP() == ResultPvP.Lose )
		{
			aiList = enemyAIList;
		}
	
		if ( null != aiList )
		{
			foreach( AI ai in aiList )
			{
				if ( !ai.IsDead() )
				{
					PlaySuccessAnimation(ai.transform.parent.gameObject);
				}
			}
		}
		
	}
	
	public override ResultPvP GetArenaResultPvp( int round )
	{
		return _arenaReslutPvp[round];
	}
	
	public override void TransformPlayer( AI sourceAI, string transformAniName )
	{
		if(null == sourceAI)
		{
			return;
		}
		
		sourceAI._skillManager.ResetSkill();
		
		long activeCsn = sourceAI.csn;
		
		LevelManager.instance.AttachAudioListener( false );

		//변신할 캐릭터의 오브젝트
		GameObject transformObj = null;
		if( null != sourceAI.transformAI )
		{
			transformObj = sourceAI.transformAI.cachedRootGameObject;
		}
		
		if( null != transformObj )
		{
			// 변신 이전의 액티브 시킬때 변화시킨것을 원상태로 되돌림
			if( sourceAI._buffManager.IsExist( BuffType.Polymorph ) )
			{
				sourceAI.EndPolymorph();
			}
			
			if( sourceAI._buffManager.IsExist( BuffType.ScaleUp ) )
			{
				sourceAI.ResetScaleUp( 0.0f );
			}
			
			if( sourceAI._buffManager.IsExist( BuffType.ScaleDown ) )
			{
				sourceAI.ResetScaleDown( 0.0f );
			}	
			
			if( sourceAI._buffManager.IsExist( BuffType.thunderbolt ) )
			{
				sourceAI.ResetScaleDown( 0.0f );
			}
			
			// 변신할 캐릭터의 이전객체를 비활성화
			sourceAI.cachedRootGameObject.SetActive( false );
			
			// 위치값 가져오기
			Vector3 pos = sourceAI.GetPosition();
			
			// 변신할 캐릭터의 객체를 활성화
			AI nextAI = transformObj.GetComponent<Unit>().AI;
			
			nextAI.EnforceIdleState();
			transformObj.SetActive( true );
			
			// 체력 채우기.
			nextAI.status.hp = nextAI.status.maxhp;
			
			// 위치 동기화
			nextAI._navAgent.Warp( pos );
			
			// 회전 동기화
			nextAI.cachedRootTransform.rotation = sourceAI.GetRotation();
			
			Trsnform_Ghastly( nextAI );
			
			List<BuffData> buffDataList = new List<BuffData>();
			sourceAI._buffManager.GetBuffList( ref buffDataList );
			sourceAI._buffManager.ClearAllBuff( false );
        
			buffDataList.Sort
			(
				delegate(BuffData x1, BuffData x2)
				{
					if((x1.type != BuffType.Transform_Ready && x1.type != BuffType.Transform_State) && (x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State))
					{
						return 1;
					}
					if((x2.type != BuffType.Transform_Ready && x2.type != BuffType.Transform_State) && (x1.type == BuffType.Transform_Ready || x1.type == BuffType.Transform_State))
					{
						return -1;
					}
					
					return 0;
				}
			);

			nextAI._buffManager.AddBuff( buffDataList.ToArray(), true , false);		
			TeamBuffManager.instance.CheckTeamBuff( nextAI );
			nextAI._skillManager.SyncPassiveTimeTable(sourceAI._skillManager.passiveTimeTable);
			nextAI._skillManager.ResetSkillCoolTime( true, nextAI.csn );
			
			if( sourceAI.IsEnemy() == true ) // 상대팀일때
			{
				int enemyIndex = sourceAI.pvpIndex - 3;
				SwitchCharacterAI( sourceAI, nextAI, enemyAIList ,myAIList );
				CharacterData cd = FriendManager.instance.GetEnemyCharacterData(activeCsn);
				HUDManager.instance.SetCharacterSkillIcon( nextAI.characterId, nextAI.csn, cd, true, enemyIndex );
				HUDManager.instance.SetEnemyBeyondEffect( true, enemyIndex );
				HUDManager.instance.ResetEnemyCooltime( enemyIndex );	
			}
			else // 내팀일때
			{
				int myIndex = sourceAI.pvpIndex;
				SwitchCharacterAI( sourceAI, nextAI, myAIList, enemyAIList );
				CharacterData cd = FriendManager.instance.GetMyCharacterData(activeCsn);
				HUDManager.instance.SetCharacterSkillIcon( nextAI.characterId, nextAI.csn, cd, false, myIndex );
				HUDManager.instance.SetBeyondEffect(true, myIndex );
				HUDManager.instance.ResetPvpCooltime( myIndex );
			}
			
			// 페트리퀘이션 해제
			if( !nextAI._buffManager.IsExistPetrification() )
			{
				nextAI._buffManager.ClearPertification( null );
			}
			
			LevelManager.instance.AttachAudioListener( true );
			
			// 액션
			if( null != nextAI )
			{
				nextAI._aniCtrl.Play( transformAniName, false );
				
				if( nextAI._aniCtrl.IsExist("wait") )
				{
					nextAI._aniCtrl.PlayQueued( "wait", false );
				}
				else
				{
					nextAI._aniCtrl.PlayQueued( "idle", false );
				}
			}

			if( null != nextAI.hpBar )
			{
				nextAI.hpBar.SetPreviousHP ( nextAI.previousAI.status.hp, nextAI.previousAI.status.maxhp);

				nextAI.hpBar.SetHP( nextAI.status.hp, nextAI.status.maxhp  );
			}
		}
	}

	void SwitchCharacterAI( AI sourceAI, AI transformAI, List<AI> myTeamList, List<AI> enemyTemaList )
	{
		if(null == sourceAI || null == transformAI) 
		{			
			return;
		}
		
		if( myTeamList == null || enemyTemaList == null )
		{
			return;
		}
		
		// 소스를 변신한놈으로 바꿔치기
		for( int i = 0; i < myTeamList.Count; ++i )
		{
			if( myTeamList[i] == sourceAI )
			{
				myTeamList[i] = transformAI;
				break;
			}
		}
		
		// 타겟바꿔주기
		foreach( AI enemy in enemyTemaList )
		{
			if( enemy.IsDead() )
			{
				continue;
			}
	
			if( enemy.targetObject == sourceAI.cachedRootGameObject )
			{
				enemy.SetTargetObject( transformAI.cachedRootGameObject );
			}
		}
	}

	public override void RestoreTransformPlayer( AI transformAI, bool bSound = true )
	{
		if(null == transformAI)
		{
			return;
		}
		
		transformAI._skillManager.ResetSkill();
		
		long activeCsn = transformAI.csn;
		
		LevelManager.instance.AttachAudioListener( false );
		
		// 변신 전 캐릭터의 오브젝트
		GameObject previousObj = null;
		if( null != transformAI.previousAI )
		{
			previousObj = transformAI.previousAI.cachedRootGameObject;
		}
		
		if( null != previousObj )
		{
			// 변신전 상태로 되돌리기
			if( transformAI._buffManager.IsExist( BuffType.Polymorph ) )
			{
				transformAI.EndPolymorph();
			}
			
			if( transformAI._buffManager.IsExist( BuffType.ScaleUp ) )
			{
				transformAI.ResetScaleUp( 0.0f );
			}
			
			if( transformAI._buffManager.IsExist( BuffType.ScaleDown ) )
			{
				transformAI.ResetScaleDown( 0.0f );
			}	
			
			if( transformAI._buffManager.IsExist( BuffType.thunderbolt ) )
			{
				transformAI.ResetScaleDown( 0.0f );
			}	
			
			// 변신 캐릭터 비활성화
			transformAI.cachedRootGameObject.SetActive( false );
			
			// 기존 캐릭터 활성화
			previousObj.SetActive( true );
			
			// 이펙트 초기화
			transformAI.EnforceIdleState();
			
			// 위치값 가져오기
			Vector3 pos = transformAI.GetPosition();
			
			// 기존 캐릭터 가져오기
			AI previousAI = previousObj.GetComponent<Unit>().AI;
			
			// 위치 동기화
			previousAI._navAgent.Warp( pos );
			SharedData.RemoveEnableTransformCsn( activeCsn );
			
			// 회전 동기화
			previousAI.cachedRootTransform.rotation = transformAI.GetRotation();
			
			// 변신 버프제거
			BuffData buffData = transformAI._buffManager.GetBuffData( BuffType.Transform_State );
			if( buffData != null )
			{
				PassiveSkillData psd = previousAI._skillManager.GetPassiveSkillData(buffData.skillIndex);
				if( psd != null )
				{
					LevelUIManager.instance.OffBuffIcon( psd, previousAI.csn, buffData.skillIndex );
				}
			}
			
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);
				
			List<BuffData> buffDataList = new List<BuffData>();
			transformAI._buffManager.GetBuffList( ref buffDataList );
			transformAI._buffManager.ClearAllBuff( false );
			
			previousAI._buffManager.AddBuff( buffDataList.ToArray(), true , false);		
			TeamBuffManager.instance.CheckTeamBuff( previousAI );
			previousAI._skillManager.SyncPassiveTimeTable(transformAI._skillManager.passiveTimeTable);
			previousAI._skillManager.ResetSkillCoolTime( true, previousAI.csn );
			
			if( previousAI.IsEnemy() == true ) // 상대팀일때
			{
				int enemyIndex = transformAI.pvpIndex - 3;

				SwitchCharacterAI( transformAI, previousAI, enemyAIList, myAIList );
				CharacterData cd = FriendManager.instance.GetEnemyCharacterData(activeCsn);
				HUDManager.instance.SetCharacterSkillIcon( previousAI.characterId, previousAI.csn, cd, true, enemyIndex );
				HUDManager.instance.SetEnemyBeyondEffect( false, enemyIndex );
				HUDManager.instance.ResetEnemyCooltime( enemyIndex );
			}
			else // 내팀일때
			{
				int myIndex = transformAI.pvpIndex;

				SwitchCharacterAI( transformAI, previousAI, myAIList, enemyAIList );
				CharacterData cd = FriendManager.instance.GetMyCharacterData(activeCsn);
				HUDManager.instance.SetCharacterSkillIcon( previousAI.characterId,  previousAI.csn, cd, false, myIndex );
				HUDManager.instance.SetBeyondEffect( false, myIndex );
				HUDManager.instance.ResetPvpCooltime( myIndex );
			}
			
			// 종료
			previousAI._aniCtrl.SendEffectSignal( "transform_end", 0.0f );
			
			LevelManager.instance.AttachAudioListener( true );
			
			if(bSound) AudioManager.PlaySFX ("summon_friend");
		}
	}
	
	// 거인 몬스터 등장시 연출.
	public override void SetBossAnimation( int character, int regenPoint, float scale )
	{
		
	}

	public override AI GetAI( long csn )
    {
        AI found = myAIList.Find((AI ai) =>
        {
            return ai.csn == csn;
        });

        if (null == found)
        {
            found = enemyAIList.Find((AI ai) =>
            {
                return ai.csn == csn;
            });
        }

        return found;

    }

}
