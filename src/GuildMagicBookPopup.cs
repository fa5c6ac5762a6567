/*
 * Shows a single-book popup for a magic book found by index in the MagicBookManager table, in get,
 * select or use mode. Show stores the tile and book indices and fills the icon, title, button
 * labels and name text for the mode. It also binds Confirm and Cancel to mode-specific callbacks,
 * so Show must run before either button is pressed. The popup registers as an escape target when
 * shown and unregisters in Close. OnEnable and OnDisable keep it in the shared list of open
 * battlefield popups.
 */
using UnityEngine;
using Monster;

public class GuildMagicBookPopup :  AbstractPopupUI<GuildMagicBookPopup>, IEscapeListener
{
    public BundleTexture _texture;
    public UILabel _name;
    public UILabel _title;
    public UILabel _confirmLabel;
    public UILabel _cancelLabel;
    public CustomEffectComponent _effect;

    private int _tileIndex = -1;
    private int _bookIndex = -1;
    /// <summary>
    /// Table row kept from Show; the marble select and shortcut callbacks read it.
    /// </summary>
    private MagicBookTable _magicbookTable;
    /// <summary>
    /// Show sets these per mode, and Confirm and Cancel call them without a null check.
    /// </summary>
    private CallbackVoidFunc mCallbackOK;
    private CallbackVoidFunc mCallbackCancel;

    #region IEscapeListener
    public bool OnEscapeMessage()
    {
        Close();
        return true;
    }
    #endregion

    #region public
    /// <summary>A book that is not a marble's.</summary>
    public void Show(E_MB_POPUP_TYPE a_type, int a_tileIndex, int a_bookIndex)
    {
        Show(a_type, a_tileIndex, a_bookIndex, false);
    }

    public void Show(E_MB_POPUP_TYPE a_type, int a_tileIndex, int a_bookIndex, bool a_isMarble, GameObject a_eventListener = null, string a_methodName = "")
    {
        _tileIndex = a_tileIndex;
        _bookIndex = a_bookIndex;

        MagicBookTable magicbookTable = Monster.TManager<MagicBookManager>.Instance.MagicBookTableFindIndex(_bookIndex);

        // For an unknown book index, Show returns before OnShow, so the popup is not opened,
        // although the indices above are already overwritten.
        if (null == magicbookTable)
            return;

        _magicbookTable = magicbookTable;

        string icon = string.Empty;
        // Fills the icon path through ref and receives the _name label by ref; the mode branches
        // below then set _name.text.
        CommonUtil.GuildMagicBookAttackType_LargeIcon((E_MAGICBOOK_GROUP)magicbookTable.group, magicbookTable.name, ref icon, ref _name);

        _texture.LoadTexture(icon, CommonUtil.GetAlphaTexturePath(icon));
        
        if (E_MB_POPUP_TYPE.eMPT_GET == a_type)
        {
            _title.text = Localization.LocalizeStatic("GUILD_OCCUPY_25");
            _confirmLabel.text = Localization.Localize("RESULT_TEXT15");//받기
            _cancelLabel.text = Localization.Localize("COMMON1_static");//닫기
            // The name key is the group offset by 25, so group 2 reads GUILD_OCCUPY_27, followed
            // by the book name and " X1".
            _name.text = Localization.Localize("GUILD_OCCUPY_" + (magicbookTable.group + 25).ToString()) + magicbookTable.name + " X1";
            
            if (null != _effect)
                _effect.Play();
                        
            // Accepting a received book opens the select window in use mode for this book's group.
            mCallbackOK = new CallbackVoidFunc(ShortCutMagicBookUse);
            mCallbackCancel = new CallbackVoidFunc(Close);
            
            _effect.Play();
            AudioManager.PlaySFX("item_lottery_get", 0f, false);
        }
        else if (E_MB_POPUP_TYPE.eMPT_SELECT == a_type)
        {
            _title.text = Localization.LocalizeStatic("GACHASELECT2_static");
            _confirmLabel.text = Localization.Localize("GUILD_OCCUPY_19");//선택
            _cancelLabel.text = Localization.Localize("COMMON2_static");//취소
            _name.text = Localization.Localize("GUILD_OCCUPY_" + (magicbookTable.group + 25).ToString()) + magicbookTable.name + " X1";
            // Marble selection sends the table row's index, while the plain path sends the tile
            // and book indices.
            if ( a_isMarble )
                mCallbackOK = new CallbackVoidFunc(RequestSelectMagicBook_Marble);
            else
                mCallbackOK = new CallbackVoidFunc(RequestSelectMagicBook);
            mCallbackCancel = new CallbackVoidFunc(Close);
        }
        else if (E_MB_POPUP_TYPE.eMPT_USE == a_type)
        {
            _title.text = Localization.LocalizeStatic("NEWYEARDICE02_static");
            _confirmLabel.text = Localization.Localize("NEWYEARDICE02_static");
            _cancelLabel.text = Localization.Localize("COMMON2_static");
            // Type 1 books show the target tile instead: a label chosen by the tile's type, plus
            // the tile's name for the player's team. When no tile data exists, _name keeps its
            // earlier text.
            if(magicbookTable.type == 1 )
            {
                GuildBattleFieldTileData battleFiledData = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(_tileIndex);
                if( battleFiledData != null)
                {
                    _name.text = (battleFiledData.type == GUILD_BF_TILE.MAGIC ? Localization.Localize("GUILD_OCCUPY_18"):Localization.Localize("GUILD_OCCUPY_17"));//마법의 책:당신의 사원
                    if(Monster.TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.RED)
                        _name.text += " " + battleFiledData.name_R;
                    else
                       _name.text += " " + battleFiledData.name_B;
                }
            }
            else
                _name.text = Localization.Localize("GUILD_OCCUPY_" + (magicbookTable.group + 25).ToString()) + magicbookTable.name + " X1" + "\n" + Localization.Localize("GUILD_OCCUPY_29");//주의 문구
            mCallbackOK = new CallbackVoidFunc(RequestUseMagicBook);
            mCallbackCancel = new CallbackVoidFunc(Close);
        }
        // Registers for escape before showing. The listener and method name go to OnShow, and
        // GuildMagicBookSelect.MagicBookSelect passes its own object with "OnClose".
        LobbySceneBase.AddEscapeUI(this);
        OnShow(a_eventListener, a_methodName);
    }
    #endregion
    
    void OnEnable()
    {
        // The Contains check keeps the shared list free of duplicates when the popup is enabled
        // again.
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
    
    /// <summary>
    /// 마법 책 선택 요청
    /// </summary>
    void RequestSelectMagicBook()
    {
        Monster.TManager<GuildOccupyClient>.Instance.RequestTileMagicBookReward(_tileIndex, _bookIndex);
        Close();
    }
    
    /// <summary>
    /// 마블에서 마법 책 선택 요청
    /// </summary>
    void RequestSelectMagicBook_Marble()
    {
        // The first argument is fixed at 0, and the book is identified by its table index rather
        // than by _bookIndex.
        Monster.TManager<GuildOccupyClient>.Instance.RequestSelectMagicBook(0, _magicbookTable.index);
        Close();
    }
    
    /// <summary>
    /// 마법 책 사용 요청
    /// </summary>
    void RequestUseMagicBook()
    {
        //이미 사용해서 사용중인 마법의 책이 있으면 더이상 사용 불가
        if (Monster.TManager<MagicBookManager>.Instance.FindBookAbility(_bookIndex) != null)
        {
            //이미 버프 마법의 책을 사용중입니다.
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_01"), null, string.Empty);
            // Returns before Close, so the popup stays open behind the message.
            return;
        }

        Monster.TManager<GuildOccupyClient>.Instance.RequestUseMagicBook(_bookIndex, _tileIndex);
        Close();
    }
    /// <summary>
    /// 마법 책 선택창 호출
    /// </summary>
    void ShortCutMagicBookUse()
    {
        // Opens the list window in use mode for this book's group, not as marble, with tile index
        // -1.
        AbstractPopupUI<GuildMagicBookSelect>.instance.OpenMagicBook(E_MAGICBOOK_MODE.eMA_USE, _magicbookTable.group, false, -1);
        Close();
    }
    [NGUIEventHandler]
    void Confirm()
    {
        mCallbackOK();
    }

    [NGUIEventHandler]
    void Cancel()
    {
        mCallbackCancel();
    }

    /// <summary>
    /// Hides first, then drops the escape registration; Cancel and each successful confirm path end
    /// here.
    /// </summary>
    public void Close()
    {
        OnClose();
        LobbySceneBase.RemoveEscapeUI(this);
    }
}
