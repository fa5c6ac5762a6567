/*
 * Builds client-to-server remote calls for a guild war session and sends them through the
 * Nettention ProudNet RMI layer. Each public method creates a fresh Message, copies the
 * simple-packet setting from core, writes a numeric RmiID from 10001 to 10020, then marshals its
 * arguments in a fixed order and passes the message to RmiSend. Every call has two overloads: one
 * wraps a single HostID in a one-element array, and the other sends to a caller-supplied array.
 * Both overloads of a call write their fields in the same order. The receiving side must read the
 * fields back in exactly that order. GetRmiIDList reports Common.RmiIDList to the base class.
 */
namespace GuildWarC2S
{
	/// <summary>
	/// The class declares no instance fields, only constants, so calls share no state here. Each
	/// method builds its message from its own arguments and the result of core.IsSimplePacketMode.
	/// </summary>
	internal class Proxy : Nettention.Proud.RmiProxy
	{
		// MemberID of member methods of C2S RMI calls
		private const string RmiName_RequestLogin = "";
		private const string RmiName_RequestJoinGuildWar = "";
		private const string RmiName_RequestRoomInfo = "";
		private const string RmiName_RequestPlaceUnitOnTile = "";
		private const string RmiName_RequestWithdrawUnitOnTile = "";
		private const string RmiName_RequestMyInfo = "";
		private const string RmiName_RequestBattleStart = "";
		private const string RmiName_RequestDamage = "";
		private const string RmiName_RequestDead = "";
		private const string RmiName_RequestValidateBattle = "";
		private const string RmiName_RequestSelectMagicBook = "";
		private const string RmiName_RequestUseMagicBook = "";
		private const string RmiName_RequestTileMagicBookReward = "";
		private const string RmiName_RequestRemindBattleTime = "";
		private const string RmiName_IamAlive = "";
		private const string RmiName_RequestMessage = "";
		private const string RmiName_Echo = "";
		private const string RmiName_RequestCommand = "";
		private const string RmiName_RequestCancelCommand = "";
		private const string RmiName_RequestSetVoiceTalkID = "";
		private const string RmiName_First = "";

		/// <summary>
		/// Takes no arguments and sets nothing, so construction is left entirely to the base
		/// RmiProxy constructor.
		/// </summary>
		public Proxy()
		
		
		{}


		/// <summary>
		/// Writes eight fields in this order: hash, gid, usn, nick, timeStamp, deck_list, pet,
		/// guild_member_grade. The receiver must read them in that same sequence, so inserting or
		/// reordering a parameter changes the message for both ends. The method returns RmiSend's
		/// bool unchanged and does no checking of its own.
		/// </summary>
		public bool RequestLogin( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string hash , int gid , ulong usn , string nick , string timeStamp , System.Collections.Generic.List<GwDeckChar> deck_list , GwPet pet , byte guild_member_grade )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			// SimplePacketMode is read from core each time a message is built, before any data is
			// written. The whole message therefore follows the mode in effect at the moment of the
			// call.
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			// The RmiID is written before any argument so it is the first value in the body. The
			// same number, 10001, is passed again to RmiSend as its last argument, so the two must
			// stay equal if either is changed.
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10001;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , hash);
			Nettention.Proud.Marshaler.Write(__msg , gid);
			Nettention.Proud.Marshaler.Write(__msg , usn);
			Nettention.Proud.Marshaler.Write(__msg , nick);
			Nettention.Proud.Marshaler.Write(__msg , timeStamp);
			// deck_list and pet are written through gwmar.Write rather than
			// Nettention.Proud.Marshaler. How a list or pet is laid out therefore depends on
			// gwmar's overloads for these types.
			gwmar.Write(__msg , deck_list);
			gwmar.Write(__msg , pet);
			// guild_member_grade is a byte, so it can carry only values from 0 to 255.
			Nettention.Proud.Marshaler.Write(__msg , guild_member_grade);
			// Wrapping the single remote in a one-element array lets this overload use the same
			// array-taking RmiSend as the multi-target overload.
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestLogin , (Nettention.Proud.RmiID)10001 );
		}
		/// <summary>
		/// Passes the caller's remotes array straight to RmiSend with no null or length check here,
		/// so that array alone decides who receives the call.
		/// </summary>
		public bool RequestLogin( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string hash , int gid , ulong usn , string nick , string timeStamp , System.Collections.Generic.List<GwDeckChar> deck_list , GwPet pet , byte guild_member_grade )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10001;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , hash);
			Nettention.Proud.Marshaler.Write(__msg , gid);
			Nettention.Proud.Marshaler.Write(__msg , usn);
			Nettention.Proud.Marshaler.Write(__msg , nick);
			Nettention.Proud.Marshaler.Write(__msg , timeStamp);
			gwmar.Write(__msg , deck_list);
			gwmar.Write(__msg , pet);
			Nettention.Proud.Marshaler.Write(__msg , guild_member_grade);
			// Same RmiID and field order as the single-target overload, so either form produces
			// the same body for the same arguments.
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestLogin , (Nettention.Proud.RmiID)10001 );
		}

		/// <summary>
		/// The body is RmiID 10002, then game_mode as an int, then match_id as a ulong. The
		/// receiver reads the two values by position, not by name.
		/// </summary>
		public bool RequestJoinGuildWar( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int game_mode , ulong match_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10002;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , game_mode);
			Nettention.Proud.Marshaler.Write(__msg , match_id);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestJoinGuildWar , (Nettention.Proud.RmiID)10002 );
		}
		/// <summary>
		/// Multi-target form of the join request. It writes the same two fields in the same order.
		/// </summary>
		public bool RequestJoinGuildWar( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int game_mode , ulong match_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10002;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , game_mode);
			Nettention.Proud.Marshaler.Write(__msg , match_id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestJoinGuildWar , (Nettention.Proud.RmiID)10002 );
		}

		/// <summary>
		/// Carries no arguments, so the body holds only RmiID 10003 and the ID alone tells the
		/// receiver what is asked.
		/// </summary>
		public bool RequestRoomInfo( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10003;
			__msg.Write(RmiID);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestRoomInfo , (Nettention.Proud.RmiID)10003 );
		}
		/// <summary>
		/// Same ID-only body, sent to every host in remotes.
		/// </summary>
		public bool RequestRoomInfo( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10003;
			__msg.Write(RmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRoomInfo , (Nettention.Proud.RmiID)10003 );
		}

		/// <summary>
		/// tile_index is a byte, which limits tiles to indices 0 to 255. placementHP is a ulong, so
		/// it cannot be negative.
		/// </summary>
		public bool RequestPlaceUnitOnTile( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index , ulong placementHP )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10004;
			__msg.Write(RmiID);
			// tile_index is written before placementHP, and the receiver expects that order.
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , placementHP);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestPlaceUnitOnTile , (Nettention.Proud.RmiID)10004 );
		}
		public bool RequestPlaceUnitOnTile( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index , ulong placementHP )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10004;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , placementHP);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestPlaceUnitOnTile , (Nettention.Proud.RmiID)10004 );
		}

		/// <summary>
		/// The body is RmiID 10005 followed by one byte. For example, a call with tile_index 3
		/// produces a message holding 10005 and then the byte 3.
		/// </summary>
		public bool RequestWithdrawUnitOnTile( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10005;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestWithdrawUnitOnTile , (Nettention.Proud.RmiID)10005 );
		}
		/// <summary>
		/// Multi-target form. It writes the same single tile byte.
		/// </summary>
		public bool RequestWithdrawUnitOnTile( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10005;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestWithdrawUnitOnTile , (Nettention.Proud.RmiID)10005 );
		}

		/// <summary>
		/// Like the room-info request, this carries no arguments, so its body is only RmiID 10006.
		/// </summary>
		public bool RequestMyInfo( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10006;
			__msg.Write(RmiID);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestMyInfo , (Nettention.Proud.RmiID)10006 );
		}
		public bool RequestMyInfo( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10006;
			__msg.Write(RmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestMyInfo , (Nettention.Proud.RmiID)10006 );
		}

		/// <summary>
		/// The body is tile_index and then unit_index, both bytes. This is the same layout as
		/// RequestValidateBattle, so only RmiID 10007 tells the two apart on the receiving side.
		/// </summary>
		public bool RequestBattleStart( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10007;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestBattleStart , (Nettention.Proud.RmiID)10007 );
		}
		/// <summary>
		/// Multi-target form. It writes the same two bytes after RmiID 10007.
		/// </summary>
		public bool RequestBattleStart( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10007;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestBattleStart , (Nettention.Proud.RmiID)10007 );
		}

		/// <summary>
		/// Writes tile_index, unit_index, damage and log in that order. The Marshaler.Write
		/// overload chosen for damage follows its declared type, which is long in this overload.
		/// </summary>
		public bool RequestDamage( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index , long damage , string log )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10008;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			Nettention.Proud.Marshaler.Write(__msg , damage);
			Nettention.Proud.Marshaler.Write(__msg , log);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestDamage , (Nettention.Proud.RmiID)10008 );
		}
		/// <summary>
		/// In this overload damage is declared as int, so Marshaler.Write is called with an int
		/// here. Apart from that, the field order matches the single-target form.
		/// </summary>
		public bool RequestDamage( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index , int damage , string log )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10008;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			Nettention.Proud.Marshaler.Write(__msg , damage);
			Nettention.Proud.Marshaler.Write(__msg , log);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestDamage , (Nettention.Proud.RmiID)10008 );
		}

		/// <summary>
		/// The body is RmiID 10009 followed by a single tile_index byte, with no unit index.
		/// </summary>
		public bool RequestDead( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10009;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestDead , (Nettention.Proud.RmiID)10009 );
		}
		/// <summary>
		/// Multi-target form. It writes the same one-byte body after the ID.
		/// </summary>
		public bool RequestDead( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10009;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestDead , (Nettention.Proud.RmiID)10009 );
		}

		/// <summary>
		/// Same two-byte layout as RequestBattleStart. The distinct RmiID 10010 is the only thing
		/// that lets the receiver route it differently.
		/// </summary>
		public bool RequestValidateBattle( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10010;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestValidateBattle , (Nettention.Proud.RmiID)10010 );
		}
		/// <summary>
		/// Multi-target form. It writes tile_index and unit_index after RmiID 10010.
		/// </summary>
		public bool RequestValidateBattle( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index , byte unit_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10010;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , unit_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestValidateBattle , (Nettention.Proud.RmiID)10010 );
		}

		/// <summary>
		/// magic_group is written as a byte and then magic_id as a ushort, so magic IDs range from
		/// 0 to 65535.
		/// </summary>
		public bool RequestSelectMagicBook( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte magic_group , ushort magic_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10011;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , magic_group);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestSelectMagicBook , (Nettention.Proud.RmiID)10011 );
		}
		/// <summary>
		/// Multi-target form. It writes the same group-then-ID order.
		/// </summary>
		public bool RequestSelectMagicBook( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte magic_group , ushort magic_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10011;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , magic_group);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestSelectMagicBook , (Nettention.Proud.RmiID)10011 );
		}

		/// <summary>
		/// Writes magic_id first and then tile_index. This is the reverse of
		/// RequestTileMagicBookReward, so copying one method's write order into the other would
		/// make the receiver misread the fields.
		/// </summary>
		public bool RequestUseMagicBook( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , ushort magic_id , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10012;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestUseMagicBook , (Nettention.Proud.RmiID)10012 );
		}
		/// <summary>
		/// Multi-target form. It keeps the magic_id-then-tile_index order.
		/// </summary>
		public bool RequestUseMagicBook( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , ushort magic_id , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10012;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestUseMagicBook , (Nettention.Proud.RmiID)10012 );
		}

		/// <summary>
		/// Writes tile_index first and then magic_id. The types match RequestUseMagicBook but the
		/// order is swapped, and the two are told apart by RmiID 10013.
		/// </summary>
		public bool RequestTileMagicBookReward( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index , ushort magic_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10013;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestTileMagicBookReward , (Nettention.Proud.RmiID)10013 );
		}
		/// <summary>
		/// Multi-target form. It keeps the tile_index-then-magic_id order.
		/// </summary>
		public bool RequestTileMagicBookReward( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index , ushort magic_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10013;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.Marshaler.Write(__msg , magic_id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestTileMagicBookReward , (Nettention.Proud.RmiID)10013 );
		}

		/// <summary>
		/// The body is one tile_index byte after RmiID 10014. This is the same shape as the
		/// withdraw, dead, command and cancel-command calls, and only the ID separates them.
		/// </summary>
		public bool RequestRemindBattleTime( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10014;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestRemindBattleTime , (Nettention.Proud.RmiID)10014 );
		}
		/// <summary>
		/// Multi-target form. It writes the same single byte.
		/// </summary>
		public bool RequestRemindBattleTime( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10014;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRemindBattleTime , (Nettention.Proud.RmiID)10014 );
		}

		/// <summary>
		/// Takes no arguments, so the message is just RmiID 10015. This is the same ID-only shape
		/// as the room-info and my-info requests.
		/// </summary>
		public bool IamAlive( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10015;
			__msg.Write(RmiID);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_IamAlive , (Nettention.Proud.RmiID)10015 );
		}
		/// <summary>
		/// Multi-target form. It sends the same ID-only body to every host in remotes.
		/// </summary>
		public bool IamAlive( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10015;
			__msg.Write(RmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_IamAlive , (Nettention.Proud.RmiID)10015 );
		}

		/// <summary>
		/// msgType is written as an int and then message as a string, so the receiver reads the
		/// type before the text.
		/// </summary>
		public bool RequestMessage( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int msgType , string message )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10016;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , msgType);
			Nettention.Proud.Marshaler.Write(__msg , message);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestMessage , (Nettention.Proud.RmiID)10016 );
		}
		/// <summary>
		/// Multi-target form. It writes the same int-then-string body.
		/// </summary>
		public bool RequestMessage( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int msgType , string message )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10016;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , msgType);
			Nettention.Proud.Marshaler.Write(__msg , message);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestMessage , (Nettention.Proud.RmiID)10016 );
		}

		/// <summary>
		/// The error value is written through gwmar.Write and not through Marshaler, so its
		/// encoding depends on gwmar's overload for eGwERROR. message follows it.
		/// </summary>
		public bool Echo( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , eGwERROR error , string message )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10017;
			__msg.Write(RmiID);
			gwmar.Write(__msg , error);
			Nettention.Proud.Marshaler.Write(__msg , message);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_Echo , (Nettention.Proud.RmiID)10017 );
		}
		/// <summary>
		/// Multi-target form. It writes error and then message, in the same order.
		/// </summary>
		public bool Echo( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , eGwERROR error , string message )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10017;
			__msg.Write(RmiID);
			gwmar.Write(__msg , error);
			Nettention.Proud.Marshaler.Write(__msg , message);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Echo , (Nettention.Proud.RmiID)10017 );
		}

		/// <summary>
		/// The body is RmiID 10018 and a single tile_index byte.
		/// </summary>
		public bool RequestCommand( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10018;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestCommand , (Nettention.Proud.RmiID)10018 );
		}
		/// <summary>
		/// Multi-target form. It writes the same single byte.
		/// </summary>
		public bool RequestCommand( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10018;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestCommand , (Nettention.Proud.RmiID)10018 );
		}

		/// <summary>
		/// Same one-byte tile layout as RequestCommand. RmiID 10019 marks it as the cancelling
		/// call.
		/// </summary>
		public bool RequestCancelCommand( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10019;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestCancelCommand , (Nettention.Proud.RmiID)10019 );
		}
		/// <summary>
		/// Multi-target form. It writes the same single byte after RmiID 10019.
		/// </summary>
		public bool RequestCancelCommand( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte tile_index )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10019;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , tile_index);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestCancelCommand , (Nettention.Proud.RmiID)10019 );
		}

		/// <summary>
		/// usn is written as a ulong, the same type RequestLogin uses for usn, followed by
		/// voice_talk_id as an int.
		/// </summary>
		public bool RequestSetVoiceTalkID( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , ulong usn , int voice_talk_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10020;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , usn);
			Nettention.Proud.Marshaler.Write(__msg , voice_talk_id);
			Nettention.Proud.HostID[] __sendTo ={remote};
			return RmiSend(__sendTo, rmiContext, __msg, RmiName_RequestSetVoiceTalkID , (Nettention.Proud.RmiID)10020 );
		}
		/// <summary>
		/// Multi-target form. It writes usn and then voice_talk_id.
		/// </summary>
		public bool RequestSetVoiceTalkID( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , ulong usn , int voice_talk_id )
		{
			Nettention.Proud.Message __msg= new Nettention.Proud.Message();
			__msg.SimplePacketMode= core.IsSimplePacketMode();
			Nettention.Proud.RmiID RmiID = (Nettention.Proud.RmiID)10020;
			__msg.Write(RmiID);
			Nettention.Proud.Marshaler.Write(__msg , usn);
			Nettention.Proud.Marshaler.Write(__msg , voice_talk_id);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestSetVoiceTalkID , (Nettention.Proud.RmiID)10020 );
		}


		/// <summary>
		/// Overrides the base to report Common.RmiIDList. The ID numbers hard-coded in the methods
		/// above are written out directly and are not derived from this list.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
