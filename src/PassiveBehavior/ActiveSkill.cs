/*
 * Fires the inherited passive only when an enemy caster's skill carries a buff type listed in the
 * configuration. Init, run from OnSet, parses data_.condParamString into m_buffTypeList.
 * CheckActiveSkill gathers the incoming skill's buff types and, on any overlap with that list,
 * passes its original arguments to the base CheckActiveSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CustomDataStructure;

namespace PassiveBehavior
{
    public class ActiveSkill : Behavior
    {
        /// <summary>
        /// Distinct buff types from the comma-separated condition string, filled by Init.
        /// </summary>
        private List<BuffType> m_buffTypeList = new List<BuffType>();

        public ActiveSkill() : base()
        {
        }

        public override void OnSet()
        {
            Init();
        }

        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            // With a non-null targetAI these stay null, so no types are gathered and the base call
            // never happens; skill details come only from the Hashtable in _params[0].
            SkillData skillData = null;
            PassiveSkillData passiveSkillData = null;
            bool isSkillWithOutSkillData = false;

            if (null == targetAI)
            {
                if (null != _params && _params.Length > 0)
                {
                    Hashtable ht = _params[0] as Hashtable;
                    if (null != ht)
                    {
                        if (ht.ContainsKey("casterAI"))
                        {
                            // The caster found under "casterAI" replaces targetAI for the team
                            // check and for the base call.
                            targetAI = ht["casterAI"] as AI;
                        }
                        if (ht.ContainsKey("SkillData"))
                        {
                            skillData = ht["SkillData"] as SkillData;
                        }
                        if (ht.ContainsKey("PassiveSkillData"))
                        {
                            passiveSkillData = ht["PassiveSkillData"] as PassiveSkillData;
                        }
                    }
                }
            }

            // The caster must be on a different team from the owner ai_.
            if (null != targetAI && null != ai_ && targetAI.GetMyTeam() != ai_.GetMyTeam())
            {
                List<BuffType> buffTypes = new List<BuffType>();
                // SkillData takes precedence over PassiveSkillData, and duplicate types across
                // buffData, buffData2 and the sub-buffs collapse to one entry.
                if (null != skillData)
                {
                    AddBufftype(ref buffTypes, skillData.buffData.type);
                    AddBufftype(ref buffTypes, skillData.buffData2.type);
                    for (int i = 0; i < skillData.subBuffDatas.Count; ++i)
                    {
                        AddBufftype(ref buffTypes, skillData.subBuffDatas[i].type);
                    }
                }
                else if (null != passiveSkillData)
                {
                    AddBufftype(ref buffTypes, passiveSkillData.buffData.type);
                    AddBufftype(ref buffTypes, passiveSkillData.buffData2.type);
                }

                if (0 < buffTypes.Count)
                {
                    for (int i = 0; i < buffTypes.Count; ++i)
                    {
                        BuffType checkType = buffTypes[i];
                        if (m_buffTypeList.Contains(checkType))
                        {
                            // One overlap is enough, and later iterations cannot clear the flag.
                            isSkillWithOutSkillData = true;
                        }
                    }
                }
            }

            if (isSkillWithOutSkillData)
            {
                base.CheckActiveSkill(targetAI, hittedData, _params);
            }
        }

        /// <summary>
        /// Always true, leaving the buff-type match as this class's only added gate.
        /// </summary>
        protected override bool CheckPassiveUsable_Condition()
        {
            return true;
        }

        private void Init()
        {
            if (data_ == null)
            {
                Debug.LogError("data_ has null.");
                return;
            }

            String paramString = data_.condParamString;
            if (!String.IsNullOrEmpty(paramString))
            {
                // E.g. "3,,7,3" yields types 3 and 7 once each; a non-numeric entry makes
                // int.Parse throw, leaving the list partly filled.
                string[] strValues = paramString.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (null != strValues)
                {
                    for (int i = 0; i < strValues.Length; ++i)
                    {
                        BuffType buffType = (BuffType)int.Parse(strValues[i]);
                        if (!m_buffTypeList.Contains(buffType))
                        {
                            m_buffTypeList.Add(buffType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends only types not yet present, so buffTypes has no duplicates.
        /// </summary>
        private void AddBufftype(ref List<BuffType> typeList, BuffType type)
        {
            if (!typeList.Contains(type))
            {
                typeList.Add(type);
            }
        }
    }
}
