// Stand-in for the small value types of the Nettention ProudNet RMI library (HostID, RmiID,
// ErrorType, ThreadModel, ErrorInfo, ByteArray, Vector3, RmiContext, the profiling summaries and
// PreciseCurrentTime), written from what the game's code uses.

namespace Nettention.Proud
{
	/// <summary>Identifies a peer: 0 is nobody, 1 the server, clients get numbers from the server.</summary>
	public enum HostID
	{
		HostID_None = 0,
		HostID_Server = 1,
	}

	/// <summary>Number of a remote call; written first in every RMI message.</summary>
	public enum RmiID : ushort
	{
		RmiID_None = 0,
	}

	public enum ErrorType
	{
		Ok = 0,
		TCPConnectFailure = 1,
		DisconnectFromRemote = 2,
		ErrorType_Ok = Ok,
		ErrorType_TCPConnectFailure = TCPConnectFailure,
	}

	/// <summary>Accepted for the callers' sake; events are always delivered by FrameMove.</summary>
	public enum ThreadModel
	{
		ThreadModel_MultiThreaded = 1,
		AllowMultipleThread = ThreadModel_MultiThreaded,
		CreateNew = ThreadModel_MultiThreaded,
	}

	public enum EncryptMode
	{
		EM_None = 0,
	}

	public enum CompressMode
	{
		CM_None = 0,
	}

	public class ErrorInfo
	{
		public ErrorType errorType = ErrorType.Ok;
		public string comment = string.Empty;

		public override string ToString()
		{
			return errorType.ToString() + (string.IsNullOrEmpty(comment) ? string.Empty : " " + comment);
		}
	}

	/// <summary>Bytes handed to the join and P2P handlers; this stand-in's are always empty.</summary>
	public class ByteArray
	{
	}

	public struct Vector3
	{
		public double x;
		public double y;
		public double z;
	}

	/// <summary>How a call is sent, and on the receiving side how it arrived.</summary>
	public class RmiContext
	{
		public HostID sentFrom = HostID.HostID_None;
		public bool relayed;
		public object hostTag;
		public EncryptMode encryptMode = EncryptMode.EM_None;
		public CompressMode compressMode = CompressMode.CM_None;
		public double forceRelayThresholdRatio;

		/// <summary>A fresh context each time, so a caller may change its copy freely.</summary>
		public static RmiContext ReliableSend { get { return new RmiContext(); } }
		public static RmiContext SecureReliableSend { get { return new RmiContext(); } }
	}

	public class BeforeRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
	}

	public class AfterRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
		public long elapsedTime;
	}

	public static class PreciseCurrentTime
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		public static long GetTimeMs()
		{
			return clock.ElapsedMilliseconds;
		}
	}
}
