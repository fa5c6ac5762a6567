/*
 * Holds one piece of equipment's table data and turns it into display text. Each item has up to
 * three ability slots, each a type plus a value. The three *_var fields are the serialized form of
 * those values, and SetupNmssVar must run after loading to move them into the TORRALOR.TorraLorInt
 * holders that the value_1st to value_3rd properties read. The text builders walk the slots in
 * order, localize each ability through an "EQUIPABIL" + type key, scale values by enchant level
 * through EquipmentEnchantFunc.GetValue, and fall back to desc, optionDesc and tooltip text for
 * passive or empty slots. Category and grade predicates decide highlight markup, early returns and
 * the equip-type bucket, and the history helpers also merge the abilities of child equipment
 * looked up through EquipDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Serializable, so the public fields can be filled from data. The three ability values are kept
/// out of serialization and reach their holders through SetupNmssVar or the value setters.
/// </summary>
[System.Serializable]
public class EquipData : IDescription
{
	public int id;	
	
	public bool historyVisible = true;
	/// <summary>
	/// Raw name with no level prefix; base_name returns it unchanged, while the name property may
	/// add a prefix.
	/// </summary>
	private string name_;
	public string icon;
	public EquipGrade grade;
	public int price;
	public EquipAbilityType type_1st;
	public EquipAbilityType type_2nd;
	public EquipAbilityType type_3rd;
	
    public string exclusivePrefab = string.Empty;
	public int colletctionid = -1;
	
	
	
	
	/// <summary>
	/// Serialized copy of the first ability value. SetupNmssVar moves it into value_1st and resets
	/// it to 0, so after setup this field reads 0 and value_1st must be used instead.
	/// </summary>
	public int value_1st_var;
	
	
	/// <summary>
	/// Serialized copy of the second ability value, moved and zeroed by SetupNmssVar in the same
	/// way.
	/// </summary>
	public int value_2nd_var;
	
	
	/// <summary>
	/// Serialized copy of the third ability value, moved and zeroed by SetupNmssVar in the same
	/// way.
	/// </summary>
	public int value_3rd_var;
	
	
	
	public string desc;
	/// <summary>
	/// When non-empty, description, Desc, GetEquipAbilityStrings, SpecialIfno and
	/// SpecialInfo_EquipmentHS show this text in place of the second and third ability slots.
	/// </summary>
	public string optionDesc;
	public string tooltip;
	
	
	public bool gacha;
	/// <summary>
	/// Passed to EquipmentEnchantFunc.GetValue together with the slot type, base value, enchant
	/// level, id and ncCategory to get the scaled value.
	/// </summary>
	public int enchant_id;
	public E_MAIN_CATE mainCate;
	public E_SUB_CATE subCate;
	public E_SUB_EVENT_CATE subEventCate;
	public int evolveKey;
	public int parentID;
	public int limitLv;
	public int setOptionIndex;
	public int limitCharID;
	/// <summary>
	/// Created lazily by AddGainStage, so it stays null until the first stage is added.
	/// </summary>
	public List<int> gainStage;
	/// <summary>
	/// Ids of related equipment whose first and second slots BaseInfo_EquipmentHS merges into its
	/// lists; null means only the item itself is listed.
	/// </summary>
	public int[] childEquip;
	public int[] m_linkMatID;
	public int[] quicklinktype;
	public int ncCategory;
	/// <summary>
	/// The one level BaseInfo_EquipmentHS uses to scale every listed entry, children included.
	/// </summary>
	public int enchantLevel;
	public int wearconditionIndex;

	/// <summary>
	/// This holder is not serialized; value_1st_var carries the value across serialization instead.
	/// </summary>
	[System.NonSerialized]
	private TORRALOR.TorraLorInt _value_1st = new TORRALOR.TorraLorInt();
	/// <summary>
	/// Reads and writes go through the holder, and the setter rebuilds the holder when it is null
	/// before storing.
	/// </summary>
	public int value_1st
	{
		get{
			return this._value_1st.get();
		}
		
		set{
			if(this._value_1st == null){
				this._value_1st = new TORRALOR.TorraLorInt();	
			}
			this._value_1st.set(value);
		}
	}

	/// <summary>
	/// Not serialized; value_2nd_var carries this value across serialization.
	/// </summary>
	[System.NonSerialized]
	private TORRALOR.TorraLorInt _value_2nd = new TORRALOR.TorraLorInt();
	public int value_2nd
	{
		get{
			return this._value_2nd.get();
		}
		
		set{
			if(this._value_2nd == null){
				this._value_2nd = new TORRALOR.TorraLorInt();
			}
			this._value_2nd.set(value);
		}
	}

	/// <summary>
	/// Not serialized; value_3rd_var carries this value across serialization.
	/// </summary>
	[System.NonSerialized]
	private TORRALOR.TorraLorInt _value_3rd = new TORRALOR.TorraLorInt();
	public int value_3rd
	{
		get{
			return this._value_3rd.get();
		}
		
		set{
			if(this._value_3rd == null){
				this._value_3rd = new TORRALOR.TorraLorInt();
			}
			this._value_3rd.set(value);	
		}
	}


	/// <summary>
	/// Example: limitLv 30 and name_ "Blade" give "LV30 Blade"; a limitLv of 0 or below returns
	/// name_ as is.
	/// </summary>
	public string name
	{
		get
		{
			if( 0 < this.limitLv )
				return string.Format("LV{0} {1}", limitLv, name_);

			return name_;
		}

		set
		{
			this.name_ = value;
		}
	}
	
	/// <summary>
	/// Must run once after the fields are loaded: it copies the three serialized values into the
	/// holders and then zeroes the copies. A second call would overwrite the stored values with 0.
	/// </summary>
	public void SetupNmssVar()
	{
		value_1st = value_1st_var;
		value_2nd = value_2nd_var;
		value_3rd = value_3rd_var;
		
		value_1st_var = 0;
		value_2nd_var = 0;
		value_3rd_var = 0;
	}
	
	/// <summary>
	/// Keeps gainStage free of duplicates. The list is created on first use, and a stage is
	/// appended only when ExistGainStage does not find it.
	/// </summary>
	public void AddGainStage(int a_stage)
	{
		if(this.gainStage == null)
		{
			this.gainStage = new  List<int>();
		}
	
		if( !this.ExistGainStage(a_stage ))
			this.gainStage.Add(a_stage);
	}
	
	private bool ExistGainStage(int a_stage)
	{
		// Find returns the matching element, or 0 when nothing matches. The test therefore counts
		// a stage as present only when it is greater than 0, and a stage of 0 or below is never
		// seen as present.
		return 0 < gainStage.Find( x => x == a_stage ) ? true : false;
	}


	public string base_name
	{
		get { return this.name_; }
	}

	/// <summary>
	/// False for anything that is not character equipment; otherwise the result comes from
	/// CharacterDataManager for the item's limitCharID.
	/// </summary>
	public bool isImmortalBeyondEquipment
	{
		get{ return isCharacterEquipment ? CharacterDataManager.IsImmortalBeyondCharacter(this.limitCharID) : false; }
	}

	/// <summary>
	/// Builds one line with " / " between parts and uses the unscaled values, with no enchant
	/// level. The first slot shows desc when passive, or the localized ability format otherwise.
	/// When optionDesc is set, it replaces slots two and three.
	/// </summary>
	public string description
	{
		get
		{
			StringBuilder sb = new StringBuilder(128);

			
			
			if(type_1st == EquipAbilityType.PASSIVE)
			{
				sb.Append(desc);
			}
			else if(type_1st != EquipAbilityType.INVALID)
			{
				sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_1st),value_1st);
			}
			
			// The highlight markup ([FF5E00] ... [-]) here depends only on legendary or beyond
			// grade, a narrower test than the isSpecialGrade check used by Desc.
			bool isImmortalBeyond = isLegendary || isBeyond;
			if(!string.IsNullOrEmpty(optionDesc))
			{
				// In this branch the markup opens before the " / " separator, whereas in the slot
				// branches below it opens after the separator.
				if(isImmortalBeyond) sb.Append("[FF5E00]");
				
				sb.Append(" / ");
				sb.Append(optionDesc);

				if(isImmortalBeyond) sb.Append("[-]");
			}
			else {

#region [ 초월 등급 관련 ]
                // Passive slots reuse the single desc text, so an item whose first and second
                // slots are both passive shows desc twice.
                if (type_2nd == EquipAbilityType.PASSIVE)
                {
                    sb.Append(" / ");

                    if(isImmortalBeyond) sb.Append("[FF5E00]");

                    sb.Append(desc);

                    if(isImmortalBeyond) sb.Append("[-]");
                }
                else if (type_2nd != EquipAbilityType.INVALID)
                {
                    sb.Append(" / ");
				
                    if(isImmortalBeyond) sb.Append("[FF5E00]");
				
                    sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_2nd), value_2nd);
				
                    if(isImmortalBeyond) sb.Append("[-]");
                }
				
                if (type_3rd == EquipAbilityType.PASSIVE)
                {
                    sb.Append(" / ");

                    if(isImmortalBeyond) sb.Append("[FF5E00]");

                    sb.Append(desc);

                    if(isImmortalBeyond) sb.Append("[-]");
                }
                else if (type_3rd != EquipAbilityType.INVALID)
                {
                    sb.Append(" / ");
				
                    if(isImmortalBeyond) sb.Append("[FF5E00]");
				
                    sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_3rd), value_3rd);
				
                    if(isImmortalBeyond) sb.Append("[-]");
                }
#endregion
		}
		
		return sb.ToString();
		}
	}


	/// <summary>
	/// Builds a two-line summary: the first ability scaled to a_enchantLevel, then the second
	/// ability or the desc and tooltip text. A compareEnchantLv of -1 means no comparison. Any
	/// other value appends the difference between the two levels in an expect or up format.
	/// </summary>
	public static string BaseInfo(EquipData a_equipData, int a_enchantLevel, int compareEnchantLv = -1)
	{
		StringBuilder sb = new StringBuilder(256);
		
		//1차옵션
		int t_value = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_1st, a_equipData.value_1st, a_enchantLevel, a_equipData.id, a_equipData.ncCategory);
		sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)a_equipData.type_1st), t_value);

		//강화레벨 비교 옵션
		if(compareEnchantLv != -1)
		{
			// Example: t_value 100 at the current level and 130 at the compare level give
			// additional 30, shown through the EQUIPABIL_EXPECT_VALUE format. A gain of 0 or less
			// adds nothing.
			if(compareEnchantLv > a_enchantLevel)	//강화레벨 예상 값
			{
				//비교 강화레벨 수치
				int compareLv = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_1st, a_equipData.value_1st, compareEnchantLv, a_equipData.id, a_equipData.ncCategory);
				//예상강화수치
				var additional = compareLv - t_value;
				if(additional > 0)
				{
					// The N-suffixed ability format is filled with the difference first, and that
					// text is then inserted into the expect wrapper format.
					sb.AppendFormat(string.Format(Localization.Localize("EQUIPABIL_EXPECT_VALUE"),
						(string.Format(Localization.Localize("EQUIPABIL_N" + (int)a_equipData.type_1st), additional))));
				}
			}
			else if(compareEnchantLv < a_enchantLevel)	//강화레벨 상승 값
			{
				//비교 강화레벨 수치
				int compareLv = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_1st, a_equipData.value_1st, compareEnchantLv, a_equipData.id, a_equipData.ncCategory);
				//상승강화수치
				var additional = t_value - compareLv;
				// Here the lower compare level is the baseline, so additional is the gain already
				// reached. For example, 100 now against 80 at the compare level gives 20.
				if(additional > 0)
				{
					sb.AppendFormat(string.Format(Localization.Localize("EQUIPABIL_UP_VALUE"),
						(string.Format(Localization.Localize("EQUIPABIL_N" + (int)a_equipData.type_1st), additional))));
				}
			}
		}
		
		// Special grades stop after the first ability line; SpecialIfno builds the text for their
		// remaining slots.
		bool isSpecialGrade = a_equipData.isSpecialGrade;
		if(isSpecialGrade)
		{
			return sb.ToString();
		}
		else
		{		
			bool isPriraVioEq = !isSpecialGrade && a_equipData.isPriraVioEquipments;
			// The desc and tooltip text replace the second ability for PriraVio items with a
			// passive second slot. They do the same for items with no second ability, a zero value
			// and some desc or tooltip text.
			if((isPriraVioEq && a_equipData.type_2nd == EquipAbilityType.PASSIVE) || 
			   (a_equipData.type_2nd == EquipAbilityType.INVALID && a_equipData.value_2nd == 0 && (!string.IsNullOrEmpty(a_equipData.desc) || !string.IsNullOrEmpty(a_equipData.tooltip)))
			)
			{
				sb.Append("\n");
				
				sb.Append(a_equipData.desc).Append("\n").Append(a_equipData.tooltip);

				// Returning here means no enchant comparison is ever appended to a desc/tooltip
				// second line.
				return sb.ToString();
			}
			else
			{
				sb.Append("\n");
				
				// t_value is reused here, so the comparison below measures against the second
				// ability's scaled value rather than the first's.
				t_value = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_2nd, a_equipData.value_2nd, a_enchantLevel, a_equipData.id, a_equipData.ncCategory);
				sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)a_equipData.type_2nd), t_value);
			}
			
			if(compareEnchantLv != -1)
			{
				if(compareEnchantLv > a_enchantLevel)	//강화레벨 예상 값
				{
					//비교 강화레벨 수치
					int compareLv = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_2nd, a_equipData.value_2nd, compareEnchantLv, a_equipData.id, a_equipData.ncCategory);
					//예상강화수치
					var additional = compareLv - t_value;
					if(additional > 0)
					{
						sb.AppendFormat(string.Format(Localization.Localize("EQUIPABIL_EXPECT_VALUE"),
						(string.Format(Localization.Localize("EQUIPABIL_N" + (int)a_equipData.type_2nd), additional))));
					}
				}
				else if(compareEnchantLv < a_enchantLevel)	//강화레벨 상승 값
				{
					//비교 강화레벨 수치
					int compareLv = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, a_equipData.type_2nd, a_equipData.value_2nd, compareEnchantLv, a_equipData.id, a_equipData.ncCategory);
					//상승강화수치
					var additional = t_value - compareLv;
					if(additional > 0)
					{
						sb.AppendFormat(string.Format(Localization.Localize("EQUIPABIL_UP_VALUE"),
						(string.Format(Localization.Localize("EQUIPABIL_N" + (int)a_equipData.type_2nd), additional))));
					}
				}
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Returns an empty string for non-special grades. Otherwise it lists slots two and three, one
	/// per line, with embedded newlines replaced by spaces. When optionDesc is set, optionDesc plus
	/// tooltip replaces both slots.
	/// </summary>
	public static string SpecialIfno(EquipData a_equipData, int enchantLevel = 0)
	{
		if(a_equipData.isSpecialGrade == false)
		{
			return string.Empty;
		}
			
		StringBuilder sb = new StringBuilder(256);

		
		if(false == string.IsNullOrEmpty( a_equipData.optionDesc ))
		{
			// AppendLine ends the option text with Environment.NewLine, whereas the loop below
			// separates entries with a bare \n.
			sb.AppendLine(a_equipData.optionDesc.Replace('\n', ' '));
		
			if(string.IsNullOrEmpty( a_equipData.tooltip ) == false)
			{
				sb.Append(a_equipData.tooltip.Replace('\n', ' '));
			}
		}
		else
		{
			EquipAbilityType[] abils = {
									   a_equipData.type_2nd, a_equipData.type_3rd
									  };
			int[] values = {a_equipData.value_2nd, a_equipData.value_3rd};
			
			// When a slot writes text, this flag makes the next iteration start with \n. The
			// newline is added at the top of that iteration, before its slot is examined.
			var insertNewLine = false;

			for(int iter = 0; iter < abils.Length; ++iter)
			{
				if(insertNewLine == true)
				{
					insertNewLine = false;
					sb.Append("\n");
				}
				
				if(abils[iter] == EquipAbilityType.PASSIVE)
				{
					if(string.IsNullOrEmpty(a_equipData.desc) == false)
					{
						sb.Append(a_equipData.desc.Replace('\n', ' '));
						insertNewLine = true;
						
						if(string.IsNullOrEmpty(a_equipData.tooltip) == false)
						{
							// insertNewLine was set on the previous line, so the tooltip always
							// goes on its own line after desc.
							if(insertNewLine == true)	sb.Append("\n");
							sb.Append(a_equipData.tooltip.Replace('\n', ' '));
							insertNewLine = true;
						}
					}
				}
				else if(abils[iter] != EquipAbilityType.INVALID)
				{
					// Values are scaled to enchantLevel, which defaults to 0.
					int value = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, abils[iter], values[iter], enchantLevel, a_equipData.id, a_equipData.ncCategory);
					sb.Append(string.Format(Localization.Localize("EQUIPABIL" + (int)abils[iter]), value));
					insertNewLine = true;
				}
			}
		}

		return sb.ToString();
	}

	
	/// <summary>
	/// Uses the inventory entry's table data together with its own enchant level.
	/// </summary>
	public static string Desc(InventoryData data)
	{
		return Desc(data.data, data.enchant_lv);
	}

	
	/// <summary>
	/// Works like description, but scales values to enchantLevel, applies highlight markup for any
	/// special grade, and, when isTooltip is requested, appends a tooltip line after passive and
	/// option text.
	/// </summary>
	public static string Desc(EquipData data, int enchantLevel, bool isTooltip = false)
	{
		var type_1st = data.type_1st;
		var type_2nd = data.type_2nd;
		var type_3rd = data.type_3rd;

		bool isSpecialGrade = data.isSpecialGrade;
		
		// A tooltip request is dropped when tooltip is null. An empty tooltip keeps the request on
		// and appends an empty line.
		if(isTooltip == true)
		{
			isTooltip = (data.tooltip != null);
		}

		System.Text.StringBuilder sb = new System.Text.StringBuilder(128);

		if(type_1st == EquipAbilityType.PASSIVE)
		{
			sb.Append(data.desc);
			if(isTooltip == true)
			{
				sb.Append("\n").Append(data.tooltip);
			}
		}
		else if(type_1st != EquipAbilityType.INVALID)
		{
			sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_1st), 
			                EquipmentEnchantFunc.GetValue(data.enchant_id, type_1st, data.value_1st, enchantLevel, data.id, data.ncCategory)
			                );
		}
		else if(type_1st == EquipAbilityType.INVALID)
		{
			// Unlike description, an INVALID first slot still shows desc here, so the text starts
			// with desc before any " / " parts.
			sb.Append(data.desc);
		}
		
		// When optionDesc is present, slots two and three are not shown at all.
		if(string.IsNullOrEmpty(data.optionDesc) == false)
		{
			sb.Append(" / ");
			
			if(isSpecialGrade)	sb.Append("[FF5E00]");
			
			sb.Append(data.optionDesc);
			if(isTooltip == true)
			{
				sb.Append("\n").Append(data.tooltip);
			}
			
			if(isSpecialGrade)	sb.Append("[-]");
		}
		else {

#region [ 초월 등급 관련 ]
            if (type_2nd == EquipAbilityType.PASSIVE)
            {
                sb.Append(" / ");

                if(isSpecialGrade) sb.Append("[FF5E00]");

                sb.Append(data.desc);
                if(isTooltip == true)
                {
                    sb.Append("\n").Append(data.tooltip);
                }

                if(isSpecialGrade) sb.Append("[-]");
            }
            else if (type_2nd != EquipAbilityType.INVALID)
            {
                sb.Append(" / ");

                if(isSpecialGrade) sb.Append("[FF5E00]");

                sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_2nd),
                                EquipmentEnchantFunc.GetValue(data.enchant_id, type_2nd, data.value_2nd, enchantLevel, data.id, data.ncCategory)
                                );

                if(isSpecialGrade) sb.Append("[-]");
            }


            if (type_3rd == EquipAbilityType.PASSIVE)
            {
                sb.Append(" / ");

                if(isSpecialGrade) sb.Append("[FF5E00]");

                sb.Append(data.desc);
                if(isTooltip == true)
                {
                    sb.Append("\n").Append(data.tooltip);
                }

                if(isSpecialGrade) sb.Append("[-]");
            }
            else if (type_3rd != EquipAbilityType.INVALID)
            {
                sb.Append(" / ");

                if(isSpecialGrade) sb.Append("[FF5E00]");

                sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_3rd),
                                EquipmentEnchantFunc.GetValue(data.enchant_id, type_3rd, data.value_3rd, enchantLevel, data.id, data.ncCategory)
                                );

                if(isSpecialGrade) sb.Append("[-]");
            }
        }
#endregion
		
		return sb.ToString();
	}
	
	
	public static string[] GetEquipAbilityStrings(InventoryData data)
	{
		return GetEquipAbilityStrings(data.data, data.enchant_lv);
	}
	
	/// <summary>
	/// Returns one string per display line instead of joined text. Example: slots ATK, PASSIVE,
	/// INVALID with desc and tooltip set and no optionDesc give three entries: the scaled ATK line,
	/// desc, then tooltip.
	/// </summary>
	public static string[] GetEquipAbilityStrings(EquipData data, int enchantLevel)
	{
		List<string> ret = new List<string>(3);
		EquipAbilityType[] abils = {
								   data.type_1st, data.type_2nd, data.type_3rd
								  };
		int[] values = {data.value_1st, data.value_2nd, data.value_3rd};
		
		for(int iter = 0; iter < abils.Length; ++iter)
		{
			// From the second slot on, a set optionDesc (plus tooltip) replaces all remaining
			// slots and ends the loop. The first slot is always processed normally.
			if(0 < iter && string.IsNullOrEmpty(data.optionDesc) == false)
			{
				ret.Add(data.optionDesc);
				if(string.IsNullOrEmpty(data.tooltip) == false)
				{
					ret.Add(data.tooltip);
				}
				break;
			}
			
			if(abils[iter] == EquipAbilityType.INVALID)
			{
				// An INVALID slot contributes desc only in the first position; INVALID slots in
				// later positions add nothing.
				if(iter == 0 && string.IsNullOrEmpty(data.desc) == false)
				{
					ret.Add(data.desc);
				}
			}
			else if(abils[iter] == EquipAbilityType.PASSIVE)
			{
				if(string.IsNullOrEmpty(data.desc) == false)
				{
					ret.Add(data.desc);
					if(string.IsNullOrEmpty(data.tooltip) == false)
					{
						ret.Add(data.tooltip);
					}
				}
			}
			else
			{
				int value = EquipmentEnchantFunc.GetValue(data.enchant_id, abils[iter], values[iter], enchantLevel, data.id, data.ncCategory);
				ret.Add(string.Format(Localization.Localize("EQUIPABIL" + (int)abils[iter]), value));
			}
		}

		return ret.ToArray();
	}
	
	public string iconpath
	{
		// Example: icon "sword01" gives "ui/equipIcons/sword01.png".
		get{ return "ui/equipIcons/" + this.icon + ".png"; }
	}
	
	public Texture iconTexture
	{
		get
		{
			// Loads through AssetBundleLoader on every access; nothing in this class caches the
			// texture.
			return AssetBundleLoader.Load<Texture>( iconpath );
		}
	}

	public bool isWeapon
	{
		get{ return E_MAIN_CATE.eMC_WEAPON == mainCate;	}
	}

	public bool isArmor
	{
		get{ return E_MAIN_CATE.eMC_ARMOR == mainCate; }
	}

	public bool isNecklace
	{
		// True for the plain necklace sub-category and for five variants: NC and regular event
		// necklaces, raid necklaces, character necklaces and raid-equip necklaces. Every case
		// requires the accessory main category.
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_NECKLACE) || 
					this.isNecklace_Nc || this.isNecklace_Event || this.isNecklace_Raid || 
					this.isNecklace_CharacterEquip || this.isNecklace_RaidEquip; }
	}
	
	bool isNecklace_Nc
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_EVENT && E_SUB_EVENT_CATE.eSEC_NC_NECKLACE == subEventCate ); }
	}
	
	bool isNecklace_Event
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_EVENT && E_SUB_EVENT_CATE.eSEC_NECKLACE == subEventCate ); }
	}

	bool isNecklace_Raid
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_RAID && E_SUB_EVENT_CATE.eSEC_NECKLACE == subEventCate ); }
	}

	bool isNecklace_CharacterEquip
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && E_SUB_CATE.eSC_CHAR_NECKLACE == subCate ); }
	}

	bool isNecklace_RaidEquip
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && E_SUB_CATE.eSC_RAID_NECKLACE == subCate ); }
	}

	public bool isRing
	{
		// Same structure as isNecklace: the plain ring sub-category plus NC, event, raid,
		// character and raid-equip ring variants, all under the accessory main category.
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_RING ) || 
				( this.isRing_Nc || this.isRing_Event || this.isRing_Raid || this.isRing_CharacterEquip ) || 
				 this.isRing_RaidEquip; }
	}
	
	bool isRing_Nc
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_EVENT && E_SUB_EVENT_CATE.eSEC_NC_RING == subEventCate ); }
	}
	
	bool isRing_Event
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_EVENT && E_SUB_EVENT_CATE.eSEC_RING == subEventCate ); }
	}

	bool isRing_Raid
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && subCate == E_SUB_CATE.eSC_ACC_RAID && E_SUB_EVENT_CATE.eSEC_RING == subEventCate ); }
	}

	bool isRing_CharacterEquip
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && E_SUB_CATE.eSC_CHAR_RING == subCate ); }
	}

	bool isRing_RaidEquip
	{
		get{ return ( mainCate == E_MAIN_CATE.eMC_ACC && E_SUB_CATE.eSC_RAID_RING == subCate ); }
	}

	public bool isOrb
	{
		get{ return E_MAIN_CATE.eMC_ORB == mainCate; }
	}
	
	public bool isLegendaryWeapon
	{
		get{ return this.isWeapon && EquipGrade.E_EG_LEGENDARY == grade; }
	}
	
	public bool isLegendaryArmor
	{
		get{ return this.isArmor && EquipGrade.E_EG_LEGENDARY == grade; }
	}
	
	public bool isLegendaryNecklace
	{
		get{ return this.isNecklace && EquipGrade.E_EG_LEGENDARY == grade; }
	}
	
	public bool isLegendaryRing
	{
		get{ return this.isRing && EquipGrade.E_EG_LEGENDARY == grade; }
	}

	public bool isAncientWeapon
	{
		// Ancient here is tested through subEventCate, not grade, unlike isAncient.
		get{ return this.isWeapon && E_SUB_EVENT_CATE.eSEC_ANCIENT == subEventCate; }
	}

	public bool isAncientArmor
	{
		get{ return this.isArmor && E_SUB_EVENT_CATE.eSEC_ANCIENT == subEventCate; }
	}

	public bool isAncientNecklace
	{
		get{ return this.isNecklace && E_SUB_EVENT_CATE.eSEC_ANCIENT == subEventCate; }
	}

	public bool isAncientRing
	{
		get{ return this.isRing && E_SUB_EVENT_CATE.eSEC_ANCIENT == subEventCate; }
	}

	public bool isPriraVioWeapon
	{
		get{ return this.isWeapon && E_SUB_EVENT_CATE.eSEC_NC_WEAPON == subEventCate; }
	}
	
	public bool isPriraVioArmor
	{
		get{ return this.isArmor && E_SUB_EVENT_CATE.eSEC_NC_ARMOR == subEventCate; }
	}
	
	public bool isPriraVioAccessory
	{
		// Accessories whose sub-event category is the NC ring or the NC necklace.
		get{ return mainCate == E_MAIN_CATE.eMC_ACC && (subEventCate == E_SUB_EVENT_CATE.eSEC_NC_RING || E_SUB_EVENT_CATE.eSEC_NC_NECKLACE == subEventCate); }
	}
	
	public bool isPriraVioEquipments
	{
		// A range test on the numeric subEventCate, in which values 1 through 4 inclusive count.
		get { return 1 <= (int)subEventCate && 4 >= (int)subEventCate; }
	}

	public bool isRaidEquipments
	{
		get{ return subCate == E_SUB_CATE.eSC_WEAPON_RAID || subCate == E_SUB_CATE.eSC_ARMOR_RAID || E_SUB_CATE.eSC_ACC_RAID == subCate; }
	}

	public bool isEventEquipments
	{
		get{ return subCate == E_SUB_CATE.eSC_WEAPON_EVENT || subCate == E_SUB_CATE.eSC_ARMOR_EVENT || E_SUB_CATE.eSC_ACC_EVENT == subCate; }
	}
	public bool isBlessItem {
		// Decided by the last decimal digit of id. For example, 12341 gives true and 12340 gives
		// false; negative ids give a negative remainder and therefore false.
		get { return id % 10 == 1; }
	}

	public bool isEvent
	{
		get{ return this.grade == EquipGrade.E_EG_EVENT; }
	}

	public bool isAncient
	{
		get{ return this.grade == EquipGrade.E_EG_ANCIENT; }
	}
	
	public bool isLegendary
	{
		get{ return this.grade == EquipGrade.E_EG_LEGENDARY; }
	}
	
	public bool isBeyond
	{
		get{ return this.grade == EquipGrade.E_EG_LEGENDARY_BEYOND; }
	}
	
	public bool isNCSoftEquipments
	{
		get{ return this.grade == EquipGrade.E_EG_NCSOFTITEM; }
	}

	public bool isCharacterEquipment
	{
		get{ return this.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT; }
	}

	public bool isRaidCharacterEquipment
	{
		get{ return this.grade == EquipGrade.E_EG_RAID_EQUIPMENT; }
	}
	
	public bool isSpecialGrade
	{
		// Legendary, beyond, ancient, character and raid-character grades count here; NC-soft,
		// event and the ordinary grades do not. This flag decides the early returns in BaseInfo,
		// SpecialIfno and the history builders.
		get{ return this.isLegendary || this.isBeyond || this.isAncient || this.isCharacterEquipment || this.isRaidCharacterEquipment; }
    }
	public string GetGrade()
	{
		return CommonUtil.GetGradeName((int)this.grade);
	}

	public string GetGradeColor()
	{
		return CommonUtil.GetGradeColor((int)this.grade);
	}
	
	public int GetOrder()
	{
		// Gives a rank by grade. Grades not listed, such as character and raid equipment, get 99,
		// above every listed rank.
		switch(this.grade)
		{
		case EquipGrade.E_EG_EVENT:			return 0;
		case EquipGrade.E_EG_NORMAL:			return 1;
		case EquipGrade.E_EG_HIGH:				return 2;
		case EquipGrade.E_EG_RARE:				return 3;
		case EquipGrade.E_EG_ANCIENT:			return 4;
		case EquipGrade.E_EG_NCSOFTITEM:		return 5;
		case EquipGrade.E_EG_LEGENDARY:			return 6;
		case EquipGrade.E_EG_LEGENDARY_BEYOND:	return 7;
		}
		
		return 99;
	}

	/// <summary>
	/// Reads optional "enchant" and "passiveDesc" entries; a null table or missing keys give level
	/// 0 and an empty passive text. The enchant entry must hold a boxed int because it is unboxed
	/// with a cast, and a passiveDesc that is not a string becomes null.
	/// </summary>
	public string GetDesc(System.Collections.Hashtable table)
	{
		StringBuilder text = new StringBuilder(128);
		
		int enchantLv = 0;
		string passiveDesc = string.Empty;
		if(table != null)
		{
			if( table.ContainsKey("enchant") )	enchantLv = (int)table["enchant"];
			if( table.ContainsKey("passiveDesc") )	passiveDesc = table["passiveDesc"] as string;
		}
		
		text.Append( this.Desc(enchantLv, passiveDesc) );
		
		return text.ToString();
	}

	/// <summary>
	/// 강화레벨별 장비설명 가져오기
	/// </summary>
	private string Desc(int enchantLevel, string passiveDesc)
	{
		// Unlike the static Desc, passive slots here show the caller's passiveDesc instead of
		// desc, and an INVALID first slot ends the text right after that passive text.
		var type_1st = this.type_1st;
		var type_2nd = this.type_2nd;
		var type_3rd = this.type_3rd;
		
		bool isSpecialGrade = this.isSpecialGrade;
		
		StringBuilder sb = new StringBuilder(128);

		if(type_1st == EquipAbilityType.PASSIVE)
		{
			sb.Append(passiveDesc);
		}
		else if(type_1st != EquipAbilityType.INVALID)
		{
			sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_1st), 
			                EquipmentEnchantFunc.GetValue(this.enchant_id, type_1st, this.value_1st, enchantLevel, this.id, this.ncCategory)
			                );
		}
		else if(type_1st == EquipAbilityType.INVALID)
		{
			sb.Append(passiveDesc);
			
			return sb.ToString();
		}

		
#region [ 초월 등급 관련 ]
		
		if(type_2nd == EquipAbilityType.PASSIVE)
		{
			sb.Append(" / ");
			
			if(isSpecialGrade) sb.Append("[FF5E00]");

			sb.Append(passiveDesc);

			if(isSpecialGrade) sb.Append("[-]");
		}
		else if(type_2nd != EquipAbilityType.INVALID)
		{
			sb.Append(" / ");
			
			if(isSpecialGrade) sb.Append("[FF5E00]");

			sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_2nd),
			                EquipmentEnchantFunc.GetValue(this.enchant_id, type_2nd, this.value_2nd, enchantLevel, this.id, this.ncCategory)
			                );
			
			if(isSpecialGrade) sb.Append("[-]");
		}

		
		if(type_3rd == EquipAbilityType.PASSIVE)
		{
			sb.Append(" / ");
			
			if(isSpecialGrade) sb.Append("[FF5E00]");

			sb.Append(passiveDesc);

			if(isSpecialGrade) sb.Append("[-]");
		}
		else if(type_3rd != EquipAbilityType.INVALID)
		{
			sb.Append(" / ");
			
			if(isSpecialGrade) sb.Append("[FF5E00]");

			sb.AppendFormat(Localization.Localize("EQUIPABIL" + (int)type_3rd),
			                EquipmentEnchantFunc.GetValue(this.enchant_id, type_3rd, this.value_3rd, enchantLevel, this.id, this.ncCategory)
			                );
			
			if(isSpecialGrade) sb.Append("[-]");
		}
#endregion
		
		return sb.ToString();
	}
	
	#region InventoryData GetEquipItemType // 인벤세이프/미착용장비에 대한 장비타입
	/// <summary>
	/// Matches only the plain necklace and ring sub-categories, while GetEquipItemType also counts
	/// event, raid and character variants, so the two methods can disagree for those variants. Any
	/// other accessory returns false.
	/// </summary>
	public bool IsEquipItemType(EQUIP_ITEM_TYPE type)
	{
		if(this.mainCate == E_MAIN_CATE.eMC_WEAPON)
		{
			return EQUIP_ITEM_TYPE.WEAPON == type;
		}
		else if(this.mainCate == E_MAIN_CATE.eMC_ARMOR)
		{
			return EQUIP_ITEM_TYPE.ARMOR == type;
		}
		
		else if(this.mainCate == E_MAIN_CATE.eMC_ACC)
		{
			if(this.subCate == E_SUB_CATE.eSC_NECKLACE)
			{
				return EQUIP_ITEM_TYPE.NECKLACE == type;
			}
			else if(this.subCate == E_SUB_CATE.eSC_RING)
			{
				return EQUIP_ITEM_TYPE.RING == type;
			}
		}
		else if(this.mainCate == E_MAIN_CATE.eMC_ORB)
		{
			return EQUIP_ITEM_TYPE.ORB == type;
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks the categories in a fixed order and returns the first match, or NONE when none
	/// applies.
	/// </summary>
	public EQUIP_ITEM_TYPE GetEquipItemType()
	{
		if(this.isWeapon)	return EQUIP_ITEM_TYPE.WEAPON;
		if(this.isArmor)	return EQUIP_ITEM_TYPE.ARMOR;
		if(this.isNecklace)	return EQUIP_ITEM_TYPE.NECKLACE;
		if(this.isRing)		return EQUIP_ITEM_TYPE.RING;
		if(this.isOrb)		return EQUIP_ITEM_TYPE.ORB;
		
		return EQUIP_ITEM_TYPE.NONE;
	}
#endregion
	
	#region Equipment History
	/// <summary>
	/// Returns false as soon as an entry has the same first-slot type and value, and true
	/// otherwise, including for an empty list. Null entries are skipped, and the ref parameter is
	/// only read.
	/// </summary>
	public static bool isValidCheckType1(List<EquipDescStorage> a_typeList, ref EquipData a_equipData)
	{
		for(int i = 0; i < a_typeList.Count; ++i)
		{
			var l_type = a_typeList[i];
			if(l_type != null)
			{
				if(l_type.type == a_equipData.type_1st && l_type.value == a_equipData.value_1st)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same duplicate test as isValidCheckType1, applied to the second slot's type and value.
	/// </summary>
	public static bool isValidCheckType2(List<EquipDescStorage> a_typeList, ref EquipData a_equipData)
	{
		for(int i = 0; i < a_typeList.Count; ++i)
		{
			var l_type = a_typeList[i];
			if(l_type != null)
			{
				if(l_type.type == a_equipData.type_2nd && l_type.value == a_equipData.value_2nd)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Appends a snapshot of one slot (the first, or the second when a_type2 is set) together with
	/// the scaling inputs and text that the history display needs. A null list is left untouched.
	/// </summary>
	static void SetEquipDescStorage(ref List<EquipDescStorage> a_storage, EquipData a_equipData, bool a_type2 = false)
	{
		if(a_storage == null)
		{
			return;
		}
		EquipDescStorage l_storage = new EquipDescStorage();
		l_storage.type = a_type2 ? a_equipData.type_2nd : a_equipData.type_1st;
		l_storage.value = a_type2 ? a_equipData.value_2nd : a_equipData.value_1st;
		l_storage.enchantid = a_equipData.enchant_id;
		l_storage.equipid = a_equipData.id;
		l_storage.ncCategory = a_equipData.ncCategory;
		l_storage.isPriraVioEquipments = a_equipData.isPriraVioEquipments;
		l_storage.desc = a_equipData.desc;
        l_storage.tooltip = a_equipData.tooltip;

		a_storage.Add(l_storage);
	}
	
	/// <summary>
	/// Ancient items return one fixed localized text. Otherwise it returns optionDesc plus tooltip,
	/// or the second and third slots joined by \n. Raid character equipment skips its second slot.
	/// </summary>
	public static string SpecialInfo_EquipmentHS(EquipData a_equipData, int enchantLevel = 0)
	{
		if(a_equipData.isSpecialGrade == false)
		{
			return string.Empty;
		}
		if(a_equipData.isAncient)
		{
			return Localization.Localize("WEAPON_HISTORY_COMMON21");
		}
		StringBuilder l_builder = new StringBuilder(256);
		if(false == string.IsNullOrEmpty( a_equipData.optionDesc ))
		{
			l_builder.AppendLine(a_equipData.optionDesc);
			
			if(string.IsNullOrEmpty( a_equipData.tooltip ) == false)
			{
				l_builder.Append(a_equipData.tooltip);
			}
		}
		else
		{
			List<EquipDescStorage> l_list = new List<EquipDescStorage>(2);
			if(a_equipData.type_2nd != EquipAbilityType.INVALID && a_equipData.isRaidCharacterEquipment == false)
			{
				EquipDescStorage storage = new EquipDescStorage();
				storage.type = a_equipData.type_2nd;
				storage.value = a_equipData.value_2nd;
				l_list.Add(storage);
			}
			
			if(a_equipData.type_3rd != EquipAbilityType.INVALID)
			{
				EquipDescStorage storage = new EquipDescStorage();
				storage.type = a_equipData.type_3rd;
				storage.value = a_equipData.value_3rd;
				l_list.Add(storage);
			}
			
			for(int i = 0; i < l_list.Count; ++i)
			{
				var l_type = l_list[i];
				if(l_type != null)
				{
					if(l_type.type == EquipAbilityType.PASSIVE)
					{
						if(string.IsNullOrEmpty(a_equipData.desc) == false)
						{
							l_builder.Append(a_equipData.desc);
							if(string.IsNullOrEmpty(a_equipData.tooltip) == false)
							{
								l_builder.Append("\n");
								// Only this tooltip has its newlines flattened; desc keeps its
								// own.
								var l_tooltip = a_equipData.tooltip.Replace("\n", " ");
								l_builder.Append(l_tooltip);
							}
						}
					}
					else if(l_type.type != EquipAbilityType.INVALID)
					{
						int value = EquipmentEnchantFunc.GetValue(a_equipData.enchant_id, l_type.type, l_type.value, enchantLevel, a_equipData.id, a_equipData.ncCategory);

						l_builder.Append(string.Format(Localization.Localize("EQUIPABIL" + (int)l_type.type), value));
					}
					// A separator is added between list entries even when an entry wrote nothing.
					if(i < l_list.Count - 1)
					{
						l_builder.Append("\n");
					}
				}
			}
		}

		return l_builder.ToString();
	}
	
	public static string BaseInfo_EquipmentHS(EquipData a_equipData)
	{
		// Builds the history summary: first-slot abilities joined by "/", then, for non-special
		// grades only, second-slot entries joined by " or ". Ancient items get a fixed text
		// instead.
		if(a_equipData.isAncient)
		{
			return Localization.Localize("WEAPON_HISTORY_COMMON19");
		}
		List<EquipDescStorage> a_typeList = new List<EquipDescStorage>();
		List<EquipDescStorage> a_type2List = new List<EquipDescStorage>();
		// Both branches seed each list with the item's own slot, so the parent's values always
		// come first.
		if(a_equipData.childEquip == null)
		{
			SetEquipDescStorage(ref a_typeList, a_equipData);
			SetEquipDescStorage(ref a_type2List, a_equipData, true);
		}
		else
		{
			SetEquipDescStorage(ref a_typeList, a_equipData);
			SetEquipDescStorage(ref a_type2List, a_equipData, true);
			
			// Character and raid character equipment list only their own slots, ignoring
			// childEquip.
			if( a_equipData.isCharacterEquipment == false && a_equipData.isRaidCharacterEquipment == false )
			{
				for(int iter = 0; iter < a_equipData.childEquip.Length; ++iter)
				{
					int childEquipID = a_equipData.childEquip[iter];
					// Children whose type and value pair is already listed are skipped. Example: a
					// parent ATK 100 with children ATK 100 and ATK 120 leaves two first-slot
					// entries.
					EquipData childEquipData = EquipDataManager.GetEquipData(childEquipID);
					
					if(isValidCheckType1(a_typeList, ref childEquipData))
					{
						SetEquipDescStorage(ref a_typeList, childEquipData);
					}
					
					if(isValidCheckType2(a_type2List, ref childEquipData))
					{
						SetEquipDescStorage(ref a_type2List, childEquipData, true);
					}
				}
			}
		}
		StringBuilder l_builder = new StringBuilder(256);
		for(int i = 0; i < a_typeList.Count; ++i)
		{
			var l_type = a_typeList[i];
			if(l_type != null)
			{
				// Each entry is scaled with its own enchant id, equip id and category, but every
				// entry uses the parent's enchantLevel.
				l_builder.AppendFormat(Localization.Localize("EQUIPABIL" + (int)l_type.type), EquipmentEnchantFunc.GetValue(l_type.enchantid, l_type.type, l_type.value, a_equipData.enchantLevel, l_type.equipid, l_type.ncCategory));
				if(i < a_typeList.Count - 1)
				{
					l_builder.Append("/");
				}
			}
		}
		bool isSpecialGrade = a_equipData.isSpecialGrade;
		if(isSpecialGrade)
		{
			return l_builder.ToString();
		}
		if(a_type2List.Count > 0)
		{
			l_builder.Append("\n");
		}
		for(int i = 0; i < a_type2List.Count; ++i)
		{
			var l_type = a_type2List[i];
			if(l_type != null)
			{
				bool isPriraVioEq = !isSpecialGrade && l_type.isPriraVioEquipments;
				// Applies the same desc/tooltip replacement rule as BaseInfo, but per stored
				// entry. Entries that take this branch add no " or " separator after them.
				if((isPriraVioEq && l_type.type == EquipAbilityType.PASSIVE) || 
				   (l_type.type == EquipAbilityType.INVALID && l_type.value == 0 && (!string.IsNullOrEmpty(l_type.desc) || !string.IsNullOrEmpty(l_type.tooltip)))
				)
				{
					l_builder.Append(l_type.desc).Append("\n").Append(l_type.tooltip);
				}
				else
				{
					l_builder.AppendFormat(Localization.Localize("EQUIPABIL" + (int)l_type.type), EquipmentEnchantFunc.GetValue(l_type.enchantid, l_type.type, l_type.value, a_equipData.enchantLevel, l_type.equipid, l_type.ncCategory));
					if(i < a_type2List.Count - 1)
					{
						l_builder.Append(" or ");
					}
				}
			}
		}
		return l_builder.ToString();
	}
	#endregion
}
