/*
 * Activates the passive when the integer passed in _params[0] satisfies condParam. That integer is
 * stored in compIndex before CheckPassiveUsable runs the condition override.
 */
using System;
using UnityEngine;


namespace PassiveBehavior
{
    public class UseSkill : Behavior
    {
        /// <summary>
        /// Starts at -1 and keeps the last value received.
        /// </summary>
        private int compIndex = -1;

        public UseSkill() : base()
        {
        }

        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            if (_params.Length > 0)
            {
                compIndex = (int)_params[0];

                if ( true == CheckPassiveUsable() )
                {
                    this.ActiveSkill( targetAI, hittedData );
                }
            }
            else
            {
                Debug.LogError("Invalid _params");
            }
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            // condParam is rounded to an integer. An exact match passes, -1 accepts any value, and
            // -2 accepts any value except 0; e.g. condParam -2 with compIndex 3 passes.
            int conditionParam = Convert.ToInt32(data_.condParam);

            if (conditionParam == compIndex)
            {
                return true;
            }
            //condParam == -1 일때 동작
            else if (conditionParam == -1)
            {
                return true;
            }
            //condParam == -2 일때 동작
            else if (conditionParam == -2 && compIndex != 0)
            {
                return true;
            }
            return false;
        }
    }
}
