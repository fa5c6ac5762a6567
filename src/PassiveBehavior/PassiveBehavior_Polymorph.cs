/*
 * Reacts to a polymorph on the target. After a first CheckPassiveUsable pass, it looks up the
 * target's Polymorph buff and compares its param1 with each integer in the comma-separated
 * condParamString. On a match, _params[0] tells whether the polymorph has ended. An ended
 * polymorph activates the passive only if one of this passive's buff types is a cancel type;
 * otherwise activation needs only another CheckPassiveUsable pass.
 */
using System;
using UnityEngine;

namespace PassiveBehavior
{
    public class PassiveBehavior_Polymorph : Behavior
    {
        public PassiveBehavior_Polymorph() : base()
        {
        }

        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            if (CheckPassiveUsable())
            {
                BuffData buffData = targetAI._buffManager.GetBuffData(BuffType.Polymorph);

                if (targetAI._buffManager.IsExist(BuffType.Polymorph) && buffData != null)
                {
                    string paramString = data_.condParamString;
                    // Entries that do not parse as integers are skipped; e.g. "5,x,5" with param1
                    // 5 matches twice, so the activation path can run twice in one call.
                    string[] strValues = paramString.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    for(int i = 0; i < strValues.Length; i++)
                    {
                        int checkedValue;

                        if(int.TryParse(strValues[i], out checkedValue))
                        {
                            if(checkedValue == buffData.param1)
                            {
                                // Read only after a match, so _params may be empty when no value
                                // matches.
                                bool isPolymorphEnd = (bool)_params[0];

                                if (isPolymorphEnd)
                                {
                                    if (data_ != null)
                                    {
                                        if (BuffManager.IsCancel(data_.buffData.type) || BuffManager.IsCancel(data_.buffData2.type))
                                        {
                                            if (CheckPassiveUsable())
                                            {
                                                ActiveSkill(targetAI, hittedData);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (CheckPassiveUsable())
                                    {
                                        ActiveSkill(targetAI, hittedData);
                                    }
                                }
                            }
                        }
                    }
                }
            }   
        }
    }
}
