/// <summary>
/// Packet payload structs, each holding the fields of one message record and a Wakeup method that
/// prepares it before use. Wakeup allocates the fixed-size arrays and nested values a struct needs,
/// so records made only of scalar fields have an empty Wakeup, while PktCharacterInfo sets up its
/// equipment, soul stone and guild lab arrays. Because these are structs, Wakeup must be called on
/// the variable itself; calling it on a copy leaves the original's arrays null.
/// </summary>
public struct PktRoomInfo
{
	public uint room_number;
	public ulong owner_object_id;
	public uint stage_id;
	public bool is_lock;
	public void Wakeup()
	{
	}
}
public struct PktRoomSearchInfo
{
	public int[] option;
	public void Wakeup()
	{
		// Five option slots; a default-constructed struct leaves option null until this runs.
		option = new int[5];
	}
}
public struct PktGameStartInfo
{
	public int stage_id;
	public void Wakeup()
	{
	}
}
public struct PktGamePlayInfo
{
	public int temp;
	public void Wakeup()
	{
	}
}
public struct PktGameEndInfo
{
	public int temp;
	public void Wakeup()
	{
	}
}
public struct PktEquipmentInfo
{
	public int id;
	public byte enchant;
	public void Wakeup()
	{
	}
}
public struct PktSoulstoneInfo
{
	public int id;
	public byte enchant;
	public int option_type;
	public int option_value;
	public void Wakeup()
	{
	}
}
public struct PktCharacterInfo
{
	public long csn;
	public uint proto_id;
	public ushort level;
	public byte enchant;
	public int costume;
	public int costume_grade;
	public PktEquipmentInfo[] equipment_info;
	public PktSoulstoneInfo[] soul_stone;
	public string skill_order;
	public int orb_enchant_lv;
	public long orb_isn;
	public int orb_item_id;
	public bool orb_slot_enable;
	public int max_level;
	public int exp;
	public int guild_no;
	public int guild_monster_grade;
	public int guild_lab_level;
	public int[] guild_lab_skill_id;
	public int[] guild_lab_skill_level;
	public void Wakeup()
	{
		// Four equipment slots and five soul stone slots; each element is given a default value,
		// which does not run that element's own Wakeup, though both of those are empty.
		equipment_info = new PktEquipmentInfo[4];
		for (int i = 0; i < 4; ++i)
		{
			equipment_info[i] = new PktEquipmentInfo();
		}
		soul_stone = new PktSoulstoneInfo[5];
		for (int i = 0; i < 5; ++i)
		{
			soul_stone[i] = new PktSoulstoneInfo();
		}
		// Guild fields are reset to zero and both guild lab arrays get ten entries, so a character
		// with no guild data still has zeroed, non-null arrays.
		guild_no = 0;
		guild_monster_grade = 0;
		guild_lab_level = 0;
		guild_lab_skill_id = new int[10];
		guild_lab_skill_level = new int[10];
	}
}
public struct PktRoomUserInfo
{
	public ushort sort_index;
	public bool is_host;
	public string nick;
	public ulong usn;
	public ulong object_id;
	public bool is_ready;
	public PktCharacterInfo character;
	public void Wakeup()
	{
		// new PktCharacterInfo() sets default fields only, so the character's arrays stay null
		// until character.Wakeup() is also called.
		character = new PktCharacterInfo();
	}
}
public struct PktConfigureForCreateRoom
{
	public uint stage_id;
	public ushort password;
	public void Wakeup()
	{
	}
}
public struct PktHitInfo
{
	public ulong object_id;
	public int damage;
	public string effect_name;
	public bool is_critical;
	public bool is_beyondCritical;
	public bool is_dead;
	public bool[] is_buf;
	public bool[] is_passive;
	public int sub_ai_index;
	public int hp;
	public bool is_transform;
	public int hit_type;
	public void Wakeup()
	{
		// Two flags each for is_buf and is_passive.
		is_buf = new bool[2];
		is_passive = new bool[2];
	}
}
public struct PktMemberInfo
{
	public ulong object_id;
	public int regen_point;
	public void Wakeup()
	{
	}
}
public struct PktMonsterInfo
{
	public ulong object_id;
	public int regen_point;
	public uint proto_id;
	public ushort level;
	public float scale;
	public byte monster_group;
	public bool is_first_attack;
	public float sight;
	public byte boss_type;
	public bool is_hide_hp;
	public bool is_key_monster;
	public float move_speed;
	public void Wakeup()
	{
	}
}
public struct PktMovementInfo
{
	public Nettention.Proud.Vector3 starting_point;
	public Nettention.Proud.Vector3 destination;
	public void Wakeup()
	{
		// Both endpoints are assigned new Vector3 values here so they are set before the packet is
		// filled in.
		starting_point = new Nettention.Proud.Vector3();
		destination = new Nettention.Proud.Vector3();
	}
}
public struct PktAITargetInfo
{
	public ulong monster_object_id;
	public ulong target_object_id;
	public int sub_ai_index;
	public void Wakeup()
	{
	}
}
public struct PktAIAttackInfo
{
	public ulong monster_object_id;
	public Nettention.Proud.Vector3 monster_position;
	public ulong target_object_id;
	public void Wakeup()
	{
		monster_position = new Nettention.Proud.Vector3();
	}
}
public struct PktMonsterPositionInfo
{
	public ulong object_id;
	public Nettention.Proud.Vector3 position;
	public void Wakeup()
	{
		position = new Nettention.Proud.Vector3();
	}
}
public struct PktAIPhaseInfo
{
	public ulong object_id;
	public int phase_index;
	public int pattern_index;
	public byte ai_random_tabe_index;
	public Nettention.Proud.Vector3 position;
	public void Wakeup()
	{
		position = new Nettention.Proud.Vector3();
	}
}
