using System.Collections;
using UnityEngine;

/// <summary>
/// A gimmick that falls on a spot of the field and hits the player there (MeteorBuff). The hit carries
/// the data's buff (buffId in the common buff table); without one the hit is the plain meteor damage.
/// After the warning time the gimmick starts falling (OnStartEnd); CheckGotoHitState tells when it has
/// arrived, and then it hits once (OnHit) and is removed. A subclass that cannot tell (e.g. it has no
/// falling object) calls the base CheckGotoHitState, which hits at once.
/// </summary>
public class HifBuff : Gimmick
{
	public override void CreateGimmick()
	{
		base.CreateGimmick();

		_buffData = null;
		if (0 < _data.buffId && null != SkillManager.commonBuff_)
		{
			BuffData2 template = SkillManager.commonBuff_.GetBuff(_data.buffId);
			if (null != template)
				_buffData = new BuffData(template);
		}

		StartCoroutine("ReadyRoutine");
	}

	private IEnumerator ReadyRoutine()
	{
		yield return new WaitForSeconds(_data.warningTime);
		if (state != GIMMICK_STATE.START)
			yield break;
		state = GIMMICK_STATE.START_END;
		OnStartEnd();
	}

	/// <summary>The fall starts: the gimmick's object shows.</summary>
	protected virtual void OnStartEnd()
	{
		if (null != gimmickObj_)
			gimmickObj_.SetActive(true);
	}

	/// <summary>True once the falling object has arrived. The base arrives at once and hits.</summary>
	protected virtual bool CheckGotoHitState()
	{
		GotoHit();
		return true;
	}

	/// <summary>The gimmick has landed (state HIT); a subclass applies the hit.</summary>
	protected virtual void OnHit()
	{
	}

	private void GotoHit()
	{
		if (state != GIMMICK_STATE.START_END)
			return;
		state = GIMMICK_STATE.HIT;
		OnHit();
		OnForceDestroy();
	}

	protected override void Update()
	{
		base.Update();
		if (state == GIMMICK_STATE.START_END && CheckGotoHitState())
			GotoHit();
	}
}
