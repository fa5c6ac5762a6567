/*
 * Allows the passive only while the owner's buff manager reports a debuff, querying HasDebuff with
 * a 0.0f argument.
 */
using UnityEngine;

namespace PassiveBehavior
{
    public class HasDebuff : Behavior
    {
        public HasDebuff() : base()
        {
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            if (ai_._buffManager.HasDebuff(0.0f))
            {
                return true;
            }
            return false;
        }
    }
}
