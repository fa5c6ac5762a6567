/*
 * Packet holding an integer error code read under the "err" key and a "detail" object whose class
 * declares no members.
 */
using UnityEngine;
using Monster;

namespace RaidPacket
{
    public class CheckStartRaidCondition : IJsonPacket
    {
        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;

        public class Detail
        {
                        
        }
    }
}
