/*
 * Decodes remote method calls that arrive as messages from a remote host and passes their
 * arguments to public delegate fields, one field per kind of call. Stub overrides
 * ProcessReceivedMessage, which reads an RmiID from the front of the message and picks the
 * matching case. That case reads the call's arguments in a fixed order, calls
 * PostCheckReadMessage, can describe and profile the call, and then invokes the delegate. The
 * delegates start out as lambdas that return false, and a false result makes the dispatcher show a
 * not-implemented warning, so user code assigns real handlers before traffic arrives. An ID with
 * no case rewinds the read offset and returns false.
 */
namespace GuildWarS2C
{
	using Nettention.Proud;
	
	/// <summary>
	/// Represents the stub class that allows user to process RMI message calls from S2C.
	/// </summary>
	internal class Stub : Nettention.Proud.RmiStub
	{
		//======================================
		// Processing whole S2C.'s RMI messages
		//======================================
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			// remote is read once and reused in three places: as the handler's first argument and
			// as hostID in both profiling summaries. Each case's rmiContext.sentFrom reads the
			// same RemoteHostID property again rather than using this local.
			HostID remote = pa.RemoteHostID;
		 
			// A sender of HostID_None only triggers the base class warning. Processing does not
			// stop, so that same value still reaches the handler as remote and the summaries as
			// hostID.
			if(remote==HostID.HostID_None)
			{
				base.ShowUnknownHostIDWarning(remote);
			}
		 
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// originalPos is where this stub starts reading. The two reject paths below put
			// ReadOffset back to this value, which leaves the message positioned as it was on
			// entry so that the caller can read it again.
			int originalPos = msg.ReadOffset;

			Nettention.Proud.RmiID rmiID;
			// The RmiID is the first value of any message this stub accepts. If it cannot be read,
			// nothing else is attempted: the offset is restored and false tells the caller the
			// message was not processed.
			if ( false == msg.Read(out rmiID) )
			{
				// Rewinding here matters because a failed or partial read may already have moved
				// the offset. Without it, a later reader of the same message would start part way
				// through.
				msg.ReadOffset = originalPos;
				return false;
			}
 
			// Case labels cast EnumRmiID members to RmiID because the switch value is an RmiID and
			// each label must be a constant of that type. Every case sits in its own braces, so
			// locals such as rmiContext, error, summary, __elapsedTime and __ret can reuse the
			// same names from one case to the next without clashing.
			switch (rmiID)
			{
				// Every case after this one follows the same steps in the same order. It builds
				// the context, reads the arguments, hands the message to PostCheckReadMessage,
				// optionally builds notify text, and optionally raises the before-summary. It then
				// times the handler call, warns if the handler returns false, and optionally
				// raises the after-summary. Login carries one argument, an eGwERROR.
				case (RmiID)EnumRmiID.__rmiResponse_Login:
				{
					// A fresh RmiContext is made for each message. It copies the sender, the relay
					// flag, the caller's hostTag, and the encryption and compression modes from
					// pa, so a handler can see how the call arrived without holding the received
					// packet itself.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					// Arguments are read in the order they sit on the wire. Each read consumes
					// bytes from the current offset, so swapping two reads would decode one
					// field's bytes as another. eGwERROR and the Gw types go through gwmar.Read;
					// bytes, integers and strings go through Nettention.Proud.Marshaler.Read.
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					// This runs after the last argument read and before anything is reported or
					// invoked. It receives the message and this call's name constant, and it is
					// called even for a call with no arguments.
					base.core.PostCheckReadMessage(msg, RmiName_ResponseLogin);
				 
					// With enableNotifyCallFromStub set, each argument is rendered with ToString
					// and followed by a comma, and the result goes to NotifyCallFromStub with the
					// ID and name. A single argument therefore yields one part that ends in a
					// comma. The string is built only when the flag is on, so the ToString calls
					// cost nothing otherwise.
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_Login, RmiName_ResponseLogin, strText);
					}

					// The before-summary holds the ID, name, sender and hostTag but no time. It is
					// raised before the start time is taken, so time spent inside
					// BeforeRmiInvocation is not counted in the elapsedTime reported afterwards.
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Login;
						summary.rmiName = RmiName_ResponseLogin;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_Login).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					// The handler gets the sender, the context and the decoded arguments. A false
					// result, including the one from the default lambda, only leads to
					// ShowNotImplementedRmiWarning with this call's name. Control still reaches
					// the break, and the method still returns true.
					bool __ret = ResponseLogin(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseLogin );

					// The after-summary repeats the before-summary's fields and adds elapsedTime.
					// If profiling is switched on while a call is in flight, an after-summary can
					// be raised without a matching before-summary, because each flag check is made
					// separately.
					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Login;
						summary.rmiName = RmiName_ResponseLogin;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// elapsedTime is the end time minus the start time, in the unit GetTimeMs
						// returns. A start of 5000 and an end of 5012 give 12. The span covers the
						// handler and the possible warning call, but not argument decoding, the
						// notify text or BeforeRmiInvocation.
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// JoinGuildWar has the same layout as Login: a single eGwERROR follows the ID. The
				// two cases differ only in the ID they match, the name constant and the delegate
				// field they call, so a handler assigned to ResponseLogin never sees this reply.
				case (RmiID)EnumRmiID.__rmiResponse_JoinGuildWar:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseJoinGuildWar);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_JoinGuildWar, RmiName_ResponseJoinGuildWar, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_JoinGuildWar;
						summary.rmiName = RmiName_ResponseJoinGuildWar;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_JoinGuildWar).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseJoinGuildWar(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseJoinGuildWar );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_JoinGuildWar;
						summary.rmiName = RmiName_ResponseJoinGuildWar;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// RoomInfo reads an eGwERROR and then a GwRoomInfo, both through gwmar.Read. The
				// handler receives them in that order after rmiContext. With notification on, the
				// text has two comma-terminated parts, the error first and the room data second.
				case (RmiID)EnumRmiID.__rmiResponse_RoomInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				GwRoomInfo room_info;
				gwmar.Read(msg, out room_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseRoomInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += room_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_RoomInfo, RmiName_ResponseRoomInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_RoomInfo;
						summary.rmiName = RmiName_ResponseRoomInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_RoomInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseRoomInfo(remote, rmiContext ,error,room_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseRoomInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_RoomInfo;
						summary.rmiName = RmiName_ResponseRoomInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The layout is eGwERROR, GwFieldTile, GwMyInfo, all decoded by gwmar.Read. The
				// WithdrawUnitOnTile case reads the identical sequence. If the field order changes
				// on the sending side, both cases have to change with it to stay in step.
				case (RmiID)EnumRmiID.__rmiResponse_PlaceUnitOnTile:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				GwFieldTile field_tile;
				gwmar.Read(msg, out field_tile);
				GwMyInfo my_info;
				gwmar.Read(msg, out my_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponsePlaceUnitOnTile);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += field_tile.ToString() + ",";
						strText += my_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_PlaceUnitOnTile, RmiName_ResponsePlaceUnitOnTile, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_PlaceUnitOnTile;
						summary.rmiName = RmiName_ResponsePlaceUnitOnTile;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_PlaceUnitOnTile).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponsePlaceUnitOnTile(remote, rmiContext ,error,field_tile,my_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponsePlaceUnitOnTile );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_PlaceUnitOnTile;
						summary.rmiName = RmiName_ResponsePlaceUnitOnTile;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads the same three fields as PlaceUnitOnTile, in the same order, and
				// delivers them to ResponseWithdrawUnitOnTile instead. With notification on, a
				// reply produces three comma-terminated parts: error, field_tile, my_info.
				case (RmiID)EnumRmiID.__rmiResponse_WithdrawUnitOnTile:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				GwFieldTile field_tile;
				gwmar.Read(msg, out field_tile);
				GwMyInfo my_info;
				gwmar.Read(msg, out my_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseWithdrawUnitOnTile);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += field_tile.ToString() + ",";
						strText += my_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_WithdrawUnitOnTile, RmiName_ResponseWithdrawUnitOnTile, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_WithdrawUnitOnTile;
						summary.rmiName = RmiName_ResponseWithdrawUnitOnTile;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_WithdrawUnitOnTile).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseWithdrawUnitOnTile(remote, rmiContext ,error,field_tile,my_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseWithdrawUnitOnTile );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_WithdrawUnitOnTile;
						summary.rmiName = RmiName_ResponseWithdrawUnitOnTile;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// MyInfo reads an eGwERROR and then a GwMyInfo. NotifyMyInfo further down also
				// carries a GwMyInfo, but it has no error in front and a byte notify_type after
				// it. The two layouts differ, so one case's reads cannot decode the other's
				// message.
				case (RmiID)EnumRmiID.__rmiResponse_MyInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				GwMyInfo my_info;
				gwmar.Read(msg, out my_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseMyInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += my_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_MyInfo, RmiName_ResponseMyInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_MyInfo;
						summary.rmiName = RmiName_ResponseMyInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_MyInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMyInfo(remote, rmiContext ,error,my_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseMyInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_MyInfo;
						summary.rmiName = RmiName_ResponseMyInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This layout mixes the two readers. An eGwERROR and a GwDefenseUnit come through
				// gwmar.Read, then two single bytes, behavior and behaviorBefore, through the
				// library marshaler. The bytes range from 0 to 255 and appear in the notify text
				// as plain numbers: behavior 3 and behaviorBefore 1 end the text with 3,1 and a
				// trailing comma.
				case (RmiID)EnumRmiID.__rmiResponse_BattleStart:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				GwDefenseUnit defense_unit;
				gwmar.Read(msg, out defense_unit);
				byte behavior;
				// behavior is read before behaviorBefore, and the handler receives them in that
				// same order. Both are one byte, so swapping the reads would not change the
				// message length; it would silently exchange the two values instead.
				Nettention.Proud.Marshaler.Read(msg, out behavior);
				byte behaviorBefore;
				Nettention.Proud.Marshaler.Read(msg, out behaviorBefore);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseBattleStart);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += defense_unit.ToString() + ",";
						strText += behavior.ToString() + ",";
						strText += behaviorBefore.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_BattleStart, RmiName_ResponseBattleStart, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_BattleStart;
						summary.rmiName = RmiName_ResponseBattleStart;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_BattleStart).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseBattleStart(remote, rmiContext ,error,defense_unit,behavior,behaviorBefore);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseBattleStart );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_BattleStart;
						summary.rmiName = RmiName_ResponseBattleStart;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// DamageError carries only an eGwERROR. It is a separate ID from ResponseDamage
				// near the end of the switch, which carries a tile index and a damage total and
				// has no error field.
				case (RmiID)EnumRmiID.__rmiResponse_DamageError:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseDamageError);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_DamageError, RmiName_ResponseDamageError, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_DamageError;
						summary.rmiName = RmiName_ResponseDamageError;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_DamageError).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseDamageError(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseDamageError );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_DamageError;
						summary.rmiName = RmiName_ResponseDamageError;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// ValidateBattle is another reply that carries only an error. Decoding, notify
				// text and profiling are the same as for Login; only the ID, the name constant and
				// the ResponseValidateBattle field differ.
				case (RmiID)EnumRmiID.__rmiResponse_ValidateBattle:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseValidateBattle);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_ValidateBattle, RmiName_ResponseValidateBattle, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_ValidateBattle;
						summary.rmiName = RmiName_ResponseValidateBattle;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_ValidateBattle).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseValidateBattle(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseValidateBattle );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_ValidateBattle;
						summary.rmiName = RmiName_ResponseValidateBattle;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads an eGwERROR and then a ushort magic_id, which ranges from 0 to
				// 65535, through the library marshaler. UseMagicBook and TileMagicBookReward share
				// this exact layout. For an id of 1200 the notify text ends with 1200 and a
				// trailing comma.
				case (RmiID)EnumRmiID.__rmiResponse_SelectMagicBook:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				ushort magic_id;
				Nettention.Proud.Marshaler.Read(msg, out magic_id);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseSelectMagicBook);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += magic_id.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_SelectMagicBook, RmiName_ResponseSelectMagicBook, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_SelectMagicBook;
						summary.rmiName = RmiName_ResponseSelectMagicBook;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_SelectMagicBook).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseSelectMagicBook(remote, rmiContext ,error,magic_id);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseSelectMagicBook );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_SelectMagicBook;
						summary.rmiName = RmiName_ResponseSelectMagicBook;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// UseMagicBook has the same error-plus-ushort layout as SelectMagicBook and
				// dispatches to ResponseUseMagicBook. Their delegate types have the same parameter
				// lists, so one method can be assigned to both fields. They are still separate
				// delegate types, so one field's value cannot be assigned directly to the other.
				case (RmiID)EnumRmiID.__rmiResponse_UseMagicBook:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				ushort magic_id;
				Nettention.Proud.Marshaler.Read(msg, out magic_id);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseUseMagicBook);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += magic_id.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_UseMagicBook, RmiName_ResponseUseMagicBook, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_UseMagicBook;
						summary.rmiName = RmiName_ResponseUseMagicBook;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_UseMagicBook).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseUseMagicBook(remote, rmiContext ,error,magic_id);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseUseMagicBook );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_UseMagicBook;
						summary.rmiName = RmiName_ResponseUseMagicBook;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// TileMagicBookReward is the third reply with an error and a magic_id, and it is
				// decoded exactly like SelectMagicBook and UseMagicBook. The only thing that
				// separates these three calls at the receiving end is the RmiID read at the start
				// of the message.
				case (RmiID)EnumRmiID.__rmiResponse_TileMagicBookReward:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				ushort magic_id;
				Nettention.Proud.Marshaler.Read(msg, out magic_id);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseTileMagicBookReward);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += magic_id.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_TileMagicBookReward, RmiName_ResponseTileMagicBookReward, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_TileMagicBookReward;
						summary.rmiName = RmiName_ResponseTileMagicBookReward;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_TileMagicBookReward).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseTileMagicBookReward(remote, rmiContext ,error,magic_id);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseTileMagicBookReward );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_TileMagicBookReward;
						summary.rmiName = RmiName_ResponseTileMagicBookReward;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Unlike most Response cases, the Notify cases have no leading eGwERROR. Here a
				// byte tile_index, from 0 to 255, comes first and a GwFieldTile follows. Reading
				// them in the other order would take the first byte of the tile data as the index.
				case (RmiID)EnumRmiID.__rmiNotifyTileInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwFieldTile field_tile;
				gwmar.Read(msg, out field_tile);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyTileInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += field_tile.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyTileInfo, RmiName_NotifyTileInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyTileInfo;
						summary.rmiName = RmiName_NotifyTileInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyTileInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyTileInfo(remote, rmiContext ,tile_index,field_tile);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyTileInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyTileInfo;
						summary.rmiName = RmiName_NotifyTileInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// GwMyInfo comes first here and the byte notify_type comes after it, which is the
				// reverse of the tile-first notifications. The handler parameters follow the same
				// struct-then-byte order.
				case (RmiID)EnumRmiID.__rmiNotifyMyInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					GwMyInfo my_info;
				gwmar.Read(msg, out my_info);
				byte notify_type;
				Nettention.Proud.Marshaler.Read(msg, out notify_type);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyMyInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += my_info.ToString() + ",";
						strText += notify_type.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyMyInfo, RmiName_NotifyMyInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMyInfo;
						summary.rmiName = RmiName_NotifyMyInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyMyInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyMyInfo(remote, rmiContext ,my_info,notify_type);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyMyInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMyInfo;
						summary.rmiName = RmiName_NotifyMyInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The layout is a tile_index byte, a GwDefenseUnit, two ulong damage values (blue,
				// then red), a GwBattleUserInfo hitter and a byte hitter_team_color. The damage
				// values are unsigned 64-bit and print in full, so 12000 and 8500 appear as
				// 12000,8500 followed by a comma, between the unit's text and the hitter's text.
				case (RmiID)EnumRmiID.__rmiNotifyDamage:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwDefenseUnit defense_unit;
				gwmar.Read(msg, out defense_unit);
				ulong blue_damage;
				// blue_damage is read before red_damage. Both are ulong, so swapping the reads
				// keeps the byte count the same and would exchange the two teams' values without
				// any decoding error.
				Nettention.Proud.Marshaler.Read(msg, out blue_damage);
				ulong red_damage;
				Nettention.Proud.Marshaler.Read(msg, out red_damage);
				GwBattleUserInfo hitter;
				gwmar.Read(msg, out hitter);
				byte hitter_team_color;
				Nettention.Proud.Marshaler.Read(msg, out hitter_team_color);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyDamage);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += defense_unit.ToString() + ",";
						strText += blue_damage.ToString() + ",";
						strText += red_damage.ToString() + ",";
						strText += hitter.ToString() + ",";
						strText += hitter_team_color.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyDamage, RmiName_NotifyDamage, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyDamage;
						summary.rmiName = RmiName_NotifyDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyDamage).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyDamage(remote, rmiContext ,tile_index,defense_unit,blue_damage,red_damage,hitter,hitter_team_color);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyDamage );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyDamage;
						summary.rmiName = RmiName_NotifyDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The layout is a tile_index byte followed by a GwDefenseUnit. NotifyBattleTimeOut
				// and NotifyDefenseUnit read the same pair, and all three differ only in ID, name
				// constant and handler field.
				case (RmiID)EnumRmiID.__rmiNotifyChangeUnit:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwDefenseUnit defense_unit;
				gwmar.Read(msg, out defense_unit);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyChangeUnit);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += defense_unit.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyChangeUnit, RmiName_NotifyChangeUnit, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyChangeUnit;
						summary.rmiName = RmiName_NotifyChangeUnit;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyChangeUnit).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyChangeUnit(remote, rmiContext ,tile_index,defense_unit);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyChangeUnit );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyChangeUnit;
						summary.rmiName = RmiName_NotifyChangeUnit;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// BattleTimeOut uses the tile-index-plus-defense-unit layout shared with
				// NotifyChangeUnit and NotifyDefenseUnit. The handler gets the index as a byte and
				// the unit as decoded by gwmar.Read.
				case (RmiID)EnumRmiID.__rmiNotifyBattleTimeOut:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwDefenseUnit defense_unit;
				gwmar.Read(msg, out defense_unit);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyBattleTimeOut);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += defense_unit.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyBattleTimeOut, RmiName_NotifyBattleTimeOut, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBattleTimeOut;
						summary.rmiName = RmiName_NotifyBattleTimeOut;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyBattleTimeOut).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyBattleTimeOut(remote, rmiContext ,tile_index,defense_unit);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyBattleTimeOut );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBattleTimeOut;
						summary.rmiName = RmiName_NotifyBattleTimeOut;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This is the longest layout in the stub. It reads tile_index and capture_state
				// bytes, a GwFieldTile, blue then red GwGuildResourceInfo, blue then red
				// GwMagicBookInfo, and a uint magic_book_cooltime. The handler receives these
				// eight values in this order, and in both pairs blue comes before red.
				case (RmiID)EnumRmiID.__rmiNotifyBattleEnd:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				byte capture_state;
				Nettention.Proud.Marshaler.Read(msg, out capture_state);
				GwFieldTile field_tile;
				gwmar.Read(msg, out field_tile);
				GwGuildResourceInfo blue_info;
				// The two resource reads and the two magic book reads are same-type pairs, so a
				// mismatch in their order against the sender would not break decoding. It would
				// assign one team's values to the other team.
				gwmar.Read(msg, out blue_info);
				GwGuildResourceInfo red_info;
				gwmar.Read(msg, out red_info);
				GwMagicBookInfo blue_magic_book_info;
				gwmar.Read(msg, out blue_magic_book_info);
				GwMagicBookInfo red_magic_book_info;
				gwmar.Read(msg, out red_magic_book_info);
				uint magic_book_cooltime;
				// magic_book_cooltime is the last field read and a uint, from 0 to 4294967295. It
				// is decoded by the library marshaler rather than gwmar, like the other primitive
				// fields.
				Nettention.Proud.Marshaler.Read(msg, out magic_book_cooltime);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyBattleEnd);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += capture_state.ToString() + ",";
						strText += field_tile.ToString() + ",";
						strText += blue_info.ToString() + ",";
						strText += red_info.ToString() + ",";
						strText += blue_magic_book_info.ToString() + ",";
						strText += red_magic_book_info.ToString() + ",";
						strText += magic_book_cooltime.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyBattleEnd, RmiName_NotifyBattleEnd, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBattleEnd;
						summary.rmiName = RmiName_NotifyBattleEnd;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyBattleEnd).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyBattleEnd(remote, rmiContext ,tile_index,capture_state,field_tile,blue_info,red_info,blue_magic_book_info,red_magic_book_info,magic_book_cooltime);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyBattleEnd );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBattleEnd;
						summary.rmiName = RmiName_NotifyBattleEnd;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads tile_index and team_color as bytes and then a full
				// GwBattleUserInfo. The matching removal notification identifies the member by a
				// ulong usn instead of a full user record, so a handler that tracks members needs
				// to key them in a way that both calls can match.
				case (RmiID)EnumRmiID.__rmiNotifyAddBattleMember:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				byte team_color;
				Nettention.Proud.Marshaler.Read(msg, out team_color);
				GwBattleUserInfo user_info;
				gwmar.Read(msg, out user_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyAddBattleMember);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += team_color.ToString() + ",";
						strText += user_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyAddBattleMember, RmiName_NotifyAddBattleMember, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyAddBattleMember;
						summary.rmiName = RmiName_NotifyAddBattleMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyAddBattleMember).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyAddBattleMember(remote, rmiContext ,tile_index,team_color,user_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyAddBattleMember );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyAddBattleMember;
						summary.rmiName = RmiName_NotifyAddBattleMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads tile_index and team_color bytes and then a ulong usn through the
				// library marshaler. For example, tile 4, team 1 and usn 900 give the notify text
				// 4,1,900 with a trailing comma.
				case (RmiID)EnumRmiID.__rmiNotifyRemoveBattleMember:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				byte team_color;
				Nettention.Proud.Marshaler.Read(msg, out team_color);
				ulong usn;
				Nettention.Proud.Marshaler.Read(msg, out usn);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyRemoveBattleMember);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += team_color.ToString() + ",";
						strText += usn.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyRemoveBattleMember, RmiName_NotifyRemoveBattleMember, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyRemoveBattleMember;
						summary.rmiName = RmiName_NotifyRemoveBattleMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyRemoveBattleMember).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyRemoveBattleMember(remote, rmiContext ,tile_index,team_color,usn);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyRemoveBattleMember );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyRemoveBattleMember;
						summary.rmiName = RmiName_NotifyRemoveBattleMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This is an update for a single team: a byte team_color followed by a
				// GwGuildResourceInfo. NotifyBothGuildResourceInfo carries both teams at once,
				// with no color byte.
				case (RmiID)EnumRmiID.__rmiNotifyGuildResourceInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte team_color;
					Nettention.Proud.Marshaler.Read(msg, out team_color);
				GwGuildResourceInfo resource_info;
				gwmar.Read(msg, out resource_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyGuildResourceInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += team_color.ToString() + ",";
						strText += resource_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyGuildResourceInfo, RmiName_NotifyGuildResourceInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyGuildResourceInfo;
						summary.rmiName = RmiName_NotifyGuildResourceInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyGuildResourceInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyGuildResourceInfo(remote, rmiContext ,team_color,resource_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyGuildResourceInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyGuildResourceInfo;
						summary.rmiName = RmiName_NotifyGuildResourceInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Blue info and then red info, two GwGuildResourceInfo values read back to back
				// with nothing between them. The handler receives them in that fixed order.
				case (RmiID)EnumRmiID.__rmiNotifyBothGuildResourceInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					GwGuildResourceInfo blue_info;
				gwmar.Read(msg, out blue_info);
				GwGuildResourceInfo red_info;
				gwmar.Read(msg, out red_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyBothGuildResourceInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += blue_info.ToString() + ",";
						strText += red_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyBothGuildResourceInfo, RmiName_NotifyBothGuildResourceInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBothGuildResourceInfo;
						summary.rmiName = RmiName_NotifyBothGuildResourceInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyBothGuildResourceInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyBothGuildResourceInfo(remote, rmiContext ,blue_info,red_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyBothGuildResourceInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyBothGuildResourceInfo;
						summary.rmiName = RmiName_NotifyBothGuildResourceInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The read order is a team_color byte, a tile_index byte, a uint cooltime, a
				// GwMagicBookInfo, a notify_type byte and a ushort magic_id. team_color comes
				// before tile_index here, unlike the tile-first notifications, and magic_id comes
				// last, whereas the Start and Expired cases below begin with it.
				case (RmiID)EnumRmiID.__rmiNotifyMagicBookInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte team_color;
					Nettention.Proud.Marshaler.Read(msg, out team_color);
				byte tile_index;
				Nettention.Proud.Marshaler.Read(msg, out tile_index);
				uint cooltime;
				// cooltime is a uint read by the library marshaler and passed through unchanged.
				// Its unit is not set here; it reaches the handler and the notify text as the raw
				// number.
				Nettention.Proud.Marshaler.Read(msg, out cooltime);
				GwMagicBookInfo magic_book_info;
				gwmar.Read(msg, out magic_book_info);
				byte notify_type;
				Nettention.Proud.Marshaler.Read(msg, out notify_type);
				ushort magic_id;
				Nettention.Proud.Marshaler.Read(msg, out magic_id);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyMagicBookInfo);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += team_color.ToString() + ",";
						strText += tile_index.ToString() + ",";
						strText += cooltime.ToString() + ",";
						strText += magic_book_info.ToString() + ",";
						strText += notify_type.ToString() + ",";
						strText += magic_id.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyMagicBookInfo, RmiName_NotifyMagicBookInfo, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookInfo;
						summary.rmiName = RmiName_NotifyMagicBookInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyMagicBookInfo).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyMagicBookInfo(remote, rmiContext ,team_color,tile_index,cooltime,magic_book_info,notify_type,magic_id);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyMagicBookInfo );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookInfo;
						summary.rmiName = RmiName_NotifyMagicBookInfo;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The layout is a ushort magic_id, a byte team_color, a byte tile_index and a
				// GwMagicBookInfo. NotifyMagicBookExpired reads the same four values in the same
				// order, so the two differ only in ID, name constant and handler field.
				case (RmiID)EnumRmiID.__rmiNotifyMagicBookStart:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					ushort magic_id;
					Nettention.Proud.Marshaler.Read(msg, out magic_id);
				byte team_color;
				Nettention.Proud.Marshaler.Read(msg, out team_color);
				byte tile_index;
				Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwMagicBookInfo magic_book_info;
				gwmar.Read(msg, out magic_book_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyMagicBookStart);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += magic_id.ToString() + ",";
						strText += team_color.ToString() + ",";
						strText += tile_index.ToString() + ",";
						strText += magic_book_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyMagicBookStart, RmiName_NotifyMagicBookStart, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookStart;
						summary.rmiName = RmiName_NotifyMagicBookStart;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyMagicBookStart).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyMagicBookStart(remote, rmiContext ,magic_id,team_color,tile_index,magic_book_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyMagicBookStart );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookStart;
						summary.rmiName = RmiName_NotifyMagicBookStart;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Expired uses the magic-id-first layout shared with NotifyMagicBookStart. The
				// handler receives magic_id, team_color, tile_index and magic_book_info in the
				// order they were read.
				case (RmiID)EnumRmiID.__rmiNotifyMagicBookExpired:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					ushort magic_id;
					Nettention.Proud.Marshaler.Read(msg, out magic_id);
				byte team_color;
				Nettention.Proud.Marshaler.Read(msg, out team_color);
				byte tile_index;
				Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwMagicBookInfo magic_book_info;
				gwmar.Read(msg, out magic_book_info);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyMagicBookExpired);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += magic_id.ToString() + ",";
						strText += team_color.ToString() + ",";
						strText += tile_index.ToString() + ",";
						strText += magic_book_info.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyMagicBookExpired, RmiName_NotifyMagicBookExpired, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookExpired;
						summary.rmiName = RmiName_NotifyMagicBookExpired;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyMagicBookExpired).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyMagicBookExpired(remote, rmiContext ,magic_id,team_color,tile_index,magic_book_info);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyMagicBookExpired );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMagicBookExpired;
						summary.rmiName = RmiName_NotifyMagicBookExpired;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// DefenseUnit is the third call with the tile_index-plus-GwDefenseUnit layout,
				// alongside NotifyChangeUnit and NotifyBattleTimeOut.
				case (RmiID)EnumRmiID.__rmiNotifyDefenseUnit:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				GwDefenseUnit defense_unit;
				gwmar.Read(msg, out defense_unit);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyDefenseUnit);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += defense_unit.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyDefenseUnit, RmiName_NotifyDefenseUnit, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyDefenseUnit;
						summary.rmiName = RmiName_NotifyDefenseUnit;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyDefenseUnit).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyDefenseUnit(remote, rmiContext ,tile_index,defense_unit);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyDefenseUnit );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyDefenseUnit;
						summary.rmiName = RmiName_NotifyDefenseUnit;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// GameOver is the one call in this stub with no arguments. Nothing is read between
				// the ID and PostCheckReadMessage, nothing is appended to the notify text, and the
				// handler receives only remote and rmiContext.
				case (RmiID)EnumRmiID.__rmiNotifyGameOver:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					

					base.core.PostCheckReadMessage(msg, RmiName_NotifyGameOver);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyGameOver, RmiName_NotifyGameOver, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyGameOver;
						summary.rmiName = RmiName_NotifyGameOver;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyGameOver).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyGameOver(remote, rmiContext );
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyGameOver );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyGameOver;
						summary.rmiName = RmiName_NotifyGameOver;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Unlike most Response cases, this reply carries no eGwERROR. It holds a byte
				// tile_index and a uint remain_time. A remaining time of 30 on tile 2 gives the
				// notify text 2,30 with a trailing comma.
				case (RmiID)EnumRmiID.__rmiResponse_RemindBattleTime:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				uint remain_time;
				Nettention.Proud.Marshaler.Read(msg, out remain_time);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseRemindBattleTime);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += remain_time.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_RemindBattleTime, RmiName_ResponseRemindBattleTime, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_RemindBattleTime;
						summary.rmiName = RmiName_ResponseRemindBattleTime;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_RemindBattleTime).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseRemindBattleTime(remote, rmiContext ,tile_index,remain_time);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseRemindBattleTime );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_RemindBattleTime;
						summary.rmiName = RmiName_ResponseRemindBattleTime;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads an int msgType and then a string, both through the library
				// marshaler. The handler receives both unchanged, and the notify text appends the
				// string through ToString like any other argument.
				case (RmiID)EnumRmiID.__rmiResponseMessage:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					int msgType;
					Nettention.Proud.Marshaler.Read(msg, out msgType);
				string message;
					Nettention.Proud.Marshaler.Read(msg, out message);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseMessage);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += msgType.ToString() + ",";
						strText += message.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponseMessage, RmiName_ResponseMessage, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponseMessage;
						summary.rmiName = RmiName_ResponseMessage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _ResponseMessage).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseMessage(remote, rmiContext ,msgType,message);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseMessage );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponseMessage;
						summary.rmiName = RmiName_ResponseMessage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// ServerMessage reads an eGwERROR through gwmar.Read and then a string through the
				// library marshaler. It has the same string field as ResponseMessage, but an error
				// comes first where ResponseMessage has an int.
				case (RmiID)EnumRmiID.__rmiServerMessage:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				string message;
					Nettention.Proud.Marshaler.Read(msg, out message);
					
					base.core.PostCheckReadMessage(msg, RmiName_ServerMessage);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += message.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiServerMessage, RmiName_ServerMessage, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiServerMessage;
						summary.rmiName = RmiName_ServerMessage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called ServerMessage).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ServerMessage(remote, rmiContext ,error,message);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ServerMessage );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiServerMessage;
						summary.rmiName = RmiName_ServerMessage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Ping reads an eGwERROR and an int heartbeat and forwards them. This case sends
				// nothing back itself; anything sent in return has to come from the Ping handler.
				case (RmiID)EnumRmiID.__rmiPing:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
				int heartbeat;
					Nettention.Proud.Marshaler.Read(msg, out heartbeat);
					
					base.core.PostCheckReadMessage(msg, RmiName_Ping);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						strText += heartbeat.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiPing, RmiName_Ping, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiPing;
						summary.rmiName = RmiName_Ping;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called Ping).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = Ping(remote, rmiContext ,error,heartbeat);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_Ping );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiPing;
						summary.rmiName = RmiName_Ping;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Command replies carry only an eGwERROR and are decoded exactly like Login.
				case (RmiID)EnumRmiID.__rmiResponse_Command:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseCommand);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_Command, RmiName_ResponseCommand, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Command;
						summary.rmiName = RmiName_ResponseCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_Command).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseCommand(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseCommand );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Command;
						summary.rmiName = RmiName_ResponseCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// CancelCommand is decoded like ResponseCommand, a single error, but it dispatches
				// to its own field. A handler for commands has to be assigned to both fields to
				// see both replies.
				case (RmiID)EnumRmiID.__rmiResponse_CancelCommand:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					eGwERROR error;
				gwmar.Read(msg, out error);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseCancelCommand);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += error.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_CancelCommand, RmiName_ResponseCancelCommand, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_CancelCommand;
						summary.rmiName = RmiName_ResponseCancelCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_CancelCommand).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseCancelCommand(remote, rmiContext ,error);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseCancelCommand );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_CancelCommand;
						summary.rmiName = RmiName_ResponseCancelCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The payload is three bytes: tile_index, then blue_command_type, then
				// red_command_type. Tile 5 with command types 2 and 0 produces the notify text
				// 5,2,0 with a trailing comma. The blue value comes before the red one, as in the
				// other team pairs in this stub.
				case (RmiID)EnumRmiID.__rmiNotifyCommand:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				byte blue_command_type;
				Nettention.Proud.Marshaler.Read(msg, out blue_command_type);
				byte red_command_type;
				Nettention.Proud.Marshaler.Read(msg, out red_command_type);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyCommand);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += blue_command_type.ToString() + ",";
						strText += red_command_type.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyCommand, RmiName_NotifyCommand, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyCommand;
						summary.rmiName = RmiName_NotifyCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyCommand).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyCommand(remote, rmiContext ,tile_index,blue_command_type,red_command_type);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyCommand );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyCommand;
						summary.rmiName = RmiName_NotifyCommand;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads a byte tile_index, a uint contribution and a byte draw_win_lose.
				// The middle field is four bytes wide and the others are one byte each, so a
				// change to the order or to the width on either side would shift the bytes that
				// every later field is decoded from.
				case (RmiID)EnumRmiID.__rmiNotifyMyContribution:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				uint contribution;
				Nettention.Proud.Marshaler.Read(msg, out contribution);
				byte draw_win_lose;
				Nettention.Proud.Marshaler.Read(msg, out draw_win_lose);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyMyContribution);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += contribution.ToString() + ",";
						strText += draw_win_lose.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyMyContribution, RmiName_NotifyMyContribution, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMyContribution;
						summary.rmiName = RmiName_NotifyMyContribution;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyMyContribution).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyMyContribution(remote, rmiContext ,tile_index,contribution,draw_win_lose);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyMyContribution );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyMyContribution;
						summary.rmiName = RmiName_NotifyMyContribution;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads two ushort counts, blue first and red second, each from 0 to
				// 65535. Counts of 12 and 7 give the notify text 12,7 with a trailing comma.
				case (RmiID)EnumRmiID.__rmiNotifyOnlineUserCount:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					ushort blue_count;
					Nettention.Proud.Marshaler.Read(msg, out blue_count);
				ushort red_count;
				Nettention.Proud.Marshaler.Read(msg, out red_count);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyOnlineUserCount);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += blue_count.ToString() + ",";
						strText += red_count.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyOnlineUserCount, RmiName_NotifyOnlineUserCount, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyOnlineUserCount;
						summary.rmiName = RmiName_NotifyOnlineUserCount;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyOnlineUserCount).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyOnlineUserCount(remote, rmiContext ,blue_count,red_count);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyOnlineUserCount );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyOnlineUserCount;
						summary.rmiName = RmiName_NotifyOnlineUserCount;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads a ulong usn followed by an int voice_talk_id. The id is signed,
				// so negative values are passed through as they are.
				case (RmiID)EnumRmiID.__rmiNotifyVoiceTalkID:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					ulong usn;
					Nettention.Proud.Marshaler.Read(msg, out usn);
				int voice_talk_id;
				Nettention.Proud.Marshaler.Read(msg, out voice_talk_id);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyVoiceTalkID);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += usn.ToString() + ",";
						strText += voice_talk_id.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyVoiceTalkID, RmiName_NotifyVoiceTalkID, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyVoiceTalkID;
						summary.rmiName = RmiName_NotifyVoiceTalkID;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyVoiceTalkID).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyVoiceTalkID(remote, rmiContext ,usn,voice_talk_id);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyVoiceTalkID );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyVoiceTalkID;
						summary.rmiName = RmiName_NotifyVoiceTalkID;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// The only argument is a GwMember read by gwmar.Read. The matching removal call
				// further down sends just a ulong usn.
				case (RmiID)EnumRmiID.__rmiNotifyAddOnlineMember:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					GwMember member;
				gwmar.Read(msg, out member);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyAddOnlineMember);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += member.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyAddOnlineMember, RmiName_NotifyAddOnlineMember, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyAddOnlineMember;
						summary.rmiName = RmiName_NotifyAddOnlineMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyAddOnlineMember).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyAddOnlineMember(remote, rmiContext ,member);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyAddOnlineMember );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyAddOnlineMember;
						summary.rmiName = RmiName_NotifyAddOnlineMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// This case reads a single ulong usn and forwards it to NotifyRemoveOnlineMember.
				case (RmiID)EnumRmiID.__rmiNotifyRemoveOnlineMember:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					ulong usn;
					Nettention.Proud.Marshaler.Read(msg, out usn);
					
					base.core.PostCheckReadMessage(msg, RmiName_NotifyRemoveOnlineMember);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += usn.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiNotifyRemoveOnlineMember, RmiName_NotifyRemoveOnlineMember, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyRemoveOnlineMember;
						summary.rmiName = RmiName_NotifyRemoveOnlineMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _NotifyRemoveOnlineMember).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = NotifyRemoveOnlineMember(remote, rmiContext ,usn);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_NotifyRemoveOnlineMember );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiNotifyRemoveOnlineMember;
						summary.rmiName = RmiName_NotifyRemoveOnlineMember;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				// Like RemindBattleTime, this reply has no error field. It carries a byte
				// tile_index and a ulong now_battle_total_damage, and it is separate from
				// ResponseDamageError, which carries only an error.
				case (RmiID)EnumRmiID.__rmiResponse_Damage:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					
					byte tile_index;
					Nettention.Proud.Marshaler.Read(msg, out tile_index);
				ulong now_battle_total_damage;
				Nettention.Proud.Marshaler.Read(msg, out now_battle_total_damage);
					
					base.core.PostCheckReadMessage(msg, RmiName_ResponseDamage);
				 
					if (enableNotifyCallFromStub)
					{
						string strText = "";
						strText += tile_index.ToString() + ",";
						strText += now_battle_total_damage.ToString() + ",";
						NotifyCallFromStub((RmiID)EnumRmiID.__rmiResponse_Damage, RmiName_ResponseDamage, strText);
					}

					if(enableStubProfiling)
					{
						BeforeRmiSummary summary = new BeforeRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Damage;
						summary.rmiName = RmiName_ResponseDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						
						BeforeRmiInvocation(summary);
					}
				  
					// Invoke RMI callback function (called _Response_Damage).
					long __elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool __ret = ResponseDamage(remote, rmiContext ,tile_index,now_battle_total_damage);
					if ( !__ret )
						base.core.ShowNotImplementedRmiWarning( RmiName_ResponseDamage );

					if(enableStubProfiling)
					{
						AfterRmiSummary summary = new AfterRmiSummary();
						summary.rmiID = (RmiID)EnumRmiID.__rmiResponse_Damage;
						summary.rmiName = RmiName_ResponseDamage;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __elapsedTime;

						AfterRmiInvocation(summary);
					}
				}
				break;
						
				default:
			
					// Any ID without a case ends up here. Returning the offset to originalPos puts
					// it back in front of the ID, so the message is left as it arrived for
					// whatever reads it next, and false reports that this stub did not process it.
					msg.ReadOffset = originalPos; // rollback for user usage
				return false;
			}
 
			// true means a case matched and ran. It is returned whatever the handler answered, so
			// a false handler result shows up only as the warning and never reaches the caller of
			// ProcessReceivedMessage.
			return true;
 		}
 

		/// <summary>
		/// This hook is raised before a handler runs, and only when enableStubProfiling is set. It
		/// defaults to a lambda that does nothing, so the field is non-null from construction and
		/// the dispatcher calls it without a null check. Setting it to null would make that call
		/// throw a NullReferenceException once profiling is on.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation
			= new BeforeRmiInvocationDelegate((BeforeRmiSummary summary) => { return; });

		/// <summary>
		/// This is the counterpart raised after the handler and the possible warning, with
		/// elapsedTime filled in. It also defaults to a lambda that does nothing, and it is raised
		/// only while enableStubProfiling is set.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation
			= new AfterRmiInvocationDelegate((AfterRmiSummary summary) => { return; });


		/// <summary>
		/// This override returns Common.RmiIDList as it is. Which IDs are actually decoded is
		/// decided by the cases in ProcessReceivedMessage.
		/// </summary>
		public override RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}

		/// <summary>
		/// Each call has three members here: a private name constant, a delegate type, and a public
		/// field of that type. The constant is passed to PostCheckReadMessage, NotifyCallFromStub,
		/// ShowNotImplementedRmiWarning and both summaries. The delegate type lists remote and
		/// rmiContext followed by the decoded arguments.
		/// </summary>
		private const string RmiName_ResponseLogin = "";
		/// <summary>
		/// The parameters after rmiContext mirror the read order in the matching case. Changing a
		/// signature means changing the reads, the notify text and the invocation in that case
		/// together, or the compile fails or values land in the wrong parameters.
		/// </summary>
		public delegate bool ResponseLoginDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		/// <summary>
		/// The default returns false, and the dispatcher answers false with
		/// ShowNotImplementedRmiWarning. Assigning with = replaces the default. Combining with +=
		/// keeps the default in the invocation list, and the dispatcher then sees only the result
		/// of the last delegate invoked.
		/// </summary>
		public ResponseLoginDelegate ResponseLogin = new ResponseLoginDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_ResponseJoinGuildWar = "";
		public delegate bool ResponseJoinGuildWarDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		public ResponseJoinGuildWarDelegate ResponseJoinGuildWar = new ResponseJoinGuildWarDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_ResponseRoomInfo = "";
		public delegate bool ResponseRoomInfoDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, GwRoomInfo room_info);
		/// <summary>
		/// room_info reaches the handler already decoded by gwmar.Read. Nothing else in this class
		/// looks inside the GwRoomInfo value.
		/// </summary>
		public ResponseRoomInfoDelegate ResponseRoomInfo = new ResponseRoomInfoDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, GwRoomInfo room_info ) => { return false; });
		
		private const string RmiName_ResponsePlaceUnitOnTile = "";
		public delegate bool ResponsePlaceUnitOnTileDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info);
		/// <summary>
		/// This signature matches ResponseWithdrawUnitOnTileDelegate parameter for parameter, so
		/// one method can be assigned to both fields when placing and withdrawing are handled
		/// alike.
		/// </summary>
		public ResponsePlaceUnitOnTileDelegate ResponsePlaceUnitOnTile = new ResponsePlaceUnitOnTileDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info ) => { return false; });
		
		private const string RmiName_ResponseWithdrawUnitOnTile = "";
		public delegate bool ResponseWithdrawUnitOnTileDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info);
		public ResponseWithdrawUnitOnTileDelegate ResponseWithdrawUnitOnTile = new ResponseWithdrawUnitOnTileDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, GwFieldTile field_tile, GwMyInfo my_info ) => { return false; });
		
		private const string RmiName_ResponseMyInfo = "";
		public delegate bool ResponseMyInfoDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, GwMyInfo my_info);
		public ResponseMyInfoDelegate ResponseMyInfo = new ResponseMyInfoDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, GwMyInfo my_info ) => { return false; });
		
		private const string RmiName_ResponseBattleStart = "";
		public delegate bool ResponseBattleStartDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, GwDefenseUnit defense_unit, byte behavior, byte behaviorBefore);
		/// <summary>
		/// behavior and behaviorBefore are plain bytes. The dispatcher gives them no meaning; it
		/// passes them through in read order.
		/// </summary>
		public ResponseBattleStartDelegate ResponseBattleStart = new ResponseBattleStartDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, GwDefenseUnit defense_unit, byte behavior, byte behaviorBefore ) => { return false; });
		
		private const string RmiName_ResponseDamageError = "";
		public delegate bool ResponseDamageErrorDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		public ResponseDamageErrorDelegate ResponseDamageError = new ResponseDamageErrorDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_ResponseValidateBattle = "";
		public delegate bool ResponseValidateBattleDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		public ResponseValidateBattleDelegate ResponseValidateBattle = new ResponseValidateBattleDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_ResponseSelectMagicBook = "";
		public delegate bool ResponseSelectMagicBookDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id);
		public ResponseSelectMagicBookDelegate ResponseSelectMagicBook = new ResponseSelectMagicBookDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id ) => { return false; });
		
		private const string RmiName_ResponseUseMagicBook = "";
		public delegate bool ResponseUseMagicBookDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id);
		public ResponseUseMagicBookDelegate ResponseUseMagicBook = new ResponseUseMagicBookDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id ) => { return false; });
		
		private const string RmiName_ResponseTileMagicBookReward = "";
		public delegate bool ResponseTileMagicBookRewardDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id);
		public ResponseTileMagicBookRewardDelegate ResponseTileMagicBookReward = new ResponseTileMagicBookRewardDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, ushort magic_id ) => { return false; });
		
		private const string RmiName_NotifyTileInfo = "";
		public delegate bool NotifyTileInfoDelegate(HostID remote, RmiContext rmiContext, byte tile_index, GwFieldTile field_tile);
		public NotifyTileInfoDelegate NotifyTileInfo = new NotifyTileInfoDelegate((HostID remote, RmiContext rmiContext, byte tile_index, GwFieldTile field_tile ) => { return false; });
		
		private const string RmiName_NotifyMyInfo = "";
		public delegate bool NotifyMyInfoDelegate(HostID remote, RmiContext rmiContext, GwMyInfo my_info, byte notify_type);
		public NotifyMyInfoDelegate NotifyMyInfo = new NotifyMyInfoDelegate((HostID remote, RmiContext rmiContext, GwMyInfo my_info, byte notify_type ) => { return false; });
		
		private const string RmiName_NotifyDamage = "";
		public delegate bool NotifyDamageDelegate(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit, ulong blue_damage, ulong red_damage, GwBattleUserInfo hitter, byte hitter_team_color);
		/// <summary>
		/// This is the widest notification signature apart from NotifyBattleEnd. blue_damage and
		/// red_damage arrive as ulong, and hitter_team_color is the last parameter, matching its
		/// position on the wire.
		/// </summary>
		public NotifyDamageDelegate NotifyDamage = new NotifyDamageDelegate((HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit, ulong blue_damage, ulong red_damage, GwBattleUserInfo hitter, byte hitter_team_color ) => { return false; });
		
		private const string RmiName_NotifyChangeUnit = "";
		public delegate bool NotifyChangeUnitDelegate(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit);
		public NotifyChangeUnitDelegate NotifyChangeUnit = new NotifyChangeUnitDelegate((HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit ) => { return false; });
		
		private const string RmiName_NotifyBattleTimeOut = "";
		public delegate bool NotifyBattleTimeOutDelegate(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit);
		public NotifyBattleTimeOutDelegate NotifyBattleTimeOut = new NotifyBattleTimeOutDelegate((HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit ) => { return false; });
		
		private const string RmiName_NotifyBattleEnd = "";
		public delegate bool NotifyBattleEndDelegate(HostID remote, RmiContext rmiContext, byte tile_index, byte capture_state, GwFieldTile field_tile, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info, GwMagicBookInfo blue_magic_book_info, GwMagicBookInfo red_magic_book_info, uint magic_book_cooltime);
		/// <summary>
		/// The parameters run blue before red for both the resource info and the magic book info,
		/// matching the reads in the NotifyBattleEnd case, and magic_book_cooltime comes last.
		/// </summary>
		public NotifyBattleEndDelegate NotifyBattleEnd = new NotifyBattleEndDelegate((HostID remote, RmiContext rmiContext, byte tile_index, byte capture_state, GwFieldTile field_tile, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info, GwMagicBookInfo blue_magic_book_info, GwMagicBookInfo red_magic_book_info, uint magic_book_cooltime ) => { return false; });
		
		private const string RmiName_NotifyAddBattleMember = "";
		public delegate bool NotifyAddBattleMemberDelegate(HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, GwBattleUserInfo user_info);
		public NotifyAddBattleMemberDelegate NotifyAddBattleMember = new NotifyAddBattleMemberDelegate((HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, GwBattleUserInfo user_info ) => { return false; });
		
		private const string RmiName_NotifyRemoveBattleMember = "";
		public delegate bool NotifyRemoveBattleMemberDelegate(HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, ulong usn);
		public NotifyRemoveBattleMemberDelegate NotifyRemoveBattleMember = new NotifyRemoveBattleMemberDelegate((HostID remote, RmiContext rmiContext, byte tile_index, byte team_color, ulong usn ) => { return false; });
		
		private const string RmiName_NotifyGuildResourceInfo = "";
		public delegate bool NotifyGuildResourceInfoDelegate(HostID remote, RmiContext rmiContext, byte team_color, GwGuildResourceInfo resource_info);
		public NotifyGuildResourceInfoDelegate NotifyGuildResourceInfo = new NotifyGuildResourceInfoDelegate((HostID remote, RmiContext rmiContext, byte team_color, GwGuildResourceInfo resource_info ) => { return false; });
		
		private const string RmiName_NotifyBothGuildResourceInfo = "";
		public delegate bool NotifyBothGuildResourceInfoDelegate(HostID remote, RmiContext rmiContext, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info);
		public NotifyBothGuildResourceInfoDelegate NotifyBothGuildResourceInfo = new NotifyBothGuildResourceInfoDelegate((HostID remote, RmiContext rmiContext, GwGuildResourceInfo blue_info, GwGuildResourceInfo red_info ) => { return false; });
		
		private const string RmiName_NotifyMagicBookInfo = "";
		public delegate bool NotifyMagicBookInfoDelegate(HostID remote, RmiContext rmiContext, byte team_color, byte tile_index, uint cooltime, GwMagicBookInfo magic_book_info, byte notify_type, ushort magic_id);
		/// <summary>
		/// team_color comes before tile_index in this signature, the reverse of
		/// NotifyMagicBookStart and NotifyMagicBookExpired. Both fields are bytes, so passing them
		/// in the wrong order compiles without complaint.
		/// </summary>
		public NotifyMagicBookInfoDelegate NotifyMagicBookInfo = new NotifyMagicBookInfoDelegate((HostID remote, RmiContext rmiContext, byte team_color, byte tile_index, uint cooltime, GwMagicBookInfo magic_book_info, byte notify_type, ushort magic_id ) => { return false; });
		
		private const string RmiName_NotifyMagicBookStart = "";
		public delegate bool NotifyMagicBookStartDelegate(HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info);
		public NotifyMagicBookStartDelegate NotifyMagicBookStart = new NotifyMagicBookStartDelegate((HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info ) => { return false; });
		
		private const string RmiName_NotifyMagicBookExpired = "";
		public delegate bool NotifyMagicBookExpiredDelegate(HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info);
		public NotifyMagicBookExpiredDelegate NotifyMagicBookExpired = new NotifyMagicBookExpiredDelegate((HostID remote, RmiContext rmiContext, ushort magic_id, byte team_color, byte tile_index, GwMagicBookInfo magic_book_info ) => { return false; });
		
		private const string RmiName_NotifyDefenseUnit = "";
		public delegate bool NotifyDefenseUnitDelegate(HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit);
		public NotifyDefenseUnitDelegate NotifyDefenseUnit = new NotifyDefenseUnitDelegate((HostID remote, RmiContext rmiContext, byte tile_index, GwDefenseUnit defense_unit ) => { return false; });
		
		private const string RmiName_NotifyGameOver = "";
		public delegate bool NotifyGameOverDelegate(HostID remote, RmiContext rmiContext);
		/// <summary>
		/// This signature has no call arguments at all, only the sender and the context, because
		/// the matching case reads nothing after the ID.
		/// </summary>
		public NotifyGameOverDelegate NotifyGameOver = new NotifyGameOverDelegate((HostID remote, RmiContext rmiContext ) => { return false; });
		
		private const string RmiName_ResponseRemindBattleTime = "";
		public delegate bool ResponseRemindBattleTimeDelegate(HostID remote, RmiContext rmiContext, byte tile_index, uint remain_time);
		public ResponseRemindBattleTimeDelegate ResponseRemindBattleTime = new ResponseRemindBattleTimeDelegate((HostID remote, RmiContext rmiContext, byte tile_index, uint remain_time ) => { return false; });
		
		private const string RmiName_ResponseMessage = "";
		public delegate bool ResponseMessageDelegate(HostID remote, RmiContext rmiContext, int msgType, string message);
		/// <summary>
		/// message is the string read by the library marshaler and is passed through as it is. The
		/// notify text calls ToString on it when enableNotifyCallFromStub is set.
		/// </summary>
		public ResponseMessageDelegate ResponseMessage = new ResponseMessageDelegate((HostID remote, RmiContext rmiContext, int msgType, string message ) => { return false; });
		
		private const string RmiName_ServerMessage = "";
		public delegate bool ServerMessageDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, string message);
		public ServerMessageDelegate ServerMessage = new ServerMessageDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, string message ) => { return false; });
		
		private const string RmiName_Ping = "";
		public delegate bool PingDelegate(HostID remote, RmiContext rmiContext, eGwERROR error, int heartbeat);
		/// <summary>
		/// heartbeat is an int passed through unchanged. How the handler answers a Ping is outside
		/// this class.
		/// </summary>
		public PingDelegate Ping = new PingDelegate((HostID remote, RmiContext rmiContext, eGwERROR error, int heartbeat ) => { return false; });
		
		private const string RmiName_ResponseCommand = "";
		public delegate bool ResponseCommandDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		public ResponseCommandDelegate ResponseCommand = new ResponseCommandDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_ResponseCancelCommand = "";
		public delegate bool ResponseCancelCommandDelegate(HostID remote, RmiContext rmiContext, eGwERROR error);
		public ResponseCancelCommandDelegate ResponseCancelCommand = new ResponseCancelCommandDelegate((HostID remote, RmiContext rmiContext, eGwERROR error ) => { return false; });
		
		private const string RmiName_NotifyCommand = "";
		public delegate bool NotifyCommandDelegate(HostID remote, RmiContext rmiContext, byte tile_index, byte blue_command_type, byte red_command_type);
		public NotifyCommandDelegate NotifyCommand = new NotifyCommandDelegate((HostID remote, RmiContext rmiContext, byte tile_index, byte blue_command_type, byte red_command_type ) => { return false; });
		
		private const string RmiName_NotifyMyContribution = "";
		public delegate bool NotifyMyContributionDelegate(HostID remote, RmiContext rmiContext, byte tile_index, uint contribution, byte draw_win_lose);
		public NotifyMyContributionDelegate NotifyMyContribution = new NotifyMyContributionDelegate((HostID remote, RmiContext rmiContext, byte tile_index, uint contribution, byte draw_win_lose ) => { return false; });
		
		private const string RmiName_NotifyOnlineUserCount = "";
		public delegate bool NotifyOnlineUserCountDelegate(HostID remote, RmiContext rmiContext, ushort blue_count, ushort red_count);
		public NotifyOnlineUserCountDelegate NotifyOnlineUserCount = new NotifyOnlineUserCountDelegate((HostID remote, RmiContext rmiContext, ushort blue_count, ushort red_count ) => { return false; });
		
		private const string RmiName_NotifyVoiceTalkID = "";
		public delegate bool NotifyVoiceTalkIDDelegate(HostID remote, RmiContext rmiContext, ulong usn, int voice_talk_id);
		/// <summary>
		/// voice_talk_id is a signed int, unlike the unsigned usn before it, so the handler can
		/// receive negative ids.
		/// </summary>
		public NotifyVoiceTalkIDDelegate NotifyVoiceTalkID = new NotifyVoiceTalkIDDelegate((HostID remote, RmiContext rmiContext, ulong usn, int voice_talk_id ) => { return false; });
		
		private const string RmiName_NotifyAddOnlineMember = "";
		public delegate bool NotifyAddOnlineMemberDelegate(HostID remote, RmiContext rmiContext, GwMember member);
		public NotifyAddOnlineMemberDelegate NotifyAddOnlineMember = new NotifyAddOnlineMemberDelegate((HostID remote, RmiContext rmiContext, GwMember member ) => { return false; });
		
		private const string RmiName_NotifyRemoveOnlineMember = "";
		public delegate bool NotifyRemoveOnlineMemberDelegate(HostID remote, RmiContext rmiContext, ulong usn);
		public NotifyRemoveOnlineMemberDelegate NotifyRemoveOnlineMember = new NotifyRemoveOnlineMemberDelegate((HostID remote, RmiContext rmiContext, ulong usn ) => { return false; });
		
		private const string RmiName_ResponseDamage = "";
		public delegate bool ResponseDamageDelegate(HostID remote, RmiContext rmiContext, byte tile_index, ulong now_battle_total_damage);
		/// <summary>
		/// now_battle_total_damage is a ulong, the same width as the two damage values in
		/// NotifyDamage, so totals up to 18446744073709551615 can be carried.
		/// </summary>
		public ResponseDamageDelegate ResponseDamage = new ResponseDamageDelegate((HostID remote, RmiContext rmiContext, byte tile_index, ulong now_battle_total_damage ) => { return false; });
		
		private const string RmiName_First = "";
	}
}
