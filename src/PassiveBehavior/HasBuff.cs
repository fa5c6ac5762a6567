/*
 * Allows the passive only while the owner's buff manager reports a buff, querying HasBuff with a
 * 0.0f argument.
 */
using UnityEngine;

namespace PassiveBehavior
{
    public class HasBuff : Behavior
    {
        public HasBuff() : base()
        {
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            if (ai_._buffManager.HasBuff(0.0f))
            {
                return true;
            }

            return false;
        }
    }
}
