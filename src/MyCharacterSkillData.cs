/*
 * Holds skill display data as a few integer fields plus one Data entry per CHAR_SKILL_DATA_TYPE.
 * Data can be built from an icon name, an active or passive skill record, or a pet ability. Each
 * form sets the icon texture and extracts a number from its name, and the pet form can also
 * rewrite the description to preview an enchant-level change. SetCoolTime afterwards overrides the
 * cooldown from training levels and flags when the trained value is lower. The comparer lets the
 * enum key the dictionary with equality by value and its underlying integer as hash.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Nettention.Proud;
using Monster;

public class CharSkillDataTypeComparer : IEqualityComparer<CHAR_SKILL_DATA_TYPE>
{
    #region Interface

    public bool Equals(CHAR_SKILL_DATA_TYPE lhs, CHAR_SKILL_DATA_TYPE rhs)
    {
        return lhs == rhs;
    }

    public int GetHashCode(CHAR_SKILL_DATA_TYPE obj)
    {
        // The hash is the enum's underlying integer value.
        return (int)obj;
    }

    #endregion // Interface
}

public class MyCharacterSkillData
{
    public int idx;
    public int character;
    public int skillIndex = -1;
	public int enchant_lv = 0;
    /// <summary>
    /// Keyed by data type; the code shown looks up BASE and EXCLUSIVE entries.
    /// </summary>
    public Dictionary<CHAR_SKILL_DATA_TYPE, Data> datas = new Dictionary<CHAR_SKILL_DATA_TYPE, Data>(new CharSkillDataTypeComparer());
   
    public class Data
    {
        public Texture icon;

        public int iconNumber;

        public float cooltime;

        public bool bcooltimecolor;

        public string toolTipKey = string.Empty;

        public string desc = string.Empty;

        /// <summary>
        /// A null or empty icon name leaves icon null and iconNumber 0. Otherwise the texture is
        /// loaded from ui/skillIcons and the number is read from the name.
        /// </summary>
        public Data(string icon_, string desc_ = "", string key_ = "")
        {
            if(false == string.IsNullOrEmpty(icon_))
            {
                icon = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", icon_));
                iconNumber = CommonUtil.GetNumberFromString(icon_);
            }

            desc = desc_;
            toolTipKey = key_;
        }

        /// <summary>
        /// A null record leaves every field at its default except toolTipKey. The record's texture
        /// is used as is rather than loaded.
        /// </summary>
        public Data(SkillData data, string key = "")
        {
            if(null != data)
            {
                if((null != data.skillIcon))
                {
                    icon = data.skillIcon;
                    iconNumber = CommonUtil.GetNumberFromString(data.skillIcon.name);
                }

                cooltime = data.coolTime;
                bcooltimecolor = false;
            }

            toolTipKey = key;
        }

        public Data(PassiveSkillData data, string key = "")
        {
            if(null != data)
            {
                if(null != data.skillIcon)
                {
                    icon = data.skillIcon;
                    iconNumber = CommonUtil.GetNumberFromString(data.skillIcon.name);
                }

                // The cooldown shows as 0 unless the passive record asks for it to be viewed.
                cooltime = data.viewCooltime ? data.coolTime : 0;
                bcooltimecolor = false;
            }

            toolTipKey = key;
        }

		/// <summary>
		/// With null data every field keeps its default, including toolTipKey.
		/// </summary>
		public Data(PetAbilityData data, int enchantLv = 0, int nextEnchantLv = -1, string key = "", bool isNew = false)
		{
			if(null != data)
			{
				if(false == string.IsNullOrEmpty(data.icon))
				{
					icon = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", data.icon));
					iconNumber = CommonUtil.GetNumberFromString(data.icon);
				}

				toolTipKey = key;

				desc = data.GetSkillDescription(enchantLv);

				// No next level (-1) or an unchanged level keeps the plain description, unless
				// isNew asks for the new-skill wording.
				if(-1 == nextEnchantLv || enchantLv == nextEnchantLv)
				{
					if(false == isNew)
					{
						return;
					}
				}

                StringBuilder builder = new StringBuilder();

                // At the maximum enchant level with a next level of 0, or for a new ability, the
                // new-skill text is used with desc as its argument.
                if ((CommonConst.PET_SPRITE_MAX_ENCHANT_LV == enchantLv && 0 == nextEnchantLv) || isNew)
                {
                    builder.AppendFormat(Localization.Localize("PET_ENCHANT_UNIQUE_RARE_NEW"), desc);
                }
                else
                {
                    int nextEnchantLvValue = data.GetSkillEnchantLvValue(nextEnchantLv);
                    int currEnchantLvValue = data.GetSkillEnchantLvValue(enchantLv);

                    // The difference between the two levels' values picks the wording. A gain,
                    // such as 10 to 15, passes 5 to the level-up text. A loss, such as 15 to 10,
                    // appends EQUIPABIL_UP_VALUE with 5. Equal values keep desc.
                    if (0 < (nextEnchantLvValue - currEnchantLvValue))
                    {
                        builder.AppendFormat(Localization.Localize("PET_ENCHANT_LVUP"), desc, (nextEnchantLvValue - currEnchantLvValue));
                    }
                    else if (0 > (nextEnchantLvValue - currEnchantLvValue))
                    {
                        builder.Append(desc).AppendFormat(Localization.Localize("EQUIPABIL_UP_VALUE"), (currEnchantLvValue - nextEnchantLvValue));
                    }
                    else
                    {
                        builder.Append(desc);
                    }
                }

                desc = builder.ToString();
			}
		}

        /// <summary>
        /// Only training entries of the given type whose id equals skillIndex count; a null list
        /// changes nothing.
        /// </summary>
        public void SetCoolTime(List<CharTrainingData> list, List<SkillLevelVariation> skillLevelVariation, int skillIndex, TRAINING_TYPE type)
        {
            if (list == null)
            {
                return;
            }
	
            for (int i = 0, end = list.Count; i < end; ++i)
            {
                CharTrainingData tdata = list[i];
                if (type == tdata.training_type && tdata.id == skillIndex)
                {
					// The variation whose level equals the trained value supplies the override; if
					// none is found, nothing changes.
					SkillLevelVariation skill = skillLevelVariation.Find((SkillLevelVariation d) => { return (d.level == tdata.value); });
					
                    if (skill != null)
                    {
                        for(int j = 0, end_j = skill.elements.Count; j < end_j; ++j)
                        {
                            SkillLevelElement element = skill.elements[j];
                            if (element != null && element.fieldName.Equals("coolTime"))
                            {
                                int value = System.Convert.ToInt32(element.value);
                                // A trained cooldown below the current one sets bcooltimecolor,
                                // for example 12 down to 10. The flag is never cleared here, and
                                // any later match overwrites cooltime again.
                                if (this.cooltime > value)
                                {
                                    bcooltimecolor = true;
                                }
                                cooltime = value;
                            }
                        }
                    }
                }
            }
        }
    }
}
