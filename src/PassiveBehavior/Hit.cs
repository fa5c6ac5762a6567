/*
 * A hit behavior that changes only the debuff check: with condParam at 0 it uses the base debuff
 * test, and any other value passes.
 */
namespace PassiveBehavior
{
    // -------------------------------------------------
    // 피격시
    // -------------------------------------------------
    public class Hit : Behavior
    {
        public Hit() : base()
        {
        }

        protected override bool CheckPassiveUsable_Debuff()
        {
            //condParam == 0f(해로운 효과) 
            if (data_.condParam == 0f)
            {
                return base.CheckPassiveUsable_Debuff();

            }

            return true;
        }
    }
}
