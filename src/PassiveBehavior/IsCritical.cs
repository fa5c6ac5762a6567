/*
 * Fires the passive on critical hits. CheckActiveSkill stores the second flag of _params in
 * bCritical, which the condition override returns, and skips activation when the first flag marks
 * a cancel.
 */
using UnityEngine;

namespace PassiveBehavior
{
    public class IsCritical : Behavior
    {
        // 크리티컬 체크 bool 값
        private bool bCritical = false;

        public IsCritical() : base()
        {
        }

        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            // Needs both flags; with fewer it logs an error and bCritical keeps its last value.
            if (_params.Length > 1)
            {
                bool bCancel = (bool)_params[0];
                bCritical = (bool)_params[1];

                if (false == bCancel)
                {
                    if (CheckPassiveUsable())
                    {
                        ActiveSkill(targetAI, hittedData);
                    }
                }
            }
            else
            {
                Debug.LogError("Invalid _params");
            }
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            // 크리티컬 체크 bool 값
            if (bCritical)
            {
                return true;
            }
            return false;
        }
    }
}
