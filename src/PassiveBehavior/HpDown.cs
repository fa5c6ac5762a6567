/*
 * Allows the passive while the owner is not transformed and its HP rate is at or below condParam;
 * a rate equal to condParam passes.
 */
namespace PassiveBehavior
{
    // -------------------------------------------------
    // HP% 하락시
    // -------------------------------------------------
    public class HpDown : Behavior
    {
        public HpDown() : base()
        {
        }

        protected override bool CheckPassiveUsable_Condition()
        {
            if (false == ai_.IsTransform && ai_.GetHPRate() <= data_.condParam)
                return true;

            return false;
        }
    }
}
