using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera of the team fights against monsters or other teams (chaos, raids, occupation). Its
/// opening runs through four timed views (0 to 3); the end of view 3 starts the fight for its
/// observers. Then it follows one character, the middle of a team, a striker or the winner.
/// </summary>
public class PVECamera : BaseCamera
{
	public enum PVE_SETTING_TYPE
	{
		START_ENEMY = 0,
		START_MY,
		START_CENTER,
		START_READY,
		ZOOM_OUT,
		CENTROID_VIEW,
		CHANGE_TEAM,
		STRIKER,
		CLEAR,
	}

	/// <summary>Names of the views as the screens ask for them.</summary>
	public static class State
	{
		/// <summary>Following one character from behind.</summary>
		public const PVE_SETTING_TYPE THRID_PERSON = PVE_SETTING_TYPE.ZOOM_OUT;
	}

	/// <summary>Distance of each view as a share of the offset, by PVE_SETTING_TYPE.</summary>
	public float[] viewScales = new float[] { 1.3f, 1.3f, 1.5f, 1.2f, 1f, 1.4f, 1.4f, 0.8f, 0.6f };

	private PVE_SETTING_TYPE setting = PVE_SETTING_TYPE.ZOOM_OUT;
	private bool centroidOnEnemy;

	void Awake()
	{
		stateTimes = new float[] { 1.5f, 1.5f, 1f, 0.5f, 0f, 0f, 1.5f, 2f, 0f };
	}

	public PVE_SETTING_TYPE GetState()
	{
		return setting;
	}

	public void SetState(PVE_SETTING_TYPE type, Transform newTarget)
	{
		setting = type;
		if (newTarget != null)
			SetTarget(newTarget);
		SetState((int)type);
	}

	/// <summary>The opening: the enemy side, then the player's, then the middle, then ready.</summary>
	public override void SetStartTarget()
	{
		centroidOnEnemy = true;
		setting = PVE_SETTING_TYPE.START_ENEMY;
		target = null;
		SetState((int)setting);
	}

	public void SetCentroindTarget()
	{
		centroidOnEnemy = false;
		setting = PVE_SETTING_TYPE.CENTROID_VIEW;
		target = null;
		SetState((int)setting);
	}

	/// <summary>Moves the middle view from one team to the other.</summary>
	public void ChangeCentroindTarget()
	{
		centroidOnEnemy = !centroidOnEnemy;
		setting = PVE_SETTING_TYPE.CENTROID_VIEW;
		target = null;
		SetState((int)setting);
	}

	/// <summary>Shows the player's team coming in, then the middle of the field.</summary>
	public void SetChangeTeam()
	{
		centroidOnEnemy = false;
		setting = PVE_SETTING_TYPE.CHANGE_TEAM;
		target = null;
		SetState((int)setting);
	}

	public void SetStriker(Transform striker)
	{
		SetState(PVE_SETTING_TYPE.STRIKER, striker);
	}

	public void SetClearTarget(Transform winner)
	{
		SetState(PVE_SETTING_TYPE.CLEAR, winner);
	}

	protected override void OnStateEnd(int endedState)
	{
		switch ((PVE_SETTING_TYPE)endedState)
		{
			case PVE_SETTING_TYPE.START_ENEMY:
				centroidOnEnemy = false;
				setting = PVE_SETTING_TYPE.START_MY;
				SetState((int)setting);
				break;
			case PVE_SETTING_TYPE.START_MY:
				setting = PVE_SETTING_TYPE.START_CENTER;
				SetState((int)setting);
				break;
			case PVE_SETTING_TYPE.START_CENTER:
				setting = PVE_SETTING_TYPE.START_READY;
				SetState((int)setting);
				break;
			case PVE_SETTING_TYPE.START_READY:
			case PVE_SETTING_TYPE.CHANGE_TEAM:
			case PVE_SETTING_TYPE.STRIKER:
				FollowMyPlayer();
				break;
		}
	}

	void FollowMyPlayer()
	{
		AI ai = LevelManager.instance != null ? LevelManager.instance.GetMyPlayerAI() : null;
		if (ai != null && !ai.IsDead())
			SetState(PVE_SETTING_TYPE.ZOOM_OUT, ai.cachedRootTransform);
		else
			SetCentroindTarget();
	}

	protected override Vector3 TargetPosition()
	{
		if (target != null)
			return target.position;
		List<AI> team = null;
		if (LevelManager.instance != null)
		{
			team = centroidOnEnemy ? LevelManager.instance.GetEnemyAIList_All() : LevelManager.instance.GetMyAIList_All();
			if (team == null)
				team = centroidOnEnemy ? LevelManager.instance.GetMonsterAIList() : LevelManager.instance.GetPlayerAIList();
		}
		Vector3 sum = Vector3.zero;
		int count = 0;
		if (team != null)
			foreach (AI ai in team)
				if (ai != null && !ai.IsDead() && ai.cachedRootTransform != null)
				{
					sum += ai.cachedRootTransform.position;
					++count;
				}
		return count > 0 ? sum / count : transform.position - offset * OffsetScale();
	}

	protected override float OffsetScale()
	{
		int i = (int)setting;
		return i < viewScales.Length ? viewScales[i] : 1f;
	}

	protected override void LateUpdate()
	{
		Vector3 goal = TargetPosition() + offset * OffsetScale();
		transform.position = Vector3.Lerp(transform.position, goal, Mathf.Clamp01(Time.deltaTime * followSpeed));
	}
}
