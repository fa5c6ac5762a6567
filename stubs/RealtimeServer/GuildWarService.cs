// Stand-in for the guild war (guild occupy) server (the GuildWarC2S and GuildWarS2C RMI groups):
// logs a player in, joins it to its match's field of a few tiles, and answers each request with
// plain success, through src's GuildWarC2S.Stub and GuildWarS2C.Proxy. The first guild on a field
// plays blue, any other red. A battle on a tile costs its attacker action points, which a player
// keeps across joins and gets back with time (common_data's rate); the client fights
// it and reports its damage (which lowers the defender's HP) and its fallen team: the battle ends
// when the last defender falls (the attackers take the tile) or the attacker's team falls or its
// time runs out (the defenders keep it). Each side's orb offers one magic book to pick; a book picked is held until it
// is used. A side's command on a tile (attack, or defence on its own) is told to everyone on the field.
using System.Collections.Generic;
using Nettention.Proud;

namespace RealtimeServer
{
	internal static class GuildWarService
	{
		const eGwERROR Ok = eGwERROR.eGwERROR_NONE;

		/// <summary>Tiles of a new field, numbered from 1: the first blue, the last red.</summary>
		const int TileCount = 7;

		/// <summary>Seconds left in a new field, and in a new battle on a tile.</summary>
		const ulong FieldTime = 3600;
		const uint BattleTime = 180;
		/// <summary>A guard's HP, the damage its attackers must deal (the client's fight holds its
		/// characters at 1 HP until it is gone): its deck's three level 1 characters'
		/// (getcapturememberlist), as a player's defence of three level 1 characters is placed.</summary>
		const ulong GuardHP = 2700;

		/// <summary>Action points a battle costs, against a computer deck or a player's (common_data's
		/// BattleFieldBehaviorAI and BattleFieldBehaviorUser).</summary>
		const byte CostAI = 2, CostUser = 4;

		const byte MaxPoints = (byte)Monster.CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR;

		/// <summary>Action points that come back every chargeTime seconds (common_data's
		/// BattleFieldBehaviorChargePoint and BattleFieldBehaviorChargeTime, from the version list
		/// the web stand-in serves beside this server; none without it).</summary>
		static int chargePoint, chargeTime;

		/// <summary>A player's action points, kept by usn across joins: since when the next point
		/// has been coming back, the player's info on the field it is on (null off a field), and
		/// the timer that tells it of each point back.</summary>
		class Points
		{
			public byte left = MaxPoints;
			public System.DateTime since;
			public HostID host;
			public GwMyInfo info;
			public System.Threading.Timer timer;
		}

		class Field
		{
			public int blueGid;
			public readonly List<GwFieldTile> tiles = new List<GwFieldTile>();
			public readonly GwMagicBookInfo blueBooks = NewBooks(), redBooks = NewBooks();
		}

		/// <summary>A side's books at the start: one pick from the orb, none held.</summary>
		static GwMagicBookInfo NewBooks()
		{
			GwMagicBookInfo books = new GwMagicBookInfo();
			books.marble_magic_book_select_list.Add(new GwMagicBookSelect { group = 0, count = 1 });
			return books;
		}

		static readonly GuildWarS2C.Proxy proxy = new GuildWarS2C.Proxy();
		static readonly Dictionary<ulong, Field> fields = new Dictionary<ulong, Field>();
		static readonly Dictionary<HostID, ulong> matchOf = new Dictionary<HostID, ulong>();
		static readonly Dictionary<long, Points> points = new Dictionary<long, Points>();

		public static void Attach(NetServer server)
		{
			fields.Clear();
			matchOf.Clear();
			foreach (Points p in points.Values)
			{
				p.timer.Dispose();
			}
			points.Clear();
			string list = System.IO.Path.Combine(System.AppContext.BaseDirectory, "WebServerData", "files", "versionlist.txt");
			if (System.IO.File.Exists(list))
			{
				System.Text.Json.Nodes.JsonNode common = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(list))["common_data"];
				chargePoint = (int?)common["BattleFieldBehaviorChargePoint"] ?? 0;
				chargeTime = (int?)common["BattleFieldBehaviorChargeTime"] ?? 0;
			}
			GuildWarC2S.Stub stub = new GuildWarC2S.Stub();
			server.AttachProxy(proxy);
			server.AttachStub(stub);
			stub.RequestLogin = Login;
			stub.RequestJoinGuildWar = JoinGuildWar;
			stub.RequestRoomInfo = RoomInfo;
			stub.RequestPlaceUnitOnTile = PlaceUnitOnTile;
			stub.RequestWithdrawUnitOnTile = WithdrawUnitOnTile;
			stub.RequestMyInfo = (remote, context) =>
			{
				proxy.ResponseMyInfo(remote, RmiContext.ReliableSend, Ok, StandInServer.Get(remote).guildWarInfo);
				return true;
			};
			stub.RequestBattleStart = BattleStart;
			stub.RequestDamage = Damage;
			stub.RequestDead = Dead;
			stub.RequestValidateBattle = (remote, context, tileIndex, unitIndex) =>
			{
				// The attack's first start takes its cost.
				StandInServer.Get(remote).guildWarCostDue = true;
				proxy.ResponseValidateBattle(remote, RmiContext.ReliableSend, Ok);
				return true;
			};
			stub.RequestRemindBattleTime = (remote, context, tileIndex) =>
			{
				proxy.ResponseRemindBattleTime(remote, RmiContext.ReliableSend, tileIndex, BattleTime);
				return true;
			};
			stub.RequestSelectMagicBook = SelectMagicBook;
			stub.RequestUseMagicBook = UseMagicBook;
			stub.RequestTileMagicBookReward = (remote, context, tileIndex, magicID) =>
			{
				proxy.ResponseTileMagicBookReward(remote, RmiContext.ReliableSend, Ok, magicID);
				return true;
			};
			stub.RequestCommand = (remote, context, tileIndex) =>
			{
				proxy.ResponseCommand(remote, RmiContext.ReliableSend, Ok);
				Command(remote, tileIndex, true);
				return true;
			};
			stub.RequestCancelCommand = (remote, context, tileIndex) =>
			{
				proxy.ResponseCancelCommand(remote, RmiContext.ReliableSend, Ok);
				Command(remote, tileIndex, false);
				return true;
			};
			stub.RequestSetVoiceTalkID = (remote, context, usn, voiceTalkID) =>
			{
				StandInServer.Get(remote).voiceTalkID = voiceTalkID;
				proxy.NotifyVoiceTalkID(OnField(remote), RmiContext.ReliableSend, usn, voiceTalkID);
				return true;
			};
		}

		/// <summary>Every hash is taken.</summary>
		static bool Login(HostID remote, RmiContext context, string hash, int gid, ulong usn, string nick, string timeStamp, List<GwDeckChar> deckList, GwPet pet, byte guildMemberGrade)
		{
			Session session = StandInServer.Get(remote);
			session.usn = (long)usn;
			session.nick = nick ?? string.Empty;
			session.gid = gid;
			session.guildWarDeck = deckList ?? new List<GwDeckChar>();
			session.guildWarPet = pet ?? new GwPet();
			session.guildMemberGrade = guildMemberGrade;
			proxy.ResponseLogin(remote, RmiContext.ReliableSend, Ok);
			return true;
		}

		static bool JoinGuildWar(HostID remote, RmiContext context, int gameMode, ulong matchID)
		{
			Session session = StandInServer.Get(remote);
			Field field;
			if (!fields.TryGetValue(matchID, out field))
			{
				field = NewField(session.gid);
				fields[matchID] = field;
			}
			matchOf[remote] = matchID;
			GwMyInfo info = new GwMyInfo();
			info.team_color = (byte)(session.gid == field.blueGid ? GUILD_BF_TEAM.BLUE : GUILD_BF_TEAM.RED);
			info.placement_id = (byte)Monster.CommonConst.InvalidTileIndex;
			session.guildWarInfo = info;
			Points p = PointsOf(session.usn);
			lock (p)
			{
				Charge(p);
				info.behavior = p.left;
				p.host = remote;
				p.info = info;
			}
			proxy.ResponseJoinGuildWar(remote, RmiContext.ReliableSend, Ok);
			return true;
		}

		static Field NewField(int blueGid)
		{
			Field field = new Field();
			field.blueGid = blueGid;
			for (int i = 1; i <= TileCount; i++)
			{
				GwFieldTile tile = new GwFieldTile();
				tile.tile_index = (byte)i;
				tile.owner_team_color = (byte)(i == 1 ? GUILD_BF_TEAM.BLUE : i == TileCount ? GUILD_BF_TEAM.RED : GUILD_BF_TEAM.NEUTRAL);
				// A camp is held from the start (its side may place defenders there); the rest wait.
				tile.state = (byte)(tile.owner_team_color == (byte)GUILD_BF_TEAM.NEUTRAL ? GUILD_BF_TILE_STATE.WAIT : GUILD_BF_TILE_STATE.OCCUPIED);
				// Each tile's guard: a computer deck (a number below 1000, CommonUtil.IsUserUsn), whom a
				// camp's players may join and whom a tile's attackers fight (its decks: getcapturememberlist).
				GwFieldTileDeckInfo guard = new GwFieldTileDeckInfo();
				guard.usn = (ulong)(900 + i);
				guard.nick = "guard";
				guard.hp = guard.max_hp = GuardHP;
				tile.deck_info.Add(guard);
				field.tiles.Add(tile);
			}
			return field;
		}

		static bool RoomInfo(HostID remote, RmiContext context)
		{
			Session session = StandInServer.Get(remote);
			Field field = FieldOf(remote);
			if (field == null || session.guildWarInfo == null)
			{
				proxy.ResponseRoomInfo(remote, RmiContext.ReliableSend, eGwERROR.eGwERROR_NOT_EXISTS_BATTLE_FIELD, new GwRoomInfo());
				return true;
			}
			GwMember me = Member(session);
			HostID[] others = System.Array.FindAll(OnField(remote), id => id != remote);
			proxy.NotifyAddOnlineMember(others, RmiContext.ReliableSend, me);

			GwRoomInfo room = new GwRoomInfo();
			room.my_info = session.guildWarInfo;
			room.remain_time = FieldTime;
			room.tile_list.AddRange(field.tiles);
			room.blue_magic_book_info = field.blueBooks;
			room.red_magic_book_info = field.redBooks;
			foreach (HostID id in OnField(remote))
			{
				Session member = StandInServer.Get(id);
				room.online_member_list.Add(Member(member));
				if (member.gid == field.blueGid)
				{
					room.guild_res_blue.online_user_count++;
				}
				else
				{
					room.guild_res_red.online_user_count++;
				}
			}
			proxy.ResponseRoomInfo(remote, RmiContext.ReliableSend, Ok, room);
			return true;
		}

		static bool PlaceUnitOnTile(HostID remote, RmiContext context, byte tileIndex, ulong placementHP)
		{
			Session session = StandInServer.Get(remote);
			GwFieldTile tile = Tile(remote, tileIndex);
			if (tile == null || session.guildWarInfo == null)
			{
				proxy.ResponsePlaceUnitOnTile(remote, RmiContext.ReliableSend, eGwERROR.eGwERROR_FAIL_PLACE_UNIT_ON_TILE, new GwFieldTile(), new GwMyInfo());
				return true;
			}
			tile.deck_info.RemoveAll(d => d.usn == (ulong)session.usn);
			GwFieldTileDeckInfo deck = new GwFieldTileDeckInfo();
			deck.usn = (ulong)session.usn;
			deck.nick = session.nick;
			deck.hp = placementHP;
			deck.max_hp = placementHP;
			deck.char_list.AddRange(session.guildWarDeck);
			deck.pet = session.guildWarPet;
			tile.deck_info.Add(deck);
			session.guildWarInfo.placement_id = tileIndex;
			session.guildWarInfo.hp = placementHP;
			session.guildWarInfo.max_hp = placementHP;
			proxy.ResponsePlaceUnitOnTile(remote, RmiContext.ReliableSend, Ok, tile, session.guildWarInfo);
			TellOthers(remote, tile);
			return true;
		}

		static bool WithdrawUnitOnTile(HostID remote, RmiContext context, byte tileIndex)
		{
			Session session = StandInServer.Get(remote);
			GwFieldTile tile = Tile(remote, tileIndex);
			if (tile == null || session.guildWarInfo == null)
			{
				proxy.ResponseWithdrawUnitOnTile(remote, RmiContext.ReliableSend, eGwERROR.eGwERROR_FAIL_WITHDRAW_UNIT_ON_TILE, new GwFieldTile(), new GwMyInfo());
				return true;
			}
			tile.deck_info.RemoveAll(d => d.usn == (ulong)session.usn);
			session.guildWarInfo.placement_id = (byte)Monster.CommonConst.InvalidTileIndex;
			proxy.ResponseWithdrawUnitOnTile(remote, RmiContext.ReliableSend, Ok, tile, session.guildWarInfo);
			TellOthers(remote, tile);
			return true;
		}

		/// <summary>The defender is the deck placed at unitIndex on the tile, if there is one. An
		/// attack's first start takes its cost from the attacker's action points (from the maximum,
		/// the first point starts coming back), which the attacker is told of (NotifyMyInfo, type 0).</summary>
		static bool BattleStart(HostID remote, RmiContext context, byte tileIndex, byte unitIndex)
		{
			Session session = StandInServer.Get(remote);
			GwFieldTile tile = Tile(remote, tileIndex);
			GwDefenseUnit unit = Unit(tile, tileIndex, unitIndex);
			if (tile != null)
			{
				tile.battle_remain_time = BattleTime;
			}
			if (session.guildWarInfo == null)
			{
				proxy.ResponseBattleStart(remote, RmiContext.ReliableSend, Ok, unit, 0, 0);
				return true;
			}
			Points p = PointsOf(session.usn);
			byte before;
			lock (p)
			{
				Charge(p);
				before = p.left;
				if (session.guildWarCostDue)
				{
					session.guildWarCostDue = false;
					byte cost = CommonUtil.IsUserUsn((long)unit.usn) ? CostUser : CostAI;
					if (before == MaxPoints)
					{
						p.since = System.DateTime.UtcNow;
					}
					p.left -= System.Math.Min(cost, before);
					Schedule(p);
				}
				session.guildWarInfo.behavior = p.left;
			}
			proxy.ResponseBattleStart(remote, RmiContext.ReliableSend, Ok, unit, session.guildWarInfo.behavior, before);
			proxy.NotifyMyInfo(remote, RmiContext.ReliableSend, session.guildWarInfo, 0);
			return true;
		}

		/// <summary>The player's points, the maximum for a player new to the war.</summary>
		static Points PointsOf(long usn)
		{
			Points p;
			if (!points.TryGetValue(usn, out p))
			{
				points[usn] = p = new Points();
				p.timer = new System.Threading.Timer(_ => Charged(p));
			}
			return p;
		}

		/// <summary>Gives back chargePoint for each whole chargeTime since the last point back, up
		/// to the maximum; true when some came back. The caller holds the player's lock.</summary>
		static bool Charge(Points p)
		{
			int periods = chargeTime <= 0 || p.left >= MaxPoints ? 0 : (int)((System.DateTime.UtcNow - p.since).TotalSeconds / chargeTime);
			if (periods == 0)
			{
				return false;
			}
			p.left = (byte)System.Math.Min(MaxPoints, p.left + periods * chargePoint);
			p.since = p.since.AddSeconds(periods * chargeTime);
			return true;
		}

		/// <summary>Sets the timer for the next point back, a second after it is due: by then the
		/// client has counted it itself (GuildBattleFieldManager counts common_data's rate from the
		/// notice of the cost), so the notice of it agrees with the client's count.</summary>
		static void Schedule(Points p)
		{
			if (chargeTime > 0 && p.left < MaxPoints)
			{
				p.timer.Change(p.since.AddSeconds(chargeTime + 1) - System.DateTime.UtcNow, System.Threading.Timeout.InfiniteTimeSpan);
			}
		}

		/// <summary>The timer's call: the points back are told to the player on a field (NotifyMyInfo, type 0).</summary>
		static void Charged(Points p)
		{
			lock (p)
			{
				if (Charge(p) && p.info != null)
				{
					p.info.behavior = p.left;
					proxy.NotifyMyInfo(p.host, RmiContext.ReliableSend, p.info, 0);
				}
				Schedule(p);
			}
		}

		/// <summary>The deck at unitIndex on the tile as a defence unit (an empty one past the decks).</summary>
		static GwDefenseUnit Unit(GwFieldTile tile, byte tileIndex, int unitIndex)
		{
			GwDefenseUnit unit = new GwDefenseUnit();
			unit.tile_index = tileIndex;
			unit.unit_index = (byte)unitIndex;
			if (tile != null && unitIndex < tile.deck_info.Count)
			{
				GwFieldTileDeckInfo deck = tile.deck_info[unitIndex];
				unit.usn = deck.usn;
				unit.current_hp = deck.hp;
				unit.max_hp = deck.max_hp;
			}
			return unit;
		}

		/// <summary>
		/// Adds the damage to the sender's team's total on the tile and answers that total; the
		/// defender at unitIndex loses it as HP (a heal, sent as negative damage, gives it back), which
		/// the field is told (NotifyDamage). The damage that fells the defender hands the tile's battle
		/// to the next standing defender (NotifyChangeUnit) or, when none stands, ends it: the
		/// sender's side takes the tile.
		/// </summary>
		static bool Damage(HostID remote, RmiContext context, byte tileIndex, byte unitIndex, int damage, string log)
		{
			Session session = StandInServer.Get(remote);
			GwFieldTile tile = Tile(remote, tileIndex);
			ulong total = 0;
			if (tile == null || session.guildWarInfo == null)
			{
				proxy.ResponseDamage(remote, RmiContext.ReliableSend, tileIndex, total);
				return true;
			}
			bool blue = session.guildWarInfo.team_color == (byte)GUILD_BF_TEAM.BLUE;
			ulong added = damage > 0 ? (ulong)damage : 0;
			if (blue)
			{
				tile.blue_damage += added;
				total = tile.blue_damage;
			}
			else
			{
				tile.red_damage += added;
				total = tile.red_damage;
			}
			proxy.ResponseDamage(remote, RmiContext.ReliableSend, tileIndex, total);

			if (unitIndex >= tile.deck_info.Count || tile.deck_info[unitIndex].hp == 0)
			{
				return true;
			}
			GwFieldTileDeckInfo deck = tile.deck_info[unitIndex];
			deck.hp = damage >= 0 ? deck.hp - System.Math.Min(deck.hp, (ulong)damage) : System.Math.Min(deck.max_hp, deck.hp + (ulong)-(long)damage);
			GwBattleUserInfo hitter = new GwBattleUserInfo { usn = (ulong)session.usn, nick = session.nick, damage = total };
			proxy.NotifyDamage(OnField(remote), RmiContext.ReliableSend, tileIndex, Unit(tile, tileIndex, unitIndex), tile.blue_damage, tile.red_damage, hitter, session.guildWarInfo.team_color);
			if (deck.hp > 0)
			{
				return true;
			}
			int next = tile.deck_info.FindIndex(d => d.hp > 0);
			if (next >= 0)
			{
				proxy.NotifyChangeUnit(OnField(remote), RmiContext.ReliableSend, tileIndex, Unit(tile, tileIndex, next));
				return true;
			}
			tile.owner_team_color = session.guildWarInfo.team_color;
			tile.state = (byte)GUILD_BF_TILE_STATE.OCCUPIED;
			BattleEnd(OnField(remote), remote, tile);
			return true;
		}

		/// <summary>The sender's team has fallen (or its time ran out): its battle on the tile ends,
		/// the tile's holder the winner.</summary>
		static bool Dead(HostID remote, RmiContext context, byte tileIndex)
		{
			GwFieldTile tile = Tile(remote, tileIndex);
			if (tile != null)
			{
				BattleEnd(new HostID[] { remote }, remote, tile);
			}
			return true;
		}

		/// <summary>Tells the players the tile's battle is over: capture_state is the winner's team
		/// colour plus one (the tile's holder, after the battle), with the field's resources and books.</summary>
		static void BattleEnd(HostID[] players, HostID remote, GwFieldTile tile)
		{
			Field field = FieldOf(remote);
			proxy.NotifyBattleEnd(players, RmiContext.ReliableSend, tile.tile_index, (byte)(tile.owner_team_color + 1), tile,
				Resource(remote, true), Resource(remote, false), field.blueBooks, field.redBooks, 0);
		}

		/// <summary>A side's resources on the sender's field: its players online.</summary>
		static GwGuildResourceInfo Resource(HostID remote, bool blue)
		{
			GwGuildResourceInfo info = new GwGuildResourceInfo();
			foreach (HostID id in OnField(remote))
			{
				if ((StandInServer.Get(id).gid == FieldOf(remote).blueGid) == blue)
				{
					info.online_user_count++;
				}
			}
			return info;
		}

		/// <summary>A pick from the orb: the side's pick is spent and the book joins its books.</summary>
		static bool SelectMagicBook(HostID remote, RmiContext context, byte magicGroup, ushort magicID)
		{
			Session session = StandInServer.Get(remote);
			GwMagicBookInfo books = Books(remote);
			GwMagicBookSelect pick = books == null ? null : books.marble_magic_book_select_list.Find(p => p.count > 0);
			if (pick == null)
			{
				proxy.ResponseSelectMagicBook(remote, RmiContext.ReliableSend, eGwERROR.eGwERROR_NOT_ENOUGH_MARBLE_MAGIC_BOOK_SELECT, magicID);
				return true;
			}
			if (--pick.count == 0)
			{
				books.marble_magic_book_select_list.Remove(pick);
			}
			GwMagicBook book = books.magic_book_list.Find(b => b.magic_id == magicID);
			if (book == null)
			{
				book = new GwMagicBook { magic_id = magicID };
				books.magic_book_list.Add(book);
			}
			book.count++;
			proxy.ResponseSelectMagicBook(remote, RmiContext.ReliableSend, Ok, magicID);
			proxy.NotifyMagicBookInfo(OnField(remote), RmiContext.ReliableSend, session.guildWarInfo.team_color, 0, 0, books, 0, magicID);
			return true;
		}

		/// <summary>A held book is used up and its effect starts for the side (on the tile, for a tile's book).</summary>
		static bool UseMagicBook(HostID remote, RmiContext context, ushort magicID, byte tileIndex)
		{
			Session session = StandInServer.Get(remote);
			GwMagicBookInfo books = Books(remote);
			GwMagicBook book = books == null ? null : books.magic_book_list.Find(b => b.magic_id == magicID && b.count > 0);
			if (book == null)
			{
				proxy.ResponseUseMagicBook(remote, RmiContext.ReliableSend, eGwERROR.eGwERROR_NOT_ENOUGH_MAGIC_BOOK, magicID);
				return true;
			}
			if (--book.count == 0)
			{
				books.magic_book_list.Remove(book);
			}
			proxy.ResponseUseMagicBook(remote, RmiContext.ReliableSend, Ok, magicID);
			proxy.NotifyMagicBookStart(OnField(remote), RmiContext.ReliableSend, magicID, session.guildWarInfo.team_color, tileIndex, books);
			return true;
		}

		/// <summary>The books of the sender's side, null off a field.</summary>
		static GwMagicBookInfo Books(HostID remote)
		{
			Field field = FieldOf(remote);
			Session session = StandInServer.Get(remote);
			if (field == null || session.guildWarInfo == null)
			{
				return null;
			}
			return session.guildWarInfo.team_color == (byte)GUILD_BF_TEAM.BLUE ? field.blueBooks : field.redBooks;
		}

		static GwMember Member(Session session)
		{
			GwMember member = new GwMember();
			member.usn = (ulong)session.usn;
			member.nick = session.nick;
			member.voice_talk_id = session.voiceTalkID;
			member.guild_member_grade = session.guildMemberGrade;
			return member;
		}

		static Field FieldOf(HostID remote)
		{
			ulong matchID;
			Field field;
			if (matchOf.TryGetValue(remote, out matchID) && fields.TryGetValue(matchID, out field))
			{
				return field;
			}
			return null;
		}

		/// <summary>The sender's side puts its command on a tile (attack on another side's tile, defence on
		/// its own) or takes it off; everyone on the field is told the tile's commands of both sides.</summary>
		static void Command(HostID remote, byte tileIndex, bool set)
		{
			GwFieldTile tile = Tile(remote, tileIndex);
			GwMyInfo info = StandInServer.Get(remote).guildWarInfo;
			if (tile == null || info == null)
			{
				return;
			}
			byte command = (byte)(!set ? GUILD_BF_COMMAND.NONE : tile.owner_team_color == info.team_color ? GUILD_BF_COMMAND.DEFENCE : GUILD_BF_COMMAND.ATTACK);
			if (info.team_color == (byte)GUILD_BF_TEAM.BLUE)
			{
				tile.blue_command_type = command;
			}
			else
			{
				tile.red_command_type = command;
			}
			proxy.NotifyCommand(OnField(remote), RmiContext.ReliableSend, tile.tile_index, tile.blue_command_type, tile.red_command_type);
		}

		static GwFieldTile Tile(HostID remote, byte tileIndex)
		{
			Field field = FieldOf(remote);
			return field == null ? null : field.tiles.Find(t => t.tile_index == tileIndex);
		}

		/// <summary>The players on the sender's field, the sender among them.</summary>
		static HostID[] OnField(HostID remote)
		{
			ulong matchID;
			if (!matchOf.TryGetValue(remote, out matchID))
			{
				return new HostID[] { remote };
			}
			List<HostID> found = new List<HostID>();
			foreach (KeyValuePair<HostID, ulong> entry in matchOf)
			{
				if (entry.Value == matchID)
				{
					found.Add(entry.Key);
				}
			}
			return found.ToArray();
		}

		static void TellOthers(HostID remote, GwFieldTile tile)
		{
			HostID[] others = System.Array.FindAll(OnField(remote), id => id != remote);
			proxy.NotifyTileInfo(others, RmiContext.ReliableSend, tile.tile_index, tile);
		}

		public static void OnLeave(Session session)
		{
			if (!matchOf.ContainsKey(session.hostID))
			{
				return;
			}
			HostID[] others = System.Array.FindAll(OnField(session.hostID), id => id != session.hostID);
			matchOf.Remove(session.hostID);
			Points p = PointsOf(session.usn);
			lock (p)
			{
				if (p.host == session.hostID)
				{
					p.info = null;
				}
			}
			proxy.NotifyRemoveOnlineMember(others, RmiContext.ReliableSend, (ulong)session.usn);
		}
	}
}
