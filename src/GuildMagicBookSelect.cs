/*
 * Runs the guild magic book list window in two modes. Select mode lists table books for one group
 * or, for marble, every book flagged lv3; use mode lists the books our guild owns, with their
 * counts. OpenMagicBook stores the mode, marble flag, tile and group, clears the selection and
 * builds the grid through RefreshUI. It then subscribes to three events that GuildMagicBookSlot
 * raises on click, so the detail panel, selected index and buttons follow the clicked slot.
 * RefreshDetail fills the right panel, and ChangeButtonState decides which action button shows and
 * whether it is enabled. OnClose drops the escape registration and every event subscription.
 */
using UnityEngine;
using Monster;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Container shown only in use mode, with the label for how many copies our guild owns.
/// </summary>
[Serializable]
public class StackCountGroup
{    
    public GameObject	 _gameObject;
    public UILabel		 _stackCnt;
}

public class GuildMagicBookSelect : AbstractPopupUI<GuildMagicBookSelect>, Monster.IEventListener, IEscapeListener
{
    public UICustomGrid	_grid;
    
    public GameObject	_prefab;
    
    public BundleTexture _magicBookImage;
    public UILabel		 _magicBookName;
    public UILabel		 _desc2;
    public UILabel		 _desc1;
    
    /// <summary>
    /// Index 0 is the select button, 1 the use button, and 2 the button shown while the book's
    /// ability is still running; ChangeButtonState leaves exactly one of them visible.
    /// </summary>
    public UIButton[]	_button;
    
    public UILabel       _title;
    public UILabel       _subTitle;
    
    public StackCountGroup	_stackCountGroup;
    
    public UILabel	     _abilityDuration;							// 마법의 책 지속 시간	

    public GameObject	 _rightDefaultObject;						// 히어로 팀 마법의 책 최우측 표시
    public GameObject	 _rightEmptyObject;							// 히어로 팀 마법의 책 최우측 표시
    
    private E_MAGICBOOK_MODE _eMBMode;
    
    /// <summary>
    /// Set only when the selected book has an active ability with time left. Update then redraws
    /// its remaining time each frame, and RefreshDetail clears it.
    /// </summary>
    private MagicBookData	_currSelectMagicBook;					// 마법의 책 지속 시간 표시를 위함
    
    /// <summary>
    /// -1 means no selection yet; RefreshUI then takes the first book it lists.
    /// </summary>
    private int _selectedBookIndex = -1;
    private int _group = -1;
    private int _selectTileIndex;
    
	public GameObject _noticeObject;
	public UILabel	_noticeLabel;
	public UISprite _noticeSprite;
	private bool _isMarble;
	/// <summary>
	/// Extra width around the notice text: a 200-wide label gives a 212-wide sprite.
	/// </summary>
	static readonly int NOTICE_SPRITE_OFFSET = 12;

    public int selectedMagicBookIndex
    {
        get { return _selectedBookIndex; }
    }



    #region IEscapeListener
    public bool OnEscapeMessage()
    {
        // If tile-selection mode is active, as UseMagicBook sets it for remote books, it is
        // cancelled before closing.
        if (Monster.TManager<GuildBattleFieldManager>.Instance.SelectTileMode != BF_SELECT_TILE_MODE.NONE)
            EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_SELECTED_MODE_CANCEL, true);

        OnClose();
        return true;
    }
    #endregion

    #region public
    public void OpenMagicBook(E_MAGICBOOK_MODE a_mode, int a_group, bool a_isMarble = false, int a_tileIndex = -1)
    {
        OnShow();
        
        _eMBMode = a_mode;
        _isMarble = a_isMarble;
        _selectTileIndex = a_tileIndex;
        _group = a_group;

        _selectedBookIndex = -1;

        RefreshUI();

        // RefreshUI ran before these subscriptions, but InitSelectedItem defers its slot click by
        // one frame, so the events that click raises still reach this window.
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_UPDATE_DETAIL_PANEL, this, "RefreshDetail");
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_REFRESH_SELECTEDINDEX, this, "RefeshSelectedMagicBookIndex");
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_REFERSHUI, this, "RefreshUI");

		// Clears the matching new-mark flag by sending false.
		if(a_isMarble)
			EventManager.SendEvent( GlobalEvents.UI_GUILD_BATTLE_ORB_MAGICBOOK_NEWMARK, true, new object[] { false });
		else
			EventManager.SendEvent( GlobalEvents.UI_MAGICBOOK_NEW_MARK, true, new object[] { false });
        LobbySceneBase.AddEscapeUI(this);
    }
    #endregion

    #region private
    void RefeshSelectedMagicBookIndex(int a_index)
    {
        _selectedBookIndex = a_index;
    }
    
	/// <summary>
	/// Shows the one action button for the current mode and enables it based on the tile, the
	/// player's guild grade and the book's state.
	/// </summary>
	void ChangeButtonState( int a_bookIndex )
    {   // 마법의 책 선택 모드
        UIButton button = null;
        if (E_MAGICBOOK_MODE.eMA_SELECT == _eMBMode)
        {
            _button[0].gameObject.SetActive(true);
            _button[1].gameObject.SetActive(false);
            _button[2].gameObject.SetActive(false);
            button = _button[0];
            _stackCountGroup._gameObject.SetActive(false);
			// Marble selection skips the tile and grade checks: the notice is hidden and button 0
			// keeps its current enabled state.
			if(_isMarble)
			{
				_noticeObject.SetActive(false);
				return;
			}
            GuildBattleFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(_selectTileIndex);
            if (null == tile)
                return;

            // A cooldown entry for the tile blocks selection.
            MagicBookSelect magicBookSelect = Monster.TManager<MagicBookManager>.Instance.GetMagicBookSelectCoolTime(_selectTileIndex);
            if (tile.IsMyTeamTile)
            {
                // On our own tile only a manager can select, and only while no cooldown entry
                // exists; the notice shows exactly when that entry exists.
                if (FriendManager.instance.myData.guildData.isManagerGrade)
                {
                    button.isEnabled = (null == magicBookSelect) ? true : false;
					_noticeObject.SetActive( magicBookSelect != null ? true:false );
					_noticeLabel.text = Localization.Localize("GUILD_OCCUPY_47");
                }
                else
                {
					button.isEnabled = false;
					_noticeObject.SetActive(true);
                    _noticeLabel.text = Localization.Localize("GUILD_OCCUPY_20");
                }
            }
            else
            {
                // Enemy tiles can never be selected here.
                button.isEnabled = false;
				_noticeObject.SetActive(true);
                _noticeLabel.text = Localization.Localize("GUILD_OCCUPY_46");
            }
			_noticeSprite.width =  _noticeLabel.width + NOTICE_SPRITE_OFFSET;
        }
        else		// 마법의 책 사용 모드
        {
            _button[0].gameObject.SetActive(false);

            // An ability still running with duration above 0 swaps in button 2 and starts the
            // timer that Update refreshes.
            MagicBookData temp = Monster.TManager<MagicBookManager>.Instance.FindBookAbility(a_bookIndex);
            if (null != temp && temp.duration > 0f)
            {
                _button[1].gameObject.SetActive(false);
                _button[2].gameObject.SetActive(true);
                button = _button[2];

                _abilityDuration.text = CommonUtil.RoundToInt(temp.duration).ToString();
                _currSelectMagicBook = temp;
            }
            else
            {
                _button[1].gameObject.SetActive(true);
                _button[2].gameObject.SetActive(false);
                button = _button[1];
            }
            

            // The owned count comes from the first guild entry whose magic_id matches; with no
            // match, the label keeps its previous text.
            GwMagicBookInfo magicInfo = Monster.TManager<MagicBookManager>.Instance.GetMagicBookInfo_Our();
            for (int i = 0; i < magicInfo.magic_book_list.Count; i++)
            {
                GwMagicBook book = magicInfo.magic_book_list[i];

                if (null != book && book.magic_id == a_bookIndex)
                {
                    _stackCountGroup._stackCnt.text = string.Format( Localization.Localize("GUILD57"), book.count );      // 보유수 : {0}

                    break;
                }
            }

            _stackCountGroup._gameObject.SetActive(true);
            
            // In both branches below, the button is enabled only for a manager whose guild owns at
            // least one book; others get the notice and a disabled button. The tile only changes
            // which notice text is used.
            GuildBattleFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(_selectTileIndex);
            if (null != tile)
            {
                if( tile.IsMyTeamTile ) 
	                _noticeLabel.text = Localization.Localize("GUILD_OCCUPY_20");
				else
					_noticeLabel.text = Localization.Localize("GUILD_OCCUPY_46");
                _noticeSprite.width =  _noticeLabel.width + NOTICE_SPRITE_OFFSET;
                if (FriendManager.instance.myData.guildData.isManagerGrade )
                {
                    _noticeObject.SetActive(false);
                    if (Monster.TManager<MagicBookManager>.Instance.CountOurMagicBook() <= 0)
                    {
                        button.isEnabled = false;
                    }
                    else
                    {
                        button.isEnabled = true;
                    }
                        
                }
                else
                {
                    _noticeObject.SetActive(true);
                    button.isEnabled = false;
                }          
            }
            else
            {
                _noticeLabel.text = Localization.Localize("GUILD_OCCUPY_49");                
                _noticeSprite.width =  _noticeLabel.width + NOTICE_SPRITE_OFFSET;
                if (FriendManager.instance.myData.guildData.isManagerGrade)
                {
                    _noticeObject.SetActive(false);
                    if (Monster.TManager<MagicBookManager>.Instance.CountOurMagicBook() <= 0)
                    {
                        button.isEnabled = false;
                    }
                    else
                    {
                        button.isEnabled = true;
                    }

                }
                else
                {
                    _noticeObject.SetActive(true);
                    button.isEnabled = false;
                }  
            }
        }
    }

    void OnEnable()
    {
        if( false == SharedData.nowShowBattleFiledMainPopupList.Contains(this) )
        {
            SharedData.nowShowBattleFiledMainPopupList.Add(this);
        }
    }
    
    void OnDisable()
    {
        if(SharedData.nowShowBattleFiledMainPopupList.Contains(this))
        {
            SharedData.nowShowBattleFiledMainPopupList.Remove(this);
        }
    }

    void Update()
    {
        // The duration is only read here. When it reaches 0, RefreshDetail re-runs
        // ChangeButtonState, which no longer sets _currSelectMagicBook, so the updates stop.
        if( null != _currSelectMagicBook )
        {
            _abilityDuration.text = string.Format( Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(_currSelectMagicBook.duration));
            if( _currSelectMagicBook.duration <= 0 )
            {
                RefreshDetail( _selectedBookIndex );
            }            
        }
    }

    public void Close()
    {
        OnClose();
    }
    
    /// <summary>
    /// Removes the escape entry and every listener this window registered, then lets the base class
    /// hide it.
    /// </summary>
    protected override void OnClose()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        EventManager.RemoveEventListener(this);
        base.OnClose();
    }

    void RefreshMagicBookGrid(ref List<object> a_magicBookData)
    {
        _grid.Clear();
        _grid.SetDataList(_prefab, a_magicBookData);

        //처음 인스턴스 했을 때 프로퍼티 다 설정해준 다음 마법 책이 추가됐을 때 마법 책의 프로퍼티를 설정해 준다.
        //이벤트는 강제로 설정하기 위해 넘어온 타일의 마법의 책이 있으면 강제 선택하고 없으면 첫 번째 마법의 책을 선택한다.
        StopCoroutine("InitSelectedItem");
        // Stopping before starting leaves only one pending InitSelectedItem when the grid is
        // rebuilt more than once before the next frame.
        StartCoroutine("InitSelectedItem");
    }

    IEnumerator InitSelectedItem()
    {
        // Waits one frame so the grid's new children exist before they are searched.
        yield return null;
        

        for (int i = 0; i < _grid.GetChildList().Count; i++)
        {
            Transform tf = _grid.GetChild(i);
            if (null != tf)
            {
                GuildMagicBookSlot firstSlot = tf.GetComponentInChildren<GuildMagicBookSlot>();

                // Clicking the matching slot raises the detail, slot-selected and index events,
                // which highlight it and refresh the panel; if no slot matches, nothing in the
                // grid is selected.
                if (null != firstSlot && firstSlot.bookIndex == _selectedBookIndex)
                {
                    firstSlot.OnClickDetail();                    
                }
            }
        }
    }

    void RefreshDetail(int a_selectedIndex)
    {
        // Cleared first so that a book without a running ability stops the timer;
        // ChangeButtonState sets it again if needed.
        _currSelectMagicBook = null;
                
        MagicBookTable magicBookTable = Monster.TManager<MagicBookManager>.Instance.MagicBookTableFindIndex(a_selectedIndex);

        // An unknown index, such as -1 from an empty list, leaves the panel and buttons untouched.
        if (null != magicBookTable)
        {
            string icon = string.Empty;
            CommonUtil.GuildMagicBookAttackType_LargeIcon((E_MAGICBOOK_GROUP)magicBookTable.group, magicBookTable.name, ref icon, ref _magicBookName);
            
            if( (bool)_magicBookImage )
            {
                _magicBookImage.LoadTexture(icon, CommonUtil.GetAlphaTexturePath(icon));
            }

            _desc1.text = string.Format(magicBookTable.desc1);

            // Books with duration 0 use a one-argument format with desc2 only; the others also
            // fill in the duration.
            if ( magicBookTable.duration == 0 )
                _desc2.text = string.Format(Localization.Localize("GUILD_OCCUPY_09"), magicBookTable.desc2);				//치유{0}
            else
                _desc2.text = string.Format(Localization.Localize("GUILD_OCCUPY_08"), magicBookTable.desc2, magicBookTable.duration);

            _selectedBookIndex = a_selectedIndex;
            
            ChangeButtonState(a_selectedIndex);
        }
    }

    [NGUIEventHandler]
    public void MagicBookSelect()
    {
        // Passes this window's object and "OnClose" to the popup, together with the marble flag,
        // which decides the popup's request.
        AbstractPopupUI<GuildMagicBookPopup>.instance.Show( E_MB_POPUP_TYPE.eMPT_SELECT, _selectTileIndex, _selectedBookIndex, _isMarble, this.gameObject, "OnClose");
    }

    [NGUIEventHandler]
    void UseMagicBook()
    {
        MagicBookTable magicBookTable = Monster.TManager<MagicBookManager>.Instance.MagicBookTableFindIndex(_selectedBookIndex);

        if (null != magicBookTable)
        {
            // Remote books hide this window without closing it, so its listeners stay. They also
            // close any open tile popup and switch the battlefield to tile selection for this
            // book.
            if (MAGICBOOK_TYPE.REMOTE == (MAGICBOOK_TYPE)magicBookTable.type)
            {
                Monster.TManager<GuildBattleFieldManager>.Instance.SelectTileMode = BF_SELECT_TILE_MODE.MAGIC_BOOK;
                SetVisible(false);

                if (AbstractPopupUI<GuildBattleFieldTilePopup>.IsShow())
                    AbstractPopupUI<GuildBattleFieldTilePopup>.instance.OnClickClose();

                EventManager.SendEvent(GlobalEvents.UI_GUILD_MAGICBOOK_SELECTTILE_MODE, true, _selectedBookIndex);
            }
            else if (MAGICBOOK_TYPE.PARTY == (MAGICBOOK_TYPE)magicBookTable.type)
            {
                // Party books need no tile, so the popup gets tile index 0.
                AbstractPopupUI<GuildMagicBookPopup>.instance.Show(E_MB_POPUP_TYPE.eMPT_USE, 0, _selectedBookIndex, _isMarble);
            }
        }
    }

    void RefreshUI()
    {
        List<object> magicBookList = new List<object>();

        if (E_MAGICBOOK_MODE.eMA_SELECT == _eMBMode)
        {
			if(_isMarble) 
			{
				GwMagicBookInfo magicBookList_gw = Monster.TManager<MagicBookManager>.Instance.GetMagicBookInfo_Our();
				// The marble list is built only when our guild's marble select list has entries;
				// otherwise the grid is empty.
				if(magicBookList_gw != null && magicBookList_gw.marble_magic_book_select_list.Count > 0)
				{
					List<MagicBookTable> magicBookTables = Monster.TManager<MagicBookManager>.Instance.GetMagicBookTable();
					if(null != magicBookTables)
					{
						for (int i = 0; i < magicBookTables.Count; i++)
						{
							MagicBookTable book = magicBookTables[i];
			
							// Marble mode lists every table row with lv3 equal to 1, regardless of
							// _group.
							if (null != book &&  book.lv3 == 1 )
							{
								if (_selectedBookIndex == -1)
								{
									_selectedBookIndex = book.index;
								}
								// A stack count of zero makes each slot show no count.
								book.stackCount = 0;
								magicBookList.Add( book );
							}
						}
					}
				}
			}
			else
			{
				List<MagicBookTable> magicBookTables = Monster.TManager<MagicBookManager>.Instance.GetMagicBookTable();
				if (null != magicBookTables)
				{
					for (int i = 0; i < magicBookTables.Count; i++)
					{
						MagicBookTable book = magicBookTables[i];
		
						if (null != book && book.group == _group)
						{
							if (_selectedBookIndex == -1)
							{
								_selectedBookIndex = book.index;
							}
							book.stackCount = 0;
							magicBookList.Add(book);
						}
					}
				}
			}

            _title.text = Localization.Localize("GUILD_OCCUPY_04");
            if( _isMarble )
                _subTitle.text = Localization.Localize("GUILD_OCCUPY_22"); //사원으로 가는 길에 사용 가능
            else
                _subTitle.text = string.Empty;
        }
        else
        {
            List<MagicBookTable> magicBookTables = Monster.TManager<MagicBookManager>.Instance.GetMagicBookTable();

            GwMagicBookInfo magicBookList_gw = Monster.TManager<MagicBookManager>.Instance.GetMagicBookInfo_Our();
            List<GwMagicBook> magicBook_gw = magicBookList_gw.magic_book_list;
                        
            // A previous selection that is not in the table is dropped, so the first owned book
            // becomes the selection.
            MagicBookTable magicBookFind = magicBookTables.Find( delegate(MagicBookTable x) { return x.index == _selectedBookIndex; } );
                        
            if (null == magicBookFind)
                _selectedBookIndex = -1;

            int totalStackCount = 0;

            // Each owned entry maps its magic_id to a table row, which takes the owned count, and
            // entries with no table row are skipped; owned counts of 2 and 3 give a subtitle total
            // of 5.
            for (int i = 0; i < magicBook_gw.Count; i++)
            {
                GwMagicBook magicBook = magicBook_gw[i];

                if (null != magicBook)
                {
                    MagicBookTable temp = magicBookTables.Find(delegate(MagicBookTable x) { return x.index == magicBook.magic_id; });

                    if (null != temp)
                    {
                        if (_selectedBookIndex == -1)
                        {
                            _selectedBookIndex = temp.index;
                        }
                        temp.stackCount = magicBook.count;
                        magicBookList.Add(temp);

                        totalStackCount += magicBook.count;
                    }
                }
            }
            _title.text = Localization.Localize("GUILD_OCCUPY_21");
            _subTitle.text = string.Format(Localization.Localize("GUILD_OCCUPY_14"), totalStackCount);
            
            // With no owned books, the empty right panel is shown and non-managers see the notice.
            if(magicBook_gw.Count > 0)
            {
                _rightDefaultObject.gameObject.SetActive(true);
                _rightEmptyObject.gameObject.SetActive(false);
            }
            else
            {
                _rightDefaultObject.gameObject.SetActive(false);
                _rightEmptyObject.gameObject.SetActive(true);
                if (FriendManager.instance.myData.guildData.isManagerGrade)
                {
                    _noticeObject.SetActive(false);
                }
                else
                {
                    _noticeObject.SetActive(true);
                }
            }
        }		
                
        // Places the subtitle 15 units after the title: a title at x -200 with width 180 puts it
        // at -5.
        float subTitlePos = _title.cachedGameObject.transform.localPosition.x;
        subTitlePos += _title.width + 15 ;
        _subTitle.cachedGameObject.transform.SetLocalPositionX( subTitlePos );
        
        // Grid first, then the detail panel for the selection chosen above.
        RefreshMagicBookGrid(ref magicBookList);
        RefreshDetail(_selectedBookIndex);
    }
    #endregion
}
