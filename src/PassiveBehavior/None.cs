/*
 * A behavior that overrides nothing, so all its checks and actions come from the base.
 */
using CustomDataStructure;

namespace PassiveBehavior
{
    public class None : Behavior
    {
        public None() : base()
        {
        }
    }
}
