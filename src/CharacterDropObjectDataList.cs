/*
 * Returns the first drop-object definition in the inspector-filled array whose name matches.
 * Returns null when none matches.
 */
using UnityEngine;

[AddComponentMenu("Script/Skill/CharacterDropObjectSkill/CharacterDropObjectDataList")]
public class CharacterDropObjectDataList : MonoBehaviour
{
	public CharacterDropObjectData[] dropData;

	public CharacterDropObjectData GetDropData(string name)
	{
		foreach (CharacterDropObjectData d in dropData) {
			if(d.name == name)
			{
				return d;
			}
		}
		return null;
	}
}
