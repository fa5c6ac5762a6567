/*
 * Keeps a per-id registry of effect data on one shared component. The first entry added for an id
 * is kept and later ones are ignored. Lookups of unknown ids return null, and the registry is
 * dropped when the component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//---------------------------------------------------------------------------

public class SpecialEffect : GlobalReferencingMonoBehaviour_Destroyable<SpecialEffect>
{
	// effectList
	private Dictionary<string, EffectData> effectList = new Dictionary<string, EffectData>();


	// 이펙트 데이터 저장
	public void AddEffect(string id, EffectData data)
	{
		if (!this.effectList.ContainsKey (id)) {
			this.effectList.Add(id, data);
		}
	}

	// 이펙트 데이터 얻기
	public EffectData GetEffect(string id)
	{
		if (this.effectList.ContainsKey (id)) {
			return this.effectList[id];
		}
		return null;
	}
		
	//---------------------------------------------------------------------------
	// 삭제
	public void OnDestroy()
	{
		effectList = null;
	}

}
