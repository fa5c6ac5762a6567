/*
 * Picks one enchant target and the material characters to consume from a character list. Calculate
 * first rebuilds enchantList_ from the option table, keeping only the target and material grades
 * that the player's mask settings allow. It then tries each target grade in table order: the
 * best-ranked eligible target is chosen, candidate materials are grouped by grade, and the first
 * grade with enough materials for the player's enchant percent wins. Results are read afterwards
 * through GetTargetCSN and GetMaterialList, and subclasses supply the checks that exclude
 * characters already in use.
 */
using System.Collections.Generic;

public abstract class IAutoEnchantCalculator
{
	protected abstract bool		IsUsingCharacter(CharacterData data);
	protected abstract bool		IsUsingDeckCharacter(CharacterData data);
	protected abstract bool		IsInTeamPvP(long csn);
	protected abstract bool     IsUsingArenaCharacter(CharacterData data);

	/// <summary>
	/// One usable target grade with the material grades allowed for it, in table order.
	/// </summary>
	public class EnchantInfo
	{
		public int				targetGrade;
		public List<int>		materialGrade = new List<int>();

		public EnchantInfo(int targetGrade)
		{
			this.targetGrade = targetGrade;
		}
	}
	
	private List<EnchantInfo>	enchantList_ = new List<EnchantInfo>();
	/// <summary>
	/// Reset at the start of each Calculate. It is set before materials are checked, so it can
	/// still hold a target when Calculate returns false.
	/// </summary>
	private long				targetCSN_   = CommonConst.InvalidCSNId;
	
	/// <summary>
	/// Rebuilt for each target attempt and keyed by material grade; Dictionary.Add throws if one
	/// row lists the same material grade twice.
	/// </summary>
	private Dictionary<int, List<CharacterData>>	materialList_    = new Dictionary<int, List<CharacterData>>();
	private List<long>							materialCsnList_ = new List<long>();
	
	public long GetTargetCSN()
	{
		return targetCSN_;
	}
	
	public List<long> GetMaterialList()
	{
		return materialCsnList_;
	}
	
	private void Prepare()
	{
		enchantList_.Clear ();
		
		List<AutoEnchantOptionData> tmpList = AutoEnchantOptionDataMgr.Instance.GetList ();
		
		EnchantInfo enchantInfo = null;
		for (int i = 0; i < tmpList.Count; ++i)
		{
			enchantInfo = null;
			
			if (FriendManager.instance.CheckAutoEnchantTargetMask(tmpList[i].mask))
			{
				AutoEnchantOptionData data = tmpList[i];
				
				enchantInfo = new IAutoEnchantCalculator.EnchantInfo(data.grade);
				
				for (int j = 0; j < data.materialList.Count; ++j)
				{
					if (FriendManager.instance.CheckAutoEnchantMaterialMask(data.materialList[j].mask))
					{
						enchantInfo.materialGrade.Add(data.materialList[j].grade);
					}
				}
			}
			
			// Rows whose target mask is off, or that are left with no allowed material grade, are
			// dropped.
			if (enchantInfo != null && enchantInfo.materialGrade.Count > 0)
			{
				enchantList_.Add(enchantInfo);
			}
		}
	}
	
	public bool Calculate(ref List<CharacterData> charList)
	{
		targetCSN_ = CommonConst.InvalidCSNId;
		materialCsnList_.Clear ();
		
		if (charList == null)
		{
			return false;
		}
		
		Prepare ();
		
		List<CharacterData> targetList = null;		
		int enchantPercent = FriendManager.instance.myData.autoEnchantData.enchantPercent;

		for (int i = 0; i < enchantList_.Count; ++i)
		{
			EnchantInfo info = enchantList_[i];
			
			targetList = charList.FindAll((arg) => { return (arg.grade == info.targetGrade) && FilterTargetList(arg); } );
			if (targetList != null && targetList.Count > 0)
			{
				/* 計算ロジックv2.0(10/1-) 
					１）目的の強化対象を抽出します
					2)　足りなそうほど状態で優先的に撰出するように　Sortする
					３) 素材ようのSortはRarityなどの使用用のkeyで行われていると考えられる
				 */				
				targetList.Sort(SortTarget);
				
				// After SortTarget the first entry has the highest level, then the highest enchant
				// level.
				targetCSN_ = targetList[0].csn;

				materialList_.Clear();

				for (int j = 0; j < info.materialGrade.Count; ++j)
				{
					List<CharacterData> tmpList = charList.FindAll((arg) => { return (arg.grade == info.materialGrade[j]) && FilterMaterialList(arg); } );
					if (tmpList != null)
					{
						materialList_.Add(info.materialGrade[j], tmpList);
					}
				}

				int pass = 0;
				int backupMaterialCount = 0;
				int backupGrade = 0;
				List<CharacterData> backupList = new List<CharacterData>();
				if (materialList_.Count > 0)
				{
					// pass counts the grades that fell short so far, and backup* keeps the last
					// such grade for the split case below.
					foreach (int grade in materialList_.Keys)
					{
						List<CharacterData> data = materialList_[grade];
						int materialCount = data.Count;
						int needCount = GetNeedCount (info.targetGrade, grade, enchantPercent);
						
						//　素材がぎりぎり足りない状態であれば、検出する素材にRarity違いで素材を作り出す。
						if (pass == 1 && enchantPercent == 100) {
							// This split runs only for the second grade tried. For example, with a
							// 25 percent probability per material, each grade needs 50 / 25 = 2
							// characters, so 2 come from the earlier grade and 2 from this one.
							int backupNeedCount = GetNeedCount (info.targetGrade, backupGrade, 50);
							
							int targetNeedCount = GetNeedCount (info.targetGrade, grade, 50);
							
							if (backupMaterialCount >= backupNeedCount && materialCount >= targetNeedCount)
							{
								backupList.Sort(SortMaterial);
								for (int k = 0; k < backupNeedCount; ++k)
								{
									materialCsnList_.Add(backupList[k].csn);
								}
								
								data.Sort(SortMaterial);
								for (int k = 0; k < targetNeedCount; ++k)
								{
									materialCsnList_.Add(data[k].csn);
								}
								
								return true;
							}
						}
						
						// Normal case: this grade alone covers enchantPercent, and the
						// lowest-sorted characters are taken first.
						if (materialCount >= needCount)
						{
							data.Sort(SortMaterial);
							
							for (int k = 0; k < needCount; ++k)
							{
								materialCsnList_.Add(data[k].csn);
							}
							
							return true;
						}
						backupMaterialCount = materialCount;
						backupGrade = grade;
						backupList = data;
						pass++;
					}
				}
			}
		}

		return false;
	}

	//消費する素材の数を求める。
	private int GetNeedCount(int targetGrade, int matGrade, int enchantPercent)
	{
		// The key joins the two grades as text, so target 5 with material 3 looks up "53". The
		// count uses integer division, so 100 percent at 30 per material gives 3.
		sEnchantProbData prob = EnchantProbDataManager.Instance.GetData(targetGrade.ToString() + matGrade.ToString());
		
		int needCount = enchantPercent / prob.prob;
		
		return needCount;
	}

	private bool FilterTargetList(CharacterData arg)
	{
		return arg.IsPassibleEnchant() && !arg.isImmortalCharacter && !arg.HasDarkEnchanted;
	}
	
	private bool FilterMaterialList(CharacterData arg)
	{        
		// Materials exclude guardians, immortal, locked or dark-enchanted characters, and any
		// character in use, in a deck, in team PvP or in the arena. Level and enchant level must
		// also be below the auto-enchant limits.
		return (
			arg.characterClass != CHARACTER_CLASS.GUARDIAN &&
			!arg.isImmortalCharacter &&
			arg.level < CommonConst.MIN_AUTO_ENCHANT_MAT_LEVEL &&
            arg.enchant_lv < CommonConst.MIN_AUTO_ENCHANT_MAT_ENCHANT_LV &&
			(!arg.CheckLockStateAll) &&
			(!arg.HasDarkEnchanted) &&
			(!IsUsingCharacter(arg)) &&
			(!IsUsingDeckCharacter(arg)) &&
			(!IsInTeamPvP(arg.csn)) &&
			(!IsUsingArenaCharacter(arg))
			);
	}
	
	/// <summary>
	/// Sorts by level descending, then enchant_lv descending. When classes differ, GUARDIAN comes
	/// first, then ADVENTURER, and any other pair of classes ties. Within the same class it sorts
	/// by character id descending, then csn ascending.
	/// </summary>
	private int SortTarget(CharacterData arg1, CharacterData arg2)
	{
		if (arg1.level > arg2.level)
		{
			return -1;
		}
		if (arg1.level < arg2.level)
		{
			return 1;
		}
		
		if (arg1.enchant_lv > arg2.enchant_lv)
		{
			return -1;
		}
		if (arg1.enchant_lv < arg2.enchant_lv)
		{
			return 1;
		}
		
		if (arg1.characterClass != arg2.characterClass)
		{
			if (arg1.characterClass == CHARACTER_CLASS.GUARDIAN)
			{
				return -1;
			}
			if (arg2.characterClass == CHARACTER_CLASS.GUARDIAN)
			{
				return 1;
			}
			
			if (arg1.characterClass == CHARACTER_CLASS.ADVENTURER)
			{
				return -1;
			}
			if (arg2.characterClass == CHARACTER_CLASS.ADVENTURER)
			{
				return 1;
			}
		}
		else
		{
			if (arg1.character > arg2.character)
			{
				return -1;
			}
			if (arg1.character < arg2.character)
			{
				return 1;
			}
			
			if (arg1.csn < arg2.csn)
			{
				return -1;
			}
			if (arg1.csn > arg2.csn)
			{
				return 1;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Sorts by grade, character id, then csn, all ascending, so the front of the list is consumed
	/// first.
	/// </summary>
	private int SortMaterial(CharacterData arg1, CharacterData arg2)
	{
		if (arg1.grade < arg2.grade)
		{
			return -1;
		}
		if (arg1.grade > arg2.grade)
		{
			return 1;
		}
		
		if (arg1.character < arg2.character)
		{
			return -1;
		}
		if (arg1.character > arg2.character)
		{
			return 1;
		}
		
		if (arg1.csn > arg2.csn)
		{
			return 1;
		}
		if (arg1.csn < arg2.csn)
		{
			return -1;
		}
		
		return 0;
	}
}
