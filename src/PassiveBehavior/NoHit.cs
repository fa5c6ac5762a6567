/*
 * Runs a cooldown-timed passive keyed by passiveIndex_ in the owner's passiveTimeTable. The first
 * CheckPassiveUsable call after start or death never activates: it creates the timer through the
 * PROCESS_DAMAGE event when no entry exists, then sets isStartPassive_, and later calls defer to
 * the base check. SendEvent routes PROCESS_DAMAGE to ProcessDamage, which sets the entry to
 * cooldown plus buff delay and updates cooldown displays. It routes DIE to AIDie, which rearms the
 * first-call path once the owner is dead.
 */
using UnityEngine;

namespace PassiveBehavior
{
    public class NoHit : Behavior
    {
        private bool isStartPassive_ = false;

        public NoHit() : base()
        {
        }

        /// <summary>
        /// Builds a new array on every read, so no caller shares an instance with another.
        /// </summary>
        public static object[] PROCESS_DAMAGE_EVENT 
        {
            get 
            {
                return new object[1] { NoHitEventType.PROCESS_DAMAGE };
            }
        }

        public static object[] DIE_EVENT
        {
            get
            {
                return new object[1] { NoHitEventType.DIE };
            }
        }

        protected override bool CheckPassiveUsable()
        {
            if (false == isStartPassive_)
            {
                SkillTimeData timeData = GetTimeData();
                if (null == timeData)
                {
                    SendEvent(PROCESS_DAMAGE_EVENT);
                }

                isStartPassive_ = true;
                return false;
            }

            return base.CheckPassiveUsable();
        }

        public override void SendEvent(params object[] _params)
        {
            if(null != _params && _params.Length > 0)
            {
                // The cast throws if _params[0] is not a NoHitEventType, and values other than the
                // two handled cases are ignored.
                NoHitEventType type = (NoHitEventType)_params[0];
                switch (type)
                {
                    case NoHitEventType.PROCESS_DAMAGE:
                        ProcessDamage();
                        break;

                    case NoHitEventType.DIE:
                        AIDie();
                        break;
                }
                
            }
        }

        private void ProcessDamage()
        {
            SkillTimeData timeData = GetTimeData();

            float time = data_.coolTime;
            float delayTime = data_.GetDelayTime_byBuffData();

            // E.g. coolTime 10 and a buff delay of 2 give remainTime 12 with delayTime 2.
            float totalTime = time + delayTime;
            if (null == timeData)
            {
                timeData = new SkillTimeData();
                timeData.skillIndex = passiveIndex_;
                timeData.remainTime = totalTime;
                timeData.delayTime  = delayTime;
                timeData.passiveOff = false;

                ai_._skillManager.passiveTimeTable.Add(timeData);
            }
            else
            {
                timeData.remainTime  = totalTime;
                timeData.delayTime   = delayTime;
                timeData.passiveOff  = false;
            }
            
            bool isPvP = SharedData.IsPvPMode();
            bool isPlayer = ai_.IsPlayer();

            // Cooldown data goes to CooltimeManager only for the player outside PvP, while the
            // level UI icon is updated in every case.
            if( true != isPvP )
            {
                if( true == isPlayer )
                {
                    CooltimeManager.instance.SetMyPassiveSkillCooltime( ai_.csn, ai_._skillManager.passiveTimeTable );
                }
            }

            LevelUIManager.instance.SetCoolTimeBuffIconWithCsn(ai_.csn, passiveIndex_, ai_._skillManager.passiveTimeTable, true);
        }

        private void AIDie()
        {
            if (ai_.IsDieState())
            {
                isStartPassive_ = false;
            }
        }

        private SkillTimeData GetTimeData()
        {
            if (null != ai_)
            {
                return ai_._skillManager.passiveTimeTable.Find(x => x.skillIndex == passiveIndex_);
            }

            return null;
        }
    }
}
