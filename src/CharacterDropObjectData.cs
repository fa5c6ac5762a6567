using UnityEngine;

/// <summary>
/// One object a character's skill drops on the field (set on the character's prefab, in
/// CharacterDropObjectDataList, and found by name): where it appears and lands, how long it flies
/// and lasts, who may pick it up, and the buffs or hit it gives.
/// </summary>
[System.Serializable]
public class CharacterDropObjectData
{
	public string name;
	public CharacterDropObjectType type;
	/// <summary>Where it appears, from the owner and turned with the owner.</summary>
	public Vector3 startPos;
	/// <summary>Where it lands, from the owner, and the random spread around that point.</summary>
	public Vector3 destPos;
	public Vector3 rDestPos;
	/// <summary>The height of its arc and the random spread of that height.</summary>
	public float y_Velocity;
	public float ramdom_Y_Velocity;
	/// <summary>Seconds of flight; it can be picked up only after them.</summary>
	public float startObjectTime;
	/// <summary>Seconds it stays on the field; 0 is until picked up.</summary>
	public float lifeTime;
	/// <summary>How near a character must come to pick it up.</summary>
	public float radius = 1f;
	public bool eatPlayer = true;
	public bool eatEnemy = true;
	public float damageMul;
	public float damageRate_byMaxHP;
	public BuffData2[] buffData = new BuffData2[0];
	/// <summary>The look of the object; none is an empty object.</summary>
	public GameObject prefab;
}
