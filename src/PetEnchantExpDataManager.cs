/*
 * Loads two JSON tables from asset bundles once per singleton lifetime and answers pet enchant
 * questions from them. The first table maps a (grade, enchant level) pair to the exp needed for
 * that level. The second lists material pets by grade, enchant level and rare grade, with the exp
 * each gives and its coin cost. The Calculate overloads build a PetEnchantCalculateData preview,
 * either by feeding materials into level-ups one at a time or by comparing a pet's state before
 * and after an enchant. Destructor empties both tables and drops the singleton, so the next access
 * to instance reloads the files.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class PetEnchantExpDataManager : IDataManager
{
	/// <summary>
	/// Exp required per level, keyed by grade and then enchant level; filled by the first parse
	/// loop in LoadData.
	/// </summary>
	private MultiKeyDictionary<int, int, PetExpData> m_expDatas = new MultiKeyDictionary<int, int, PetExpData>();

	//test
	private Dictionary<KeyValuePair<int,int>, PetExpData> _datalist = new Dictionary<KeyValuePair<int, int>, PetExpData>();
	/// <summary>
	/// Material rows in file order; lookups scan this list and take the first row that matches.
	/// </summary>
	private List<PetExpMaterialData> _dataMlist = new List<PetExpMaterialData>();


	private PetEnchantExpDataManager()
	{
		LoadData();
	}
	
	private static PetEnchantExpDataManager instance_ = null;
	/// <summary>
	/// Created on first access, which runs LoadData and registers the object with
	/// DataManagerHelper.
	/// </summary>
	public static PetEnchantExpDataManager instance	
	{
		get{
			if(instance_ == null)
			{
				instance_ = new PetEnchantExpDataManager();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}
	
	public void Destructor()
	{
		m_expDatas.Clear();
		_dataMlist.ForEach(x => x.Clear());
		_dataMlist.Clear();

		// Clearing the field makes the next instance access build a fresh manager and reread both
		// files.
		instance_ = null;
	}

	private void LoadData()
	{
		_dataMlist.Clear();
		//펫 강화 원본 데이터
		TextAsset data = AssetBundleLoader.Load<TextAsset>("text/data/PetEnchantExp.txt");

		PetExpData      petData		= null;
		
		// grade and lv keep their last values between objects, so a row missing either key is
		// stored under the previous row's value.
		int	grade = 0, lv = 0;
		
		m_expDatas.Clear();
		
		JsonReader json_reader = new JsonReader( data.text );
		// Expects a top-level array of flat objects: each object start makes a new record, each
		// object end stores it, and the first array end stops reading.
		while( json_reader.Read() )
		{
			if( JsonUtil.IsArrayStartToken( json_reader ) )
			{
				continue;
			}
			else if( JsonUtil.IsObjectStartToken( json_reader ) )
			{
				petData = new PetExpData();
			}
			else if( JsonUtil.IsObjectEndToken( json_reader ) )
			{
				m_expDatas.Add(grade, lv, petData);
			}
			else if( JsonUtil.IsArrayEndToken( json_reader ) )
			{
				break;
			}
			else if( JsonUtil.IsPropertyName( json_reader, "grade" ) )
			{
				grade = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "enchant_lv" ) )
			{
				lv = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "need_enchant_pnt" ) )
			{
				// This is the exp that fills the level named by enchant_lv; callers look it up
				// with the current level plus one.
				petData.maxexp = JsonUtil.GetValueInt( json_reader );
			}
		}
		json_reader.Close();

		//펫 강화 재료 데이터
		data = AssetBundleLoader.Load<TextAsset>("text/data/PetEnchantMaterialExp.txt");

		PetExpMaterialData expData = null;
		json_reader = new JsonReader( data.text );
		while( json_reader.Read() )
		{
			if( JsonUtil.IsArrayStartToken( json_reader ) )
			{
				continue;
			}
			else if( JsonUtil.IsObjectStartToken( json_reader ) )
			{
				expData = new PetExpMaterialData();
			}
			else if( JsonUtil.IsObjectEndToken( json_reader ) )
			{
				// Here the keys live on the record itself, so fields absent from a row keep the
				// record's initial values.
				_dataMlist.Add(expData);
			}
			else if( JsonUtil.IsArrayEndToken( json_reader ) )
			{
				break;
			}
			else if( JsonUtil.IsPropertyName( json_reader, "grade" ) )
			{
				expData.grade = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "enchant_lv" ) )
			{
				expData.lv = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "enchant_pnt" ) )
			{
				expData.enchant_pnt = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "rare_grade" ) )
			{
				expData.rare_grade = JsonUtil.GetValueInt( json_reader );
			}
			else if( JsonUtil.IsPropertyName( json_reader, "need_coin" ) )
			{
				expData.price = JsonUtil.GetValueInt( json_reader );
			}
		}
		json_reader.Close();
	}
	
	//다음 레벨 max exp 리턴
	public void GetMaxExp( int _garde, int _lv, out int maxexp )
	{
		// Yields 0 when the pair is absent, so a 0 result also means there is no data.
		maxexp = 0;
		if( m_expDatas.ContainsKey( _garde, _lv))
		{
			maxexp = m_expDatas[_garde, _lv].maxexp;
		}
	}
	
	public PetExpData GetExpData( int _garde, int _lv )
	{
		if( m_expDatas.ContainsKey( _garde, _lv ))
		{
			return m_expDatas[_garde, _lv];
		}
		// Callers treat null as no row for that level, usually meaning the level cap of the table.
		return null;
	}

	/// <summary>
	/// Linear scan that returns the enchant_pnt of the first row matching all three keys and puts
	/// its need_coin in coin; both are 0 if no row matches.
	/// </summary>
	public int GetExp(int _grade, int _enchant_lv, int _rare, out int coin)
	{
		coin = 0;
		foreach (PetExpMaterialData data in _dataMlist)
		{
			if (data.grade == _grade && data.lv == _enchant_lv && data.rare_grade == _rare)
			{
				coin = data.price;
				return data.enchant_pnt;
			}
		}
		return 0;
	}

	public PetExpMaterialData GetExpMaterialData(int _grade, int _enchant_lv, int _rare)
	{
		return _dataMlist.Find(x => x.grade == _grade && x.lv == _enchant_lv && x.rare_grade == _rare);
	}

	public PetEnchantCalculateData Calculate(PetData petData, List<PetData> materials, int enchantMaxLevel)
	{
		// Both list overloads copy the materials into a List<object> and share one calculation,
		// which skips entries that aren't PetData.
		return CalculateByObjectMaterial(petData, new List<object>(materials.ToArray()), enchantMaxLevel);
	}

	public PetEnchantCalculateData Calculate(PetData petData, List<PetSlotSourceData> materials, int enchantMaxLevel)
	{
		return CalculateByObjectMaterial(petData, new List<object>(materials.ToArray()), enchantMaxLevel);
	}

	/// <summary>
	/// Simulates feeding materials in order. Each material's exp is added, and while exp reaches
	/// the current level's maxexp, the excess carries into the next level, whose maxexp is appended
	/// to MaxExps.
	/// </summary>
	public PetEnchantCalculateData CalculateByObjectMaterial(PetData petData, List<object> materials, int enchantMaxLevel)
	{
		PetEnchantCalculateData calData = new PetEnchantCalculateData();
		
		//강화 재료가 없어도 GetMaxExp를 보내줘야될 듯
		if (petData == null )
		{
			// With no target pet, returns an empty preview.
			return calData;
		}

		calData.Target = petData;
		calData.Level = petData.enchant_lv;
		calData.Exp = petData.enchant_pnt;
		calData.TargetAfter = null;
		calData.LevelAfter = calData.Level;
		calData.ExpAfter = calData.Exp;
		
		// maxexp for the next level; if the table has no row for it, the preview shows no change
		// and lists no materials.
		PetExpData expData = GetExpData(petData.grade, (calData.Level + 1));
		if (expData == null)
		{
			return calData;
		}
		
		calData.MaxExps.Add(expData.maxexp);
		
		if (materials != null)
		{
			for (int i = 0; i < materials.Count; i++)
			{
				// Once the cap is reached, the remaining materials are not counted in
				// MaterialData, Price or exp.
				if (calData.LevelAfter >= enchantMaxLevel)
				{
					break;
				}

				PetData pet = materials[i] as PetData;
				if (pet == null)
				{
					continue;
				}
				
				PetExpMaterialData expMaterialData = GetExpMaterialData(pet.grade, pet.enchant_lv, (int)pet.rare_grade);
				if (expMaterialData == null)
				{
					continue;
				}
				
				calData.MaterialData.Add(pet);
				calData.Price += expMaterialData.price;
				calData.ExpAfter += expMaterialData.enchant_pnt;
				calData.AddExp += expMaterialData.enchant_pnt;
				// Example: level 3 with 50 exp, a level-4 maxexp of 100 and a material worth 80.
				// ExpAfter becomes 130, the loop runs once to leave 30 at LevelAfter 4, and then
				// the level-5 maxexp is loaded.
				while (calData.ExpAfter >= expData.maxexp)
				{
					calData.ExpAfter -= expData.maxexp;
					if (++calData.LevelAfter >= enchantMaxLevel)
					{
						// At the cap, the overflow is taken back out of AddExp, and ExpAfter is
						// set from GetLastMaxExp instead of the leftover.
						calData.AddExp -= calData.ExpAfter;
						calData.ExpAfter = calData.GetLastMaxExp();
						break;
					}
					
					expData = GetExpData(petData.grade, (calData.LevelAfter + 1));
					if (expData == null)
					{
						// A missing row for the next level ends the level-up loop; later materials
						// still compare against the last loaded maxexp.
						break;
					}

					calData.MaxExps.Add(expData.maxexp);
				}
			}
		}

		return calData;
	}
	
	/// <summary>
	/// Builds the preview from a pet's state before and after an enchant, not from materials.
	/// </summary>
	public PetEnchantCalculateData Calculate(PetData prevData, PetData currData, int enchantMaxLevel = -1)
	{
		PetEnchantCalculateData calData = new PetEnchantCalculateData();

		if (prevData == null)
        {
            return calData;
        }

        calData.Target = prevData;
        calData.Level = prevData.enchant_lv;
        calData.Exp = prevData.enchant_pnt;
		calData.TargetAfter = currData;
        // Without currData, the after values copy the before values.
        calData.LevelAfter = (currData != null) ? currData.enchant_lv : calData.Level;
        calData.ExpAfter = (currData != null) ? currData.enchant_pnt : calData.Exp;
        
        PetExpData expData = GetExpData(prevData.grade, (prevData.enchant_lv + 1));
        if (expData == null)
        {
	        return calData;
        }

        calData.MaxExps.Add(expData.maxexp);
        
        if (currData == null)
        {
	        return calData;
        }
        
        // At the same level, AddExp is just the difference in exp.
        if (calData.Level == calData.LevelAfter)
        {
	        calData.AddExp = (calData.ExpAfter - calData.Exp);
        }
        else
        {
	        // Example: going from level 2 with 30 exp to level 4 with 10 exp gives AddExp = M3 +
	        // M4 + 10 - 30, where Mn is the maxexp for level n. The loop also appends M5 to
	        // MaxExps without adding it to AddExp.
	        calData.AddExp += expData.maxexp;
			
			//강화의 경우 이전 레벨 이후의 레벨까지 max_exp의 합이며 현재 레벨의 exp는 더하지 않고 최종 수치의 exp에 대한 연산을 처리함
			for (int i = (prevData.enchant_lv + 1); i < (currData.enchant_lv + 1); i++)
			{
				expData = GetExpData(prevData.grade, (i + 1));
				if (expData == null)
				{
					break;
				}
				
				calData.MaxExps.Add(expData.maxexp);
				
				if ((i + 1) <= currData.enchant_lv)
				{
					calData.AddExp += expData.maxexp;
				}
			}

			calData.AddExp += currData.enchant_pnt;
			calData.AddExp -= prevData.enchant_pnt;
			
			//최대 레벨에 도달했을 경우 소모 재료의 경험치 계산 축 적용
			if (enchantMaxLevel != -1 && currData.enchant_lv == enchantMaxLevel)
			{
				// When the after level equals the given cap, ExpAfter is set from GetLastMaxExp;
				// the default of -1 turns this off.
				calData.ExpAfter = calData.GetLastMaxExp();
			}
        }
        
        return calData;
    }
}
