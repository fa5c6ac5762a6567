using System;
using Nettention.Proud;
namespace GameRoomServerC2C
{
	/// <summary>Automatically generated stub class. Do not edit.</summary>
	internal class Stub : RmiStub
	{
		#region delegate definitions for RMI callback methods declared in c++ IDL 
 public delegate bool AddBuffNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 caster_object_id, bool is_caster_transform, System.UInt64 target_object_id, bool is_target_transform, System.Int64 second_target_csn, System.Int16 skill_index, bool is_buff1st, bool is_buff2nd, System.Int32 reserve01, System.Int32 reserve02, bool is_buff_sub, System.Int32 sub_buff_index);
		 public delegate bool CharacterDropObjectDeleteNotifyDelegate(HostID remote, RmiContext rmiContext, System.Int64 drop_object_id);
		 public delegate bool CharacterDropObjectNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 position, System.Int16 skill_index, System.String drop_object_name, Nettention.Proud.Vector3 origin_position);
		 public delegate bool GameLeaveNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id);
		 public delegate bool GetHitInfoNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 hitter_object_id, System.Collections.Generic.List<PktHitInfo> hit_info_list);
		 public delegate bool SummonUseSkillNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.Int64 summon_csn, System.Int16 skill_index, Nettention.Proud.Vector3 position);
		 public delegate bool SyncMonsterPositionDelegate(HostID remote, RmiContext rmiContext, System.Collections.Generic.List<PktMonsterPositionInfo> monster_position_list);
		 public delegate bool SyncMoveMonsterDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, PktMovementInfo movement_info);
		 public delegate bool SyncMovePlayerDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, PktMovementInfo movement_info, bool is_joystick);
		 public delegate bool SyncStopMonsterDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 stop_position);
		 public delegate bool SyncStopPlayerDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 position);
		 public delegate bool TargetOnObjectNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.UInt64 target_object_id, System.Int16 skill_index, System.Int32 sub_ai_index);
		 public delegate bool UseSkillNotifyDelegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.Int16 skill_index, Nettention.Proud.Vector3 position);
 
		#endregion 
		#region delegate variables and attachment methods for those delegates
		public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) {};
		public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) {};
		public GameLeaveNotifyDelegate GameLeaveNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id) { return false; };
		public SyncMovePlayerDelegate SyncMovePlayer = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, PktMovementInfo movement_info, bool is_joystick) { return false; };
		public SyncStopPlayerDelegate SyncStopPlayer = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 position) { return false; };
		public SyncMoveMonsterDelegate SyncMoveMonster = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, PktMovementInfo movement_info) { return false; };
		public SyncStopMonsterDelegate SyncStopMonster = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 stop_position) { return false; };
		public UseSkillNotifyDelegate UseSkillNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.Int16 skill_index, Nettention.Proud.Vector3 position) { return false; };
		public SummonUseSkillNotifyDelegate SummonUseSkillNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.Int64 summon_csn, System.Int16 skill_index, Nettention.Proud.Vector3 position) { return false; };
		public GetHitInfoNotifyDelegate GetHitInfoNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 hitter_object_id, System.Collections.Generic.List<PktHitInfo> hit_info_list) { return false; };
		public AddBuffNotifyDelegate AddBuffNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 caster_object_id, bool is_caster_transform, System.UInt64 target_object_id, bool is_target_transform, System.Int64 second_target_csn, System.Int16 skill_index, bool is_buff1st, bool is_buff2nd, System.Int32 reserve01, System.Int32 reserve02, bool is_buff_sub, System.Int32 sub_buff_index) { return false; };
		public TargetOnObjectNotifyDelegate TargetOnObjectNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, System.UInt64 target_object_id, System.Int16 skill_index, System.Int32 sub_ai_index) { return false; };
		public SyncMonsterPositionDelegate SyncMonsterPosition = delegate(HostID remote, RmiContext rmiContext, System.Collections.Generic.List<PktMonsterPositionInfo> monster_position_list) { return false; };
		public CharacterDropObjectNotifyDelegate CharacterDropObjectNotify = delegate(HostID remote, RmiContext rmiContext, System.UInt64 object_id, Nettention.Proud.Vector3 position, System.Int16 skill_index, System.String drop_object_name, Nettention.Proud.Vector3 origin_position) { return false; };
		public CharacterDropObjectDeleteNotifyDelegate CharacterDropObjectDeleteNotify = delegate(HostID remote, RmiContext rmiContext, System.Int64 drop_object_id) { return false; };
		#endregion
		// RMI function names. Set to empty string if stub does not contain it.
		private const string RmiName_GameLeaveNotify = "";
		private const string RmiName_SyncMovePlayer = "";
		private const string RmiName_SyncStopPlayer = "";
		private const string RmiName_SyncMoveMonster = "";
		private const string RmiName_SyncStopMonster = "";
		private const string RmiName_UseSkillNotify = "";
		private const string RmiName_SummonUseSkillNotify = "";
		private const string RmiName_GetHitInfoNotify = "";
		private const string RmiName_AddBuffNotify = "";
		private const string RmiName_TargetOnObjectNotify = "";
		private const string RmiName_SyncMonsterPosition = "";
		private const string RmiName_CharacterDropObjectNotify = "";
		private const string RmiName_CharacterDropObjectDeleteNotify = "";
		private const string RmiName_First = "";

		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			HostID remote=pa.RemoteHostID;
			if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
			Message readOnlyMessage = pa.ReadOnlyMessage;
			int readOffset=readOnlyMessage.ReadOffset;
			RmiID rmiID=0;
			if(!readOnlyMessage.Read(out rmiID))
			{
				readOnlyMessage.ReadOffset=readOffset;
				return false;
			}
			switch((uint)rmiID)
			{
			case (uint)Common.GameLeaveNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_GameLeaveNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					NotifyCallFromStub((RmiID)Common.GameLeaveNotify,RmiName_GameLeaveNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.GameLeaveNotify;
					s.rmiName=RmiName_GameLeaveNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = GameLeaveNotify(remote, rmiContext , object_id );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_GameLeaveNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.GameLeaveNotify;
					s.rmiName=RmiName_GameLeaveNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SyncMovePlayer:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				PktMovementInfo movement_info;grmar.Read(readOnlyMessage, out movement_info);
				bool is_joystick;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_joystick);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SyncMovePlayer);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=movement_info.ToString()+",";
					rmiParamText+=is_joystick.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SyncMovePlayer,RmiName_SyncMovePlayer,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SyncMovePlayer;
					s.rmiName=RmiName_SyncMovePlayer;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SyncMovePlayer(remote, rmiContext , object_id, movement_info, is_joystick );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SyncMovePlayer);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SyncMovePlayer;
					s.rmiName=RmiName_SyncMovePlayer;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SyncStopPlayer:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				Nettention.Proud.Vector3 position;grmar.Read(readOnlyMessage, out position);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SyncStopPlayer);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=position.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SyncStopPlayer,RmiName_SyncStopPlayer,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SyncStopPlayer;
					s.rmiName=RmiName_SyncStopPlayer;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SyncStopPlayer(remote, rmiContext , object_id, position );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SyncStopPlayer);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SyncStopPlayer;
					s.rmiName=RmiName_SyncStopPlayer;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SyncMoveMonster:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				PktMovementInfo movement_info;grmar.Read(readOnlyMessage, out movement_info);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SyncMoveMonster);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=movement_info.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SyncMoveMonster,RmiName_SyncMoveMonster,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SyncMoveMonster;
					s.rmiName=RmiName_SyncMoveMonster;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SyncMoveMonster(remote, rmiContext , object_id, movement_info );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SyncMoveMonster);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SyncMoveMonster;
					s.rmiName=RmiName_SyncMoveMonster;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SyncStopMonster:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				Nettention.Proud.Vector3 stop_position;grmar.Read(readOnlyMessage, out stop_position);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SyncStopMonster);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=stop_position.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SyncStopMonster,RmiName_SyncStopMonster,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SyncStopMonster;
					s.rmiName=RmiName_SyncStopMonster;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SyncStopMonster(remote, rmiContext , object_id, stop_position );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SyncStopMonster);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SyncStopMonster;
					s.rmiName=RmiName_SyncStopMonster;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.UseSkillNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				System.Int16 skill_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out skill_index);
				Nettention.Proud.Vector3 position;grmar.Read(readOnlyMessage, out position);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_UseSkillNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=skill_index.ToString()+",";
					rmiParamText+=position.ToString()+",";
					NotifyCallFromStub((RmiID)Common.UseSkillNotify,RmiName_UseSkillNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.UseSkillNotify;
					s.rmiName=RmiName_UseSkillNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = UseSkillNotify(remote, rmiContext , object_id, skill_index, position );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_UseSkillNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.UseSkillNotify;
					s.rmiName=RmiName_UseSkillNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SummonUseSkillNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				System.Int64 summon_csn;Nettention.Proud.Marshaler.Read(readOnlyMessage, out summon_csn);
				System.Int16 skill_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out skill_index);
				Nettention.Proud.Vector3 position;grmar.Read(readOnlyMessage, out position);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SummonUseSkillNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=summon_csn.ToString()+",";
					rmiParamText+=skill_index.ToString()+",";
					rmiParamText+=position.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SummonUseSkillNotify,RmiName_SummonUseSkillNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SummonUseSkillNotify;
					s.rmiName=RmiName_SummonUseSkillNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SummonUseSkillNotify(remote, rmiContext , object_id, summon_csn, skill_index, position );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SummonUseSkillNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SummonUseSkillNotify;
					s.rmiName=RmiName_SummonUseSkillNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.GetHitInfoNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 hitter_object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out hitter_object_id);
				System.Collections.Generic.List<PktHitInfo> hit_info_list;grmar.Read(readOnlyMessage, out hit_info_list);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_GetHitInfoNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=hitter_object_id.ToString()+",";
					rmiParamText+=hit_info_list.ToString()+",";
					NotifyCallFromStub((RmiID)Common.GetHitInfoNotify,RmiName_GetHitInfoNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.GetHitInfoNotify;
					s.rmiName=RmiName_GetHitInfoNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = GetHitInfoNotify(remote, rmiContext , hitter_object_id, hit_info_list );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_GetHitInfoNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.GetHitInfoNotify;
					s.rmiName=RmiName_GetHitInfoNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.AddBuffNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 caster_object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out caster_object_id);
				bool is_caster_transform;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_caster_transform);
				System.UInt64 target_object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out target_object_id);
				bool is_target_transform;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_target_transform);
				System.Int64 second_target_csn;Nettention.Proud.Marshaler.Read(readOnlyMessage, out second_target_csn);
				System.Int16 skill_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out skill_index);
				bool is_buff1st;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_buff1st);
				bool is_buff2nd;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_buff2nd);
				System.Int32 reserve01;Nettention.Proud.Marshaler.Read(readOnlyMessage, out reserve01);
				System.Int32 reserve02;Nettention.Proud.Marshaler.Read(readOnlyMessage, out reserve02);
				bool is_buff_sub;Nettention.Proud.Marshaler.Read(readOnlyMessage, out is_buff_sub);
				System.Int32 sub_buff_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out sub_buff_index);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_AddBuffNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=caster_object_id.ToString()+",";
					rmiParamText+=is_caster_transform.ToString()+",";
					rmiParamText+=target_object_id.ToString()+",";
					rmiParamText+=is_target_transform.ToString()+",";
					rmiParamText+=second_target_csn.ToString()+",";
					rmiParamText+=skill_index.ToString()+",";
					rmiParamText+=is_buff1st.ToString()+",";
					rmiParamText+=is_buff2nd.ToString()+",";
					rmiParamText+=reserve01.ToString()+",";
					rmiParamText+=reserve02.ToString()+",";
					rmiParamText+=is_buff_sub.ToString()+",";
					rmiParamText+=sub_buff_index.ToString()+",";
					NotifyCallFromStub((RmiID)Common.AddBuffNotify,RmiName_AddBuffNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.AddBuffNotify;
					s.rmiName=RmiName_AddBuffNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = AddBuffNotify(remote, rmiContext , caster_object_id, is_caster_transform, target_object_id, is_target_transform, second_target_csn, skill_index, is_buff1st, is_buff2nd, reserve01, reserve02, is_buff_sub, sub_buff_index );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_AddBuffNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.AddBuffNotify;
					s.rmiName=RmiName_AddBuffNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.TargetOnObjectNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				System.UInt64 target_object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out target_object_id);
				System.Int16 skill_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out skill_index);
				System.Int32 sub_ai_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out sub_ai_index);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_TargetOnObjectNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=target_object_id.ToString()+",";
					rmiParamText+=skill_index.ToString()+",";
					rmiParamText+=sub_ai_index.ToString()+",";
					NotifyCallFromStub((RmiID)Common.TargetOnObjectNotify,RmiName_TargetOnObjectNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.TargetOnObjectNotify;
					s.rmiName=RmiName_TargetOnObjectNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = TargetOnObjectNotify(remote, rmiContext , object_id, target_object_id, skill_index, sub_ai_index );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_TargetOnObjectNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.TargetOnObjectNotify;
					s.rmiName=RmiName_TargetOnObjectNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.SyncMonsterPosition:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.Collections.Generic.List<PktMonsterPositionInfo> monster_position_list;grmar.Read(readOnlyMessage, out monster_position_list);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_SyncMonsterPosition);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=monster_position_list.ToString()+",";
					NotifyCallFromStub((RmiID)Common.SyncMonsterPosition,RmiName_SyncMonsterPosition,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.SyncMonsterPosition;
					s.rmiName=RmiName_SyncMonsterPosition;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = SyncMonsterPosition(remote, rmiContext , monster_position_list );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_SyncMonsterPosition);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.SyncMonsterPosition;
					s.rmiName=RmiName_SyncMonsterPosition;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.CharacterDropObjectNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.UInt64 object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out object_id);
				Nettention.Proud.Vector3 position;grmar.Read(readOnlyMessage, out position);
				System.Int16 skill_index;Nettention.Proud.Marshaler.Read(readOnlyMessage, out skill_index);
				System.String drop_object_name;Nettention.Proud.Marshaler.Read(readOnlyMessage, out drop_object_name);
				Nettention.Proud.Vector3 origin_position;grmar.Read(readOnlyMessage, out origin_position);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_CharacterDropObjectNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=object_id.ToString()+",";
					rmiParamText+=position.ToString()+",";
					rmiParamText+=skill_index.ToString()+",";
					rmiParamText+=drop_object_name.ToString()+",";
					rmiParamText+=origin_position.ToString()+",";
					NotifyCallFromStub((RmiID)Common.CharacterDropObjectNotify,RmiName_CharacterDropObjectNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.CharacterDropObjectNotify;
					s.rmiName=RmiName_CharacterDropObjectNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = CharacterDropObjectNotify(remote, rmiContext , object_id, position, skill_index, drop_object_name, origin_position );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_CharacterDropObjectNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.CharacterDropObjectNotify;
					s.rmiName=RmiName_CharacterDropObjectNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}
			case (uint)Common.CharacterDropObjectDeleteNotify:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
				rmiContext.hostTag=hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// read parameters
				System.Int64 drop_object_id;Nettention.Proud.Marshaler.Read(readOnlyMessage, out drop_object_id);
				core.PostCheckReadMessage(readOnlyMessage, RmiName_CharacterDropObjectDeleteNotify);
				if(enableNotifyCallFromStub)
				{
					string rmiParamText="";
					rmiParamText+=drop_object_id.ToString()+",";
					NotifyCallFromStub((RmiID)Common.CharacterDropObjectDeleteNotify,RmiName_CharacterDropObjectDeleteNotify,rmiParamText);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary s=new BeforeRmiSummary();
					s.rmiID=(RmiID)Common.CharacterDropObjectDeleteNotify;
					s.rmiName=RmiName_CharacterDropObjectDeleteNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					BeforeRmiInvocation(s);
				}
				long t0=PreciseCurrentTime.GetTimeMs();
				bool __ret = CharacterDropObjectDeleteNotify(remote, rmiContext , drop_object_id );
				if (!__ret) core.ShowNotImplementedRmiWarning(RmiName_CharacterDropObjectDeleteNotify);
				if(enableStubProfiling)
				{
					AfterRmiSummary s=new AfterRmiSummary();
					s.rmiID=(RmiID)Common.CharacterDropObjectDeleteNotify;
					s.rmiName=RmiName_CharacterDropObjectDeleteNotify;
					s.hostID=remote;
					s.hostTag=hostTag;
					s.elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-t0;
					AfterRmiInvocation(s);
				}
				return true;
			}

			}
			readOnlyMessage.ReadOffset=readOffset;
			return false;
		} 

		public override RmiID[] GetRmiIDList
		{
			get { return Common.RmiIDList; }
		}
	}


}
