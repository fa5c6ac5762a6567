/// <summary>
/// Serializes game packet types into and out of a Nettention.Proud.Message as pairs of static Read
/// and Write overloads, chosen by parameter type. Each packet Read creates a new instance and calls
/// Wakeup before filling any field. It then reads fields in a fixed order and reports failure by
/// returning false. Each Write emits the same fields in the same order with no tags or lengths, so
/// both halves of a pair must change together. Nested packets call the matching overload, fixed
/// arrays loop over literal sizes, lists carry a ushort count prefix, and enums travel as ushort
/// values.
/// </summary>
public class grmar : Nettention.Proud.Marshaler
{
 /// <summary>
 /// There is no state here, and every other member is static, so the constructor does nothing.
 /// </summary>
 public grmar()
  {
  }
 /// <summary>
 /// Reads room_number, owner_object_id, stage_id and is_lock in that order. Because the reads are
 /// joined with &amp;&amp;, the first failed read skips the rest and the method returns false,
 /// leaving h__ allocated but only partly filled.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktRoomInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktRoomInfo();
   // Wakeup is called on the fresh instance before any field is read; every packet Read in this
   // class follows the same order.
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.room_number)
 && __msg__.Read(out h__.owner_object_id)
 && __msg__.Read(out h__.stage_id)
 && __msg__.Read(out h__.is_lock); 
   return __ret__;
  }
 /// <summary>
 /// Emits the four fields in exactly the order Read consumes them. The stream has no field markers,
 /// so swapping or inserting a field on only one side shifts every later value.
 /// </summary>
 public static void Write(Nettention.Proud.Message __msg__ , PktRoomInfo h__)
  {

__msg__.Write(h__.room_number);
__msg__.Write(h__.owner_object_id);
__msg__.Write(h__.stage_id);
__msg__.Write(h__.is_lock);
  }
 /// <summary>
 /// Reads exactly five option elements with no count prefix. The first failed element read returns
 /// false at once, and the remaining options keep whatever the new instance held.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktRoomSearchInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktRoomSearchInfo();
   h__.Wakeup();

	h__ = new PktRoomSearchInfo();
	h__.Wakeup();
  // The literal 5 here and in Write defines the wire length. It must match the other side and must
  // not exceed the length of option, or indexing throws or the stream misaligns.
  for(int i = 0; i < 5; i++) {
  if(!__msg__.Read(out h__.option[i]))
  {
   return false;
  }
  }
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktRoomSearchInfo h__)
  {

  // Writes all five options unconditionally, giving the fixed-size block that Read's loop expects.
  for(int i = 0; i < 5; i++) {
__msg__.Write(h__.option[i]);
  }
  }
 /// <summary>
 /// Carries only stage_id, so the packet body is that single value.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktGameStartInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktGameStartInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.stage_id); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktGameStartInfo h__)
  {

__msg__.Write(h__.stage_id);
  }
 /// <summary>
 /// PktGamePlayInfo and PktGameEndInfo below share this one-field layout with temp, so the same
 /// bytes decode as either type.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktGamePlayInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktGamePlayInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.temp); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktGamePlayInfo h__)
  {

__msg__.Write(h__.temp);
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out PktGameEndInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktGameEndInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.temp); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktGameEndInfo h__)
  {

__msg__.Write(h__.temp);
  }
 /// <summary>
 /// Has two fields, id then enchant; PktCharacterInfo also uses this overload for each equipment
 /// slot.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktEquipmentInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktEquipmentInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.id)
 && __msg__.Read(out h__.enchant); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktEquipmentInfo h__)
  {

__msg__.Write(h__.id);
__msg__.Write(h__.enchant);
  }
 /// <summary>
 /// Has four fields in order; PktCharacterInfo reads each of its soul_stone slots through this
 /// overload.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktSoulstoneInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktSoulstoneInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.id)
 && __msg__.Read(out h__.enchant)
 && __msg__.Read(out h__.option_type)
 && __msg__.Read(out h__.option_value); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktSoulstoneInfo h__)
  {

__msg__.Write(h__.id);
__msg__.Write(h__.enchant);
__msg__.Write(h__.option_type);
__msg__.Write(h__.option_value);
  }
 /// <summary>
 /// Reads the largest layout here in six stages: six scalars, four equipment entries, five soul
 /// stones, ten more scalars, ten guild lab skill ids and ten guild lab skill levels. With two
 /// fields per equipment entry and four per soul stone, the nested part holds 4×2 + 5×4 = 28
 /// values.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktCharacterInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktCharacterInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.csn)
 && __msg__.Read(out h__.proto_id)
 && __msg__.Read(out h__.level)
 && __msg__.Read(out h__.enchant)
 && __msg__.Read(out h__.costume)
 && __msg__.Read(out h__.costume_grade);

	for(int i = 0; i < 4; i++) {
	// Overload resolution on the out type picks the PktEquipmentInfo Read, which allocates each
	// slot's object itself. A failed slot returns false immediately.
	if(!Read(__msg__,out h__.equipment_info[i]))
  {
   return false;
  }
	}

	for(int i = 0; i < 5; i++) {
	// Follows the same pattern for the five soul stones, using the PktSoulstoneInfo overload.
	if(!Read(__msg__,out h__.soul_stone[i]))
  {
   return false;
  }
	}

// Ten scalars follow the soul stones, and their order from skill_order to guild_lab_level must
// match Write exactly.
__ret__= 
__msg__.Read(out h__.skill_order)
 && __msg__.Read(out h__.orb_enchant_lv)
 && __msg__.Read(out h__.orb_isn)
 && __msg__.Read(out h__.orb_item_id)
 && __msg__.Read(out h__.orb_slot_enable)
 && __msg__.Read(out h__.max_level)
 && __msg__.Read(out h__.exp)
 && __msg__.Read(out h__.guild_no)
 && __msg__.Read(out h__.guild_monster_grade)
 && __msg__.Read(out h__.guild_lab_level);

	// All ten skill ids come before all ten levels rather than as id/level pairs, matching the two
	// separate loops in Write.
	for(int i = 0; i < 10; i++) {
	if(!__msg__.Read(out h__.guild_lab_skill_id[i]))
  {
   return false;
  }
	}

	for(int i = 0; i < 10; i++) {
	if(!__msg__.Read(out h__.guild_lab_skill_level[i]))
  {
   return false;
  }
	}
   return __ret__;
  }
 /// <summary>
 /// Mirrors Read stage by stage. Nested entries go through the PktEquipmentInfo and
 /// PktSoulstoneInfo Write overloads, so their inner field order is defined in one place.
 /// </summary>
 public static void Write(Nettention.Proud.Message __msg__ , PktCharacterInfo h__)
  {

__msg__.Write(h__.csn);
__msg__.Write(h__.proto_id);
__msg__.Write(h__.level);
__msg__.Write(h__.enchant);
__msg__.Write(h__.costume);
__msg__.Write(h__.costume_grade);

	for(int i = 0; i < 4; i++) {
	Write(__msg__,h__.equipment_info[i]);
	}

	for(int i = 0; i < 5; i++) {
	Write(__msg__,h__.soul_stone[i]);
	}
__msg__.Write(h__.skill_order);
__msg__.Write(h__.orb_enchant_lv);
__msg__.Write(h__.orb_isn);
__msg__.Write(h__.orb_item_id);
__msg__.Write(h__.orb_slot_enable);
__msg__.Write(h__.max_level);
__msg__.Write(h__.exp);
__msg__.Write(h__.guild_no);
__msg__.Write(h__.guild_monster_grade);
__msg__.Write(h__.guild_lab_level);

	for(int i = 0; i < 10; i++) {
	// These elements go through the base class's static Write, named in full, while the scalar
	// fields above use the message's own Write.
	Nettention.Proud.Marshaler.Write(__msg__,h__.guild_lab_skill_id[i]);
	}

	for(int i = 0; i < 10; i++) {
	Nettention.Proud.Marshaler.Write(__msg__,h__.guild_lab_skill_level[i]);
	}
  }
 /// <summary>
 /// Reads six scalars and then the nested character. The &amp;&amp; at the join means character is
 /// read only when every scalar succeeded.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktRoomUserInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktRoomUserInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.sort_index)
 && __msg__.Read(out h__.is_host)
 && __msg__.Read(out h__.nick)
 && __msg__.Read(out h__.usn)
 && __msg__.Read(out h__.object_id)
 && __msg__.Read(out h__.is_ready); 
   __ret__ = __ret__ 
   && Read(__msg__ , out h__.character); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktRoomUserInfo h__)
  {

__msg__.Write(h__.sort_index);
__msg__.Write(h__.is_host);
__msg__.Write(h__.nick);
__msg__.Write(h__.usn);
__msg__.Write(h__.object_id);
__msg__.Write(h__.is_ready);

   // The nested character is written last, after is_ready, which is where Read expects it.
   Write(__msg__ , h__.character); 
  }
 /// <summary>
 /// Reads stage_id then password; Write must keep the same order.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktConfigureForCreateRoom h__) 
  {
   bool __ret__=true;
   h__ = new PktConfigureForCreateRoom();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.stage_id)
 && __msg__.Read(out h__.password); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktConfigureForCreateRoom h__)
  {

__msg__.Write(h__.stage_id);
__msg__.Write(h__.password);
  }
 /// <summary>
 /// Reads six scalars, then the two-element arrays is_buf and is_passive, then four more scalars. A
 /// failed array element returns false at once.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktHitInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktHitInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.object_id)
 && __msg__.Read(out h__.damage)
 && __msg__.Read(out h__.effect_name)
 && __msg__.Read(out h__.is_critical)
 && __msg__.Read(out h__.is_beyondCritical)
 && __msg__.Read(out h__.is_dead);

	// Both sides use a fixed length of 2 with no count, so each array must hold at least two
	// entries when written.
	for(int i = 0; i < 2; i++) {
	if(!__msg__.Read(out h__.is_buf[i]))
  {
   return false;
  }
	}

	for(int i = 0; i < 2; i++) {
	if(!__msg__.Read(out h__.is_passive[i]))
  {
   return false;
  }
	}

__ret__= 
__msg__.Read(out h__.sub_ai_index)
 && __msg__.Read(out h__.hp)
 && __msg__.Read(out h__.is_transform)
 && __msg__.Read(out h__.hit_type); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktHitInfo h__)
  {

__msg__.Write(h__.object_id);
__msg__.Write(h__.damage);
__msg__.Write(h__.effect_name);
__msg__.Write(h__.is_critical);
__msg__.Write(h__.is_beyondCritical);
__msg__.Write(h__.is_dead);

	for(int i = 0; i < 2; i++) {
	__msg__.Write(h__.is_buf[i]);
	}

	for(int i = 0; i < 2; i++) {
	__msg__.Write(h__.is_passive[i]);
	}
__msg__.Write(h__.sub_ai_index);
__msg__.Write(h__.hp);
__msg__.Write(h__.is_transform);
__msg__.Write(h__.hit_type);
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out PktMemberInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktMemberInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.object_id)
 && __msg__.Read(out h__.regen_point); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktMemberInfo h__)
  {

__msg__.Write(h__.object_id);
__msg__.Write(h__.regen_point);
  }
 /// <summary>
 /// Twelve fields form one flat &amp;&amp; chain, so any failed read skips all that follow.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktMonsterInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktMonsterInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.object_id)
 && __msg__.Read(out h__.regen_point)
 && __msg__.Read(out h__.proto_id)
 && __msg__.Read(out h__.level)
 && __msg__.Read(out h__.scale)
 && __msg__.Read(out h__.monster_group)
 && __msg__.Read(out h__.is_first_attack)
 && __msg__.Read(out h__.sight)
 && __msg__.Read(out h__.boss_type)
 && __msg__.Read(out h__.is_hide_hp)
 && __msg__.Read(out h__.is_key_monster)
 && __msg__.Read(out h__.move_speed); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktMonsterInfo h__)
  {

__msg__.Write(h__.object_id);
__msg__.Write(h__.regen_point);
__msg__.Write(h__.proto_id);
__msg__.Write(h__.level);
__msg__.Write(h__.scale);
__msg__.Write(h__.monster_group);
__msg__.Write(h__.is_first_attack);
__msg__.Write(h__.sight);
__msg__.Write(h__.boss_type);
__msg__.Write(h__.is_hide_hp);
__msg__.Write(h__.is_key_monster);
__msg__.Write(h__.move_speed);
  }
 /// <summary>
 /// Both points are nested values read through the overload matching their declared type;
 /// destination is read only if starting_point succeeded.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktMovementInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktMovementInfo();
   h__.Wakeup();

__ret__= 


 Read(__msg__,out h__.starting_point)
 && 
 Read(__msg__,out h__.destination); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktMovementInfo h__)
  {


Write(__msg__,h__.starting_point);

Write(__msg__,h__.destination);
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out PktAITargetInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktAITargetInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.monster_object_id)
 && __msg__.Read(out h__.target_object_id)
 && __msg__.Read(out h__.sub_ai_index); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktAITargetInfo h__)
  {

__msg__.Write(h__.monster_object_id);
__msg__.Write(h__.target_object_id);
__msg__.Write(h__.sub_ai_index);
  }
 /// <summary>
 /// Places a nested value between two scalars: monster_object_id, monster_position, then
 /// target_object_id. Each step is guarded by __ret__, so an earlier failure skips the later reads.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktAIAttackInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktAIAttackInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.monster_object_id); 
   __ret__ = __ret__ 
   && Read(__msg__ , out h__.monster_position); 
__ret__ = __ret__ && __msg__.Read(out h__.target_object_id); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktAIAttackInfo h__)
  {

__msg__.Write(h__.monster_object_id);

   Write(__msg__ , h__.monster_position); 
__msg__.Write(h__.target_object_id);
  }
 /// <summary>
 /// Reads object_id followed by the nested position; the PktMonsterPositionInfo list Read also uses
 /// this overload for each element.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktMonsterPositionInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktMonsterPositionInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.object_id); 
   __ret__ = __ret__ 
   && Read(__msg__ , out h__.position); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktMonsterPositionInfo h__)
  {

__msg__.Write(h__.object_id);

   Write(__msg__ , h__.position); 
  }
 /// <summary>
 /// Reads four scalars, then the nested position, which is read only when all four succeeded.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out PktAIPhaseInfo h__) 
  {
   bool __ret__=true;
   h__ = new PktAIPhaseInfo();
   h__.Wakeup();

__ret__= 
__msg__.Read(out h__.object_id)
 && __msg__.Read(out h__.phase_index)
 && __msg__.Read(out h__.pattern_index)
 && __msg__.Read(out h__.ai_random_tabe_index); 
   __ret__ = __ret__ 
   && 
Read(__msg__,out h__.position); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , PktAIPhaseInfo h__)
  {

__msg__.Write(h__.object_id);
__msg__.Write(h__.phase_index);
__msg__.Write(h__.pattern_index);
__msg__.Write(h__.ai_random_tabe_index);

Write(__msg__,h__.position );
  }
 /// <summary>
 /// A list is encoded as a ushort count followed by that many elements; for example, [7, 9] becomes
 /// count 2, then 7, then 9. An empty list writes only the count 0 and reads back as an empty list
 /// with true. A failed element read returns false with the elements read so far already in h__.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<byte> h__) 
  {
    h__ = new System.Collections.Generic.List<byte>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   byte v;
   if( ! __msg__.Read(out v) )
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<byte> h__) 
  {
   // h__ must not be null, since Count is read before anything is written.
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (byte v in h__)
   {
   __msg__.Write(v);
   }
  }
 /// <summary>
 /// Uses the same count-prefixed layout, with each element decoded by the PktMonsterPositionInfo
 /// Read; the other list overloads below follow this same pattern for their element types.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktMonsterPositionInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktMonsterPositionInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktMonsterPositionInfo v;
   v = new PktMonsterPositionInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktMonsterPositionInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktMonsterPositionInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 /// <summary>
 /// Reads x, y and z in that order; unlike the packet types, no Wakeup is called on the new value.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out Nettention.Proud.Vector3 h__) 
  {
   bool __ret__=true;
   h__ = new Nettention.Proud.Vector3();

__ret__= 

__msg__.Read(out h__.x)
 && __msg__.Read(out h__.y)
 && __msg__.Read(out h__.z); 
   return __ret__;
  }
 public static void Write(Nettention.Proud.Message __msg__ , Nettention.Proud.Vector3 h__)
  {


__msg__.Write(h__.x);
__msg__.Write(h__.y);
__msg__.Write(h__.z);
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktAITargetInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktAITargetInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktAITargetInfo v;
   v = new PktAITargetInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktAITargetInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktAITargetInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<ulong> h__) 
  {
    h__ = new System.Collections.Generic.List<ulong>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   ulong v;
   if( ! __msg__.Read(out v) )
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<ulong> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (ulong v in h__)
   {
   __msg__.Write(v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<short> h__) 
  {
    h__ = new System.Collections.Generic.List<short>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   short v;
   if( ! __msg__.Read(out v) )
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<short> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (short v in h__)
   {
   __msg__.Write(v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktAIAttackInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktAIAttackInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktAIAttackInfo v;
   v = new PktAIAttackInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktAIAttackInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktAIAttackInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<int> h__) 
  {
    h__ = new System.Collections.Generic.List<int>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   int v;
   if( ! __msg__.Read(out v) )
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<int> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (int v in h__)
   {
   __msg__.Write(v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktHitInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktHitInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktHitInfo v;
   v = new PktHitInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktHitInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktHitInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktMonsterInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktMonsterInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktMonsterInfo v;
   v = new PktMonsterInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktMonsterInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktMonsterInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 /// <summary>
 /// Each PktRoomUserInfo element carries a whole PktCharacterInfo, so every entry reads its six
 /// scalars plus the full character layout.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktRoomUserInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktRoomUserInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktRoomUserInfo v;
   v = new PktRoomUserInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktRoomUserInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktRoomUserInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktMemberInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktMemberInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktMemberInfo v;
   v = new PktMemberInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktMemberInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktMemberInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out System.Collections.Generic.List<PktRoomInfo> h__) 
  {
    h__ = new System.Collections.Generic.List<PktRoomInfo>();

   ushort count=0;
   __msg__.Read(out count);

   for(ushort i= 0; i < count; i++)
   {
   PktRoomInfo v;
   v = new PktRoomInfo();
   v.Wakeup();
   if( !Read(__msg__ ,out v) ) 
   return false;
   h__.Add(v);
   }
   return true;
  }
 public static void Write(Nettention.Proud.Message __msg__ , System.Collections.Generic.List<PktRoomInfo> h__) 
  {
   ushort count = (ushort)h__.Count;
   __msg__.Write(count);

   foreach (PktRoomInfo v in h__)
   {
   Write(__msg__,v);
   }
  }
 /// <summary>
 /// Enums travel as a ushort. h__ is assigned first because an out parameter must be set before the
 /// early false return.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out eServerVersion h__) 
  {
   h__ = 0;
   ushort tmp=0;
   if(!__msg__.Read(out tmp))
    return false;
   h__ = (eServerVersion)tmp;
   return true; 
  }
 /// <summary>
 /// Casts to ushort so the value has the same form that Read expects.
 /// </summary>
 public static void Write(Nettention.Proud.Message __msg__ , eServerVersion h__)
  {
   ushort tmp = (ushort) h__;
   __msg__.Write(tmp);
  }
 public static bool Read(Nettention.Proud.Message __msg__ , out eErrorRangePercent h__) 
  {
   h__ = 0;
   ushort tmp=0;
   if(!__msg__.Read(out tmp))
    return false;
   h__ = (eErrorRangePercent)tmp;
   return true; 
  }
 public static void Write(Nettention.Proud.Message __msg__ , eErrorRangePercent h__)
  {
   ushort tmp = (ushort) h__;
   __msg__.Write(tmp);
  }
 /// <summary>
 /// On a failed read h__ holds ErrorCode_Ok, so callers must check the return value rather than the
 /// code itself.
 /// </summary>
 public static bool Read(Nettention.Proud.Message __msg__ , out eErrorCode h__) 
  {
   h__ = eErrorCode.ErrorCode_Ok;
   ushort tmp=0;
   if(!__msg__.Read(out tmp))
    return false;
   h__ = (eErrorCode)tmp;
   return true; 
  }
 public static void Write(Nettention.Proud.Message __msg__ , eErrorCode h__)
  {
   ushort tmp = (ushort) h__;
   __msg__.Write(tmp);
  }
}
