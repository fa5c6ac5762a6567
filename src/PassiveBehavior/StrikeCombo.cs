/*
 * Counts consecutive hits on one target, mapping a target that has an owner to that owner, and
 * activates once the count reaches condParam2. Each non-cancelled CheckActiveSkill sets
 * curTargetAI, and the condition override feeds it to SetTargetInfo, which updates combo before
 * the comparison. A successful activation resets the count and start time but keeps the remembered
 * target.
 */
using UnityEngine;

using Protocol;
using CustomDataStructure;

namespace PassiveBehavior
{
    public class StrikeCombo : Behavior
    {
        private AI curTargetAI = null;
        private AI targetAI = null;
        private int combo = 0; // combo 갯수
        private float comboStartTime = float.MinValue;

        public StrikeCombo() : base()
        {
        }
        
        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            if (_params.Length > 0)
            {
                bool bCancel = (bool)_params[0];
                
                if (false == bCancel)
                {
                    if (null != targetAI.GetOwnerAI())
                        curTargetAI = targetAI.GetOwnerAI();
                    else
                        curTargetAI = targetAI;

                    if (CheckPassiveUsable())
                    {
                        ActiveSkill(targetAI, hittedData);
                        ResetComboInfo();
                    }
                }
            }
            else
            {
                Debug.LogError("Invalid _params");
            }
        }

        private void ResetComboInfo()
        {
            combo = 0;
            comboStartTime = float.MinValue;
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            SetTargetInfo(curTargetAI);

            if (data_.condParam2 <= combo)
            {
                return true;
            }
            
            return false;
        }
        
        private void SetTargetInfo(AI target)
        {
            if (null == targetAI || targetAI != target)
            {
                combo = 1;
                comboStartTime = LevelScoreData.instance.elapsedTime;
                targetAI = target;
            }
            else
            {   
                // After ResetComboInfo the start is float.MinValue, so the gap is huge and the
                // next hit on the same target restarts the count at 1.
                float elapsedTime = LevelScoreData.instance.elapsedTime - comboStartTime;

                // The window runs from the first hit of the combo, not the last; e.g. condParam 3
                // with hits at times 0, 2 and 4 gives counts 1, 2, then 1 again.
                if (data_.condParam >= elapsedTime)
                {
                    combo++;
                }
                else
                {
                    combo = 1;
                    comboStartTime = LevelScoreData.instance.elapsedTime;
                }
            }
        }
    }
}
