/*
 * Builds, each time the object is enabled, a list of the player's training characters that can
 * currently advance, and shows them in two UI grids. Each training character is checked on two
 * paths. One is a character step-up whose stored material count falls short while an owned,
 * unlocked, unused character could serve as that material; these entries are tagged T. The other
 * is an equipment step-up, for any equipment slot, whose parts fall short while an unequipped
 * inventory item could serve; these are tagged E. A character gets at most one entry per tag.
 * UpdateUI then sorts the combined list and splits it by tag into grid_, drag_ and labelempty_,
 * which are indexed by the tag value and so need an entry for each tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingUpgradeCheckSystem : MonoBehaviour {

	public UICustomGrid[] grid_;
	public GameObject prefab;
	public UIScrollView[] drag_;
	/// <summary>
	/// T marks a character step-up candidate and E an equipment step-up candidate; MAX is the
	/// number of grids UpdateUI fills.
	/// </summary>
	private enum TUCS
	{
		T,
		E,
		MAX
	}
	private class TucsData
	{
		public TUCS type;
		public CharacterData data;
		public TucsData(TUCS type_, CharacterData data_)
		{
			type = type_;
			data = data_;
		}
	}
	/// <summary>
	/// Rebuilt from scratch in OnEnable and holds at most one T and one E entry per character.
	/// </summary>
	List<TucsData> charList_ = new List<TucsData>();

	public GameObject[] labelempty_;
	void OnEnable()
	{
		// Clearing first keeps repeated enables from stacking old entries.
		charList_.Clear();

		for( int i = 0; i < FriendManager.instance.myData.character_list.Count; ++i )
		{
			CharacterData data = FriendManager.instance.myData.character_list[i];
			if( data.isTrainingCharacter == false )
			{
				continue;
			}

			CharacterData selectCharData = data;	//Linq에 넘길 변수는 foreach(임시변수)를 넘길 수 없다.

			//캐릭터 강화
			if( 0 < selectCharData.enchant_lv ) 
			{
				// Reached only at enchant level 1 or above, and asks for the next level's
				// requirements; for example, level 3 reads level 4's material list.
				TrainingStepUpData fd = TrainingStepUpDataManager.Instance.GetData(selectCharData.character, selectCharData.enchant_lv + 1);
				if( null != fd )
				{
					for( int n = 0; n < fd.charMatList.Length; ++n )
					{
						TrainingStepUpMatCharData tempData = fd.charMatList[n];
						var foundChar = selectCharData.training_info.Find( argtt => argtt.characterId == tempData.id );
						// The stored quantity of this material comes from training_info, matched
						// by character id, and is 0 when nothing is stored, which always counts as
						// a shortage.
						int charId = foundChar != null ? foundChar.qty : 0;
						if( (tempData.qty > charId || charId == 0) //재료가 부족하거나, 하나도 없을경우
							)
						{
							int character = tempData.id;
							// Collects owned characters that could serve as this material. These
							// are the exact character or, for an adventurer or guardian material
							// that isn't beyond, a break-limit character accepted by the
							// attack-type rules below.
							List<CharacterData> list = new List<CharacterData>();

							sCharacterData charData = CharacterDataManager.GetCharacterData(character);
							if( null != charData )
							{
								// Computed once per material. When it is true, candidates must
								// also sit at the material's required dan level, which the filter
								// below checks.
								bool isTrainingChar = CharacterDataManager.IsTrainingCharacterWithClass(charData.characterClass);
								for( int j = 0; j < FriendManager.instance.myData.character_list.Count; j++ )
								{
									CharacterData d = FriendManager.instance.myData.character_list[j];
									bool isAdd = false;
									if( d.character == character )
									{
										isAdd = true;
									}
									else
									{
										// A beyond material accepts only the exact character id.
										if (charData.beyond == true)
										{
											continue;
										}

										if (charData.characterClass == CHARACTER_CLASS.ADVENTURER ||
											charData.characterClass == CHARACTER_CLASS.GUARDIAN)
										{
											// Break-limit characters can substitute for the
											// material. Apart from the one id excepted below, each
											// attack type accepts only its own fixed id.
											if (CommonUtil.IsBreakLimitMobID(d.character) == true)
											{
												if (d.character != 3010)	// NAMELESS - RIN
												{
													CharacterAttackType type = charData.attackType;
													if (type == CharacterAttackType.Attack && d.character != 3008)
													{
														continue;
													}
													else if (type == CharacterAttackType.Defence && d.character != 3006)
													{
														continue;
													}
													else if (type == CharacterAttackType.Support && d.character != 3007)
													{
														continue;
													}
													else if (type == CharacterAttackType.Complex && d.character != 3009)
													{
														continue;
													}
												}

												isAdd = true;
											}
										}
									}

									if (isAdd == true ) 
									{
										list.Add(d);
									}
								}


								//이하 조건에 맞지 않음
								var trainingList = list.FindAll( 
									argt =>
											{
														// Drops candidates that are the character itself,
														// are used in the arena or elsewhere, carry a locked
														// soul stone or locked equipment, or sit at a
														// different dan level for training classes. One
														// survivor is enough.
														if (selectCharData.csn == argt.csn ||
															CommonUtil.IsUsingArenaCharacter(argt) ||
															CommonUtil.CheckUsingCharacter(argt) )
														{//내캐릭터
															return false;
														}
														for (int i_ = 0; i_ < CommonConst.SoulStoneSlotCount; ++i_)
														{//영혼석 장착중이고 잠김
															SoulStoneItem stone = argt.GetEpuipedSoulStoneItem(i_);
															if (null != stone && true == stone.isLock)
															{
																return false;
															}
														}
														List<InventoryData> equips = argt.GetAllEquipedData();
														if (null != equips)
														{
															for (int j_ = 0; j_ < equips.Count; ++j_)
															{
																if (true == equips[j_].locked)
																{//장비장착중이고 잠금
																	return false;
																}
															}
														}
											if( isTrainingChar == true && tempData.dan_lv != CharTrainingDataManager.GetDan(character, argt.enchant_lv) )
											{//단계가 다르면
												return false;
											}

											return true;
										} );
								if (0 < trainingList.Count )
								{
									// Adds the character once with tag T and leaves the material
									// loop, so further shortages aren't checked.
									charList_.Add( new TucsData( TUCS.T, selectCharData) );
									Debug.Log(string.Format("TrainingUpgradeCheck---수련가능 : {0}", selectCharData.name.ToString()));
									break;
								}
							}
						}
					}
				}
			}

			//장비강화
			for (EQUIP_ITEM_TYPE type_ = EQUIP_ITEM_TYPE.WEAPON; type_ < EQUIP_ITEM_TYPE.MAX; ++type_)
			{
				// Set when this slot produced an E entry, so the remaining slots are skipped.
				bool isAdded = false;
				E_SUB_CATE sub = CharacterDataManager.GetSubCategory(selectCharData.characterClass, type_);
				// This is the slot sub-category's current training enchant level; the step-up data
				// for the next level supplies the required parts.
				int lv_ = CommonUtil.GetTrainingEquipEnchantLv(selectCharData, sub);
				TrainingEquipStepUpData td = EquipDataManager.instance.GetEquipStepUpData(selectCharData.character, (int)sub, lv_ + 1);
				if (null != td)
				{
					for (int m = 0; m < td.charMatList.Length; ++m)
					{
						//현재 강화 정보와 생성정보를 매칭해서 현재 소모품인지 검사.
						TrainingEquipStepUpMatCharData stepUpItemInfo = td.charMatList[m];
						int itemid = stepUpItemInfo.id;
						int downEquipForSummonsTypeItemEnchantLv = stepUpItemInfo.lv;	//요구 부품강화단계
						int searchItemId = stepUpItemInfo.id;							//요구 부품 item_id
						TrainingMaterialCharData foundInfo = null;
						// Summons-type parts are matched differently, both in trainingEquip_info
						// and in the inventory search below.
						bool isSummonsType = EquipTrainingDataManager.IsSummonsType(itemid);
						if (isSummonsType == true)
						{
							for (int ni = 0; ni < selectCharData.trainingEquip_info.Count; ++ni)
							{
								TrainingMaterialCharData trainingData = selectCharData.trainingEquip_info[ni];
								if (null != trainingData)
								{
									// Stored ids pack item id and level as itemId * 100 + level;
									// for example, 123405 splits into item 1234 and level 5.
									int nowLv = trainingData.characterId % 100;
									if (downEquipForSummonsTypeItemEnchantLv == nowLv)
									{									
										int equipItemId = trainingData.characterId / 100;
										if (itemid == equipItemId)
										{
											foundInfo = trainingData;
											break;
										}
									}
								}
							}
						}
						else
						{
							if (0 < downEquipForSummonsTypeItemEnchantLv)
							{//현재 강화 정보과 매칭.
								// For a leveled part, the requested id is swapped for that level's
								// id before the lookup.
								itemid = EquipTrainingDataManager.GetLvItemID(itemid, downEquipForSummonsTypeItemEnchantLv);
							}
							foundInfo = selectCharData.trainingEquip_info.Find(argt => argt.characterId == itemid);
						}

						int trainingEquipId = foundInfo != null ? foundInfo.qty : 0;
						if (stepUpItemInfo.qty > trainingEquipId || trainingEquipId == 0) //장비부품이 부족하거나, 하나도 없으면
						{
							// Any non-empty result is enough to mark the slot as upgradable.
							List<InventoryData> list = new List<InventoryData>();
							List<InventoryData> iList = FriendManager.instance.myData.inventory_list;
							if (true == isSummonsType)
							{
								// For summons-type parts, takes the first unequipped character
								// equipment whose sub-category equals the part id and whose
								// limitLv reaches the required level.
								for (int ni = 0; ni < iList.Count; ++ni)
								{
									InventoryData slotData = iList[ni];
									if (null == slotData.data)
									{
										continue;
									}
									if (true == slotData.equipped)
									{//장착되지 않은것에서 찾음.
										continue;
									}
									if (false == slotData.data.isCharacterEquipment)
									{//캐릭터 장비.
										continue;
									}
									if (itemid != (int)slotData.data.subCate)
									{//묶음정보에서 요청아이템인것만.
										continue;
									}
									
									if (downEquipForSummonsTypeItemEnchantLv > slotData.limitLv)
									{//요청강화단계였는지. 
										continue;
									}

									list.Add(slotData);
									break;
								}
							}
							else if( 0 < downEquipForSummonsTypeItemEnchantLv )
							{//x강 자리에 보유하고 있는 무기 
								// Scans every level from the required one up to the class cap and
								// accepts an unequipped item at any of them. For example, a
								// requirement of 3 with a cap of 5 checks the ids for levels 3, 4
								// and 5.
								int maxLv = (selectCharData.characterClass == CHARACTER_CLASS.IMMORTAL
									? CommonConst.MaxCharacterEquipmentMaxLevel_IMMORTAL
									: CommonConst.MaxCharacterEquipmentMaxLevel);
								for (int equipLv = downEquipForSummonsTypeItemEnchantLv; equipLv <= maxLv; ++equipLv)
								{//요청강화단계보다 높은상위  캐릭터장비를 반복.
									int updatedSearchItemLv = EquipTrainingDataManager.GetLvItemID(searchItemId, equipLv);
									for ( int ni = 0; ni < iList.Count; ++ni )
									{//x강화단계 아이템과 같은 것중 기간제 찾음
										InventoryData slotData = iList[ni];
										if (null == slotData.data)
										{
											continue;
										}
										if (true == slotData.equipped)
										{//장착되지 않은것에서 찾음.
											continue;
										}
										if (updatedSearchItemLv != slotData.item_id)
										{
											continue;
										}
										list.Add(slotData);
										break;
									}
								}
							}
							else
							{//요청단계가 false이면 x강화가 아니면
								// Unleveled parts need an unequipped item whose id equals the part
								// id exactly.
								for ( int ni = 0; ni < iList.Count; ++ni )
								{//같은 것중 캐릭터 장비 찾음
									InventoryData slotData = iList[ ni ];
									if (null == slotData.data || true == slotData.equipped || 
										slotData.item_id != itemid)
									{
										continue;
									}
									list.Add(slotData);
									break;
								}
							}
							if (0 < list.Count)
							{
								// Adds the E entry once and leaves the material loop; the isAdded
								// check below then ends the slot loop too.
								charList_.Add(new TucsData(TUCS.E, selectCharData));
								isAdded = true;
								Debug.Log(string.Format("TrainingUpgradeCheck---제련가능 : {0}--{1}", selectCharData.name.ToString(), type_.ToString()));
								break;
							}
						}
					}
					if (isAdded == true)
					{
						break;
					}
				}
			}
		}

		// Refreshes the grids even when no character qualified, which shows the empty labels.
		UpdateUI();
	}

	/// <summary>
	/// Sorts once, then for each tag fills its grid from the matching entries in sorted order,
	/// resets its scroll view and toggles its empty label.
	/// </summary>
	void UpdateUI()
	{
		//정렬 
		charList_.Sort(SortTrainingUpgrade);

		for (int i = 0; i < (int)TUCS.MAX; ++i)
		{
			grid_[i].Clear();
			// FindAll runs immediately, so each pass filters with that pass's value of i.
			var list = charList_.FindAll(arg => (int)arg.type == i).GetEnumerator();
			List<CharacterData> charList = new List<CharacterData>();
			while (list.MoveNext())
			{
				charList.Add(list.Current.data);
			}
			grid_[i].SetDataList(prefab, CommonUtil.GetObjectList(charList));
			grid_[i].repositionNow = true;
			drag_[i].ResetPosition();

			if (null != labelempty_[i])
			{
				// The label is shown only when the tag has no characters.
				labelempty_[i].SetActive((0 < charList.Count) ? false : true);
			}
		}
	}

	//list정렬   rare ->  level ->  강화단계 -> 이름 
	int SortTrainingUpgrade(TucsData l, TucsData r)
	{
		// Grade, level and enchant level are each compared in descending order, and the name
		// decides last in ascending order. For example, two grade-5, level-60 characters with
		// enchant 3 and 2 put the enchant-3 one first.
		CharacterData L = l.data;
		CharacterData R = r.data;

		int L_rare = CharacterDataManager.GetCharacterGrade(L.character);
		int R_rare = CharacterDataManager.GetCharacterGrade(R.character);

		if (L_rare > R_rare)
		{
			return -1;
		}

		if (L_rare < R_rare)
		{
			return 1;
		}

		//두 변수가 값이 같으면 다음 정렬 실행 
		if (L.level > R.level)
		{
			return -1;
		}

		if (L.level < R.level)
		{
			return 1;
		}

		//두 변수가 값이 같으면 다음 정렬 실행 
		if (L.enchant_lv > R.enchant_lv)
		{
			return -1;
		}

		if (L.enchant_lv < R.enchant_lv)
		{
			return 1;
		}

		//두 변수가 값이 같으면 다음 정렬 실행 
		return string.Compare(CharacterDataManager.GetCharacterName(L.character, 0), 
			CharacterDataManager.GetCharacterName(R.character, 0));
	}
}
