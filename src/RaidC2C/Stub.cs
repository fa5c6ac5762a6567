/*
 * Dispatches incoming remote calls, by their RmiID, to one of three replaceable handler delegates:
 * SyncHP, SyncDamage and SyncData. ProcessReceivedMessage reads the ID, then unmarshals that
 * call's argument from the same message. It builds an RmiContext from the received packet and
 * invokes the handler, wrapped in optional call logging and before/after profiling callbacks.
 * Callers receive calls by assigning the public delegate fields; until they do, the defaults
 * return false and a not-implemented warning is shown. An unreadable or unknown ID leaves the
 * message's read position unchanged and returns false.
 */
using System;

namespace RaidC2C
{
	// Stub of remote method call. Auto-generated code. Do not modify
	internal class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// Names reported in the profiling summaries for each call.
		/// </summary>
		private const string RmiName_SyncHP = "";
		private const string RmiName_SyncDamage = "";
		private const string RmiName_SyncData = "";
		private const string RmiName_First = "";

		/// <summary>
		/// No-op defaults, so the profiling hooks can be invoked without a null check; assign your
		/// own to receive timing summaries.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate((Nettention.Proud.AfterRmiSummary summary) => {return;});
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate((Nettention.Proud.BeforeRmiSummary summary) => {return;});
				/// <summary>
				/// Handler signature for call 50001; the return value says whether the call was
				/// handled, and false makes the stub show a not-implemented warning.
				/// </summary>
				public delegate bool SyncHPDelegate(
			Nettention.Proud.HostID remote, 
			Nettention.Proud.RmiContext rmiContext, 
			long hp);
		/// <summary>
		/// The default handlers return false, so a call that arrives before a handler is assigned
		/// is still consumed but logs a not-implemented warning.
		/// </summary>
		public SyncHPDelegate SyncHP = new SyncHPDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long hp ) =>{return false;});
		
		public delegate bool SyncDamageDelegate(
			Nettention.Proud.HostID remote, 
			Nettention.Proud.RmiContext rmiContext, 
			System.Collections.Generic.List<SR_DAMAGE_SYNC_DATA> datas);
		public SyncDamageDelegate SyncDamage = new SyncDamageDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<SR_DAMAGE_SYNC_DATA> datas ) =>{return false;});
		
		public delegate bool SyncDataDelegate(
			Nettention.Proud.HostID remote, 
			Nettention.Proud.RmiContext rmiContext, 
			SR_SYNC_DATA sync_data);
		public SyncDataDelegate SyncData = new SyncDataDelegate((Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, SR_SYNC_DATA sync_data ) =>{return false;});
		
		/// <summary>
		/// Returns true whenever the ID matches one of the three calls, even if the handler
		/// returned false; returns false, with the read offset restored, when the ID cannot be read
		/// or is not one of them.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A missing sender only triggers a warning; processing continues with the message.
			if(remote == Nettention.Proud.HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(remote);
			}
			Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
			// Saved so reading the ID can be undone when the message is not one of this stub's
			// calls.
			int __msgReadOffset = __msg.ReadOffset;
			Nettention.Proud.RmiID __rmiId;
			if( !__msg.Read(out __rmiId) )
			{
				__msg.ReadOffset = __msgReadOffset;
				return false;
			}
			switch( __rmiId )
			{
				case (Nettention.Proud.RmiID)50001:
				{
					// The context carries the packet's sender, relay flag, encryption and
					// compression modes plus the caller's hostTag to the handler.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					long hp;
					Nettention.Proud.Marshaler.Read(__msg, out hp);
					// Runs once the argument has been read and before any handler code sees it.
					base.core.PostCheckReadMessage(__msg, string.Empty);
					// When enabled, the argument's text form, followed by a comma, is passed to
					// NotifyCallFromStub.
					if( enableNotifyCallFromStub )
					{
						string __log = String.Empty;
						__log += hp.ToString() + ",";
						NotifyCallFromStub(__rmiId, "", __log);
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.BeforeRmiSummary __bs = new Nettention.Proud.BeforeRmiSummary();
						__bs.rmiID = (Nettention.Proud.RmiID)50001;
						__bs.rmiName = RmiName_SyncHP;
						__bs.hostID = remote;
						__bs.hostTag = hostTag;
						BeforeRmiInvocation(__bs);
					}
					// Start time in milliseconds, taken even when profiling is off; for example, a
					// start of 1000 and an end of 1012 give an elapsedTime of 12.
					long __ret = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __retAny = SyncHP(
						remote, 
						rmiContext, 
						hp);
					// False means the handler was never replaced or declined the call; the method
					// still returns true below.
					if(!__retAny)
					{
						base.core.ShowNotImplementedRmiWarning("");
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.AfterRmiSummary __as = new Nettention.Proud.AfterRmiSummary();
						__as.rmiID = (Nettention.Proud.RmiID)50001;
						__as.rmiName = RmiName_SyncHP;
						__as.hostID = remote;
						__as.hostTag = hostTag;
						__as.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret;
						AfterRmiInvocation(__as);
					}
					break;
				}
				case (Nettention.Proud.RmiID)50002:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					System.Collections.Generic.List<SR_DAMAGE_SYNC_DATA> datas;
					// The list argument is read through rsmar, while hp used the built-in
					// Marshaler.
					rsmar.Read(__msg, out datas);
					base.core.PostCheckReadMessage(__msg, string.Empty);
					if( enableNotifyCallFromStub )
					{
						string __log = String.Empty;
						__log += datas.ToString() + ",";
						NotifyCallFromStub(__rmiId, "", __log);
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.BeforeRmiSummary __bs = new Nettention.Proud.BeforeRmiSummary();
						__bs.rmiID = (Nettention.Proud.RmiID)50002;
						__bs.rmiName = RmiName_SyncDamage;
						__bs.hostID = remote;
						__bs.hostTag = hostTag;
						BeforeRmiInvocation(__bs);
					}
					long __ret = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __retAny = SyncDamage(
						remote, 
						rmiContext, 
						datas);
					if(!__retAny)
					{
						base.core.ShowNotImplementedRmiWarning("");
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.AfterRmiSummary __as = new Nettention.Proud.AfterRmiSummary();
						__as.rmiID = (Nettention.Proud.RmiID)50002;
						__as.rmiName = RmiName_SyncDamage;
						__as.hostID = remote;
						__as.hostTag = hostTag;
						__as.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret;
						AfterRmiInvocation(__as);
					}
					break;
				}
				case (Nettention.Proud.RmiID)50003:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					SR_SYNC_DATA sync_data;
					// The struct argument is read through rsmar, like the list in the previous
					// case.
					rsmar.Read(__msg, out sync_data);
					base.core.PostCheckReadMessage(__msg, string.Empty);
					if( enableNotifyCallFromStub )
					{
						string __log = String.Empty;
						__log += sync_data.ToString() + ",";
						NotifyCallFromStub(__rmiId, "", __log);
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.BeforeRmiSummary __bs = new Nettention.Proud.BeforeRmiSummary();
						__bs.rmiID = (Nettention.Proud.RmiID)50003;
						__bs.rmiName = RmiName_SyncData;
						__bs.hostID = remote;
						__bs.hostTag = hostTag;
						BeforeRmiInvocation(__bs);
					}
					long __ret = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __retAny = SyncData(
						remote, 
						rmiContext, 
						sync_data);
					if(!__retAny)
					{
						base.core.ShowNotImplementedRmiWarning("");
					}
					if( enableStubProfiling )
					{
						Nettention.Proud.AfterRmiSummary __as = new Nettention.Proud.AfterRmiSummary();
						__as.rmiID = (Nettention.Proud.RmiID)50003;
						__as.rmiName = RmiName_SyncData;
						__as.hostID = remote;
						__as.hostTag = hostTag;
						__as.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret;
						AfterRmiInvocation(__as);
					}
					break;
				}
				default:
					// Unknown ID: restore the offset so the message reads as it did on entry, and
					// report it as not handled.
					__msg.ReadOffset = __msgReadOffset;
					return false;
			}
			return true;
		}

		/// <summary>
		/// The ID list is taken from Common.RmiIDList rather than built here.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList {get{ return Common.RmiIDList; }}
	}
}
