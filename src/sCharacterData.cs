using System;
using System.Collections.Generic;
using Monster;

/// <summary>
/// One row of the character table (text/data/characterList.txt; pets come from petList.txt as
/// sPetData). Costumes are rows of their own whose original_char_idx names the character they
/// dress. Abilty_Lv, isOpened and the drop stages are not table values: the history reply and
/// the stage scripts fill them in while the game runs.
/// </summary>
[Serializable]
public class sCharacterData
{
	[PropertyInt("id")] public int id;
	/// <summary>Localisation key of the name (name gives the text).</summary>
	[PropertyString("name")] public string name_key = string.Empty;
	[PropertyInt("grade")] public int grade;
	[PropertyInt("class")] public int character_class;
	[PropertyInt("group")] public int character_group;
	[PropertyInt("category")] public int character_category;
	[PropertyInt("attack_type")] public int attack_type = (int)CharacterAttackType.None;
	/// <summary>-1 none, 0 male, 1 female.</summary>
	[PropertyInt("sex")] public int sex = -1;

	/// <summary>Model prefab, read from "monster/" + prefab + ".prefab"; the AI prefab is "ai/ai/" + prefab + "_AI.prefab".</summary>
	[PropertyString("prefab")] public string prefab = string.Empty;
	[PropertyString("voice")] public string voice = string.Empty;
	/// <summary>A costume row with its own animation controller (its model replaces the character's).</summary>
	[PropertyBool("controller")] public bool controller;
	[PropertyFloat("ui_size")] public float uiSizeRegulate = 1f;

	/// <summary>The character a costume row dresses (0 for a plain character).</summary>
	[PropertyInt("original_char_idx")] public int original_char_idx;
	/// <summary>Character this one evolves into (0: none).</summary>
	[PropertyInt("evolvekey")] public int evolvekey;
	[PropertyBool("beyond")] public bool beyond;
	[PropertyBool("possible_beyond")] public bool possible_beyond;
	/// <summary>Other half of a beyond pair (0: none).</summary>
	[PropertyInt("beyond_pair")] public int beyond_pair;
	[PropertyInt("hidden")] public int hidden;
	/// <summary>Top training step (training classes).</summary>
	[PropertyInt("max_enchant")] public int max_enchant;
	/// <summary>Bit set of CHARACTER_RECOMMEND modes the character is recommended for.</summary>
	[PropertyInt("recommend")] public int recommend;
	/// <summary>A collection row that stands for the reward of its class, group and category.</summary>
	[PropertyBool("history_reward")] public bool history_reward;
	/// <summary>1: a treasure box mob, 2: a gift box mob.</summary>
	[PropertyInt("box")] public int box;
	[PropertyBool("event_kill")] public bool event_kill;

	[PropertyInt("price")] public int price;
	[PropertyInt("score")] public int score;
	[PropertyInt("coin")] public int coin;
	[PropertyInt("boss_coin")] public int boss_coin;

	/// <summary>Stats at level 1 and their growth per level; enchant adds enchant_rate percent of them per step.</summary>
	[PropertyInt("atk")] public int atk;
	[PropertyInt("def")] public int def;
	[PropertyInt("hp")] public int hp;
	[PropertyFloat("atk_up")] public float atk_up;
	[PropertyFloat("def_up")] public float def_up;
	[PropertyFloat("hp_up")] public float hp_up;
	[PropertyFloat("enchant_rate")] public float enchant_rate = 5f;
	[PropertyFloat("cri")] public float cri;
	[PropertyFloat("cri_damage")] public float cri_damage;
	[PropertyFloat("dodge")] public float dodge;
	[PropertyFloat("move_speed")] public float move_speed = 1f;
	[PropertyFloat("atk_speed")] public float atk_speed = 1f;

	/// <summary>Level of the collection ability (server's have_effect).</summary>
	public int Abilty_Lv;
	/// <summary>Seen in the collection.</summary>
	public bool isOpened;
	/// <summary>Stages that drop this character (from the stage scripts).</summary>
	public List<int> stage_list = new List<int>();

	public string name { get { return Localization.Localize(name_key); } }
	public CHARACTER_CLASS characterClass { get { return (CHARACTER_CLASS)character_class; } }
	public CHARACTER_GROUP characterGroup { get { return (CHARACTER_GROUP)character_group; } }
	public CHARACTER_CATEGORY characterCategory { get { return (CHARACTER_CATEGORY)character_category; } }
	public CharacterAttackType attackType { get { return (CharacterAttackType)attack_type; } }
}
