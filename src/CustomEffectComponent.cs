/*
 * Spawns a prefab effect as a child of this object at Start, after a delay or on demand, and
 * tracks the instance in createdObject. PlayEffect first destroys instances that must not be
 * reused, then creates a new one or restarts the current one, and finally points chain-lightning
 * parts at a target's AI. Each frame, Update follows parantTrfm when worldRotation is set, and
 * calls Stop once any cached ChainLightning has lost its link. Optional coroutines destroy the
 * instance after destroyTime. The prefab is loaded from prefabBundlePath only when none is
 * assigned, and is kept for later plays.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/Util/CustomEffectComponent")]
public class CustomEffectComponent : MonoBehaviour
{
	public GameObject prefab;								// 재생할 프리팹
	public string prefabBundlePath;							// AssetBundle 경로
	public bool autoPlay;									// 스타트에서 Play
	public float delay;										// 딜레이
	public bool worldRotation;								// 캐릭터가 회전하면 월드 좌표도 회전할것인가?
	public bool like2DBuffEffect;							// 2D 버프 스킬이펙트들은 회전 처리에 좀더 디테일함!
	public Vector3 addtionalPos = Vector3.zero;				// Object OffSet
	public Transform parantTrfm = null;							// 이펙트 전달
	public bool destroy;									// 파괴?
	public float destroyTime;								// 파괴 티임
	public bool useCustomSortOrder;							// 렌더러의 소팅오더 처리를 수동으로 함?
	public int sortOrder;                                   // 소팅오더를 이값으로 설정함
	[HideInInspector] private GameObject createdObject;
	private ChainLightning [] cachedComponent;

	void Start()
	{
		if (autoPlay)
			Play();
	}

	[ContextMenu("Play")]
	public void Play()
	{
		// A positive delay restarts PlayRoutine, so calling Play again during the wait resets the
		// timer instead of queuing a second effect.
		if (delay > 0f)
		{
			StopCoroutine("PlayRoutine");
			StartCoroutine("PlayRoutine");
		}
		else
		{
			PlayEffect();
		}
	}

	/// <summary>
	/// Ignores delay and plays at once, passing the target on for chain-lightning setup.
	/// </summary>
	public void Play(Transform a_targetTM)
	{
		PlayEffect(a_targetTM);
	}

	IEnumerator PlayRoutine()
	{
		yield return new WaitForSeconds(delay);
		PlayEffect();
	}

	IEnumerator DestroyRoutine()
	{
		yield return new WaitForSeconds(destroyTime);

		// The instance may already be gone through Destroy() or Stop(), hence the null check.
		if (createdObject != null)
		{
			Destroy(createdObject);
			createdObject = null;
		}
	}

	public void Destroy()
	{
		if (createdObject != null)
		{
			// With an argument this calls Object.Destroy rather than recursing into this method.
			Destroy(createdObject);
			createdObject = null;
		}
	}

	/// <summary>
	/// 실제 이펙트 오브젝트를 생성하고 그걸 플레이 시킴
	/// </summary>
	private void CreateObjectAndPlayEffect()
	{
		if (prefab == null && !string.IsNullOrEmpty(prefabBundlePath))
			prefab = AssetBundleLoader.Load<GameObject>(prefabBundlePath);

		if (prefab != null)
		{
			createdObject = (GameObject)GameObject.Instantiate(prefab);
			// Clearing the cache makes Update rescan the new instance for ChainLightning parts.
			cachedComponent = null;

			NcEffectBehaviour.PreloadTexture(createdObject);

			createdObject.transform.parent = gameObject.transform;
			createdObject.transform.localPosition = Vector3.zero;
			// The local rotation copies the prefab root's rotation, so the effect keeps its
			// authored orientation under this object.
			createdObject.transform.localRotation = prefab.transform.rotation;
			createdObject.transform.localScale = Vector3.one;
			NgObject.ChangeLayerWithChild(createdObject, gameObject.layer);

			ParticleSystem particle = createdObject.particleSystem;

			if (particle != null)
				particle.Play();

			// 파티클 렌더큐 수정해주는 모듈
			RenderQueueModifier queueModify = gameObject.GetComponent<RenderQueueModifier>();

			if (null != queueModify)
				queueModify.m_needUpdate = true;

			if (useCustomSortOrder)
			{
				Renderer[] render = createdObject.GetComponentsInChildren<Renderer>();

				if (render != null && render.Length > 0)
				{
					for (int i = 0; i < render.Length; ++i)
					{
						if (render[i].sortingOrder != sortOrder)
							render[i].sortingOrder = sortOrder;
					}
				}
			}
		}

		// When parantTrfm is set it must carry a Unit; any SpeciticEffectController on the
		// instance is handed to that Unit's AI.
		if (null != parantTrfm)
		{
			SpeciticEffectController paintingC = createdObject.GetComponent<SpeciticEffectController>();

			if (null != paintingC)
			{
				AI temp_AI = parantTrfm.GetComponent<Unit>().AI;

				if (null != temp_AI)
					temp_AI.SetSkillControll(paintingC);
			}
		}

		if (destroy)
		{
			// Restarting the coroutine makes destroyTime count from the latest creation.
			StopCoroutine("DestroyRoutine");
			StartCoroutine("DestroyRoutine");
		}
	}

	/// <summary>
	/// 만약 연쇄번개 이펙트류라면 구현을 함
	/// </summary>
	/// <param name="a_targetTM"></param>
	void SetChainEffectTransform(Transform a_targetTM)
	{
		if (null != a_targetTM)
		{
			ChainLightning[] temp_cachedComponent = createdObject.GetComponentsInChildren<ChainLightning>(true);

			if (temp_cachedComponent != null && temp_cachedComponent.Length > 0)
			{
				for(int i = 0; i < temp_cachedComponent.Length; ++i)
				{
					AI temp_AI = a_targetTM.GetComponent<Unit>().AI;

					// Each part is deactivated while its ends are reassigned and then reactivated;
					// the origin is the target AI's root, and the link is the previous AI's root,
					// or the target's own root when there is no previous AI.
					temp_cachedComponent[i].gameObject.SetActive(false);
					temp_cachedComponent[i].m_originTM = temp_AI.cachedRootTransform;
					temp_cachedComponent[i].m_linkTM = (null != temp_AI.previousAI) ? temp_AI.previousAI.cachedRootTransform : temp_AI.cachedRootTransform;
					temp_cachedComponent[i].ChangeTargetTM();
					temp_cachedComponent[i].ComputeLineLength();
					temp_cachedComponent[i].gameObject.SetActive(true);
				}
			}
		}
	}

	void PlayEffect(Transform a_targetTM = null)
	{
		// Runs first so an instance that must not be reused is destroyed here and rebuilt just
		// below.
		CheckDeleteEffect();

		// 원래 오브젝트가 없으면 만들고
		if (null == createdObject)
			CreateObjectAndPlayEffect();
		else //있으면 그냥 재생만
			createdObject.ResetNcEffectBehaviour();

		// 연쇄번개류 이펙트라면 구현 요청됨
		SetChainEffectTransform(a_targetTM);
	}

	void CheckDeleteEffect()
	{
		if(createdObject != null)
		{
			// Instances whose name contains "_text_", and any instance under a UI-layer root or
			// outside the game, are always rebuilt rather than restarted.
			if(createdObject.name.Contains("_text_"))
			{
				Destroy(createdObject);
				createdObject = null;
			}

			if(CommonUtil.FilterRootLayerName(transform.root.gameObject.layer) || !CommonUtil.IsInGame())
			{
				Destroy(createdObject);
				createdObject = null;
			}
		}
	}

	void Update()
	{
		if (worldRotation)
		{
			if (like2DBuffEffect)
			{
				// The object takes the parent's world position, and the child's y offset is scaled
				// by the parent's local y scale; for example, an offset y of 2 with a scale y of
				// 1.5 puts the child at y 3.
				gameObject.transform.localPosition = parantTrfm.position;

				if (null != createdObject)
				{
					float temp_returnValue = addtionalPos.y * parantTrfm.localScale.y;
					createdObject.transform.SetLocalPosition(addtionalPos.x, temp_returnValue, addtionalPos.z);
				}
			}
			else
				gameObject.transform.localPosition = parantTrfm.position + addtionalPos;
		}

		// Dropping the cache when the instance is gone and rescanning lazily keeps cachedComponent
		// in step with createdObject.
		if (null == createdObject)
			cachedComponent = null;

		if (cachedComponent == null && null != createdObject)
			cachedComponent = createdObject.GetComponentsInChildren<ChainLightning>(true);

		// 해당 적이 죽으면 연쇄번개 이펙트 종료
		if(cachedComponent != null)
		{
			if (cachedComponent != null && cachedComponent.Length > 0)
			{
				for (int i = 0; i < cachedComponent.Length; ++i)
				{
					// A null link means the linked transform is gone, which stops the whole
					// effect.
					if (null == cachedComponent[i].m_linkTM)
						Stop();
				}
			}
		}
	}

	/// <summary>
	/// 이펙트 정지
	/// </summary>
	public void Stop()
	{
		StopCoroutine("PlayRoutine");

		// While EffectTest.instance exists, Stop only halts the delay coroutine and keeps the
		// effect.
		if ((bool)EffectTest.instance)
			return;

		// Removes every child of this object, not only createdObject.
		NgObject.RemoveAllChildObject(gameObject);
		createdObject = null;
	}

	/// <summary>
	/// 생성 된 이펙트 오브젝트가 살아있는지 체크
	/// </summary>
	private bool IsAliveAnimation()
	{
		// Walks this object and all its descendants, including inactive ones, and returns true at
		// the first one with an animation state of 1, a live particle system or emitter on an
		// active object, or an enabled renderer on an active object that also has a MeshFilter,
		// TrailRenderer or LineRenderer.
		GameObject objEffect = gameObject;

		Transform[] child_transforms = objEffect.GetComponentsInChildren<Transform>(true);

		foreach (Transform ctrans in child_transforms)
		{
			int enableAnimationCheck = -1;
			int enableParticleCheck = -1;
			bool enableMeshCheck = false;

			NcEffectBehaviour[] cEffectBehaviours = ctrans.GetComponents<NcEffectBehaviour>();
			
			foreach (NcEffectBehaviour cEffectBehaviour in cEffectBehaviours)
			{
				// When one transform has several behaviours, the last one that reports 0 or 1
				// decides; other states leave -1.
				switch (cEffectBehaviour.GetAnimationState())
				{
					case 1:
						enableAnimationCheck = 1;
						break;

					case 0:
						enableAnimationCheck = 0;
						break;

					default :
						break;
				}
			}
			
			if (ctrans.particleSystem != null)
			{
				enableParticleCheck = 0;
				
				if (NgObject.IsActive(ctrans.gameObject))
				{
					if ((ctrans.particleSystem.enableEmission && ctrans.particleSystem.IsAlive()) || 0 < ctrans.particleSystem.particleCount)
					{
						enableParticleCheck = 1;
					}
				}
			}
			
			// The particle emitter is consulted only when the particle system has not already
			// reported that it is alive.
			if (enableParticleCheck < 1 && ctrans.particleEmitter != null)
			{
				enableParticleCheck = 0;
				
				if (NgObject.IsActive(ctrans.gameObject))
				{
					if (ctrans.particleEmitter.emit || 0 < ctrans.particleEmitter.particleCount)
					{
						enableParticleCheck = 1;
					}
				}
			}
			
			if (ctrans.renderer != null)
			{
				if (ctrans.renderer.enabled)
				{
					if (NgObject.IsActive(ctrans.gameObject))
					{
						enableMeshCheck = true;
					}
				}
			}

			if (0 < enableAnimationCheck)
				return true;

			if (enableParticleCheck == 1)
				return true;

			if (enableMeshCheck)
			{
				if (ctrans.GetComponent<MeshFilter>() != null || ctrans.GetComponent<TrailRenderer>() != null || ctrans.GetComponent<LineRenderer>() != null)
					return true;
			}
		}

		return false;
	}
}
