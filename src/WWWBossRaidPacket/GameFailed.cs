/*
 * Holds a failed boss raid reply: an error code, the server time and a Detail that repeats the
 * time and gives the updated play count, keyed raid_play_count, with its Int64 reset time.
 */
using System;
using Monster;

namespace WWWBossRaidPacket
{
    public class GameFailed : CommonResPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyLong("now")]
        public Int64 now;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            [PropertyLong("now")]
            public Int64 now;

            [PropertyInt("raid_play_count")]
            public int play_count;

            [PropertyLong("raid_play_count_reset_dt")]
            public Int64 play_count_reset_dt;
        }
    }
}
