// Stand-in for the game's chat and guild chat server (the PVPServer RMI group): logs a client in
// by its hash, puts it in the channel or guild channel it asks for, passes chat on to everyone in
// the same channel or guild, and answers the guild requests, through src's PVPServerC2S.Stub and
// PVPServerS2C.Proxy.
using System.Collections.Generic;
using System.Text.Json;
using Nettention.Proud;

namespace RealtimeServer
{
	internal static class ChatService
	{
		/// <summary>The channel offered after login; the default chat range starts at 1.</summary>
		const int RecommendedChannel = 1;

		static readonly PVPServerS2C.Proxy proxy = new PVPServerS2C.Proxy();

		public static void Attach(NetServer server)
		{
			PVPServerC2S.Stub stub = new PVPServerC2S.Stub();
			server.AttachProxy(proxy);
			server.AttachStub(stub);
			stub.LoginByHash = LoginByHash;
			stub.JoinChannel = JoinChannel;
			stub.JoinGuildChannel = JoinGuildChannel;
			stub.SendChat = (remote, context, msgType, chatMsg, imageUrl, thumbnailId, enchantLv) =>
				Chat(remote, false, msgType, chatMsg, imageUrl, thumbnailId, enchantLv);
			stub.SendGuildChat = (remote, context, msgType, chatMsg, imageUrl, thumbnailId, enchantLv) =>
				Chat(remote, true, msgType, chatMsg, imageUrl, thumbnailId, enchantLv);
			stub.RequestGuildOnlineMemberList = GuildOnlineMemberList;
			// The guild notices go back to the whole guild, the sender included.
			stub.RequestGuildMemberStatus = (remote, context, usn, grade, flag) =>
			{
				proxy.ResponseGuildMemberStatus(Guild(remote), RmiContext.ReliableSend, usn, grade, flag);
				return true;
			};
			stub.RequestNotifyGuildBuff = (remote, context, buffType, start, end) =>
			{
				proxy.ResponseNotifyGuildBuff(Guild(remote), RmiContext.ReliableSend, buffType, start, end);
				return true;
			};
			stub.RequestNotifyCaptureRankBattleApply = (remote, context) =>
			{
				proxy.NotifyCaptureRankBattleApply(Guild(remote), RmiContext.ReliableSend);
				return true;
			};
			stub.RequestNotifyCaptureFriendshipAccept = (remote, context, gidOne, gidTwo) =>
			{
				HostID[] both = StandInServer.Where(s => s.inGuildChannel && (s.gid == gidOne || s.gid == gidTwo));
				proxy.NotifyCaptureFriendshipAccept(both, RmiContext.ReliableSend);
				return true;
			};
		}

		/// <summary>Every hash is taken; the reply offers the first channel.</summary>
		static bool LoginByHash(HostID remote, RmiContext context, string hash, int gid, string usn, string nick, string timeStamp)
		{
			Session session = StandInServer.Get(remote);
			long.TryParse(usn, out session.usn);
			session.nick = nick ?? string.Empty;
			session.gid = gid;
			proxy.LoginResult(remote, RmiContext.ReliableSend, 1, RecommendedChannel, string.Empty);
			return true;
		}

		static bool JoinChannel(HostID remote, RmiContext context, int channelIndex)
		{
			StandInServer.Get(remote).channel = channelIndex;
			proxy.JoinChannelResult(remote, RmiContext.ReliableSend, 1, channelIndex);
			return true;
		}

		static bool JoinGuildChannel(HostID remote, RmiContext context)
		{
			Session session = StandInServer.Get(remote);
			if (session.gid <= 0)
			{
				proxy.JoinGuildChannelResult(remote, RmiContext.ReliableSend, 0);
				return true;
			}
			HostID[] others = StandInServer.Where(s => s.inGuildChannel && s.gid == session.gid);
			proxy.NotifyGuildMemberOnOff(others, RmiContext.ReliableSend, 1, session.usn);
			session.inGuildChannel = true;
			proxy.JoinGuildChannelResult(remote, RmiContext.ReliableSend, 1);
			return true;
		}

		static bool GuildOnlineMemberList(HostID remote, RmiContext context)
		{
			Session session = StandInServer.Get(remote);
			List<long> members = new List<long>();
			foreach (HostID member in Guild(remote))
			{
				members.Add(StandInServer.Get(member).usn);
			}
			proxy.ResponseGuildOnlineMemberList(remote, RmiContext.ReliableSend, session.inGuildChannel ? 1 : 0, members);
			return true;
		}

		/// <summary>Passes a chat line on as the JSON the clients read; nick and text stay escaped
		/// as the sender wrote them.</summary>
		static bool Chat(HostID remote, bool guild, string msgType, string chatMsg, string imageUrl, int thumbnailId, int enchantLv)
		{
			Session session = StandInServer.Get(remote);
			Dictionary<string, object> line = new Dictionary<string, object>();
			line["msg_type"] = msgType ?? string.Empty;
			line["nick"] = session.nick;
			line["usn"] = session.usn;
			line["msg"] = chatMsg ?? string.Empty;
			line["img_url"] = imageUrl ?? string.Empty;
			line["thumbnail_id"] = thumbnailId;
			line["enchant_lv"] = enchantLv;
			HostID[] to;
			if (guild)
			{
				to = Guild(remote);
			}
			else if (session.channel >= 0)
			{
				to = StandInServer.Where(s => s.channel == session.channel);
			}
			else
			{
				to = new HostID[] { remote };
			}
			proxy.Chat(to, RmiContext.ReliableSend, JsonSerializer.Serialize(line));
			return true;
		}

		/// <summary>The sender's guild members in the guild channel, the sender always among them.</summary>
		static HostID[] Guild(HostID remote)
		{
			Session session = StandInServer.Get(remote);
			return StandInServer.Where(s => s == session || (s.inGuildChannel && s.gid == session.gid));
		}

		public static void OnLeave(Session session)
		{
			if (session.inGuildChannel)
			{
				HostID[] others = StandInServer.Where(s => s.inGuildChannel && s.gid == session.gid);
				proxy.NotifyGuildMemberOnOff(others, RmiContext.ReliableSend, 0, session.usn);
			}
		}
	}
}
