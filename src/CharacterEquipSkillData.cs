/*
 * Holds one equipment's variants of animation signals, effects, sounds, skills, passive and leader
 * skills and projectiles, plus level variations that override single members by reflection.
 * ApplyLimitLvOption walks each variation and finds its limit entry for the given level. It then
 * fetches the targeted item through GetData and looks up the named field or else property. For a
 * few composite field types it steps one level deeper via LimitLvOption_Base or
 * LimitLvOption_List. Finally it writes the text value converted to int, float or string.
 * ApplyLimitList trims the limits to one level, and FindCoolTime reads a coolTime override by
 * position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

#region 선언부

/// <summary>
/// A single level's override value, kept as text and converted to the target member's type only
/// when applied.
/// </summary>
[Serializable]
public class LevelLimit
{
	public int lv = 0;
	public string value = String.Empty;
}

/// <summary>
/// Addresses one member to override. dataListType picks the list, selectedElement the item and
/// fieldName the member. subFieldName, plus selectedSubElement for list fields, reach one level
/// further into composite members. limit holds the value for each level.
/// </summary>
[Serializable]
public class LevelVariation
{
	public memberDataType dataListType = memberDataType.AnimationSignalData;
	public int selectedElement;
	public string fieldName;
	public int selectedSubElement;
	public string subFieldName;
	public List<LevelLimit> limit = null;
}

[Serializable]
public class EquipAnimationSignalData : AnimationSignalData
{
	public int replacementIndex;
}

[Serializable]
public class EquipEffectData : EffectData
{
	public int replacementIndex;
}

[Serializable]
public class EquipSoundData : SoundData
{
	public int replacementIndex;
}

[Serializable]
public class EquipSkillData : SkillData
{
	public int replacementIndex;
}

[Serializable]
public class EquipPassiveSkillData : PassiveSkillData
{
	public int replacementIndex;
}

[Serializable]
public class EquipProjectileData : ProjectileData
{
	public int replacementIndex;
}
#endregion

[Serializable]
[AddComponentMenu("Script/Skill/CharacterEquipSkillData/CharacterEquipSkillData")]
public class CharacterEquipSkillData : MonoBehaviour
{
	public List<EquipAnimationSignalData> 	animationSignalDataList 	= null;
	public List<EquipEffectData> 			effectList 					= null;
	public List<EquipSoundData> 			soundList 					= null;
	public List<EquipSkillData> 			skillList 					= null;
	public List<EquipPassiveSkillData> 		passiveSkillList 			= null;
	public List<EquipPassiveSkillData> 		leaderSkillList 			= null;
	public List<EquipProjectileData>		projectileDataList			= null;
	public List<LevelVariation> 			levelVariationList 			= null;

	/// <summary>
	/// Keeps only limit entries whose lv equals limitLv, so afterwards each variation holds just
	/// that level's values. Entries for other levels are removed from the list itself.
	/// </summary>
	public void ApplyLimitList( int limitLv )
	{
		foreach (LevelVariation lv in levelVariationList) {
			lv.limit.RemoveAll( item => item.lv != limitLv );
		}
	}

	/// <summary>
	/// Takes the first variation of the given type whose fieldName is "coolTime". It parses
	/// limit[a_index] with the invariant culture, so "1.5" reads as 1.5 on any device locale.
	/// a_index is a position in limit, not a level value. -1 means no such variation exists.
	/// </summary>
	public float FindCoolTime( int a_index, memberDataType a_eDataType )
	{
		for( int i = 0; i < levelVariationList.Count; ++i )
		{
			LevelVariation item = levelVariationList[i];
			if( null != item && a_eDataType == item.dataListType && "coolTime" == item.fieldName )
			{
				return float.Parse( item.limit[a_index].value, System.Globalization.CultureInfo.InvariantCulture );
			}
		}

		return -1.0f;
	}

	/// <summary>
	/// Maps the type to its list and returns the item at index when Valid accepts it. Otherwise, or
	/// for a type not listed here, it returns null. The item returned is the list's own instance,
	/// so reflection writes through it change this component's data.
	/// </summary>
	public object GetData(memberDataType type , int index)
	{
		switch( type )
		{
		case memberDataType.AnimationSignalData:
			if( animationSignalDataList.Valid(index) )
				return animationSignalDataList[index];
			else
				break;
		case memberDataType.EffectData:
			if( effectList.Valid(index) )
				return effectList[index];
			else
				break;
		case memberDataType.SoundData :
			if( soundList.Valid(index) )
				return soundList[index];
			else
				break;
		case memberDataType.SkillData :
			if( skillList.Valid(index) )
				return skillList[index];
			else
				break;
		case memberDataType.PassiveSKillData :
			if( passiveSkillList.Valid(index) )
				return passiveSkillList[index];
			else
				break;
		case memberDataType.LeaderSkillData :
			if( leaderSkillList.Valid(index) )
				return leaderSkillList[index];
			else
				break;
		case memberDataType.ProjectileData:
			if( projectileDataList.Valid(index) )
				return projectileDataList[index];
			else
				break;
			
		}
		
		return null;
	}

	public void ApplyLimitLvOption(int limitLv)
	{
		foreach (LevelVariation lv in levelVariationList) {
			// Only the first limit entry with this level is applied. Variations with no entry for
			// the level are skipped entirely.
			LevelLimit ll = lv.limit.Find((LevelLimit data) => data.lv == limitLv);
			
			if(null != ll)
			{
				object c = GetData(lv.dataListType,lv.selectedElement);
				
				if (c != null)
				{
					// Plain name lookup with default binding flags, so only public instance fields
					// match. When none matches, the property branch below is tried instead.
					FieldInfo fi = c.GetType().GetField(lv.fieldName);

					if (fi != null)
					{
						// fieldname으로 fieldinfo를 찾는 귀찮은 일을 줄이기 위해 만듦.
						if( fi.FieldType == typeof(AddDamageByAttackType) )
						{
							LimitLvOption_Base<AddDamageByAttackType>( lv, ref fi, ref c );						
						}
						else if( fi.FieldType == typeof(AddDamageByShadow) )
						{
							LimitLvOption_Base<AddDamageByShadow>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(AddDamageByClassType) )
						{
							LimitLvOption_Base<AddDamageByClassType>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(BuffData2) )
						{
							LimitLvOption_Base<BuffData2>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(List<BuffData2>) )
						{
							LimitLvOption_List<BuffData2>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(List<OptionableSkillMoveData>) )
						{
							LimitLvOption_List<OptionableSkillMoveData>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(List<OptionableNextAniData>) )
						{
							LimitLvOption_List<OptionableNextAniData>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(List<FrameCharacterDropObjectData>) )
						{
							LimitLvOption_List<FrameCharacterDropObjectData>( lv, ref fi, ref c );
						}
						else if( fi.FieldType == typeof(List<passiveCharacterDropObjectData>) )
						{
							LimitLvOption_List<passiveCharacterDropObjectData>( lv, ref fi, ref c );
						}

						// After a redirect above, fi and c name the nested member and its owner,
						// so the write lands inside the composite. Example: fieldName naming a
						// List<BuffData2> field, selectedSubElement 1 and subFieldName naming a
						// float field sets that float on the list's second buff. Member types
						// other than int, float and string are not written.
						switch (fi.FieldType.ToString())
						{
						case "System.Int32":
							try
							{
								// Text that is not a whole number logs the FormatException and
								// leaves the field unchanged.
								fi.SetValue(c, Convert.ToInt32(ll.value));
							}
							catch (FormatException e)
							{
								Debug.LogError(e);
							}
							break;
						case "System.Single":
							try
							{
								// The invariant culture keeps "0.5" meaning one half regardless of
								// the device's decimal separator.
								fi.SetValue(c, Convert.ToSingle(ll.value, System.Globalization.CultureInfo.InvariantCulture));
							}
							catch (FormatException e)
							{
								Debug.LogError(e);
							}
							break;
						case "System.String":
							fi.SetValue(c, ll.value);
							break;
						}
					}
					else
					{
						// The property path does no nested redirect and only converts int, float
						// and string properties.
						PropertyInfo pi = c.GetType().GetProperty(lv.fieldName);
						if (pi != null)
						{
							switch (pi.PropertyType.ToString())
							{
							case "System.Int32":
								try
								{
									pi.SetValue(c, Convert.ToInt32(ll.value), null);
								}
								catch (FormatException e)
								{
									Debug.LogError(e);
								}
								break;
							case "System.Single":
								try
								{
									pi.SetValue(c, Convert.ToSingle(ll.value, System.Globalization.CultureInfo.InvariantCulture), null);
								}
								catch (FormatException e)
								{
									Debug.LogError(e);
								}
								break;
							case "System.String" :
								pi.SetValue(c, ll.value, null);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Steps into a composite field. data becomes the field's current value and fi becomes that
	/// value's member named subFieldName.
	/// </summary>
	void LimitLvOption_Base<T>( LevelVariation lv, ref FieldInfo fi, ref object data ) 
	{
		T pre = (T)fi.GetValue(data);
		fi = pre.GetType().GetField( lv.subFieldName );
		data = pre;
	}

	/// <summary>
	/// Does the same redirect for a list field, using the item at selectedSubElement. If the list
	/// is null or the index is out of range, fi and data stay unchanged. The caller's conversion
	/// then sees a List type that matches no case, so nothing is written.
	/// </summary>
	void LimitLvOption_List<T>( LevelVariation lv, ref FieldInfo fi, ref object data ) 
	{
		List<T> list = (List<T>)fi.GetValue(data);
		if( null != list && true == list.Valid(lv.selectedSubElement) )
		{
			T pre = list[lv.selectedSubElement];
			fi = pre.GetType().GetField( lv.subFieldName );
			data = pre;
		}
	}
}
