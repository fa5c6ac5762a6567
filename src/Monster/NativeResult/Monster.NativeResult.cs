/*
 * Holds plain result records for connecting to a channel and for selecting a channel connect
 * option, and the failure result also works out which player already has a channel from its
 * options list.
 */
using System.Collections.Generic;

namespace Monster.NativeResult
{
	public class NativeResult
	{
		public NativeResult()
		{
		}
	}

	public class Success_ConnectToChannel
	{
        public int channelCode;
		public string playerID;
		public string channelID;
	}

	public class Failed_ConnectToChannel
	{
		public int errorCode;
		public List<ConnectToChannelOption> options;

		[NonJsonMember]
		public string channelConnectedPID
		{
			get
			{
				if (options.IsNullOrEmpty())
				{
					return string.Empty;
				}

				// Picks the player ID of the first option with a non-empty channel ID, so options
				// [(A, no channel), (B, "c1")] yield B; an empty string comes back when no option
				// has one.
				for (int i = 0; i < options.Count; i++)
				{
					if (!string.IsNullOrEmpty(options[i].channelID))
					{
						return options[i].playerID;
					}
				}

				return string.Empty;
			}
		}
		public class ConnectToChannelOption
		{
			public string playerID;
			public string channelID;
		}
	}

    public class Success_SelectChannelConnectOption
    {
        public string playerID;
        public int selectedOptionType;
    }
}
