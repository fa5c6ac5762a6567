using UnityEngine;

/// <summary>A light that lights characters (see MonsterShaderLight).</summary>
public class CharacterLight : MonsterLight
{
}
