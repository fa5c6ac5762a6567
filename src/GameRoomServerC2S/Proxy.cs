/*
 * Builds and sends outgoing ProudNet remote calls. Each public method creates a new
 * Nettention.Proud.Message, copies the core's simple packet mode onto it, writes a fixed RmiID and
 * then the call's arguments in parameter order, and hands the message to the inherited RmiSend
 * with the target host IDs. Every call has two overloads: one takes a single HostID and wraps it
 * in a one-element array, the other passes a HostID array straight through. Numbers, bools and
 * strings are written with Marshaler.Write, while Pkt types, lists and Vector3 go through
 * grmar.Write. The only shared state is the inherited core, which must be set before any call, and
 * the IDs run from 3001 to 3034, one per call name.
 */
namespace GameRoomServerC2S
{
    /// <summary>
    /// Derives from Nettention.Proud.RmiProxy, so core, RmiSend and the GetRmiIDList contract come
    /// from the base class. It keeps no per-call state of its own, so each send builds its message
    /// from scratch and no buffer is shared between calls.
    /// </summary>
    internal class Proxy : Nettention.Proud.RmiProxy
    {
        private const string RmiName_CloseMe = "";

        private const string RmiName_LoginByHash = "";

        private const string RmiName_SendPartyChat = "";

        private const string RmiName_CreateRoom = "";

        private const string RmiName_QuickJoinRoom = "";

        private const string RmiName_CancelSearchForRoom = "";

        private const string RmiName_JoinRoom = "";

        private const string RmiName_GetRoomInfo = "";

        private const string RmiName_ExitRoom = "";

        private const string RmiName_KickRoomMember = "";

        private const string RmiName_LockRoom = "";

        private const string RmiName_UnlockRoom = "";

        private const string RmiName_ReadyToPlay = "";

        private const string RmiName_ChangeHostInRoom = "";

        private const string RmiName_GameStart = "";

        private const string RmiName_GamePlay = "";

        private const string RmiName_GameLeave = "";

        private const string RmiName_DeadPlayer = "";

        private const string RmiName_FakeDie = "";

        private const string RmiName_DeadMonster = "";

        private const string RmiName_GameClear = "";

        private const string RmiName_LoadingComplete = "";

        private const string RmiName_RevivePlayer = "";

        private const string RmiName_CreateMonster = "";

        private const string RmiName_AddHitInfo = "";

        private const string RmiName_SendPause = "";

        private const string RmiName_KeepAlive = "";

        private const string RmiName_Transform = "";

        private const string RmiName_RestoreTransform = "";

        private const string RmiName_AddPassiveBuff2 = "";

        private const string RmiName_UseMonsterSkill = "";

        private const string RmiName_SyncAI = "";

        private const string RmiName_SyncAITargetOn = "";

        private const string RmiName_GetRoomList = "";

        private const string RmiName_First = "";

        public Proxy()
        {
        }

        /// <summary>
        /// Sends a message whose body is only RmiID 3001, with no arguments after it. The single
        /// remote is copied into a one-element array because RmiSend takes an array in both
        /// overloads. The ID is written into the body and also passed separately to RmiSend, so
        /// both must be changed together if the number is ever edited.
        /// </summary>
        public bool CloseMe(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            // The mode is set before anything is written, so the whole message, ID included, is
            // built under the mode the core reports. Every method in this class repeats this step,
            // and each one calls core, so core must be assigned before any send.
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3001));
            // The ID is always the first thing in the body, ahead of any argument. That lets the
            // receiving side pick the handler before it reads the rest, so nothing may be written
            // before it.
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            // Returns RmiSend's bool unchanged. This method adds no retry, logging or exception
            // handling of its own, so a false result is the caller's to handle.
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3001)));
        }

        /// <summary>
        /// Multicast form of CloseMe: one message object is built and the remotes array is handed
        /// to RmiSend as given. There is no null or empty check here, so the behaviour for such
        /// arrays is whatever RmiSend does.
        /// </summary>
        public bool CloseMe(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3001));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3001)));
        }

        /// <summary>
        /// Body layout after RmiID 3002 is hash, usn, nick, is_open_hard_mode, time_stamp: three
        /// strings, a bool, then a string. The receiver must read the fields in exactly this order.
        /// Reordering the parameters or the Write calls changes the wire layout even though the
        /// code still compiles, because string-to-string swaps are not caught by the compiler.
        /// </summary>
        public bool LoginByHash(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string hash, string usn, string nick, bool is_open_hard_mode, string time_stamp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3002));
            Msg.Write(rmiID);
            // Each string goes through Marshaler.Write, whose overload is chosen by the
            // parameter's static type. Changing a parameter's declared type therefore changes the
            // bytes written for it.
            Nettention.Proud.Marshaler.Write(Msg, hash);
            Nettention.Proud.Marshaler.Write(Msg, usn);
            Nettention.Proud.Marshaler.Write(Msg, nick);
            Nettention.Proud.Marshaler.Write(Msg, is_open_hard_mode);
            Nettention.Proud.Marshaler.Write(Msg, time_stamp);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3002)));
        }

        /// <summary>
        /// Same five-field layout as the single-target overload. Any field added to one overload
        /// has to be added to the other in the same position, or the two paths would send different
        /// shapes under the same ID 3002.
        /// </summary>
        public bool LoginByHash(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string hash, string usn, string nick, bool is_open_hard_mode, string time_stamp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3002));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, hash);
            Nettention.Proud.Marshaler.Write(Msg, usn);
            Nettention.Proud.Marshaler.Write(Msg, nick);
            Nettention.Proud.Marshaler.Write(Msg, is_open_hard_mode);
            Nettention.Proud.Marshaler.Write(Msg, time_stamp);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3002)));
        }

        /// <summary>
        /// After RmiID 3003 the body holds message and imgUrl as strings, then thumbnail_id and
        /// enchant_lv as ints. The two ints are adjacent and share a type, so swapping them would
        /// compile and silently exchange their values at the receiver.
        /// </summary>
        public bool SendPartyChat(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string message, string imgUrl, int thumbnail_id, int enchant_lv)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3003));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, message);
            Nettention.Proud.Marshaler.Write(Msg, imgUrl);
            Nettention.Proud.Marshaler.Write(Msg, thumbnail_id);
            Nettention.Proud.Marshaler.Write(Msg, enchant_lv);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3003)));
        }

        /// <summary>
        /// Multicast twin of the party chat send. It writes the same four fields in the same order
        /// under ID 3003 and passes the remotes array through unchanged.
        /// </summary>
        public bool SendPartyChat(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, string message, string imgUrl, int thumbnail_id, int enchant_lv)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3003));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, message);
            Nettention.Proud.Marshaler.Write(Msg, imgUrl);
            Nettention.Proud.Marshaler.Write(Msg, thumbnail_id);
            Nettention.Proud.Marshaler.Write(Msg, enchant_lv);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3003)));
        }

        /// <summary>
        /// RmiID 3004 is followed by two Pkt values, configure and then character_info. Both are
        /// written with grmar.Write, so their byte layout is decided by grmar's overloads rather
        /// than by this method. Only their order is fixed here.
        /// </summary>
        public bool CreateRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, PktConfigureForCreateRoom configure, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3004));
            Msg.Write(rmiID);
            grmar.Write(Msg, configure);
            grmar.Write(Msg, character_info);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3004)));
        }

        /// <summary>
        /// Same two grmar writes as the single-target CreateRoom, in the same order. The whole
        /// array of remotes receives the one message.
        /// </summary>
        public bool CreateRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, PktConfigureForCreateRoom configure, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3004));
            Msg.Write(rmiID);
            grmar.Write(Msg, configure);
            grmar.Write(Msg, character_info);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3004)));
        }

        /// <summary>
        /// RmiID 3005, then a uint stage_id written by Marshaler and a PktCharacterInfo written by
        /// grmar. Mixing the two writers is fine because each simply appends to the same Msg in
        /// call order.
        /// </summary>
        public bool QuickJoinRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, uint stage_id, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3005));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, stage_id);
            grmar.Write(Msg, character_info);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3005)));
        }

        /// <summary>
        /// Multicast form with the same uint-then-PktCharacterInfo body under ID 3005.
        /// </summary>
        public bool QuickJoinRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, uint stage_id, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3005));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, stage_id);
            grmar.Write(Msg, character_info);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3005)));
        }

        /// <summary>
        /// Body is only RmiID 3006. The shape is identical to CloseMe, so at the receiver the ID
        /// alone separates the two calls.
        /// </summary>
        public bool CancelSearchForRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3006));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3006)));
        }

        /// <summary>
        /// Multicast form of the argument-free 3006 message.
        /// </summary>
        public bool CancelSearchForRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3006));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3006)));
        }

        /// <summary>
        /// RmiID 3007, then a uint room_number and a PktCharacterInfo. The byte layout matches
        /// QuickJoinRoom exactly (a uint, then the same Pkt type), so a receiver can tell a 3005
        /// body from a 3007 body only by the ID.
        /// </summary>
        public bool JoinRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, uint room_number, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3007));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, room_number);
            grmar.Write(Msg, character_info);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3007)));
        }

        /// <summary>
        /// Multicast form with the same uint-plus-PktCharacterInfo body under ID 3007.
        /// </summary>
        public bool JoinRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, uint room_number, PktCharacterInfo character_info)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3007));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, room_number);
            grmar.Write(Msg, character_info);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3007)));
        }

        /// <summary>
        /// Argument-free message carrying only RmiID 3008. The reply, if any, does not come back
        /// through this method, which returns only the send result.
        /// </summary>
        public bool GetRoomInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3008));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3008)));
        }

        /// <summary>
        /// Multicast form of the empty 3008 message.
        /// </summary>
        public bool GetRoomInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3008));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3008)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3009 and nothing after it.
        /// </summary>
        public bool ExitRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3009));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3009)));
        }

        /// <summary>
        /// Multicast form of the empty 3009 message.
        /// </summary>
        public bool ExitRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3009));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3009)));
        }

        /// <summary>
        /// RmiID 3010 followed by one ulong, kick_object_id. It is written as an unsigned 64-bit
        /// value because the parameter's static type selects that Marshaler overload.
        /// </summary>
        public bool KickRoomMember(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong kick_object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3010));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, kick_object_id);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3010)));
        }

        /// <summary>
        /// Multicast form that writes the single ulong under ID 3010.
        /// </summary>
        public bool KickRoomMember(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong kick_object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3010));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, kick_object_id);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3010)));
        }

        /// <summary>
        /// Empty body with RmiID 3011. UnlockRoom below has the same empty shape with ID 3012, so
        /// the pair differs only by that number.
        /// </summary>
        public bool LockRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3011));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3011)));
        }

        /// <summary>
        /// Multicast form of the empty 3011 message.
        /// </summary>
        public bool LockRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3011));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3011)));
        }

        /// <summary>
        /// Empty body with RmiID 3012. It is the counterpart of the 3011 message above and has the
        /// same shape.
        /// </summary>
        public bool UnlockRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3012));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3012)));
        }

        /// <summary>
        /// Multicast form of the empty 3012 message.
        /// </summary>
        public bool UnlockRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3012));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3012)));
        }

        /// <summary>
        /// RmiID 3013 followed by one bool. Both true and false are sent through this same call, so
        /// one ID carries either state.
        /// </summary>
        public bool ReadyToPlay(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool is_ready)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3013));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_ready);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3013)));
        }

        /// <summary>
        /// Multicast form writing the single is_ready bool under ID 3013.
        /// </summary>
        public bool ReadyToPlay(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool is_ready)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3013));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_ready);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3013)));
        }

        /// <summary>
        /// RmiID 3014 followed by one ulong, new_host_object_id. The layout is the same as
        /// KickRoomMember's, so the ID is what distinguishes the two.
        /// </summary>
        public bool ChangeHostInRoom(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong new_host_object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3014));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, new_host_object_id);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3014)));
        }

        /// <summary>
        /// Multicast form writing the single ulong under ID 3014.
        /// </summary>
        public bool ChangeHostInRoom(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong new_host_object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3014));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, new_host_object_id);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3014)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3015. It is the first of a run of empty-bodied calls
        /// (3015 to 3019) that differ only in their ID.
        /// </summary>
        public bool GameStart(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3015));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3015)));
        }

        /// <summary>
        /// Multicast form of the empty 3015 message.
        /// </summary>
        public bool GameStart(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3015));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3015)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3016 and no fields after the ID.
        /// </summary>
        public bool GamePlay(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3016));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3016)));
        }

        /// <summary>
        /// Multicast form of the empty 3016 message.
        /// </summary>
        public bool GamePlay(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3016));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3016)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3017.
        /// </summary>
        public bool GameLeave(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3017));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3017)));
        }

        /// <summary>
        /// Multicast form of the empty 3017 message.
        /// </summary>
        public bool GameLeave(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3017));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3017)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3018. No identifier is written into the body, so the
        /// receiver can only learn which host sent it from the connection, not from the message.
        /// </summary>
        public bool DeadPlayer(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3018));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3018)));
        }

        /// <summary>
        /// Multicast form of the empty 3018 message.
        /// </summary>
        public bool DeadPlayer(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3018));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3018)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3019. It has the same shape as the 3018 message just
        /// above.
        /// </summary>
        public bool FakeDie(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3019));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3019)));
        }

        /// <summary>
        /// Multicast form of the empty 3019 message.
        /// </summary>
        public bool FakeDie(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3019));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3019)));
        }

        /// <summary>
        /// RmiID 3020 followed by one ulong, object_id. Unlike the 3018 message, the subject is
        /// carried in the body.
        /// </summary>
        public bool DeadMonster(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3020));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3020)));
        }

        /// <summary>
        /// Multicast form writing the single ulong object_id under ID 3020.
        /// </summary>
        public bool DeadMonster(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong object_id)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3020));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3020)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3021.
        /// </summary>
        public bool GameClear(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3021));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3021)));
        }

        /// <summary>
        /// Multicast form of the empty 3021 message.
        /// </summary>
        public bool GameClear(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3021));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3021)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3022.
        /// </summary>
        public bool LoadingComplete(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3022));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3022)));
        }

        /// <summary>
        /// Multicast form of the empty 3022 message.
        /// </summary>
        public bool LoadingComplete(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3022));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3022)));
        }

        /// <summary>
        /// RmiID 3023 followed by one bool, is_cancel. Sending true or false uses the same ID, so
        /// the flag alone tells the receiver which case it is.
        /// </summary>
        public bool RevivePlayer(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool is_cancel)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3023));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_cancel);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3023)));
        }

        /// <summary>
        /// Multicast form writing the is_cancel bool under ID 3023.
        /// </summary>
        public bool RevivePlayer(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool is_cancel)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3023));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_cancel);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3023)));
        }

        /// <summary>
        /// RmiID 3024 followed by the whole List&lt;ulong&gt; in a single grmar.Write call, so how
        /// the element count and items are laid out is up to grmar. The list is handed over as is,
        /// with no null or empty check in this method.
        /// </summary>
        public bool CreateMonster(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<ulong> monsters)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3024));
            Msg.Write(rmiID);
            grmar.Write(Msg, monsters);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3024)));
        }

        /// <summary>
        /// Multicast form writing the ulong list under ID 3024 through the same grmar call.
        /// </summary>
        public bool CreateMonster(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<ulong> monsters)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3024));
            Msg.Write(rmiID);
            grmar.Write(Msg, monsters);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3024)));
        }

        /// <summary>
        /// RmiID 3025, then a ulong hitter_object_id through Marshaler and a List&lt;PktHitInfo&gt;
        /// through grmar. The id comes before the list, and the receiver must read them in that
        /// order.
        /// </summary>
        public bool AddHitInfo(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong hitter_object_id, System.Collections.Generic.List<PktHitInfo> hit_info_list)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3025));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, hitter_object_id);
            grmar.Write(Msg, hit_info_list);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3025)));
        }

        /// <summary>
        /// Multicast form with the same ulong-then-list body under ID 3025.
        /// </summary>
        public bool AddHitInfo(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong hitter_object_id, System.Collections.Generic.List<PktHitInfo> hit_info_list)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3025));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, hitter_object_id);
            grmar.Write(Msg, hit_info_list);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3025)));
        }

        /// <summary>
        /// RmiID 3026 followed by one bool, is_puase. A single call sends either state of the flag.
        /// </summary>
        public bool SendPause(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool is_puase)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3026));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_puase);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3026)));
        }

        /// <summary>
        /// Multicast form writing the is_puase bool under ID 3026.
        /// </summary>
        public bool SendPause(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool is_puase)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3026));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, is_puase);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3026)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3027. Each call builds a fresh Message, so frequent
        /// calls allocate a new one every time and never reuse a buffer.
        /// </summary>
        public bool KeepAlive(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3027));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3027)));
        }

        /// <summary>
        /// Multicast form of the empty 3027 message.
        /// </summary>
        public bool KeepAlive(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3027));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3027)));
        }

        /// <summary>
        /// RmiID 3028, then a ulong object_id and an int hp. RestoreTransform below writes the same
        /// two types in the same order under 3029, so only the ID separates them.
        /// </summary>
        public bool Transform(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong object_id, int hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3028));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, hp);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3028)));
        }

        /// <summary>
        /// Multicast form writing object_id and hp under ID 3028.
        /// </summary>
        public bool Transform(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong object_id, int hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3028));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, hp);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3028)));
        }

        /// <summary>
        /// RmiID 3029, then a ulong object_id and an int hp. The layout is identical to the 3028
        /// message.
        /// </summary>
        public bool RestoreTransform(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong object_id, int hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3029));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, hp);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3029)));
        }

        /// <summary>
        /// Multicast form writing object_id and hp under ID 3029.
        /// </summary>
        public bool RestoreTransform(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong object_id, int hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3029));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, hp);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3029)));
        }

        /// <summary>
        /// RmiID 3030 is followed by thirteen fields in this order: ulong, bool, ulong, bool, long,
        /// short, bool, bool, int, int, int, bool, int. The receiver reads caster_object_id first
        /// and sub_buff_index last. Several neighbours share a type (the two bools after
        /// passive_index, the three reserve ints), so a swapped argument or Write call compiles
        /// without complaint. Note that second_target_csn is a signed long while the object ids are
        /// ulong.
        /// </summary>
        public bool AddPassiveBuff2(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3030));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, caster_object_id);
            Nettention.Proud.Marshaler.Write(Msg, is_caster_transform);
            Nettention.Proud.Marshaler.Write(Msg, target_object_id);
            Nettention.Proud.Marshaler.Write(Msg, is_target_transform);
            Nettention.Proud.Marshaler.Write(Msg, second_target_csn);
            // Because passive_index is declared short, the short overload of Marshaler.Write is
            // used. Widening this parameter would change the bytes sent even if the values stayed
            // small.
            Nettention.Proud.Marshaler.Write(Msg, passive_index);
            Nettention.Proud.Marshaler.Write(Msg, is_buff1st);
            Nettention.Proud.Marshaler.Write(Msg, is_buff2nd);
            Nettention.Proud.Marshaler.Write(Msg, reserve01);
            Nettention.Proud.Marshaler.Write(Msg, reserve02);
            Nettention.Proud.Marshaler.Write(Msg, reserve03);
            Nettention.Proud.Marshaler.Write(Msg, is_buff_sub);
            Nettention.Proud.Marshaler.Write(Msg, sub_buff_index);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3030)));
        }

        /// <summary>
        /// Multicast form with the same thirteen fields in the same order. It must be edited in
        /// lockstep with the single-target overload above.
        /// </summary>
        public bool AddPassiveBuff2(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong caster_object_id, bool is_caster_transform, ulong target_object_id, bool is_target_transform, long second_target_csn, short passive_index, bool is_buff1st, bool is_buff2nd, int reserve01, int reserve02, int reserve03, bool is_buff_sub, int sub_buff_index)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3030));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, caster_object_id);
            Nettention.Proud.Marshaler.Write(Msg, is_caster_transform);
            Nettention.Proud.Marshaler.Write(Msg, target_object_id);
            Nettention.Proud.Marshaler.Write(Msg, is_target_transform);
            Nettention.Proud.Marshaler.Write(Msg, second_target_csn);
            Nettention.Proud.Marshaler.Write(Msg, passive_index);
            Nettention.Proud.Marshaler.Write(Msg, is_buff1st);
            Nettention.Proud.Marshaler.Write(Msg, is_buff2nd);
            Nettention.Proud.Marshaler.Write(Msg, reserve01);
            Nettention.Proud.Marshaler.Write(Msg, reserve02);
            Nettention.Proud.Marshaler.Write(Msg, reserve03);
            Nettention.Proud.Marshaler.Write(Msg, is_buff_sub);
            Nettention.Proud.Marshaler.Write(Msg, sub_buff_index);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3030)));
        }

        /// <summary>
        /// RmiID 3031, then a ulong object_id and a short skill_index through Marshaler, and
        /// finally a Vector3 position through grmar rather than Marshaler. The position is always
        /// the last field.
        /// </summary>
        public bool UseMonsterSkill(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, ulong object_id, short skill_index, Nettention.Proud.Vector3 position)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3031));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, skill_index);
            grmar.Write(Msg, position);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3031)));
        }

        /// <summary>
        /// Multicast form with the same ulong, short, Vector3 body under ID 3031.
        /// </summary>
        public bool UseMonsterSkill(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, ulong object_id, short skill_index, Nettention.Proud.Vector3 position)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3031));
            Msg.Write(rmiID);
            Nettention.Proud.Marshaler.Write(Msg, object_id);
            Nettention.Proud.Marshaler.Write(Msg, skill_index);
            grmar.Write(Msg, position);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3031)));
        }

        /// <summary>
        /// RmiID 3032, then a PktAIPhaseInfo through grmar and an int sync_hp through Marshaler.
        /// Here the Pkt value comes before the primitive, the reverse of most other calls, so the
        /// receiver must read in that order.
        /// </summary>
        public bool SyncAI(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, PktAIPhaseInfo ai_phase_info, int sync_hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3032));
            Msg.Write(rmiID);
            grmar.Write(Msg, ai_phase_info);
            Nettention.Proud.Marshaler.Write(Msg, sync_hp);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3032)));
        }

        /// <summary>
        /// Multicast form writing the phase info and then sync_hp under ID 3032.
        /// </summary>
        public bool SyncAI(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, PktAIPhaseInfo ai_phase_info, int sync_hp)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3032));
            Msg.Write(rmiID);
            grmar.Write(Msg, ai_phase_info);
            Nettention.Proud.Marshaler.Write(Msg, sync_hp);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3032)));
        }

        /// <summary>
        /// RmiID 3033 followed by a List&lt;PktAITargetInfo&gt; written in one grmar call. The list
        /// is passed as given, with no length or null check here.
        /// </summary>
        public bool SyncAITargetOn(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<PktAITargetInfo> target_info_list)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3033));
            Msg.Write(rmiID);
            grmar.Write(Msg, target_info_list);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3033)));
        }

        /// <summary>
        /// Multicast form writing the target list under ID 3033.
        /// </summary>
        public bool SyncAITargetOn(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, System.Collections.Generic.List<PktAITargetInfo> target_info_list)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3033));
            Msg.Write(rmiID);
            grmar.Write(Msg, target_info_list);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3033)));
        }

        /// <summary>
        /// Argument-free message with RmiID 3034, the highest ID used in this class.
        /// </summary>
        public bool GetRoomList(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3034));
            Msg.Write(rmiID);
            Nettention.Proud.HostID[] SendTo = new Nettention.Proud.HostID[1];
            SendTo[0] = remote;
            return this.RmiSend(SendTo, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3034)));
        }

        /// <summary>
        /// Multicast form of the empty 3034 message.
        /// </summary>
        public bool GetRoomList(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
        {
            Nettention.Proud.Message Msg = new Nettention.Proud.Message();
            Msg.SimplePacketMode = this.core.IsSimplePacketMode();
            Nettention.Proud.RmiID rmiID = ((Nettention.Proud.RmiID)(3034));
            Msg.Write(rmiID);
            return this.RmiSend(remotes, rmiContext, Msg, string.Empty, ((Nettention.Proud.RmiID)(3034)));
        }

        /// <summary>
        /// Overrides the base member that reports the IDs this proxy uses. The values come from
        /// Common.RmiIDList rather than being collected from the methods above, so a new call added
        /// here with a new ID must also be added to that list for the two to agree.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
