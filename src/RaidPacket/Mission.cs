using Monster;

namespace RaidPacket
{
    /// <summary>
    /// A mission's progress as the raid, beyond-equipment and enchant replies send it (an entry of their
    /// "mission_list"). A key missing from an entry leaves its default: count -1 (no count sent), both
    /// flags false.
    /// </summary>
    public class Mission
    {
        [PropertyInt("mission_id")]
        public int mission_id;

        [PropertyInt("acc_cnt")]
        public int acc_cnt = -1;

        [PropertyBool("reward_yn")]
        public bool reward_yn = false;

        [PropertyBool("accomplish_yn")]
        public bool accomplish_yn = false;
    }
}
