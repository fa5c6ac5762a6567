/*
 * Popup for selling many unequipped, unlocked soul stones at once. Show opens it, and Init
 * restores the last used theme and grade checkboxes from saved player data and then lists matching
 * stones. Grade checkboxes and per-slot toggles both feed sellItemList, which enables the sell
 * button and sets the count label. OK asks for confirmation with the total price, SendPackageSell
 * sends the request, and a successful response updates coins and sold stones before Init rebuilds
 * everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulStonePackageSellPopup : AbstractPopupUI< SoulStonePackageSellPopup >, IEscapeListener {
	public static void Show() {
		instance.OnShow();
	}

	public static void Close() {
		instance.OnClose();
	}

	public UIScrollView panel_;
	public UICustomGrid grid_;
	public GameObject prefab_;
	public UIButton sellbutton_;

	public UILabel labelCount_;

	public UICustomCheckbox[] checkBoxes_;
	public UICustomCheckbox[] dungeonTypes_;

    private List<SoulStoneItem> curItemList_ = new List<SoulStoneItem>();
    List<SoulStonePackageSellSlotData> sellItemList = new List<SoulStonePackageSellSlotData>();
	/// <summary>
	/// Theme value 0 lists stones of every theme.
	/// </summary>
	StageTheme curStageTheme_;
	/// <summary>
	/// Bit mask of the checked grades, where grade g sets bit 2^(g-1). For example, grades 1 and 3
	/// give 1 | 4 = 5.
	/// </summary>
	int selectGrades = 0;

    protected override void OnClose()
    {
        base.OnClose();
    }

	void OnShow() {
		base.OnShow( null, string.Empty );
		Init();
	}

	void Init() {
		CheckPackageGrade();
		// Restores the theme used for the last package sale and checks its matching radio box.
		curStageTheme_ = FriendManager.instance.myData.sell_soulstone_theme;
		for ( int i = 0; i < dungeonTypes_.Length; i++ ) {
			if ( dungeonTypes_[i].radioButtonID == (int)curStageTheme_ ) {
				dungeonTypes_[ i ].isChecked = true;
			}
		}

        UpdateItems(curStageTheme_);
	}

	void OnEnable() {
        LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable() {
        LobbySceneBase.RemoveEscapeUI(this);
	}

    public bool OnEscapeMessage()
    {
        // Returns true so the escape press counts as handled.
        OnClose();
        return true;
    }

	void UpdateItems( StageTheme selectTheme ) {
        curItemList_.Clear();

        List< SoulStoneItem > list = FriendManager.instance.myData.soulStoneItemList;
		for ( int i = 0; i < list.Count; i++ ) {
			// Equipped, locked and data-less stones are never offered for sale.
			if ( null != list[ i ].data && false == list[ i ].equipped && false == list[ i ].isLock ) {
				if ( 0 == selectTheme ) {
                    curItemList_.Add(list[i]);
				} else if ( selectTheme == list[ i ].data.theme ) {
                    curItemList_.Add(list[i]);
				}
            }
        }

        // Orders stones by grade ascending, then theme, then slot_direction.
        curItemList_.Sort(delegate(SoulStoneItem obj1, SoulStoneItem obj2) {
            if (obj1.data.grade < obj2.data.grade) {
                return -1;
            } else if (obj1.data.grade > obj2.data.grade) {
                return 1;
            }

            if (obj1.data.theme < obj2.data.theme) {
                return -1;
            } else if (obj1.data.theme > obj2.data.theme) {
                return 1;
            }

            if (obj1.data.slot_direction < obj2.data.slot_direction) {
                return -1;
            } else if (obj1.data.slot_direction > obj2.data.slot_direction) {
                return 1;
            }

            return 0;
        });

		MakeItems();
		UpdateItemsGrade();
	}

	void MakeItems() {
		grid_.Clear();

        List<object> list = new List< object >();
        for ( int i = 0; i < curItemList_.Count; i++ ) {
            // Each slot gets this GameObject and the method name UpdateItemCheckBySlot, so
            // toggling a slot reports back here.
            list.Add(new SoulStonePackageSellSlotData( curItemList_[ i ], gameObject, "UpdateItemCheckBySlot"));
        }

		grid_.SetDataList( prefab_, list );
		grid_.repositionNow = true;

		panel_.ResetPosition();
	}

	void CheckPackageGrade() {
		for ( int i = 0; i < checkBoxes_.Length; i++ ) {
            // Converts a checkbox id to its grade flag; for example, id 3 gives 2^2 = 4.
            SELECT_GRADE grade = (SELECT_GRADE)(int)Mathf.Pow(2, checkBoxes_[i].radioButtonID - 1);
            checkBoxes_[ i ].isChecked = FriendManager.instance.CheckPackageSoulstoneSellGrades( grade );
		}
	}

	void OnSelectTheme() {
		UICustomCheckbox checkbox = UICustomCheckbox.current;
        // Ignores unchecks, since a radio group also fires for the box being turned off.
        if (null == checkbox || checkbox.isChecked == false) {
            return;
        }

        if (UICustomCheckbox.current.radioButtonID == (int)curStageTheme_) {
            return;
        }

        curStageTheme_ = (StageTheme)UICustomCheckbox.current.radioButtonID;
		UpdateItems(curStageTheme_);
	}

	void OnCheckGrade( bool isChecked ) {
		UpdateItemsGrade();
	}

	/// <summary>
	/// Rebuilds sellItemList and selectGrades from scratch, applying each grade box in turn.
	/// </summary>
	void UpdateItemsGrade() {
        sellItemList.Clear();
        selectGrades = 0;

		for ( int i = 0; i < checkBoxes_.Length; i++ ) {
			int index = checkBoxes_[ i ].radioButtonID;
			SetCheckSlot( index, checkBoxes_[ i ].isChecked );

            if (checkBoxes_[i].isChecked)
            {
                selectGrades |= (int)Mathf.Pow(2, checkBoxes_[i].radioButtonID - 1);
            }
        }
        UpdateSellButton();


    }

    void SetCheckSlot( int grade, bool isCheck ) {
		for ( int i = 0, count = grid_.GetItemCount(); i < count; i++ ) {
			SoulStonePackageSellSlotData data = grid_.GetItemObject( i ) as SoulStonePackageSellSlotData;
			if ( null != data ) {
                // The checkbox id is compared directly with the stone's grade. Unenchanted stones
                // of that grade follow the box's state, which overrides any choice made by hand.
                if (data.item.data.grade == grade && data.item.enchant_lv == 0)
                {
                    if (data.isChecked != isCheck)
                    {
                        data.isChecked = isCheck;

                        // The visible slot is redrawn only when its state actually changed.
                        GameObject obj = grid_.GetItem(i);
                        if (null != obj)
                        {
                            SoulStonePackageSellSlot slot = obj.GetComponent<SoulStonePackageSellSlot>();
                            if (null != slot)
                            {
                                slot.UpdateUI();
                            }
                        }
                    }
                    if (true == isCheck)
                    {
                        // The Find guard stops duplicates, because enchanted stones are revisited
                        // once for every grade box.
                        if (sellItemList.Find(arg => arg == data) == null)
                        {
                            sellItemList.Add(data);
                        }
                    }
                } // 강화 되지 않은 테두리 영혼스톤만 판매 목록에 넣음
                else if (data.item.enchant_lv > 0)
                {
                    // Enchanted stones are never selected by a grade box, but they stay in the
                    // list if they were checked by hand.
                    if (data.isChecked == true && sellItemList.Find(arg => arg == data) == null)
                    {
                        sellItemList.Add(data);
                    }
                }
            }
		}
	}

	void UpdateItemCheckBySlot( SoulStonePackageSellSlotData data ) {
		// Adds or removes the slot by reference, so the list holds each slot's data at most once.
		SoulStonePackageSellSlotData find = sellItemList.Find( arg => arg == data );
		if ( data.isChecked ) {
			if ( null == find ) {
				sellItemList.Add( data );
			}
		} else {
			if ( null != find ) {
				sellItemList.Remove( find );
			}
		}
		UpdateSellButton();
	}

	void UpdateSellButton() {
		if ( null != sellbutton_ ) {
			sellbutton_.isEnabled = sellItemList.Count > 0;
		}

		if ( null != labelCount_ ) {
			labelCount_.text = sellItemList.Count.ToString();
		}
	}

	void OnClickOk() {
		int totalGot = 0;
		for ( int i = 0; i < sellItemList.Count; i++ ) {
			// The total shown in the confirmation is the sum of data.price over the selected
			// stones.
			totalGot += sellItemList[ i ].item.data.price;
		}

		string desc = string.Format( Localization.Localize("LOBBY85"), totalGot );
		PopupUI.instance.ShowOkCancel( desc, gameObject, "SendPackageSell" );
	}

	void SendPackageSell() {
		// Does nothing when nothing is selected, even if the confirmation was accepted.
		if ( sellItemList.Count <= 0 ) return;

        System.Text.StringBuilder sb = new System.Text.StringBuilder( 256 );
		sb.Append( "sellsoulstonemultiple?sid=" );
		sb.Append( FriendManager.instance.myData.sid );

		for ( int i = 0; i < sellItemList.Count; i++ ) {
			// Adds one ssns parameter per stone. For example, ssn 11 and 12 with theme 0 and grade
			// mask 5 give "&ssns=11&ssns=12&option=0,5".
			sb.Append( "&ssns=" );
			sb.Append( sellItemList[ i ].item.ssn );
		}

		sb.Append( "&option=" );
		sb.Append( string.Format( "{0},{1}", (int)curStageTheme_, selectGrades ) );

		// Saved before the request is sent, so the next Init restores this theme and these grades
		// even if the sale fails.
		FriendManager.instance.myData.sell_soulstone_theme = curStageTheme_;
		FriendManager.instance.myData.sell_soulstone_grades = selectGrades;

 		WWWUtil.instance.Get( sb.ToString(), gameObject, "onSuccessPackageSell", "onErrorPackageSell" );
	}

	void onSuccessPackageSell( string text ) {
        Dictionary<long, SellSoulStoneData> dictSellSoulStoneInfo = new Dictionary<long, SellSoulStoneData>();

        LitJson.JsonReader reader = new LitJson.JsonReader(text);

        // Streams through the JSON and acts only on these four property names. Sold and failed
        // ssns are collected into one dictionary keyed by long.
        while (reader.Read())
        {
            if (LitJson.JsonToken.PropertyName == reader.Token)
            {
                if (JsonUtil.IsPropertyName(reader, "success_ssns"))
                {
                    CommonUtil.parseSellSsnList(reader, true, ref dictSellSoulStoneInfo);
                }
                else if (JsonUtil.IsPropertyName(reader, "fail_ssns"))
                {
                    CommonUtil.parseSellSsnList(reader, false, ref dictSellSoulStoneInfo);
                }
                else if (JsonUtil.IsPropertyName(reader, "coin"))
                {
                    FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "president"))
                {
                    FriendManager.instance.ParsePresidentData(reader, true);
                }
            }
        }

        reader.Close();

        if (dictSellSoulStoneInfo.Count > 0)
        {
            try
            {
                // Exceptions are logged so that the UI refresh below still runs.
                CyraVan.SellSoulStoneList( ref dictSellSoulStoneInfo );
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );
		AudioManager.PlaySFX( "sale", 0 );
		// Init reloads from the updated player data, so the sold stones disappear and the saved
		// grades are reapplied.
		Init();
	}

	void onErrorPackageSell( string error ) {
		// A max-coin error only shows a message. Any other error shows ERROR4 with the error text
		// and calls LoadTitle when confirmed.
		if ( "max-coin" == error ) {
			PopupUI.instance.ShowOk( Localization.Localize("ERROR256") );
		} else {
			PopupUI.instance.ShowOk( string.Format( Localization.Localize("ERROR4"), error ), gameObject, "LoadTitle" );
		}
	}
}
