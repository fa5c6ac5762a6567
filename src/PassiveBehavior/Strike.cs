/*
 * A strike passive with two gates. CheckActiveSkill lets a cancel event through only when this
 * passive's own buff or second buff is a cancel type, while ordinary events need just
 * CheckPassiveUsable. The debuff check uses the base test only when condParam is 0, and any other
 * value passes.
 */
using UnityEngine;

namespace PassiveBehavior
{
    public class Strike : Behavior
    {
        public Strike() : base()
        {
        }

        public override void CheckActiveSkill(AI targetAI, HitData hittedData, params object[] _params)
        {
            // An empty _params logs an error and activates nothing; _params[0] must be a bool.
            if (_params.Length > 0)
            {
                bool bCancel = (bool)_params[0];

                if (bCancel)
                {
                    if (null != data_)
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
            else
            {
                Debug.LogError("Invalid _params");
            }
        }

        protected override bool CheckPassiveUsable_Debuff()
        {
            //condParam == 0f(해로운 효과) or 1f(이로운 효과)
            if (data_.condParam == 0f)
            {
                return base.CheckPassiveUsable_Debuff();
            }

            return true;
        }
    }
}
