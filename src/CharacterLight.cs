using UnityEngine;

/// <summary>
/// A point light for characters (see MonsterShaderLight): characters within Range take its colour
/// at their edges, as far as FallOffRange.
/// </summary>
public class CharacterLight : MonsterLight
{
	public float Range = 5f;
	public float FallOffRange = 3f;
}
