/*
 * Runs a chat client as a Unity component: it opens a TCP connection, trades fixed-layout text
 * packets with the server, and shows what arrives in the chat UI. Every packet is a 9-character
 * ASCII header (5-char body length, then 4-char protocol number) followed by a body of
 * length-prefixed fields, all built and parsed by the nested Packet subclasses. Socket callbacks
 * run off the main thread: they fill the shared recvbuff, copy each finished packet into
 * packetQueue under locker, and start the next read. Update on the main thread drains that queue,
 * and it also drives a timer-based state machine that handles connecting, timeout, retry and
 * ping/pong keep-alive.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/ChatTest/ChatTest")]
public class ChatTest : MonoBehaviour
{
    /// <summary>
    /// Fixed server endpoint; every Connect call dials this address and port.
    /// </summary>
    private const string ip = "203.0.113.10";
    private const int port = 9000;
    /// <summary>
    /// All three delays are in seconds and are counted down through remainTime by Update.
    /// TIMEOUT_DELAY limits a connect attempt, RETRY_DELAY is the wait in CLOSED before
    /// reconnecting, and PINGCHECK_DELAY is both the idle time before a ping and the time allowed
    /// for the pong.
    /// </summary>
    private const float TIMEOUT_DELAY = 10f;
    private const float RETRY_DELAY = 3f;
    private const float PINGCHECK_DELAY = 5f;

	/// <summary>
	/// Scene references that receive chat lines and the channel title; the handlers in
	/// ProcessPacketQueue use chatList and chatPreview without a null check.
	/// </summary>
	public ChatList chatList;
	public ChatPreview chatPreview;
	public UILabel channelLabel;
	/// <summary>
	/// Replaced on every Connect and set to null on close; async callbacks compare their own client
	/// against this field to tell whether they are still current.
	/// </summary>
	public TcpClient client;
	
	//chat states
	private enum CONNECT_STATE
	{
		/// <summary>
		/// Listed first, so it is value 0 and the default for connectState_; this means the first
		/// Update after start calls Connect.
		/// </summary>
		READYTTOCONNECT,
		CONNECTED,
		READY,
		CONNECTING,
		CLOSED,
		READYTOPONG,
	}
	
	//protocol
	public enum protocol
	{
		/// <summary>
		/// Numbering starts at 1 and rises by one, so S2C_EncryptBlock is 2, S2C_Chat is 4,
		/// S2C_JoinRoom is 5 and S2C_AnnounceGet is 14. The value is written into the header as 4
		/// characters.
		/// </summary>
		S2C_Start = 1,
		S2C_EncryptBlock,
		S2C_Ping,
		S2C_Chat,
		S2C_JoinRoom,
		S2C_RequestSID,
		S2C_LoginOK,
		S2C_Pong,
		S2C_Announce,
		S2C_AnnounceGachaItem,
		S2C_AnnounceGachaCharacter,
		S2C_AnnounceCompose,
		S2C_ChatServerInfo,
		S2C_AnnounceGet,

		/// <summary>
		/// Client-to-server codes run from 1000 up: C2S_Pong is 1001, C2S_Chat 1002, C2S_JoinRoom
		/// 1003, C2S_SID 1004, C2S_Ping 1005.
		/// </summary>
		C2S_Start = 1000,
		C2S_Pong,
		C2S_Chat,
		C2S_JoinRoom,
		C2S_SID,
		C2S_Ping,

		/// <summary>
		/// Works out to 1006 and serves as the upper bound that decode_header checks incoming
		/// protocol numbers against.
		/// </summary>
		SIZEOF_PROTOCOL,			
	}
	
	//packet
	public class Packet
	{
		/// <summary>
		/// totallen_ is header plus body in bytes, bodylen_ is the body byte count written into the
		/// header, and protocol_ is the raw protocol number.
		/// </summary>
		protected int totallen_;
		protected int bodylen_;
		protected int protocol_;
		/// <summary>
		/// On the send side data_ is replaced by the encoded header and body. On the receive side
		/// the socket reads the 9 header bytes straight into this 4096-byte array, and body_
		/// likewise holds up to 4095 body bytes, which is the most decode_header accepts.
		/// </summary>
		protected byte[] data_ = new byte[4096];
		protected byte[] body_ = new byte[4096];

		public Packet ()
		{
		}

		/// <summary>
		/// Copies the lengths and the contents into this packet's own arrays, so the copy stays
		/// valid after the source buffer is filled by the next socket read. The body is copied up
		/// to GetBodyLength and the data up to GetLength.
		/// </summary>
		public void Copy( Packet rhs )
		{
			totallen_ = rhs.GetLength();
			bodylen_ = rhs.GetBodyLength();
			protocol_ = (int)rhs.GetProtocol();

			for ( int i = 0; i < rhs.GetBodyLength(); ++i )
			{
				body_[i] = rhs.GetBody()[i];
			}
			
			for ( int i = 0; i < rhs.GetLength(); ++i )
			{
				data_[i] = rhs.GetData()[i];
			}
		}

		public void wrap( string block )
		{
		}

		/// <summary>
		/// Turns the current body_ into the wire form. For example, a 4-byte body with protocol
		/// 1003 gives the header "    41003", which is 5 right-aligned characters for the length
		/// and 4 for the protocol. The data is those 9 characters plus the body, so totallen_ is
		/// 13.
		/// </summary>
		public void encode_header ()
		{
			string header = string.Format( "{0,5}{1,4}", bodylen_,protocol_ );
			data_ = Encoding.UTF8.GetBytes ( header + Encoding.UTF8.GetString ( body_ ) );
			totallen_ = bodylen_ + 9;
		}

		/// <summary>
		/// Parses the 9 header bytes already sitting in data_. It returns false for a body length
		/// outside 0..4095, which would not fit body_, and for a protocol number of 1006 or more.
		/// </summary>
		public bool decode_header ()
		{
			// Convert.ToInt32 accepts the leading spaces that the right-aligned format produces; a
			// header that is not numeric throws FormatException here rather than returning false.
			bodylen_ = Convert.ToInt32 ( Encoding.UTF8.GetString(data_,0,5) );
			protocol_ = Convert.ToInt32 ( Encoding.UTF8.GetString(data_,5,4) );
			
			if( bodylen_ < 0 || bodylen_ >= 4096 ){
				return false;
			}
			
			if( protocol_ >= (int)protocol.SIZEOF_PROTOCOL ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// These getters hand back the internal arrays themselves, not copies; the receive path
		/// reads socket bytes directly into them.
		/// </summary>
		public byte[] GetData()
		{
			return data_;	
		}
		
		public byte[] GetBody()
		{
			return body_;	
		}
		
		public int GetLength()
		{
			return totallen_;	
		}
		
		public int GetBodyLength()
		{
			return bodylen_;	
		}
		
		public protocol GetProtocol()
		{
			return (protocol)protocol_;	
		}
	}

	//c2s
	public class C2SJoinRoom : Packet
	{
		/// <summary>
		/// Body is just the room index as 4 right-aligned characters, so bodylen_ is 4 and the
		/// encoded packet is 13 bytes.
		/// </summary>
		public C2SJoinRoom ( int roomindex )
		{
			protocol_ =  (int)protocol.C2S_JoinRoom;
			bodylen_ = 0;
			string body = string.Empty;
			
			//roomindex
			string str_roomindex_ = string.Format( "{0,4}", roomindex );
			body += str_roomindex_;
			bodylen_ += 4;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public C2SJoinRoom( Packet packet )
		{
			int offset = 0;

			//roomindex
			string _roomindex = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			roomindex_ = Convert.ToInt32 ( _roomindex );
		}

		int roomindex() { return roomindex_; }
		
		int roomindex_;
	}

	//s2c
	public class S2CJoinRoom : Packet
	{
		public S2CJoinRoom ( int roomindex, bool result )
		{
			protocol_ =  (int)protocol.S2C_JoinRoom;
			bodylen_ = 0;
			string body = string.Empty;
			
			//roomindex
			string str_roomindex_ = string.Format( "{0,4}", roomindex );
			body += str_roomindex_;
			bodylen_ += 4;
			
			//result
			string str_result = string.Format ( "{0,1}",result );
			bodylen_ += 1;
			
			body += str_result;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CJoinRoom( Packet packet )
		{
			int offset = 0;

			//roomindex
			string _roomindex = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;			
			roomindex_ = Convert.ToInt32 ( _roomindex );
			
			//result
			string _result = Encoding.UTF8.GetString ( packet.GetBody(), offset, 1 );
			offset += 1;			
			// Only the exact character "1" counts as success; any other character gives false.
			result_ = _result == "1" ? true : false;
		}

		public int roomindex() { return roomindex_; }
		public bool result() { return result_; }
		
		int roomindex_;
		bool result_;
	}

	//c2s
	public class C2SChat : Packet
	{
		/// <summary>
		/// Body layout: a 4-character UTF-8 byte count, then the message, which is cut down to at
		/// most 300 UTF-8 bytes.
		/// </summary>
		public C2SChat ( string msg )
		{
			protocol_ =  (int)protocol.C2S_Chat;
			protocol_ =  (int)protocol.C2S_Chat;
			bodylen_ = 0;
			string body = string.Empty;
			
			//msg
			int msg_len = Encoding.UTF8.GetBytes ( msg ).Length;
			// Trims by characters until the byte count fits. For example, 200 three-byte
			// characters make 600 bytes; there are fewer than 300 characters, so no Substring
			// happens, and the loop drops one character at a time until 100 characters remain,
			// which is exactly 300 bytes.
			if ( msg_len >= 300 ) 
			{
				if ( msg.Length > 300 ) msg = msg.Substring ( 0, 300 );
				while ( Encoding.UTF8.GetBytes ( msg ).Length > 300 )
				{
					msg = msg.Substring ( 0, msg.Length - 1 );
				}
				msg_len = Encoding.UTF8.GetBytes ( msg ).Length;
			}
			// The prefix is ASCII digits and spaces, so the 4 characters add exactly 4 bytes, and
			// bodylen_ stays equal to the byte length of body_ that encode_header and the receiver
			// depend on.
			body += string.Format( "{0,4}", msg_len );
			bodylen_ += 4;
			
			body += msg;
			bodylen_ += msg_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public C2SChat( Packet packet )
		{
			int offset = 0;

			//msg
			int _msg_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			msg_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _msg_len );
			offset += _msg_len;
		}

		public string msg() { return msg_; }
		
		string msg_;
	}

	//s2c
	public class S2CChat : Packet
	{
		/// <summary>
		/// Body layout: a 4-character usn, then a 4-character length plus the nick, then a
		/// 4-character length plus the message. The nick is capped at 30 and the message at 100.
		/// </summary>
		public S2CChat ( int usn, string nick, string msg )
		{
			protocol_ =  (int)protocol.S2C_Chat;
			protocol_ =  (int)protocol.S2C_Chat;
			bodylen_ = 0;
			string body = string.Empty;
			
			//usn
			string str_usn_ = string.Format( "{0,4}", usn );
			body += str_usn_;
			bodylen_ += 4;
			
			//nick
			int nick_len = Encoding.UTF8.GetBytes ( nick ).Length;
			if ( nick_len >= 30 ) 
			{
				nick_len = 30;
				nick = nick.Substring ( 0, 30 );
			}
			body += string.Format( "{0,4}", nick_len );
			bodylen_ += 4;
			
			body += nick;
			bodylen_ += nick_len;
			
			//msg
			int msg_len = Encoding.UTF8.GetBytes ( msg ).Length;
			if ( msg_len >= 100 ) 
			{
				msg_len = 100;
				msg = msg.Substring ( 0, 100 );
			}
			body += string.Format( "{0,4}", msg_len );
			bodylen_ += 4;
			
			body += msg;
			bodylen_ += msg_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CChat( Packet packet )
		{
			int offset = 0;

			//usn
			string _usn = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			usn_ = Convert.ToInt32 ( _usn );
			
			//nick
			int _nick_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			nick_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _nick_len );
			offset += _nick_len;
			
			//msg
			int _msg_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			msg_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _msg_len );
			offset += _msg_len;
		}

		public int usn() { return usn_; }
		public string nick() { return nick_; }
		public string msg() { return msg_; }
		
		int usn_;
		string nick_;
		string msg_;
	}

	//s2c
	public class S2CEncryptBlock : Packet
	{
		/// <summary>
		/// Carries a single length-prefixed text block. The client only parses it:
		/// ProcessPacketQueue saves block() into encryptblock, and SendData later passes that value
		/// to wrap.
		/// </summary>
		public S2CEncryptBlock ( string block )
		{
			protocol_ =  (int)protocol.S2C_EncryptBlock;
			protocol_ =  (int)protocol.S2C_EncryptBlock;
			bodylen_ = 0;
			string body = string.Empty;
			
			//block
			int block_len = Encoding.UTF8.GetBytes ( block ).Length;
			if ( block_len >= 100 ) 
			{
				block_len = 100;
				block = block.Substring ( 0, 100 );
			}
			body += string.Format( "{0,4}", block_len );
			bodylen_ += 4;
			
			body += block;
			bodylen_ += block_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CEncryptBlock( Packet packet )
		{
			int offset = 0;

			//block
			int _block_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			block_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _block_len );
			offset += _block_len;
		}

		public string block() { return block_; }
		
		string block_;
	}
	
	//s2c
	public class S2CRequestSID : Packet
	{
		/// <summary>
		/// Packet with no body, so the 9-byte header is the whole message; the from-packet
		/// constructor has nothing to read.
		/// </summary>
		public S2CRequestSID ()
		{
			protocol_ =  (int)protocol.S2C_RequestSID;
			protocol_ =  (int)protocol.S2C_RequestSID;
			bodylen_ = 0;
			string body = string.Empty;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CRequestSID( Packet packet )
		{
		}
	}

	//c2s
	public class C2SSID : Packet
	{
		/// <summary>
		/// Body is a 4-character length and then the sid string, capped at 30; it is sent in reply
		/// to S2C_RequestSID.
		/// </summary>
		public C2SSID ( string sid )
		{
			protocol_ =  (int)protocol.C2S_SID;
			protocol_ =  (int)protocol.C2S_SID;
			bodylen_ = 0;
			string body = string.Empty;
			
			//sid
			int sid_len = Encoding.UTF8.GetBytes ( sid ).Length;
			if ( sid_len >= 30 ) 
			{
				sid_len = 30;
				sid = sid.Substring ( 0, 30 );
			}
			body += string.Format( "{0,4}", sid_len );
			bodylen_ += 4;
			
			body += sid;
			bodylen_ += sid_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public C2SSID( Packet packet )
		{
			int offset = 0;

			//sid
			int _sid_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			sid_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _sid_len );
			offset += _sid_len;
		}

		public string sid() { return sid_; }
		
		string sid_;
	}
	
	//s2c
	public class S2CLoginOK : Packet
	{
		/// <summary>
		/// Bodyless header-only packet; receiving it makes the client send a join request for
		/// prevChannel.
		/// </summary>
		public S2CLoginOK ()
		{
			protocol_ =  (int)protocol.S2C_LoginOK;
			protocol_ =  (int)protocol.S2C_LoginOK;
			bodylen_ = 0;
			string body = string.Empty;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CLoginOK( Packet packet )
		{
		}
	}
	
	//c2s
	public class C2SPing : Packet
	{
		/// <summary>
		/// Bodyless keep-alive that Update sends once the READY state has been idle for
		/// PINGCHECK_DELAY.
		/// </summary>
		public C2SPing ()
		{
			protocol_ =  (int)protocol.C2S_Ping;
			protocol_ =  (int)protocol.C2S_Ping;
			bodylen_ = 0;
			string body = string.Empty;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public C2SPing( Packet packet )
		{
		}
	}
	
	//s2c
	public class S2CPong : Packet
	{
		/// <summary>
		/// Bodyless reply to the client's ping; receiving it resets the pong timer and puts the
		/// client back in READY.
		/// </summary>
		public S2CPong ()
		{
			protocol_ =  (int)protocol.S2C_Pong;
			protocol_ =  (int)protocol.S2C_Pong;
			bodylen_ = 0;
			string body = string.Empty;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CPong( Packet packet )
		{
		}
	}
	
	//c2s
	public class C2SPong : Packet
	{
		/// <summary>
		/// Bodyless reply that the client sends whenever the server sends S2C_Ping.
		/// </summary>
		public C2SPong ()
		{
			protocol_ =  (int)protocol.C2S_Pong;
			protocol_ =  (int)protocol.C2S_Pong;
			bodylen_ = 0;
			string body = string.Empty;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public C2SPong( Packet packet )
		{
		}
	}
	
	//s2c
	public class S2CAnnounce : Packet
	{
		/// <summary>
		/// Body is one length-prefixed message capped at 100; on receipt it is only written to the
		/// debug log.
		/// </summary>
		public S2CAnnounce ( string msg )
		{
			protocol_ =  (int)protocol.S2C_Announce;
			protocol_ =  (int)protocol.S2C_Announce;
			bodylen_ = 0;
			string body = string.Empty;
			
			//msg
			int msg_len = Encoding.UTF8.GetBytes ( msg ).Length;
			if ( msg_len >= 100 ) 
			{
				msg_len = 100;
				msg = msg.Substring ( 0, 100 );
			}
			body += string.Format( "{0,4}", msg_len );
			bodylen_ += 4;
			
			body += msg;
			bodylen_ += msg_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CAnnounce( Packet packet )
		{
			int offset = 0;

			//msg
			int _msg_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			msg_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _msg_len );
			offset += _msg_len;
		}

		public string msg() { return msg_; }
		
		string msg_;
	}
	
	//s2c
	public class S2CAnnounceGachaItem : Packet
	{
		/// <summary>
		/// Body layout: a 4-character usn, a length-prefixed nick capped at 20, then a 4-character
		/// item id.
		/// </summary>
		public S2CAnnounceGachaItem ( int usn, string nick, int item_id )
		{
			protocol_ =  (int)protocol.S2C_AnnounceGachaItem;
			protocol_ =  (int)protocol.S2C_AnnounceGachaItem;
			bodylen_ = 0;
			string body = string.Empty;
			
			//usn
			string str_usn_ = string.Format( "{0,4}", usn );
			body += str_usn_;
			bodylen_ += 4;
			//nick
			int nick_len = Encoding.UTF8.GetBytes ( nick ).Length;
			if ( nick_len >= 20 ) 
			{
				nick_len = 20;
				nick = nick.Substring ( 0, 20 );
			}
			body += string.Format( "{0,4}", nick_len );
			bodylen_ += 4;
			
			body += nick;
			bodylen_ += nick_len;
			//item_id
			string str_item_id_ = string.Format( "{0,4}", item_id );
			body += str_item_id_;
			bodylen_ += 4;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CAnnounceGachaItem( Packet packet )
		{
			int offset = 0;

			//usn
			string _usn = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			usn_ = Convert.ToInt32 ( _usn );
			//nick
			int _nick_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			nick_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _nick_len );
			offset += _nick_len;
			//item_id
			string _item_id = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			item_id_ = Convert.ToInt32 ( _item_id );
		}

		public int usn() { return usn_; }
		public string nick() { return nick_; }
		public int item_id() { return item_id_; }
		
		int usn_;
		string nick_;
		int item_id_;
	}

	//s2c
	public class S2CAnnounceGachaCharacter : Packet
	{
		/// <summary>
		/// Same layout as S2CAnnounceGachaItem, with a character id as the last 4-character field.
		/// </summary>
		public S2CAnnounceGachaCharacter ( int usn, string nick, int char_id )
		{
			protocol_ =  (int)protocol.S2C_AnnounceGachaCharacter;
			protocol_ =  (int)protocol.S2C_AnnounceGachaCharacter;
			bodylen_ = 0;
			string body = string.Empty;
			
			//usn
			string str_usn_ = string.Format( "{0,4}", usn );
			body += str_usn_;
			bodylen_ += 4;
			
			//nick
			int nick_len = Encoding.UTF8.GetBytes ( nick ).Length;
			if ( nick_len >= 20 ) 
			{
				nick_len = 20;
				nick = nick.Substring ( 0, 20 );
			}
			body += string.Format( "{0,4}", nick_len );
			bodylen_ += 4;
			
			body += nick;
			bodylen_ += nick_len;
			
			//char_id
			string str_char_id_ = string.Format( "{0,4}", char_id );
			body += str_char_id_;
			bodylen_ += 4;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CAnnounceGachaCharacter( Packet packet )
		{
			int offset = 0;

			//usn
			string _usn = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			usn_ = Convert.ToInt32 ( _usn );
			
			//nick
			int _nick_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			nick_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _nick_len );
			offset += _nick_len;
			
			//char_id
			string _char_id = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			char_id_ = Convert.ToInt32 ( _char_id );
		}

		public int usn() { return usn_; }
		public string nick() { return nick_; }
		public int char_id() { return char_id_; }
		
		int usn_;
		string nick_;
		int char_id_;
	}
	
	//s2c
	public class S2CAnnounceCompose : Packet
	{
		/// <summary>
		/// Same wire layout as S2CAnnounceGachaCharacter; only the protocol number differs.
		/// </summary>
		public S2CAnnounceCompose ( int usn, string nick, int char_id )
		{
			protocol_ =  (int)protocol.S2C_AnnounceCompose;
			protocol_ =  (int)protocol.S2C_AnnounceCompose;
			bodylen_ = 0;
			string body = string.Empty;
			
			//usn
			string str_usn_ = string.Format( "{0,4}", usn );
			body += str_usn_;
			bodylen_ += 4;
			
			//nick
			int nick_len = Encoding.UTF8.GetBytes ( nick ).Length;
			if ( nick_len >= 20 ) 
			{
				nick_len = 20;
				nick = nick.Substring ( 0, 20 );
			}
			body += string.Format( "{0,4}", nick_len );
			bodylen_ += 4;
			
			body += nick;
			bodylen_ += nick_len;
			
			//char_id
			string str_char_id_ = string.Format( "{0,4}", char_id );
			body += str_char_id_;
			bodylen_ += 4;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CAnnounceCompose( Packet packet )
		{
			int offset = 0;

			//usn
			string _usn = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			usn_ = Convert.ToInt32 ( _usn );
			
			//nick
			int _nick_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			nick_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _nick_len );
			offset += _nick_len;
			
			//char_id
			string _char_id = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			char_id_ = Convert.ToInt32 ( _char_id );
		}

		public int usn() { return usn_; }
		public string nick() { return nick_; }
		public int char_id() { return char_id_; }
		
		int usn_;
		string nick_;
		int char_id_;
	}
	
	//s2c
	public class S2CAnnounceGet : Packet
	{
		/// <summary>
		/// Body layout: a 4-character type, then three length-prefixed strings (usn, nick, id),
		/// capped at 9, 20 and 9. Here usn is a string and is converted to an int only when it is
		/// displayed.
		/// </summary>
		public S2CAnnounceGet ( int type, string usn, string nick, string id )
		{
			protocol_ =  (int)protocol.S2C_AnnounceGet;
			protocol_ =  (int)protocol.S2C_AnnounceGet;
			bodylen_ = 0;
			string body = string.Empty;
			
			//type
			string str_type_ = string.Format( "{0,4}", type );
			body += str_type_;
			bodylen_ += 4;
			
			//usn
			int usn_len = Encoding.UTF8.GetBytes ( usn ).Length;
			if ( usn_len >= 9 ) 
			{
				usn_len = 9;
				usn = usn.Substring ( 0, 9 );
			}
			body += string.Format( "{0,4}", usn_len );
			bodylen_ += 4;
			
			body += usn;
			bodylen_ += usn_len;
			//nick
			int nick_len = Encoding.UTF8.GetBytes ( nick ).Length;
			if ( nick_len >= 20 ) 
			{
				nick_len = 20;
				nick = nick.Substring ( 0, 20 );
			}
			body += string.Format( "{0,4}", nick_len );
			bodylen_ += 4;
			
			body += nick;
			bodylen_ += nick_len;
			//id
			int id_len = Encoding.UTF8.GetBytes ( id ).Length;
			if ( id_len >= 9 ) 
			{
				id_len = 9;
				id = id.Substring ( 0, 9 );
			}
			body += string.Format( "{0,4}", id_len );
			bodylen_ += 4;
			
			body += id;
			bodylen_ += id_len;
			
			body_ = Encoding.UTF8.GetBytes (body);
			encode_header ();
		}

		//from packet
		public S2CAnnounceGet( Packet packet )
		{
			int offset = 0;

			//type
			string _type = Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 );
			offset += 4;
			
			type_ = Convert.ToInt32 ( _type );
			
			//usn
			int _usn_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			usn_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _usn_len );
			offset += _usn_len;
			//nick
			int _nick_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			nick_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _nick_len );
			offset += _nick_len;
			//id
			int _id_len = Convert.ToInt32 ( Encoding.UTF8.GetString ( packet.GetBody(), offset, 4 ) );
			offset += 4;
			
			id_ = Encoding.UTF8.GetString ( packet.GetBody(), offset, _id_len );
			offset += _id_len;
		}

		public int type() { return type_; }
		public string usn() { return usn_; }
		public string nick() { return nick_; }
		public string id() { return id_; }
		
		int type_;
		string usn_;
		string nick_;
		string id_;
	}

    /// <summary>
    /// packet queue.
    /// </summary>
    public static Queue packetQueue = new Queue();

	/// <summary>
	/// Starts an asynchronous connect and returns true once it has begun. The result arrives later
	/// in ConnectCallback, and Update enforces TIMEOUT_DELAY while the state stays CONNECTING.
	/// </summary>
	public bool Connect()
	{
		Debug.Log ("[Chat] Connecting...");
		// Cleared so that a failed attempt does not post the lost-connection notice again; only a
		// successful ConnectCallback sets it.
		isConnectedBefore = false;;
		connectState = CONNECT_STATE.CONNECTING;
		remainTime = TIMEOUT_DELAY;
		
		try
		{
			client = new TcpClient();
			// The client object is passed as the async state so the callback can tell whether it
			// still belongs to the current attempt.
			client.BeginConnect(ip, port, new AsyncCallback(ConnectCallback), client );
			return true;
		}
		catch (Exception) 
		{ 
			client = null;
			OnClose();
		}
		
		return false;
	}
	
	/// <summary>
	/// Closes and drops the socket, moves to CLOSED with RETRY_DELAY, and clears the channel label,
	/// so Update will reconnect once the delay has passed.
	/// </summary>
	public void Disconnect()
	{
		if (null != client) 
		{
			client.Close();
			client = null;
		}
		
		connectState = CONNECT_STATE.CLOSED;
		remainTime = RETRY_DELAY;
		
		if (null != channelLabel) 
		{
			channelLabel.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Runs on a thread-pool thread. EndConnect failures are swallowed, and the outcome is taken
	/// from Connected instead.
	/// </summary>
	private void ConnectCallback ( IAsyncResult ar )
	{
		TcpClient connecting = (TcpClient)ar.AsyncState;
		try
		{
			connecting.EndConnect ( ar );
		}
		catch{}
		// A callback from an earlier attempt, for example one that timed out and was replaced,
		// finishes here without touching state.
		if ( connecting != client )
		{
			return;
		}
		
		if ( connecting.Connected )
		{
			isConnectedBefore = true;
			connectState = CONNECT_STATE.CONNECTED;
			remainTime = PINGCHECK_DELAY;
			
			// Starts the receive loop by reading exactly the 9 header bytes into recvbuff; the
			// null async state means no bytes have been read yet.
			connecting.GetStream().BeginRead( recvbuff.GetData(), 0, 9, new AsyncCallback(DoReadHeader), null );
		}
		else
		{
            connectState = CONNECT_STATE.CLOSED;
			remainTime = RETRY_DELAY;
		}
	}
	
	/// <summary>
	/// Only moves the state machine to CLOSED with RETRY_DELAY; the callers set client to null
	/// themselves.
	/// </summary>
	private void OnClose()
	{
		Debug.Log ("[Chat] Connection closed");
		
		connectState = CONNECT_STATE.CLOSED;
		remainTime = RETRY_DELAY;
	}
	
	private void OnDestroy()
	{
		Debug.Log ("[Chat] OnDestroy");
		
		Disconnect();
	}

	/// <summary>
	/// Every client-to-server code is 1000 or more, so every outgoing packet goes through wrap with
	/// the last block received from S2C_EncryptBlock before it is written.
	/// </summary>
	public void SendData(Packet packet)
	{
		if ((int)packet.GetProtocol() > (int)protocol.S2C_EncryptBlock) {
			packet.wrap(encryptblock);
		}
		SendData(packet.GetData(), packet.GetLength());
	}
	
	/// <summary>
	/// Writes synchronously on the calling thread. Any failure, including a null client, marks the
	/// connection closed so that Update retries.
	/// </summary>
	private void SendData( byte[] data, int len )
	{
		try
		{
			client.GetStream ().Write ( data, 0, len );
		}
		catch{ 
			OnClose(); 
			client = null;
		}
	}

	/// <summary>
	/// Gathers a full 9-byte header, even across several partial reads, then decides whether a body
	/// follows.
	/// </summary>
	private void DoReadHeader( System.IAsyncResult ar )
	{
		try
		{
			int readSize = client.GetStream().EndRead( ar );
			if ( readSize < 1 )
			{
				client = null;
				OnClose();
				return;
			}
			// The async state holds the number of header bytes read so far. For example, a first
			// read of 4 bytes gives readOffset 4, so the next read asks for 5 more at offset 4.
			int readOffset = ( null == ar.AsyncState ? 0 : (int)ar.AsyncState ) + readSize;
			if ( readOffset < 9 )
			{
				client.GetStream().BeginRead( recvbuff.GetData(), readOffset, 9 - readOffset, new AsyncCallback(DoReadHeader), readOffset );
				return;
			}
			
			// An invalid length or protocol drops the connection instead of reading a body that
			// would not fit.
			if ( !recvbuff.decode_header () )
			{
				client = null;
				OnClose();
				return;
			}
			
			// The body is read into recvbuff's body array from offset 0, up to the length taken
			// from the header.
			if ( recvbuff.GetBodyLength() > 0 )
			{
				client.GetStream().BeginRead( recvbuff.GetBody(), 0, recvbuff.GetBodyLength(), new AsyncCallback(DoReadBody), null );
			}
			else
			{
				// A header-only packet is queued right away, and the next header read reuses the
				// same buffer; this is safe because ProcessPacket has already copied it.
				ProcessPacket();
				client.GetStream().BeginRead( recvbuff.GetData(), 0, 9, new AsyncCallback(DoReadHeader), null );
			}
		}
		catch( System.Exception ex ){ OnClose(); client = null;   }
	}

	/// <summary>
	/// Same partial-read handling as DoReadHeader, but up to GetBodyLength bytes into the body
	/// array; once the body is complete the packet is queued and the next header read starts.
	/// </summary>
	private void DoReadBody( System.IAsyncResult ar )
	{
		try
		{
			int readSize = client.GetStream().EndRead( ar );
			if ( readSize < 1 )
			{
				client = null;
				return;
			}
			int readOffset = ( null == ar.AsyncState ? 0 : (int)ar.AsyncState ) + readSize;
			if ( readOffset < recvbuff.GetBodyLength() )
			{
				client.GetStream().BeginRead( recvbuff.GetBody(), readOffset, recvbuff.GetBodyLength() - readOffset, new AsyncCallback(DoReadBody), readOffset );
				return;
			}
			
			ProcessPacket();
			client.GetStream().BeginRead( recvbuff.GetData(), 0, 9, new AsyncCallback(DoReadHeader), null );
		}
		catch( System.Exception ex ) { }
	}

	/// <summary>
	/// Runs on the main thread from Update and holds locker for the whole drain, so the socket
	/// thread waits in ProcessPacket until the handlers finish. Parse errors from a bad body are
	/// caught per packet and logged, and the loop moves on to the next packet.
	/// </summary>
	void ProcessPacketQueue()
	{
		lock( locker )
		{
			while ( packetQueue.Count > 0 )
			{
				Packet packet = (Packet)packetQueue.Dequeue();
				try
				{
				switch ( packet.GetProtocol() )
				{
				// Stores the block for SendData to use on later outgoing packets.
				case protocol.S2C_EncryptBlock:
				{
					S2CEncryptBlock s2c_packet = new S2CEncryptBlock(packet);
					encryptblock = s2c_packet.block();
					break;
				}
				// The server's confirmation is what updates prevChannel, so SendJoinRoom's
				// same-channel check and the rejoin after login both follow the room the server
				// accepted; it also makes the connection READY.
				case protocol.S2C_JoinRoom:
				{
					S2CJoinRoom s2c_packet = new S2CJoinRoom(packet);
					prevChannel = s2c_packet.roomindex();
					string joinSystemMsg = string.Format(Localization.Localize("CHAT1"), s2c_packet.roomindex());
					chatList.AppendSystem(0, joinSystemMsg, string.Empty, 0, true);
					channelLabel.text = string.Format(Localization.Localize("CHAT7"), s2c_packet.roomindex());
					connectState = CONNECT_STATE.READY;
					break;
				}
				// An incoming chat also counts as proof the link is alive, so it restarts the ping
				// timer and leaves any pong wait.
				case protocol.S2C_Chat:
				{
					S2CChat s2c_packet = new S2CChat(packet);
					string text = string.Format("[#id:{0}] {1}", s2c_packet.nick(), s2c_packet.msg());
					chatList.Append(s2c_packet.usn(), text, true);
					chatPreview.SetMessage(s2c_packet.usn(), text, false);
					remainTime = PINGCHECK_DELAY;
					connectState = CONNECT_STATE.READY;
					break;
				}
				// The sid is sent only when one exists; with a null sid the request gets no reply.
				case protocol.S2C_RequestSID:
				{
					Debug.Log("[Chat] requestsid");
					if (FriendManager.instance.myData.sid != null) {
						C2SSID s2c_packet = new C2SSID(FriendManager.instance.myData.sid);
						SendData(s2c_packet);
					}
					break;
				}
				// After login the client rejoins prevChannel, which is 1 at first and otherwise
				// the last room the server confirmed, so a reconnect returns to the same room.
				case protocol.S2C_LoginOK:
				{
					Debug.Log("[Chat] login ok");
					C2SJoinRoom packet2 = new C2SJoinRoom(prevChannel);
					SendData(packet2);
					break;
				}
				case protocol.S2C_Pong:
				{
					remainTime = PINGCHECK_DELAY;
					connectState = CONNECT_STATE.READY;
					break;
				}
				// Answers the server's ping straight away from inside the queue drain.
				case protocol.S2C_Ping:
				{
					C2SPong s2c_packet = new C2SPong();
					SendData(s2c_packet);	
					break;				
				}
				case protocol.S2C_Announce:
				{
					S2CAnnounce s2c_packet = new S2CAnnounce(packet);
					string text = string.Format("[#id:system] {0}", s2c_packet.msg());
					Debug.Log(text);
					break;					
				}
				case protocol.S2C_AnnounceGachaItem:
				{
					S2CAnnounceGachaItem s2c_packet = new S2CAnnounceGachaItem(packet);
					string text = string.Format("[%#id:system] {0} {1} {2}", s2c_packet.usn(), s2c_packet.nick(), s2c_packet.item_id());
					Debug.Log(text);
					break;					
				}
				case protocol.S2C_AnnounceGachaCharacter:
				{
					S2CAnnounceGachaCharacter s2c_packet = new S2CAnnounceGachaCharacter(packet);
					string msg = string.Format(Localization.Localize("CHAT11"), s2c_packet.nick(), s2c_packet.char_id());
					chatList.AppendSystem(s2c_packet.usn(), msg, string.Empty, 0, true);
					chatPreview.SetSystemMessage(s2c_packet.usn(), msg, string.Empty, 0);
					break;
				}
				case protocol.S2C_AnnounceCompose:
				{
					S2CAnnounceCompose s2c_packet = new S2CAnnounceCompose(packet);
					string msg = string.Format(Localization.Localize("CHAT12"), s2c_packet.nick(), s2c_packet.char_id());
					chatList.AppendSystem(s2c_packet.usn(), msg, string.Empty, 0, true);
					chatPreview.SetSystemMessage(s2c_packet.usn(), msg, string.Empty, 0);
					break;
				}
				// Type 1 uses the same localized format as S2C_AnnounceGachaCharacter and type 3
				// the same as S2C_AnnounceCompose, with the string id in place of the numeric one.
				case protocol.S2C_AnnounceGet:
				{
					S2CAnnounceGet s2c_packet = new S2CAnnounceGet(packet);
					if (s2c_packet.type()==1) 
					{
						string msg = string.Format(Localization.Localize("CHAT11"), s2c_packet.nick(), s2c_packet.id());
						chatList.AppendSystem(Convert.ToInt32(s2c_packet.usn()), msg, string.Empty, 0, true);
						chatPreview.SetSystemMessage(Convert.ToInt32(s2c_packet.usn()), msg, string.Empty, 0);
					}
					else if (s2c_packet.type()==2)
					{
					}
					else if (s2c_packet.type()==3)
					{
						string msg = string.Format(Localization.Localize("CHAT12"), s2c_packet.nick(), s2c_packet.id());
						chatList.AppendSystem(Convert.ToInt32(s2c_packet.usn()), msg, string.Empty, 0, true);
						chatPreview.SetSystemMessage(Convert.ToInt32(s2c_packet.usn()), msg, string.Empty, 0);
					}
					break;
				}
				}
				}
				catch ( ArgumentException ex )
				{
					// ArgumentException also covers out-of-range offsets in GetString,
					// FormatException covers non-numeric length or id fields, and
					// OverflowException covers numbers too large for an int.
					Debug.LogWarning ( "[Chat] Malformed packet: " + ex.Message );
				}
				catch ( FormatException ex )
				{
					Debug.LogWarning ( "[Chat] Malformed packet: " + ex.Message );
				}
				catch ( OverflowException ex )
				{
					Debug.LogWarning ( "[Chat] Malformed packet: " + ex.Message );
				}
			}
		}
	}
	
	/// <summary>
	/// Called from the socket thread. It queues a copy of recvbuff instead of the buffer itself,
	/// because the next BeginRead writes over recvbuff straight away.
	/// </summary>
	void ProcessPacket()
	{
		lock( locker )
		{
			Packet packet = new Packet();
			packet.Copy( recvbuff );
			packetQueue.Enqueue( packet );
		}
	}
	
	void Start()
	{
        
	}
	
	/// <summary>
	/// Drives the connection state machine once per frame, using remainTime as a single countdown
	/// whose meaning depends on the current state.
	/// </summary>
	void Update()
	{
		// Queued packets are handled only while a socket exists; after a close they stay in the
		// static queue until the next connection.
		if ( null != client )
		{
			ProcessPacketQueue();
		}
		
		// A zero or negative frame delta is replaced by about 1/60 s, so the timers still count
		// down during such frames.
		float deltaTime = Time.deltaTime;
		if ( deltaTime <= 0f )
		{
			deltaTime = 0.01666667f;
		}
		
		// CONNECTED has no branch here, so its timer does not run; the state becomes READY only
		// when a join, chat or pong packet arrives.
		if ( CONNECT_STATE.CONNECTING == connectState )
		{
			remainTime -= deltaTime;
			if ( remainTime <= 0f )
			{
				Debug.Log ( "[Chat] Timeout!" );
				Disconnect();
			}
		}
		else if ( CONNECT_STATE.READYTTOCONNECT == connectState ) {
            // Entered on the first frame, because this is the default state, and again after each
            // retry delay.
            Connect();
        }
		else if ( CONNECT_STATE.CLOSED == connectState )
		{
			// Posts the lost-connection notice once per connection that actually succeeded, then
			// clears the flag so later retries stay quiet.
			if ( isConnectedBefore ){
				if (null != channelLabel) 
				{
					channelLabel.text = string.Empty;
				}
				chatList.AppendSystem( 0, Localization.Localize("CHAT3"), string.Empty, 0, true );
				isConnectedBefore = false;
			}
			remainTime -= deltaTime;
			if ( remainTime <= 0f )
			{
                connectState = CONNECT_STATE.READYTTOCONNECT;
			}
		}
		else if ( CONNECT_STATE.READY == connectState )
		{
			// After PINGCHECK_DELAY of quiet, a ping is sent and the same delay becomes the
			// deadline for the pong.
			remainTime -= deltaTime;
			if ( remainTime <= 0f )
			{
                SendPing();
				remainTime = PINGCHECK_DELAY;
				connectState = CONNECT_STATE.READYTOPONG;
			}
		}
		else if ( CONNECT_STATE.READYTOPONG == connectState )
		{
			// With no pong before the deadline the socket is dropped, and the CLOSED branch then
			// reconnects after RETRY_DELAY.
			remainTime -= deltaTime;
			if ( remainTime <= 0f )
			{
				Debug.Log ( "[Chat] Not recieve Pong, Disconnect" );
				Disconnect();
			}
		}
	}
	
	/// <summary>
	/// Pausing closes the socket; on resume, Update's CLOSED branch reconnects after RETRY_DELAY.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause) {
			Disconnect();
        }
	}
	
	void OnApplicationQuit()
	{
		Disconnect();
	}

	/// <summary>
	/// Sends only in READY; otherwise a localized system line goes to the chat list and the message
	/// is dropped.
	/// </summary>
	public void SendChat ( string msg )
	{
		if (null != client && CONNECT_STATE.READY == connectState)
		{
			C2SChat packet = new C2SChat ( msg );
			SendData (packet);	
		}
		else
		{
			chatList.AppendSystem( 0, Localization.Localize("CHAT2"), string.Empty, 0, true );
		}
	}

    public void SendPing()
    {
        if (null != client && CONNECT_STATE.READY == connectState)
        {
			C2SPing packet = new C2SPing ();
			SendData (packet);
        }
    }
		
	/// <summary>
	/// Requires READY, skips a request for the room already confirmed, and otherwise posts a
	/// localized notice before sending the request.
	/// </summary>
	public void SendJoinRoom ( int ch )
	{
		if (null == client || CONNECT_STATE.READY != connectState) {
			chatList.AppendSystem( 0, Localization.Localize("CHAT5"), string.Empty, 0, true );
			return;
		}

		// prevChannel changes only when S2C_JoinRoom arrives, so asking twice for a room before
		// the reply comes sends two requests.
		if (ch == prevChannel) { return; }

		chatList.AppendSystem( 0, string.Format(Localization.Localize("CHAT6"), ch), string.Empty, 0, true);
		C2SJoinRoom packet = new C2SJoinRoom ( ch );
		SendData (packet);	
	}
	
	/// <summary>
	/// Backing fields for the properties below; the socket callbacks and Update both write them.
	/// </summary>
	private CONNECT_STATE connectState_;
	private float remainTime_;
    private bool isConnectedBefore;
    private string encryptblock;
    /// <summary>
    /// Room used for the join after login; it starts at 1 and then follows each S2C_JoinRoom reply.
    /// </summary>
    private int prevChannel = 1;

	/// <summary>
	/// Writes take locker, so a state change from a socket callback cannot land in the middle of a
	/// queue drain; reads do not take the lock.
	/// </summary>
	CONNECT_STATE connectState
	{
		get { return connectState_; }
		set { lock ( locker ) { connectState_ = value; } }
	}
	
	float remainTime
	{
		get { return remainTime_; }
		set { lock ( locker ) { remainTime_ = value; } }
	}
	
	/// <summary>
	/// Single receive buffer owned by the socket read loop; only one read is outstanding at a time,
	/// and finished packets leave it through ProcessPacket's copy.
	/// </summary>
	Packet recvbuff = new Packet();
	/// <summary>
	/// Guards packetQueue and the writes to connectState and remainTime, which are shared between
	/// the socket threads and the main thread.
	/// </summary>
	readonly object locker = new object();
}
