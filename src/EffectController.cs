/*
 * Caches each unit's visual and sound effects and plays or stops them when animation signals name
 * them by id. Awake creates empty tables and, in game, loads a shared common-effect list held in a
 * static field that is reference-counted across instances. InitEffectController then fills
 * effectTable_ with one inactive instance for each entry that passes the owner's play-type check,
 * plus common entries flagged for pre-caching. OnSignal and OnScaleSignal split a comma-separated
 * id string and cache unseen ids on the spot. They then route through PlayEffectList to PlayEffect
 * or StopEffect, and through PlayAudioList to the audio source. EffectData holds one effect's
 * settings and loads its prefab from a path on demand.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

[AddComponentMenu("Script/Animation/EffectController")]

public class EffectController : MonoBehaviour
{
	/// <summary>
	/// Shared by every controller: set in Awake while null and in game, and cleared in OnDestroy
	/// once refCount_ falls to zero.
	/// </summary>
	private static CommonEffect commonEffect_;
	/// <summary>
	/// Incremented by each Awake; OnDestroy decrements it only while commonEffect_ is set.
	/// </summary>
	private static int refCount_ = 0;
	/// <summary>
	/// One anchor object shared by all controllers for saved target positions; it is created on
	/// first use and reset to the origin on each later use.
	/// </summary>
	static private GameObject savePositionObj = null;
	
	public List<EffectData> effectList;
	public List<EffectData> EffectList
	{
		get
		{
			return effectList;
		}
	}
	
	private AI ai_;
	/// <summary>
	/// Maps an effect id to a list of pairs, each holding the effect's settings and its inactive
	/// instance, so one id can hold several instances.
	/// </summary>
	public MultiMap<sEffectPair> effectTable_;
	/// <summary>
	/// Clips keyed by effect id, filled by CloneEffectPrefab next to effectTable_ and played only
	/// when a signal plays.
	/// </summary>
	private MultiMap<AudioClip> audioTable_;
	private AudioSource audioSource_;
	/// <summary>
	/// Ids already found to have no prefab; signals check it so they do not search the common list
	/// again.
	/// </summary>
	private List<string> _NoPrefabList;
	/// <summary>
	/// Remembers the ShakeCameraFx found under each effect instance, so the child search runs once
	/// per instance that has one.
	/// </summary>
	Dictionary<CustomEffectComponent, ShakeCameraFx> _customEffectDic = new Dictionary<CustomEffectComponent, ShakeCameraFx>();
	
	private void Awake()
	{
		// Outside the game commonEffect_ stays null, and every common-effect path below then does
		// nothing.
		if( null == commonEffect_ && CommonUtil.IsInGame() )
		{
			GameObject prefab = Resources.Load("effect/common_effect", typeof(GameObject)) as GameObject;
			commonEffect_ = prefab.GetComponent<CommonEffect>();
		}
		effectTable_ = new MultiMap<sEffectPair>();
		audioTable_ = new MultiMap<AudioClip>();
		_NoPrefabList = new List<string>();
        // May be null if no AudioSource is attached; it is passed unchanged to
        // AudioManager.PlaySFX.
        audioSource_ = gameObject.GetComponent<AudioSource>();

		refCount_++;
	}
	
	/// <summary>
	/// Must run after Awake because it writes into effectTable_; when the owning Unit has no AI
	/// nothing is cached here, and effects are cached later as signals name them.
	/// </summary>
	public void InitEffectController()
	{
		_customEffectDic.Clear();
		
		// Requires a parent that carries a Unit component; otherwise this line throws.
		ai_ = transform.parent.gameObject.GetComponent<Unit>().AI;
		if( null != ai_ )
		{
			PreCaching_CharEff();
			
			if( null != commonEffect_ )
			{
		        int effectNum = commonEffect_.effectList.Count;		
		        for( int iEffect = 0; iEffect < effectNum; iEffect++ )
				{
					// Only flagged common entries are instantiated up front; the rest wait until a
					// signal names their id.
					if( commonEffect_.effectList[ iEffect ].needPreCaching == true )
					{
		           		 PreCaching_CommonEff( commonEffect_.effectList[ iEffect ] );
					}	
        		}
            }
		}
	}

    public void SetSpecialHitEffect(EffectData a_effectData)
    {
        SpecialEffect.Instance.AddEffect(a_effectData.id, a_effectData);
    }

	
	/// <summary>
	/// Cached instances are separate GameObjects parented to the unit or to the effect root rather
	/// than to this object, so they are destroyed here explicitly.
	/// </summary>
	void OnDestroy()
	{
		if( null != commonEffect_ )
		{
			if( --refCount_ == 0 )
			{
				commonEffect_ = null;
			}
		}
	  	
		if( effectTable_ == null )
        	return; 
			
		IEnumerator<List<sEffectPair>> iter = effectTable_.Values.GetEnumerator();
		while( iter.MoveNext() )
		{
			if( iter.Current != null )
			{
				for ( int idx = 0; idx < iter.Current.Count; idx++ )
				{
					if( null != iter.Current[ idx ].obj )
						Destroy( iter.Current[ idx ].obj );
				}
			}
		}
		
		_NoPrefabList.Clear();
	}
	
	/// <summary>
	/// Only hides the cached instances; it does not call StopEffect on them.
	/// </summary>
	void OnDisable()
	{ 
		if( effectTable_ == null )
        	return; 

		IEnumerator<List<sEffectPair>> iter = effectTable_.Values.GetEnumerator();
		while( iter.MoveNext() )
		{
			if( iter.Current != null )
			{
				for ( int idx = 0; idx < iter.Current.Count; idx++ )
				{
					if( null != iter.Current[ idx ].obj )
						iter.Current[ idx ].obj.SetActive(false);
				}
			}
		}	
	}

	void Start ()
	{

	}

	/// <summary>
	/// Exact, case-sensitive match, unlike the case-insensitive search in
	/// PreCaching_CommonEff(string).
	/// </summary>
	bool IsExistNoPrefabList( string a_id )
	{
		for( int iLoop = 0; iLoop < _NoPrefabList.Count; iLoop++ )
		{
			if( _NoPrefabList[iLoop] == a_id )
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// An entry that fails CheckPlayType records nothing at all, neither an instance, a no-prefab
	/// mark nor audio.
	/// </summary>
	private void CloneEffectPrefab( EffectData effectData_ )
	{
		if( CheckPlayType(effectData_.playType) == true )
		{
			// Reading prefab triggers EffectData.Load when nothing is loaded yet, so this check
			// can hit the asset bundle.
			if( null != effectData_.prefab )
			{
				sEffectPair pair;
				pair.data = effectData_;
				pair.obj = CreateEffectObject(effectData_);
				effectTable_.Add(effectData_.id, pair);
				
				if (effectData_.addSpecialEffect)
				{
					SpecialEffect.Instance.AddEffect(effectData_.id, effectData_);
				}			
			}
			else
			{
				// Audio is still handled below, so an effect with no prefab can still play sound.
				_NoPrefabList.Add( effectData_.id.ToString() );
			}
	
			if( !string.IsNullOrEmpty( effectData_.audioName ) )
			{
				AudioClip audio = AudioClipCache.GetAudioClip( effectData_.audioName );
				if( null != audio )
				{
					audioTable_.Add( effectData_.id, audio );
				}
			}
		}
	}
	
	/// <summary>
	/// Adds each non-null own entry without checking effectTable_ first, so a second call adds a
	/// second instance per id.
	/// </summary>
	public void PreCaching_CharEff()
	{
		for( int i = 0; i < EffectList.Count; ++i )
		{
			EffectData data = EffectList[ i ];
			if( null != data )
			{
				CloneEffectPrefab( data );
			}
		}
	}
	
	public void PreCaching_CommonEff( EffectData effectData_ )
	{
		// An id that is already cached keeps its existing instances.
		if( effectTable_.ContainsKey( effectData_.id ) )
			return;

		CloneEffectPrefab( effectData_ );
	}
	
	/// <summary>
	/// Finds the first common entry whose id matches case-insensitively; for example "Hit_A"
	/// matches "hit_a". With no match the id is marked as having no prefab, and with no common list
	/// it returns without marking.
	/// </summary>
	public void PreCaching_CommonEff( string id_ )
	{
		if( null == commonEffect_ )
			return;
		
		if( effectTable_.ContainsKey( id_ ) )
			return;

        int effectNum = commonEffect_.effectList.Count;
        for ( int iEffect = 0; iEffect < effectNum; iEffect++ )
		{
			EffectData curEffectData = commonEffect_.effectList[ iEffect ];
			if( curEffectData != null && curEffectData.id.ToLower() == id_.ToLower() )
			{
				CloneEffectPrefab( curEffectData );
				return;
			}
        }
        
        _NoPrefabList.Add( id_ );
	}
	
	// Signal 메시지 처리 함수
	public void OnSignal( string signalParam, bool play, float range = 0.0f, Transform a_targetTM = null )
	{
        // signalParam is a comma list of ids; for example "hit_a,dust" handles both in order. An
        // uncached id is looked up in the common list and then in the SpecialEffect registry
        // before it plays.
        if(null == gameObject)
            return;

        string[] splitParams = signalParam.Split( ",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries );
        for( int paramIdx = 0; paramIdx < splitParams.Length; paramIdx++ )
        {
			// 짧게 유지되는 이펙트(히트 이펙트 등)도 effectTable에 추가한다.
			if( effectTable_.ContainsKey( splitParams[ paramIdx ] ) == false )
			{
		        if( play == false )
		        {
		        	// This returns instead of continuing, so ids after an uncached one in the same
		        	// signal are not stopped either.
		        	return;   // setSignal() 도중에 객체가 삭제될수 있다.
		        }
		        
		        if( !IsExistNoPrefabList( splitParams[ paramIdx ] ) )
		        {
			        PreCaching_CommonEff( splitParams[ paramIdx ] );
				}
		        
				{		
					// The registry is checked even after a common lookup; the EffectData overload
					// skips the id if that lookup already cached it.
					EffectData sEffData = SpecialEffect.Instance.GetEffect( splitParams[ paramIdx ] );
					if (sEffData != null)
					{
						PreCaching_CommonEff( sEffData );
					}					
				}
			}
			
	        // range reaches PlayEffect as a scale factor applied to x and z when positive.
	        PlayEffectList( splitParams[ paramIdx ], play, effectTable_, range, false, false, false, false, a_targetTM );
			
			//PlaySE - audioSource에 있는 clip을 빈 eage에서 재생한다.
			if(play)
				PlayAudioList( splitParams[ paramIdx ], audioTable_ );
        }
	}
	
	/// <summary>
	/// Forwards with bEffectRoot false, so the quality filter in PlayEffect applies.
	/// </summary>
	public void OnScaleSignal( string signalParam, bool play, bool bFollow, bool bTargeted, bool bSaveTargetPos )
	{
		OnScaleSignal( signalParam, play, bFollow, bTargeted, bSaveTargetPos, false );
	}

	// 스킬 지속 이펙트를 위한 함수로 param의 맨 뒤 인자는 종료 프레임, 그 앞 인자는 스케일로 받아들이는 방식으로 작성됨.

	public void OnScaleSignal( string signalParam, bool play, bool bFollow, bool bTargeted, bool bSaveTargetPos, bool bEffectRoot )
	{
		// For example "aura,buff,1.5,45" gives ids aura and buff, scale 1.5, and a stop after
		// 45/30 = 1.5 seconds. Fewer than three entries does nothing, and a non-numeric tail makes
		// Convert.ToSingle throw.
		string[] splitParams = signalParam.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		if( splitParams.Length >= 3 )
		{
			float effectEndFrame = System.Convert.ToSingle( splitParams[splitParams.Length - 1], System.Globalization.CultureInfo.InvariantCulture );
			float effectScale = System.Convert.ToSingle( splitParams[splitParams.Length - 2], System.Globalization.CultureInfo.InvariantCulture );
	        for( int paramIdx = 0; paramIdx < splitParams.Length - 2; ++paramIdx )
	        {
				// 짧게 유지되는 이펙트(히트 이펙트 등)도 effectTable에 추가한다.
				if( effectTable_.ContainsKey( splitParams[ paramIdx ] ) == false )
				{
			        if( play == false )
			        {
			        	return;   // setSignal() 도중에 객체가 삭제될수 있다.
			        }
			        
			        if( !IsExistNoPrefabList( splitParams[ paramIdx ] ) )
			        {
				        PreCaching_CommonEff( splitParams[ paramIdx ] );
					}
			        
					{		
						EffectData sEffData = SpecialEffect.Instance.GetEffect( splitParams[ paramIdx ] );
						if (sEffData != null)
						{
							PreCaching_CommonEff( sEffData );
						}					
					}					
				}
				
				// effectScale takes the range slot, so it multiplies only x and z and is ignored
				// when not positive.
				PlayEffectList( splitParams[ paramIdx ], play, effectTable_, effectScale, bFollow, bTargeted, bSaveTargetPos, bEffectRoot );
				
				//PlaySE - audioSource에 있는 clip을 빈 eage에서 재생한다.
				if(play)
					PlayAudioList( splitParams[ paramIdx ], audioTable_ );
				
				// Each call starts a new timer and earlier ones keep running, so an older timer
				// can stop a newer play of the same id.
				StartCoroutine( EffectEndRoutine( splitParams[paramIdx], effectEndFrame/30f ) );
	        }
		}
	}
	
	/// <summary>
	/// After the wait it stops every cached instance of the id.
	/// </summary>
	IEnumerator EffectEndRoutine( string effectID, float durationTime ) 
	{ 
		yield return new WaitForSeconds(durationTime); 
		PlayEffectList( effectID, false, effectTable_ );
	}
	
	private void PlayEffectList( string id, bool play, MultiMap<sEffectPair> effectList, float range = 0.0f, bool bFollow = false, bool bTargeted = false, bool bSaveTargetPos = false, bool bEffectRoot = false, Transform a_targetTM = null )
	{
		// An id with nothing stored reads as null here and is ignored.
		if( effectList[ id ] == null )
			return;

		List<sEffectPair> effects = effectList[ id ];
		for( int loop = 0; loop < effects.Count; ++loop )
		{
			if( play == true )
			{
				PlayEffect( effects[ loop ], range, bFollow, bTargeted, bSaveTargetPos, bEffectRoot, a_targetTM );
            }
			else
			{
				StopEffect( effects[ loop ].obj );
			}
		}
	}
	
	/// <summary>
	/// Every clip under the id goes through the same audioSource_.
	/// </summary>
	private void PlayAudioList( string id, MultiMap<AudioClip> audioList )
	{
		if( audioList[ id ] == null )
			return;
		
		List<AudioClip> soundFiles = audioList[ id ];
		for( int loop = 0; loop < soundFiles.Count; ++loop )
		{
			AudioClip audioClip = soundFiles[loop];
			
			AudioManager.PlaySFX(audioSource_, audioClip);
		}
	}
	
	/// <summary>
	/// Passes everything when the owner has no AI or the type is not listed; for example a Mob
	/// effect on a player unit fails because IsMob is false.
	/// </summary>
	private bool CheckPlayType(EffectPlayType playType)
	{
		if( null == ai_ )
		{
			ai_ = transform.parent.gameObject.GetComponent<Unit>().AI;
		}
		
		if( ai_ == null )
		{
			return true;
		}
		
		switch( playType )
		{
		case EffectPlayType.All:
			return true;
		case EffectPlayType.Player:
			{
				return ai_.IsPlayer();
			}
		case EffectPlayType.Mob:
			{
				return ai_.IsMob();
			}
		case EffectPlayType.PlayerAndMob:
			{
				return ai_.IsCharacter();
			}
		}
		
		return true;
	}
	

	/// <summary>
	/// Non-legacy prefabs are wrapped in a new "effectInstance" object carrying
	/// CustomEffectComponent; legacy ones are spawned directly. Both return inactive.
	/// </summary>
	private GameObject CreateEffectObject(EffectData effect)
	{
		GameObject obj;
		
		if( !IsLegacyEffect( effect.prefab ) )
		{
			{
				string objName = "effectInstance";
				CustomEffectComponent customComp = (new GameObject( objName )).AddComponent<CustomEffectComponent>();
				customComp.prefab = effect.prefab;
				// The default 0.1 s delay also sets how long ChangeOwnerLayer and
				// WaitShakeCameraEffect wait; the two hit effects, named by file name, start at
				// once.
				customComp.delay = 0.1f;
				if(!string.IsNullOrEmpty(effect.prefabPath)){
					string pathStr = Path.GetFileNameWithoutExtension(effect.prefabPath);
					if(pathStr.Equals("normal_hit_01") || pathStr.Equals("normal_critical_hit_01")){
						customComp.delay = 0;	
					}
				}
				customComp.worldRotation = effect.worldRotation;
				customComp.like2DBuffEffect = effect.like2DBuffEffect;

				obj = customComp.gameObject;
				
				customComp.parantTrfm = GetParentTransform( effect );
				
				// Following effects without world rotation ride the parent; the others sit under
				// the shared effect root and are placed by PlayEffect at play time.
				if( effect.follow && !effect.worldRotation )
					obj.transform.parent = GetParentTransform( effect );
				else
					obj.transform.parent = GetEffectRoot();

				Vector3 pos = GetPosition( effect, null );
				obj.transform.localPosition = pos;
				obj.transform.localRotation = Quaternion.Euler( effect.rot );
				obj.transform.localScale = effect.prefab.transform.localScale;
			}
		}
		else
		{
			// Particle systems use the offset alone; other legacy objects add the prefab's own
			// position and keep its scale.
			obj = Spawner.Spawn( effect.prefab, Vector3.zero, Quaternion.identity );
			
			obj.transform.parent = GetParentTransform( effect );
			
			Vector3 pos = GetPosition( effect, null );
			if(null != obj.particleSystem){
				obj.transform.localPosition = pos; 
			}else{
				obj.transform.localPosition = effect.prefab.transform.position + pos; 
				obj.transform.localScale = effect.prefab.transform.localScale;
			}
			obj.transform.localRotation = Quaternion.Euler( effect.rot ) * effect.prefab.transform.rotation;
			
		}

		obj.SetActive(false);
		return obj;
	}
	
	/// <summary>
	/// Falls back to the unit (transform.parent) when parentNode is empty or no child has that
	/// name.
	/// </summary>
	private Transform GetParentTransform( EffectData effect )
	{
		if( string.IsNullOrEmpty( effect.parentNode ) )
		{
			return transform.parent;
		}
		else
		{
			Transform tmFind = FindTransformByName( transform.parent, effect.parentNode );
			if( tmFind != null )
			{
				return tmFind;
			}
		}
		return transform.parent;
	}
	
	private Transform GetEffectRoot()
	{
		return EffectRootObject.Instance.transform;
	}
	
	/// <summary>
	/// Checks all direct children before recursing into each in order, so a direct child wins over
	/// a deeper node with the same name; returns null when none matches.
	/// </summary>
	private Transform FindTransformByName( Transform t, string name )
	{
		int nCount = t.childCount;
		if( nCount == 0 )
			return null;
					
		for (int i = 0; i < nCount; i++ )
		{
			if( t.GetChild(i).name == name )
			{
				return t.GetChild(i);
			}
		}
		
		for (int i = 0; i < nCount; i++)
		{
			Transform tmTemp = FindTransformByName( t.GetChild(i), name );
			if( null != tmTemp )
			{
				return tmTemp;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Legacy means the prefab has a particle system or animation and no NcCurveAnimation; a prefab
	/// with neither takes the custom-component path.
	/// </summary>
	private bool IsLegacyEffect( GameObject prefab )
	{
		if( prefab.particleSystem != null || prefab.animation != null )
		{
			if( prefab.GetComponent<NcCurveAnimation>() == null )
			{
				// no-tweak asset
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The ai argument overrides the owner's AI. Example: pos.y 0.2 and height 2 give 1.2 for
	/// Center and 2.2 for Top; with no AI, or any other baseY, pos is returned unchanged.
	/// </summary>
	private Vector3 GetPosition( EffectData effect, AI ai = null )
	{
		Vector3 pos = effect.pos;
		
		if( null == ai_ )
		{
			ai_ = transform.parent.gameObject.GetComponent<Unit>().AI;
		}
		
		if( null == ai )
		{
			ai = ai_;
		}
		
		switch ( effect.baseY )
		{
		case EffectBaseY.Center:
			if( null != ai )
			{
				pos = new Vector3( effect.pos.x, effect.pos.y + ai.GetHeight() * 0.5f, effect.pos.z );
			}
			break;
		case EffectBaseY.Top:
			if( null != ai )
			{
				pos = new Vector3( effect.pos.x, effect.pos.y + ai.GetHeight(), effect.pos.z );
			}
			break;
		default:
			break;
		}
		
		
		return pos;
	}
	
	// 캐스팅 시 대상 방향으로 캐스팅 하는 연출을 위해 타겟을 바라보는 방향의 위치를 저장해 둔다.
	private void PlayEffect( sEffectPair pair, float range, bool bFollow = false, bool bTargeted = false, bool bSaveTargetPos = false, bool bEffectRoot = false, Transform a_targetTM = null )
	{
		// Picks the transform the effect is placed against: the saved target position, the target
		// unit's parent, or the owner's root. bTargeted requires _targetAI to be set.
		if( null == ai_ )
		{
			ai_ = transform.parent.gameObject.GetComponent<Unit>().AI;
		}
		
		Transform targetTM;
		if( bSaveTargetPos )
		{
			if( null == savePositionObj )
			{
				savePositionObj = new GameObject("SaveTargetPosSaveObj");
			}
			else
			{
				// The shared anchor is reset to the origin and stays there when the owner has no
				// skill manager.
				savePositionObj.transform.position = Vector3.zero;
			}
			targetTM = savePositionObj.transform;
			if( null != ai_ && null != ai_._skillManager )
				targetTM.position = ai_._skillManager.fixedTargetPos;
		}
		else if( bTargeted )
		{
			targetTM = ai_._targetAI.transform.parent.transform;
		}
		else
		{
			targetTM = ai_.cachedRootGameObject.transform;
		}
		
		PlayEffect( pair, targetTM, range, bFollow, bTargeted, bSaveTargetPos, bEffectRoot, a_targetTM );
	}
	
	private void PlayEffect(sEffectPair pair, Transform targetTM, float range, bool bFollow = false, bool bTargeted = false, bool bSaveTargetPos = false, bool bEffectRoot = false, Transform a_targetTM = null)
	{
		if( null == pair.obj )
			return;

		// Effects sent to the effect root skip the quality filter below.
		if( bEffectRoot == false )
		{
			// 현재로써는 Hi면 파워세이빙을 제외하곤 공통적으로 이펙트를 출력해버림.
			if( Monster.TManager<GameConfig>.Instance.quality != 0 ) 
			{
				// 무조건 이 부분에서 걸려서 출력하지 않도록 caution 뿐 아니라 _txt, 및 ignore처리를 넣습니다.
				if( !pair.data.prefab.name.Contains("caution") && !pair.data.id.Contains("_txt") && !pair.data.ignoreGrapicOption )
					return;
			}
		}

		// The instance is activated before any placement, so every branch below acts on an active
		// object.
		pair.obj.SetActive( true );
		 
		AI realAI;
		if( bTargeted )
		{
			realAI = ai_._targetAI;
		}
		else
		{
			realAI = ai_;
		}
		
		CustomEffectComponent customComp = pair.obj.GetComponent<CustomEffectComponent>();
		if( null != customComp )
		{

			if (bEffectRoot)
				customComp.gameObject.transform.parent = GetEffectRoot();

			Quaternion quat = Quaternion.identity;
			// 2D buff effects ignore the target's rotation.
			if (pair.data.like2DBuffEffect == false)
			{
				quat = targetTM.rotation;
			}
			
			if( false == pair.data.follow && false == bFollow )
			{
				// The offset is rotated by the target's rotation and added to its position, then
				// written as a position local to the current parent.
				customComp.gameObject.transform.localPosition = quat * GetPosition( pair.data, realAI ) + targetTM.position;
				customComp.gameObject.transform.localRotation = Quaternion.Euler( pair.data.rot ) * pair.data.prefab.transform.rotation * quat;
			}
			else 
			{
				if( true == pair.data.worldRotation )
				{
					// Keeps the rotated offset on the component in addtionalPos.
					customComp.addtionalPos = quat * GetPosition( pair.data, realAI );
					customComp.gameObject.transform.localPosition = customComp.addtionalPos + targetTM.position;
					customComp.gameObject.transform.localRotation = Quaternion.Euler( pair.data.rot ) * pair.data.prefab.transform.rotation * quat;
	            }
				else if( ( true == pair.data.follow ) || ( true == bFollow ) )
				{
					if( false == pair.data.worldRotation )
					{
						// Text effects drop old tweens, then rise 0.6 units over 0.3 s from their
						// offset.
						if( pair.data.prefabPath.Contains("text") )
						{
							RemoveTweenCompnnent( customComp.gameObject );
							
							Vector3 target = GetPosition( pair.data, realAI );
							Vector3 target2 = target;
							target2.y += 0.6f;
							CommonUtil.AddTweenPosition(customComp.gameObject, target, target2, 0.3f, 0);	
						}
						else
						{
							// Reparents under the target unit's parent or the configured node,
							// then resets the local transform from the settings.
							if(bTargeted)
							{
								customComp.parantTrfm = realAI.transform.parent;
								customComp.transform.parent = realAI.transform.parent;
							}
							else
							{
								customComp.parantTrfm = GetParentTransform( pair.data );
		                    	customComp.transform.parent = GetParentTransform( pair.data );
							}

							Vector3 pos = GetPosition( pair.data, realAI );
							customComp.transform.localPosition = pos;
							customComp.transform.localRotation = Quaternion.Euler( pair.data.rot );
							customComp.transform.localScale = pair.data.prefab.transform.localScale;
						}
					}
				}
			}

			// Example: prefab scale (1,1,1) with range 2 gives (2,1,2), and scaleValue 1.5 then
			// makes it (3,1.5,3).
			if(range > 0.0f )
			{
				Vector3 effScale = pair.data.prefab.transform.localScale;
				effScale.x = effScale.x * range;
				effScale.z = effScale.z * range;
				customComp.transform.localScale = effScale;
			} 
			else 
			{
				customComp.transform.localScale = pair.data.prefab.transform.localScale;
			}
			
			if( pair.data.scaleValue != 1.0f )
            {
                customComp.transform.localScale = customComp.transform.localScale * pair.data.scaleValue;
            }
			
			// 캐릭터의 이펙트는 Character 레이어, 몬스터의 이펙트는 Monster 레이어로 설정.
			if(null != ai_)
			{
				if( ai_.IsCharacter() && customComp.gameObject.layer != LayerMask.NameToLayer("Character") )
				{
					CommonUtil.ChangeLayer( customComp.gameObject, LayerMask.NameToLayer("Character") );
				}
				else if( ai_.IsMob() && customComp.gameObject.layer != LayerMask.NameToLayer("Monster") )
				{
					CommonUtil.ChangeLayer( customComp.gameObject, LayerMask.NameToLayer("Monster") );
				}
			}
			
			if( a_targetTM == null )
			{
				customComp.Play();
			}
			else
			{
				customComp.Play( a_targetTM );
			}
			
			// The layer is applied again after the effect's delay and the end of that frame.
			StartCoroutine(ChangeOwnerLayer(customComp));
			
			CheckShakeCamera(customComp);
			
			
		}
		else if( null != pair.obj.particleSystem )
		{
			// Legacy particles use the offset alone and restart.
			Vector3 pos = GetPosition( pair.data, realAI );
			pair.obj.transform.localPosition = pos;
			pair.obj.particleSystem.Play();
		}
		else if( null != pair.obj.animation )
		{
			// Legacy animations add the prefab position, rewind and play from the start.
			Vector3 pos = GetPosition( pair.data, realAI );
			pair.obj.transform.localPosition = pair.data.prefab.transform.position + pos;
			pair.obj.transform.localScale = pair.data.prefab.transform.localScale;
			pair.obj.animation.Rewind();
			pair.obj.animation.Play();
		}
	}
	
	private IEnumerator ChangeOwnerLayer( CustomEffectComponent comp )
	{
		if( comp != null ) 
		{
			// Waits comp.delay and then the end of the frame before repeating the layer choice
			// made in PlayEffect.
			yield return new WaitForSeconds( comp.delay );
			yield return new WaitForEndOfFrame();
			
			// 캐릭터의 이펙트는 Character 레이어, 몬스터의 이펙트는 Monster 레이어로 설정.
			if(null != ai_)
			{
				if( ai_.IsCharacter() && comp.gameObject.layer != LayerMask.NameToLayer("Character") )
				{
					CommonUtil.ChangeLayer( comp.gameObject, LayerMask.NameToLayer("Character") );
				}
				else if( ai_.IsMob() && comp.gameObject.layer != LayerMask.NameToLayer("Monster") )
				{
					CommonUtil.ChangeLayer( comp.gameObject, LayerMask.NameToLayer("Monster") );
				}
			}
		}
		else
		{
			Debug.LogError("comp has null.");
		}
	}
	
	private void StopEffect( GameObject effectObject )
	{
		// Deactivates the object, then stops it by kind: custom component first, then particle
		// system, then animation.
		if( null == effectObject )
			return;
		
		effectObject.SetActive( false );
		
		CustomEffectComponent customComp = effectObject.GetComponent<CustomEffectComponent>();
		if( null != customComp )
		{
			customComp.Stop();
		}
		else if( null != effectObject.particleSystem )
		{
			effectObject.particleSystem.Stop();
			effectObject.particleSystem.Clear();
		}
		else if( null != effectObject.animation )
		{
			effectObject.animation.Stop();
		}
	}
	
	public void StopAllEffects()
	{
		// Unlike OnDestroy and OnDisable, this assumes effectTable_ and its lists are non-null.
		IEnumerator<List<sEffectPair>> iter = effectTable_.Values.GetEnumerator();
		while( iter.MoveNext() )
		{
			for ( int idx = 0; idx < iter.Current.Count; idx++ )
			{
				if( null != iter.Current[ idx ].obj)
				{
					StopEffect( iter.Current[ idx ].obj );
				}
			}
		}
	}
	
	
	/// <summary>
	/// Has no body, so calling it does nothing.
	/// </summary>
	public void StopTextEffects( string newPath )
	{
	}
	
	// CameraShake Effect는 특정조건에서만 가져와 스킬에서만 바로 접근할 수 있도록 한다.
	private void CheckShakeCamera( CustomEffectComponent comp )
	{
		// Camera shake applies only in world dungeon stages.
		if( !SharedData.IsWorldDungeonStage( GameMode.None ) )
		{
			return;
		}
		
		if( comp == null )
			return;
		
		// Cancels any shake still waiting, so only the latest effect's shake fires.
		StopCoroutine("WaitShakeCameraEffect");
		StartCoroutine("WaitShakeCameraEffect", comp);
	}
	
	private IEnumerator WaitStopEffect( sEffectPair pair )
	{
		yield return new WaitForSeconds( 0.6f );
		StopEffect( pair.obj );
	}
	
	/// <summary>
	/// Instances without a ShakeCameraFx are not stored, so their children are searched again on
	/// each play.
	/// </summary>
	private IEnumerator WaitShakeCameraEffect( CustomEffectComponent comp )
	{
		if( comp != null ) 
		{
			yield return new WaitForSeconds( comp.delay );
			
			ShakeCameraFx shakeCamera = null;
			
			if( !_customEffectDic.ContainsKey( comp ) )
			{
				shakeCamera = comp.GetComponentInChildren<ShakeCameraFx>();
				if( shakeCamera != null )
				{
					_customEffectDic.Add( comp, shakeCamera );
				}
			}
			if( _customEffectDic.ContainsKey( comp ) && _customEffectDic[comp] != null )
			{
				_customEffectDic[comp].DoShake();
			}
		}
	}
	
	/// <summary>
	/// Clears earlier tweens so the next AddTweenPosition starts from a clean state.
	/// </summary>
	public void RemoveTweenCompnnent( GameObject obj )
	{
		TweenAlpha tweenAlpha = obj.GetComponent<TweenAlpha>();
		if( tweenAlpha )
		{
			Destroy( tweenAlpha );
		}
		
		TweenPosition tweenPosition = obj.GetComponent<TweenPosition>();
		if( tweenPosition )
		{
			Destroy( tweenPosition );			
		}
		
		TweenScale tweenScale = obj.GetComponent<TweenScale>();
		if( tweenScale )
		{
			Destroy( tweenScale );			
		}
	}

	/// <summary>
	/// Loads prefabs for all common and own entries without creating instances.
	/// </summary>
	public void Cache()
	{
		if( null != commonEffect_ )
		{
	        int effectNum = commonEffect_.effectList.Count;
	        for ( int iEffect = 0; iEffect < effectNum; iEffect++ )
			{
				EffectData curEffectData = commonEffect_.effectList[ iEffect ];
				if( curEffectData != null )
				{
			   		curEffectData.Load( );
				}
	        }
	    }

		for ( int i = 0; i < EffectList.Count; i++ )
		{
			EffectData effectData = EffectList[i];
			if ( effectData != null )
			{
				effectData.Load();
			}
		}
	}
}

/// <summary>
/// One effect's serialized settings; the prefab is loaded lazily from prefabPath_.
/// </summary>
[System.Serializable]
public class EffectData : ICopyTo
{
	public string id;
	public string prefabPath_;
	GameObject prefab_;
	public string audioName;
	public string parentNode;
	public EffectBaseY baseY;	
	public Vector3 pos;
	public Vector3 rot;
	public float scaleValue = 1.0f; // 이펙트 스케일에 곱해서 사용함.
	public EffectPlayType playType;
	public bool follow = true;
	public bool worldRotation;
	[Tooltip( "SkillLock 같은 2D 버프 이펙트에서만 사용합니다." )] 
	public bool like2DBuffEffect = false; 
	public bool needPreCaching;
	public bool ignoreGrapicOption = false;
	public bool addSpecialEffect;

	public string prefabPath
	{
		get
		{
			return prefabPath_;
		}
		set
		{
			// Changing the path drops the loaded prefab, so the next read loads the new asset.
			if( prefabPath_ != value )
			{
				prefabPath_ = value;
				prefab = null;
			}
		}
	}

	/// <summary>
	/// Reading loads on demand and may still return null when the path is empty or loading fails.
	/// </summary>
	public GameObject prefab
	{
		get
		{
			if( prefab_ != null )
			{
				return prefab_;
			}
			else
			{
				Load();
				return prefab_;
			}
		}
		set
		{

			prefab_ = value;
		}
	}

	
	public EffectData(  )
	{
		
	}
	
	public void Load( )
	{
		// Loads only when nothing is loaded and a path is set, from "effect_new/" plus the path.
		if( null == prefab_ && !string.IsNullOrEmpty(prefabPath))
		{
			prefab_ = AssetBundleLoader.Load<GameObject>("effect_new/"+prefabPath );
		}
	}

	public void CopyTo( ref object effectData )
	{
		// Objects that are not EffectData are ignored.
		EffectData tempData = effectData as EffectData;
		if( null != tempData )
		{
			CopyTo( ref tempData );
		}
	}
	
	/// <summary>
	/// Copies the path field directly, bypassing the prefabPath setter, so the target keeps any
	/// prefab it already loaded; the loaded prefab itself is not copied.
	/// </summary>
	public void CopyTo( ref EffectData effectData )
	{
		effectData.id = this.id;
		effectData.audioName = this.audioName;
		effectData.parentNode = this.parentNode;
		effectData.baseY = this.baseY;
		effectData.pos = this.pos;
		effectData.rot = this.rot;
		effectData.scaleValue = this.scaleValue;
		effectData.playType = this.playType;
		effectData.follow = this.follow;
		effectData.worldRotation = this.worldRotation;
		effectData.like2DBuffEffect = this.like2DBuffEffect;
		effectData.needPreCaching = this.needPreCaching;
		effectData.ignoreGrapicOption = this.ignoreGrapicOption;
		effectData.addSpecialEffect = this.addSpecialEffect;
		effectData.prefabPath_ = this.prefabPath_;
	}
}
