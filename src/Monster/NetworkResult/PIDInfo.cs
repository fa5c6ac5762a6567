namespace Monster.NetworkResult
{
	/// <summary>What one game server holds for a platform id: the nickname and the last login time.</summary>
	public class PIDInfo
	{
		public string nickname;

		/// <summary>Last login, in seconds since 1970 (UTC).</summary>
		public long lastlogin;
	}
}
