namespace Monster.NetworkResult
{
	/// <summary>Reply of a server asked which account it holds for the current platform id.</summary>
	public class PIDInfos : NetworkResult
	{
		public class Detail
		{
			/// <summary>Null when the server has no account for the id.</summary>
			public PIDInfo currentPIDInfo;
		}

		public Detail detail;
	}
}
