/*
 * Shows one owned pet on the lobby character info page and handles locking and selling it.
 * SetData, or an enable followed by the next Update, calls UpdateUI. UpdateUI draws the
 * background, model, name, exp bar, grade, enchant level, rarity, attack type and skills, then
 * calls UpdateLockStatus, which rebuilds the right-hand buttons and the lock sprite from the same
 * PetData. The lock button sends a toggle request; its reply updates PetData.locked and redraws.
 * The sell button runs client-side checks and one or two confirm popups, then sends a sell request
 * whose reply removes the pet, broadcasts UI events and closes the info view. Server replies are
 * read token by token with LitJson.
 */
using System.Text;
using UnityEngine;
using LitJson;

public class MyPetInfo : MyCharacterBaseInfo, Monster.IEventListener
{
    /// <summary>
    /// Each value is the index of its button in _rightButton. RightButtonOff and UpdateRightButtons
    /// skip any index at or beyond the array length, and any null slot, so a shorter array just
    /// leaves the missing buttons out.
    /// </summary>
    private enum MYPETINFO_BUTTON_TYPE
    {
        EVOLVE            = 0,
        ENCHANT           = 1,
        ENCHANT_UNIQUE    = 2,
        EVOLVE_RAREGRADE  = 3,
        OPTION_CHANGE     = 4,
        AWAKE             = 5,
        END               = 6,
    }

    //--------------------------------------------------
    //--
    //--	page Param
    //--
    //--------------------------------------------------
    //--
    //--	lobby-character-info-pet 이름
    //--   : NGUI interface로 생성된 Prefab.
    //--
    //--------------------------------------------------

    public LobbyCharacterView _characterView;
    public UITexture _backBGTexture;
    public UIImageGauge _gradeGauge;
    public UILabel _enchantLabel;
    public UILabel _rareLabel;
    public UIAtkTypeIcons _attackTypeIcon;
    public UIButton _sellbtn;
    public PetSkillIcons _skillIcons;
    public ToggleSprite _lockSprite;
    /// <summary>
    /// Indexed by MYPETINFO_BUTTON_TYPE, not by position on screen.
    /// </summary>
    public UIButton[] _rightButton;
    public ParticipantInfo participantBtn;
    public GameObject _lockObject;

    /// <summary>
    /// The pet on display. Every draw and request reads it, and onSuccessUpdatePetLock writes its
    /// locked flag.
    /// </summary>
    private PetData _petData;

    //--------------------------------------------------
    //--
    //--	public param
    //--
    //--------------------------------------------------

    public PetData petData
    {
        get { return _petData; }
        set { _petData = value; }
    }

    /// <summary>
    /// Redraws at once. The enable-driven redraw in Update is a separate path, and both read the
    /// same petData.
    /// </summary>
    public void SetData(PetData data)
    {
        petData = data;
        UpdateUI();
    }

    //--------------------------------------------------
    //--
    //--	page Method
    //--
    //--------------------------------------------------

    //NGUI 버튼의 기본색상
    static Color BUTTON_DISABLE_COLOR = new Color32(148, 148, 148, 255);
    /// <summary>
    /// Disabled buttons get grey (148,148,148) as both their default and hover colour, and enabled
    /// ones get white; UpdateRightButtons picks between the two.
    /// </summary>
    static Color BUTTON_ENABLE_COLOR = Color.white;

    /// <summary>
    /// Marks a redraw for the next Update, so the panel refreshes once each time it is shown, even
    /// if SetData ran while it was hidden.
    /// </summary>
    protected virtual void OnEnable()
    {
        update_ = true;
    }

    protected virtual void OnDisable()
    {
        // Hands the view character 0, with the same flags UpdateUI uses, in place of the pet's own
        // character.
        _characterView.LoadCharacter(CHARACTER_INFO_KIND.PET, 0, false, false, 0);
    }


    /// <summary>
    /// Runs UpdateUI at most once per raised flag; the flag is cleared before drawing.
    /// </summary>
    protected override void Update()
    {
        if (update_ == false)
        {
            return;
        }
        update_ = false;

        UpdateUI();
    }

    /// <summary>
    /// With no pet set, nothing is drawn. Optional widgets are null-checked, and the lock and
    /// button state is drawn last through UpdateLockStatus.
    /// </summary>
    private void UpdateUI()
    {
        if (petData == null)
        {
            return;
        }
        _backBGTexture.mainTexture = CommonUtil.GetCharacterBackGroundTexture(petData.character);
        _characterView.LoadCharacter(CHARACTER_INFO_KIND.PET, _petData.character, false, false, 0);

        if (nameLabel != null)
        {
            nameLabel.text = CharacterDataManager.GetCharacterName(petData.character, 0);
        }

        UpdateExpGuage();

        if (_gradeGauge != null)
        {
            _gradeGauge.SetCountForCharacterGrade(petData.character, 1.0f);
        }
        if (_enchantLabel != null)
        {
            // COMMON8 is a format string that takes the enchant level as {0}.
            _enchantLabel.text = string.Format(Localization.Localize("COMMON8"), _petData.enchant_lv);
        }
        if (_rareLabel != null)
        {
            _rareLabel.text = CommonUtil.GetPetRareString(_petData.rare_grade);
        }
        if (_attackTypeIcon != null)
        {
            _attackTypeIcon.petAttackType = petData.petAttackType;
        }
        _skillIcons.SetData(_petData, MyCharacterSkillIcons.eSKILL_VIEW_FLAG.ALL);

        UpdateLockStatus();
    }


    /// <summary>
    /// Fills the exp bar with enchant points divided by the exp needed for the next enchant level.
    /// Example: enchant_lv 3, enchant_pnt 30 and GetMaxExp(grade, 4) giving 120 yield 0.25, shown
    /// as "25%". Because of FloorToInt, 0.999 shows "99%", not 100.
    /// </summary>
    protected override void UpdateExpGuage()
    {
        // 60% ▒▒▒▒▒▒▒▒▒▒▒ 60%
        if (expGauge != null && expLabel != null)
        {
            SetExpGuageVisible(true);
            // At the normal enchant cap, a unique pet still below PET_SPRITE_MAX_ENCHANT_LV shows
            // an empty bar at 0% because it can keep enchanting. Any other pet at the cap shows a
            // full bar labelled MAX.
            if (petData.enchant_lv >= CommonConst.PET_MAX_ENCHANT_LV)
            {
                //팻 각성
                if (petData.rare_grade == PET_RARE_GRADE.UNIQUE && petData.enchant_lv < CommonConst.PET_SPRITE_MAX_ENCHANT_LV)
                {
                    expGauge.value = 0f;
                    expLabel.text = "0%";
                }
                else
                {
                    expGauge.value = 1.0f;
                    expLabel.text = "MAX";
                }
            }
            else
            {
                int empty;
                // The return value of GetMaxExp is ignored; only the out value is used as the
                // divisor.
                PetEnchantExpDataManager.instance.GetMaxExp(petData.grade, petData.enchant_lv + 1, out empty);

                float value = (float)petData.enchant_pnt / (float)empty;

                expGauge.value = value;
                expLabel.text = Mathf.FloorToInt(value * 100f) + "%";
            }
        }
    }
    /// <summary>
    /// First hides the five level-up buttons. Then it shows at most one of AWAKE, EVOLVE_RAREGRADE
    /// and EVOLVE, and one of ENCHANT_UNIQUE and ENCHANT, greying out any whose requirement is not
    /// met. OPTION_CHANGE is shown only while the player owns option change material, and the sell
    /// button follows the lock.
    /// </summary>
    protected virtual void UpdateRightButtons()
    {
        if (_rightButton == null)
        {
            return;
        }
        RightButtonOff();
     
        int rightButtonLength = _rightButton.Length;
        bool isAwakeAble = CharacterDataManager.isPetAwakeAbleStatus(_petData.character);

        // 각성하기 버튼
        if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.AWAKE 
            && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE])
        {
            // Pets already at AWAKE rarity, or that CharacterDataManager reports as able to awake,
            // get the awake button instead of either evolve button.
            if (_petData.rare_grade == PET_RARE_GRADE.AWAKE || isAwakeAble)
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE].gameObject.SetActive(true);
                //등급이 최대고 최대 강화렙까지 되었을때 강화 버튼 활성화
                bool enable = (!_petData.locked && (CommonConst.PET_SPRITE_MAX_ENCHANT_LV == _petData.enchant_lv));

                // Awake is coloured as usable only when the pet is unlocked and enchant_lv equals
                // PET_SPRITE_MAX_ENCHANT_LV.
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE].defaultColor = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE].hover = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);

                // locked 상태이면 lock 제외한 모든 버튼 disable 인데 NGUI 버튼에서는
                // active 가 컨트롤 안되어서 컬러를 지우고 툴팁만 표시되도록한다
                // 그리고 토글 상태일수 있으니 강제로 해제한다
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE].isEnabled = !_petData.locked;
            }
            else
            {
                // Grade decides which evolve button shows: EVOLVE_RAREGRADE at PET_MAX_GRADE,
                // EVOLVE below it.
                bool isMaxGrade = (CommonConst.PET_MAX_GRADE == _petData.grade ? true : false);

                // 펫 일반 진화 버튼
                if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE
                    && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE] && isMaxGrade)
                {
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE].gameObject.SetActive(true);

                    //언락은 진화 불가
                    bool enable = (PET_RARE_GRADE.UNIQUE != _petData.rare_grade && CommonConst.PET_MAX_ENCHANT_LV == _petData.enchant_lv && !_petData.locked);

                    // Rarity evolve is usable only for a non-unique, unlocked pet at
                    // PET_MAX_ENCHANT_LV.
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE].defaultColor = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE].hover = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);

                    // locked 상태이면 lock 제외한 모든 버튼 disable 인데 NGUI 버튼에서는
                    // active 가 컨트롤 안되어서 컬러를 지우고 툴팁만 표시되도록한다
                    // 그리고 토글 상태일수 있으니 강제로 해제한다
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE].isEnabled = !_petData.locked;

                }
                // 펫 진화 버튼
                if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.EVOLVE 
                    && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE] && !isMaxGrade)
                {
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE].gameObject.SetActive(true);

                    // Grade evolve needs the normal enchant cap and an unlocked pet. A grade below
                    // the max is already implied, since this branch runs only when isMaxGrade is
                    // false.
                    bool enable = (_petData.grade < CommonConst.PET_MAX_GRADE && _petData.enchant_lv == CommonConst.PET_MAX_ENCHANT_LV && !_petData.locked);

                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE].defaultColor = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE].hover = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);

                    // locked 상태이면 lock 제외한 모든 버튼 disable 인데 NGUI 버튼에서는
                    // active 가 컨트롤 안되어서 컬러를 지우고 툴팁만 표시되도록한다
                    // 그리고 토글 상태일수 있으니 강제로 해제한다
                    _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE].isEnabled = !_petData.locked;
                }
            }
        }
        // 유니크 강화 버튼
        bool isUnique =((_petData.rare_grade == PET_RARE_GRADE.UNIQUE) && (CommonConst.PET_MAX_ENCHANT_LV <= _petData.enchant_lv) ? true : false);
        // isUnique (unique rarity at or past the normal cap) picks ENCHANT_UNIQUE over ENCHANT, so
        // one takes the other's place. These two buttons are coloured by enchant level alone.
        if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE
            && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE] && isUnique)
        {
            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE].gameObject.SetActive(true);

            // Usable until the unique cap PET_SPRITE_MAX_ENCHANT_LV is reached.
            bool enable = _petData.enchant_lv < CommonConst.PET_SPRITE_MAX_ENCHANT_LV;

            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE].defaultColor = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE].hover = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
        }

        // 강화 버튼
        if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.ENCHANT 
            && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT] && !isUnique)
        {
            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT].gameObject.SetActive(true);

            // Usable until the normal cap PET_MAX_ENCHANT_LV is reached.
            bool enable = _petData.enchant_lv < CommonConst.PET_MAX_ENCHANT_LV;

            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT].defaultColor = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
            _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT].hover = (enable ? BUTTON_ENABLE_COLOR : BUTTON_DISABLE_COLOR);
        }
        // 옵션 변경권 버튼
        if (rightButtonLength > (int)MYPETINFO_BUTTON_TYPE.OPTION_CHANGE 
            && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.OPTION_CHANGE])
        {
            // RightButtonOff does not touch this slot; its visibility is set only here, from the
            // owned material count.
            int materialqty = FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_PET_OPTIONCHANGE,
                                                                           EnchantMaterialSubType.eMST_ENCHANT_PET_OPTIONCHANGE);

            //옵션 변경권이 없으면 버튼을 표시하지 않는다.
            _rightButton[(int)MYPETINFO_BUTTON_TYPE.OPTION_CHANGE].gameObject.SetActive((materialqty > 0) ? true : false);
        }

        if (null != _sellbtn)
        {
            // OnClickSellPet reads _sellbtn.enabled as its can-sell flag, so this line is what
            // stops a locked pet from being sold on the client.
            _sellbtn.enabled = (!petData.locked);
            _sellbtn.SetState(petData.locked ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
        }

        if (null != participantBtn)
        {
            // Binds the participant info to this pet's csn.
            participantBtn.SetCharacter(petData.csn, CHARACTER_INFO_KIND.PET);
        }
    }

    /// <summary>
    /// Hides AWAKE, EVOLVE_RAREGRADE, EVOLVE, ENCHANT_UNIQUE and ENCHANT, each only if its index is
    /// within the array and its slot is not null. An empty array does nothing.
    /// </summary>
    private void RightButtonOff()
    {
        // 배열 수로 후크될 버튼 구분함. 위치 변경 되어도 영향 없음.
        int btnLength = _rightButton.Length;
        if (btnLength > 0)
        {
            if(btnLength > (int)MYPETINFO_BUTTON_TYPE.AWAKE && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE])
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.AWAKE].gameObject.SetActive(false);
            }
            if (btnLength > (int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE])
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE_RAREGRADE].gameObject.SetActive(false);
            }
            if (btnLength > (int)MYPETINFO_BUTTON_TYPE.EVOLVE && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE])
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.EVOLVE].gameObject.SetActive(false);
            }
            if (btnLength > (int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE])
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT_UNIQUE].gameObject.SetActive(false);
            }
            if (btnLength > (int)MYPETINFO_BUTTON_TYPE.ENCHANT && null != _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT])
            {
                _rightButton[(int)MYPETINFO_BUTTON_TYPE.ENCHANT].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called after a lock change as well as from UpdateUI. Sprite index 1 shows while the pet is
    /// locked, and 0 otherwise.
    /// </summary>
    private void UpdateLockStatus()
    {
        UpdateRightButtons();
        if (_lockSprite != null)
        {
            _lockSprite.ChangeSprite(_petData.locked ? 1 : 0);
        }
    }

    /// <summary>
    /// Shows _lockObject with msg on its first child label and restarts its alpha tween from the
    /// beginning, so a second notice replays the fade instead of continuing the old one.
    /// </summary>
    protected virtual void ShowNotice(string msg)
    {
        if (null != _lockObject)
        {
            _lockObject.SetActive(true);

            UILabel lbl = _lockObject.GetComponentInChildren<UILabel>();
            if( lbl != null )
            {
                lbl.text = msg;
            }

            TweenAlpha tween = _lockObject.GetComponent<TweenAlpha>();
            if( tween != null )
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }

    /// <summary>
    /// Hides the notice shown by ShowNotice.
    /// </summary>
    [NGUIEventHandler]
    private void HideLockStateNotice()
    {
        if(null != _lockObject)
        {
            _lockObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the lock; SendUpdatePetLock flips the current state.
    /// </summary>
    [NGUIEventHandler]
    private void OnClickLockPet()
    {
        // Send UpdatePetLock
        SendUpdatePetLock();
    }

    /// <summary>
    /// Checks run in this order, and the first match shows its message and stops: field deck, PvP
    /// storage (index above -1), arena defence, guild battle, battlefield deck, boss raid. Rare and
    /// unique pets then get a warning before the normal price confirmation, and other pets go
    /// straight to it. A locked pet shows a tooltip at the button instead.
    /// </summary>
    [NGUIEventHandler]
    private void OnClickSellPet()
    {
        // 판매하기 버튼
        if (null != _sellbtn)
        {
            // 판매 가능한 펫인가?
            if (_sellbtn.enabled)
            {
                if (FriendManager.instance.IsUsingDeckPet(_petData.csn))
                {
                    // 현재 장착중인 펫입니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR239"));
                }
                else if (SharedData.GetMyPetPvPStorageIndex(_petData.csn) > -1)
                {
                    // 펫이 PVP 덱에 설정 중입니다. 설정 해제 후 시도바랍니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR234"));
                }
                else if (true == FriendManager.instance.IsArenaDefenceDeckPet(_petData.csn))
                {
                    // 아레나 방어덱이 해당 펫을 장착중입니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR233"));
                }
                else if (true == GuildBattle.GuildBattleData.instance.IsUsingPet(_petData))
                {
                    // 현재 길드전에 사용중인 펫입니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR232"));
                }
                else if (FriendManager.instance.IsBattleFieldDeckPet(_petData.csn))
                {
                    // 현재 유니온에 장착중입니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR235"));
                }
                else if (SharedData.IsContainsBossRaidDeckPetCSN(_petData.csn, -1))
                {
                    //현재 보스레이드에 장착해서 판매할 수 없습니다.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR260"));
                }
                else if (PET_RARE_GRADE.RARE == _petData.rare_grade || PET_RARE_GRADE.UNIQUE == _petData.rare_grade)
                {
                    // 레어 / 유니크 펫은 경고 팝업을 먼저 띄운다.
                    string message = string.Empty;
                    string lv = string.Empty;
                    // Example: enchant_lv 5 gives "+5", wrapped in colour markup for LOBBY111. At
                    // level 0 that part is left out entirely.
                    lv = string.Format("+{0}", _petData.enchant_lv);

                    message = string.Format(
                        Localization.Localize("LOBBY111"),
                        CommonUtil.GetCharacterGradeName(_petData.grade),
                        _petData.name,
                        (_petData.enchant_lv > 0 ? "[00FFFF]" + lv + "[-] " : string.Empty),
                        _petData.price);

                    // Confirming calls CheckSellWarningPopup by name, and that method asks the
                    // usual price question, so rare and unique pets need two confirmations.
                    PopupUI.instance.ShowOkCancel(message, this.gameObject, "CheckSellWarningPopup");
                }
                else
                {
                    // 정상 경로
                    PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY10"), _petData.name, _petData.price), this.gameObject, "SendSellPet");
                }
            }
            else
            {
                // 잠겨있는 펫 혹은 아이템은 'X' 버튼 누르면 잠겨있는 펫또는 아이템은 판매할수 없습니다. 라는 문구가 표시 됩니다.
                // 적용범위 : 펫 판매, 아이템 판매, 아이템 추가판매
                // 현재 잠겨있는 펫은 판매가 불가능합니다
                TooltipUI.Show(string.Empty, Localization.Localize("CHARACTER_LOCK_TOOLTIP06"), _sellbtn.gameObject.transform.position.x, _sellbtn.gameObject.transform.position.y);
            }
        }
    }

    /// <summary>
    /// Second popup of the rare and unique path. Its OK calls SendSellPet, the same as on the
    /// normal path.
    /// </summary>
    void CheckSellWarningPopup()
    {
        PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("LOBBY10"), _petData.name, _petData.price), this.gameObject, "SendSellPet");
    }
    /// <summary>
    /// Sends one pet's csn in src_pet_nos. The reply goes to onSuccessPackageSell or
    /// onErrorPackageSell, which are named by string.
    /// </summary>
    void SendSellPet()
    {
        // 판매하기 패킷 보내기
        StringBuilder sb = new StringBuilder();
        sb.Append("sellpetmultiple?sid=");
        sb.Append(FriendManager.instance.myData.sid);
        sb.Append("&src_pet_nos=");
        sb.Append(petData.csn);
        WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessPackageSell", "onErrorPackageSell", false, false, true);
    }

    /// <summary>
    /// Reads the reply as a token stream and acts on property names at any depth. success_list ids
    /// are removed from the player's pets, fail_list ids are only logged, coin replaces the coin
    /// total, and president is handed to FriendManager. Afterwards it fires UI_UPDATE and the
    /// reposition event, plays the sale sound, logs the sale, refreshes ability data and closes the
    /// pet info.
    /// </summary>
    void onSuccessPackageSell(string data)
    {
        JsonReader reader = new JsonReader(data);
        long petCSN = 0;
        PetData curPetData = null;
        while (reader.Read())
        {
            if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "success_list"))
                {
                    // Reads the array up to its end token, skipping the start token and zero ids.
                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayEndToken(reader))
                            break;
                        if (JsonUtil.IsArrayStartToken(reader))
                            continue;
                        petCSN = JsonUtil.GetValueLong(reader);
                        if (petCSN == 0)
                            continue;
                        // The pet is looked up before RemoveMyPet so that its fields are still
                        // available for the sale log below.
                        curPetData = FriendManager.instance.GetMyPetData(petCSN);
                        FriendManager.instance.RemoveMyPet(petCSN);
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "fail_list"))
                {
                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayEndToken(reader))
                            break;
                        if (JsonUtil.IsArrayStartToken(reader))
                            continue;
                        petCSN = JsonUtil.GetValueLong(reader);
                        Debug.LogWarning("csn :" + petCSN + " ===== all sell fail list.");
                    }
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

        // UI Update
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

        //판매후 캐릭터 인덱싱을 해준다.
        CustomEventObj ce = new CustomEventObj(CustomEventObj.UI_SELL_REPOSITION_CHARACTERLIST);
        // petCSN is the last id read from either list, so with one pet sold and an empty fail list
        // it is that pet's csn.
        ce.arguments.Add("csn", petCSN);
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(ce);

        AudioManager.PlaySFX("sale");

        // AceLog
        if (curPetData != null)
        {
            // Logged only when a success_list id was found among the player's pets.
            CyraVan.PetSell(curPetData.csn, curPetData.character, curPetData.grade, (int)curPetData.rare_grade);
        }

        //어빌리티 데이터 초기화
        CharacterAbliltyDataManager.Instance.SetAbliltyRefresh();
        PetInfoManage.Close();
    }
    /// <summary>
    /// Maps each server error code to a localized popup. Any other code is logged and shown through
    /// ERROR4 with the code, and dismissing that popup calls LoadTitle.
    /// </summary>
    void onErrorPackageSell(string error)
    {
        if ("locked-pet".Equals(error))
            PopupUI.instance.ShowOk(Localization.Localize("ERROR227")); // 잠금화살표가 있는 펫입니다.
        else if ("euipped-pet" == error)
        {
            // 현재 장착중인 펫입니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR228"));
        }
        else if ("not-exists-pet" == error)
        {
            // 펫정보가 존재하지 않습니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR216"));
        }
        else if ("rare_grade_rare" == error)
        {
            // 레어 펫은 판매가 불가능합니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR242"));
        }
        else if ("rare_grade_unique" == error)
        {
            // 유니크 펫은 판매가 불가능합니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR241"));
        }
        else if (true == error.Equals("pet-in-party"))
        {
            // 펫이 등록된 덱입니다. 해제 후 시도요망
            PopupUI.instance.ShowOk(Localization.Localize("ERROR239"));
        }
        else if (true == error.Equals("pet-in-arena-defense"))
        {
            // 아레나 방어덱이 해당 펫을 장착중입니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR233"));
        }
        else if (true == error.Equals("pet-in-pvp-deck"))
        {
            // 펫이 PVP 덱에 설정 중입니다. 설정 해제 후 시도바랍니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR234"));
        }
        else if (true == error.Equals("pet-in-capture-deck"))
        {
            // 현재 유니온에 장착중입니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR235"));
        }
        else if (true == error.Equals("pet-in-gb-deck"))
        {
            // 현재 길드전에 사용중인 펫입니다.
            PopupUI.instance.ShowOk(Localization.Localize("ERROR240"));
        }
        else if (true == error.Equals("max-coin"))
        {
            //액수 상한선을 초과하였습니다
            PopupUI.instance.ShowOk(Localization.Localize("ERROR256"));
        }
        else
        {
            Debug.LogError("response fail : " + error);
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
        }
    }
    /// <summary>
    /// Asks for the opposite of the current state: lock=0 when the pet is locked, lock=1 when it is
    /// unlocked.
    /// </summary>
    void SendUpdatePetLock()
    {
        StringBuilder sb = new StringBuilder(50);
        sb.Append("updatepetlock?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&pet_no=").Append(_petData.csn);
        sb.Append("&lock=").Append((_petData.locked ? 0 : 1));
        WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessUpdatePetLock", "onFailedUpdatePetLock", true, false, true);
    }
    /// <summary>
    /// Applies lock_yn only when the reply's pet_no matches the pet on display, so a reply for a
    /// pet that was swapped out in the meantime leaves this one untouched. Mission list updates in
    /// the reply are applied as they are read.
    /// </summary>
    void onSuccessUpdatePetLock(string data)
    {
        long pet_no = 0;
        bool locked = false;
        {
            JsonReader reader = new JsonReader(data);
            while (reader.Read())
            {
                if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "pet_no"))
                    {
                        pet_no = JsonUtil.GetValueLong(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
                    {
                        locked = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "mission_list"))
                    {
                        MissionManager.UpdateMissionList(reader, true, true);
                    }
                }
            }
        }
        // The notice is chosen from the lock state before the reply is applied.
        ShowNotice(_petData.locked ? Localization.Localize("CHARACTER_LOCK02") : Localization.Localize("CHARACTER_LOCK01"));
        if (petData.csn == pet_no)
            petData.locked = locked;        
        UpdateLockStatus();

        // Tells other views that the pet with this csn has changed.
        CustomEventObj ce = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
        ce.arguments.Add("csn", _petData.csn);
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(ce);
    }

    void onFailedUpdatePetLock(string error)
    {
        // invalid-request is ignored without a popup. Any other error is shown raw, and dismissing
        // it calls LoadTitle.
        if ("invalid-request" == error)
        {
        }
        else
        {
            PopupUI.instance.ShowOk(error, this.gameObject, "LoadTitle");
        }
    }
}
