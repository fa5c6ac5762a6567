/*
 * Holds combo lists keyed by level. Get returns the list for one exact level as a new array, or
 * null when no entry has that level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[AddComponentMenu("Script/Skill/CharacterEquipSkillData/CharacterEquipComboData")]
public class CharacterEquipComboData : MonoBehaviour
{
	[Serializable]
	public class Data : ICopyTo
	{
		public int level = 0;
		public List<CharacterCombo.ComboData> data = null;

		/// <summary>
		/// Only a Data target is filled. Any other object is left as it was.
		/// </summary>
		public void CopyTo( ref object copyData )
		{
			Data temp = copyData as Data;
			if (temp != null)
				CopyTo(ref temp);
		}

		public void CopyTo( ref Data copyData )
		{
			copyData.level					= level;
			// Each ComboData is rebuilt through its copy constructor, so the copy shares no combo
			// objects with the source. A null list stays null.
			copyData.data					= data != null ? data.ConvertAll( d=> new CharacterCombo.ComboData(d) ) : null;
		}
	}
							
	public List<Data> m_datas = new List<Data>();

	public CharacterCombo.ComboData[] Get( int limitLv )
	{
		Data findData				= m_datas != null ? m_datas.Find( x=> x.level == limitLv ) : null;
		CharacterCombo.ComboData[] data = findData != null ? findData.data.ToArray() : null;
		
		return data;
	}
}
