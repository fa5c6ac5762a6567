/*
 * Shows one of the player's characters in a party slot: icon, level, enchant, grade gauge,
 * equipment, strategy, attack type and ban mark. UpdateUI picks the character in one of two ways.
 * In PvP 4x4 and SilverStar it uses the deck CSN for slotIndex on PVPTeamManager's current tab;
 * otherwise it uses FriendManager's slot lookup. A missing character clears the slot. In the Ready
 * lobby in those two PvP modes, the slot also refreshes on UI_PVPMyCharacterSlotUpdate.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/ready/PVPMyCharacterSlot")]
public class PVPMyCharacterSlot : MonoBehaviour, Monster.IEventListener
{
    public UILabel lvLabel;
    public UILabel enchantLabel;
    public UISprite iconSprite;
    public UISprite strategySprite;
    public UIImageGauge gradeGauge;
    public UIAtkTypeIcons atkTypeSprite;
    public EquipmentGroup equipGroup;
    public StrategyGroup strategyGroup;
    public GameObject banMark;

    /// <summary>
    /// The party position, used for both the deck-CSN lookup and the FriendManager slot lookup.
    /// </summary>
    public int slotIndex;
    /// <summary>
    /// Caches the shown character; ClearUI sets it to null, and the info handlers do nothing while
    /// it is null.
    /// </summary>
    private CharacterData _data;

    void OnEnable()
    {
        if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP)
        {
            if (SharedData.pvpMode == PVP_Mode.PVPMode_4x4 || SharedData.pvpMode == PVP_Mode.SliverStar)
            {
                // The listener is bound by method name, so renaming UpdateUI breaks it.
                Monster.EventManager.AddEventListener(GlobalEvents.UI_PVPMyCharacterSlotUpdate, this, "UpdateUI");
            }
        }

        // A slot that held a character re-queries its data on re-enable, and an empty one is
        // cleared.
        if (_data != null)
        {
            UpdateUI();
        }
        else
        {
            ClearUI();
        }
    }

    public void ClearUI()
    {
        _data = null;

        if (null != iconSprite)
        {
            iconSprite.gameObject.SetActive(false);
        }
        if (null != lvLabel)
        {
            lvLabel.text = string.Empty;
        }
        if (null != enchantLabel)
        {
            enchantLabel.text = string.Empty;
        }
        // Hides every sprite under the gauge, which blanks all grade marks.
        UISprite[] gradeObjects = gradeGauge.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < gradeObjects.Length; ++i)
        {
            gradeObjects[i].cachedGameObject.SetActive(false);
        }
        if (null != strategyGroup)
        {
            // Hands the now-null _data to the strategy group before clearing it.
            strategyGroup.SetData(ref _data);
            strategyGroup.ClearUI();
        }
        if (null != equipGroup)
        {
            equipGroup.ClearUI();
        }
        if (null != strategySprite)
        {
            strategySprite.gameObject.SetActive(false);
        }
        if (null != atkTypeSprite)
        {
            atkTypeSprite.gameObject.SetActive(false);
        }

        if(banMark != null)
        {
            banMark.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Uses the same scene and mode conditions as the registration in OnEnable.
        if (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode(-1) == GameMode.PvP)
        {
            if (SharedData.pvpMode == PVP_Mode.PVPMode_4x4 || SharedData.pvpMode == PVP_Mode.SliverStar)
            {
                Monster.EventManager.RemoveEventListener(this);
            }
        }

        if(null != iconSprite)
        {
            iconSprite.gameObject.SetActive(false);
        }
        _data = null;
    }

    public void UpdateUI()
    {
        GameMode gameMode = SharedData.GetGameMode(-1);

        if (gameMode == GameMode.PvP && SharedData.pvpMode == PVP_Mode.PVPMode_4x4)
        {
            // The CSN comes from the deck of the currently selected team tab at this slot
            // position.
            long csn = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetCharacterCSN((int)PVPTeamManager.GetCurrTab(), slotIndex);

            _data = FriendManager.instance.GetMyCharListData(csn);

            if (_data == null)
            {
                ClearUI();
                return;
            }

            if (null != iconSprite)
            {
                iconSprite.gameObject.SetActive(true);

                // A positive skin index shows the skin's icon; otherwise the base character's icon
                // is shown.
                if (_data.skinIdx > 0)
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.skinIdx, _data.enchant_lv);
                }
                else
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.character, _data.enchant_lv);
                }
            }

            if (null != lvLabel)
            {
                lvLabel.text = string.Format(Localization.Localize("LOBBY90"), _data.level);
            }
            if (null != enchantLabel)
            {
                // The enchant label is hidden at enchant level 0. Training characters show a dan
                // string instead of "+n".
                enchantLabel.gameObject.SetActive(_data.enchant_lv > 0);
                if (_data.isTrainingCharacter)
                    enchantLabel.text = CharTrainingDataManager.GetDanString(_data.character, _data.enchant_lv);
                else
                    enchantLabel.text = string.Format("+{0}", _data.enchant_lv);
            }
            if (null != gradeGauge)
            {
                gradeGauge.SetCountForCharacterGrade(_data, 1.0f);
                if (_data.HasDarkEnchanted)
                    gradeGauge.SetDarkEnchant();
                else
                    gradeGauge.ResetColor();
            }

            if (null != equipGroup)
            {
                equipGroup.SetData(_data);
            }
            if (null != strategyGroup)
            {
                strategyGroup.SetData(ref _data);
            }
            if (null != atkTypeSprite)
            {
                atkTypeSprite.gameObject.SetActive(true);
                atkTypeSprite.attackType = _data.characterAttackType;
            }

            if (null != strategySprite)
            {
                strategySprite.gameObject.SetActive(true);
                strategySprite.spriteName = CommonUtil.GetSpriteByStrategyType(_data.strategyType);
            }

            if (banMark != null)
            {
                // Only 4x4 mode can show the ban mark, which is decided from the character and the
                // player's league grade.
                banMark.SetActive(CommonUtil.IsBanCharacterPvPCharacter(_data.character, FriendManager.instance.myData.pvp_league_grade));
            }
        }
        else if (gameMode == GameMode.PvP && SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            // SilverStar repeats the 4x4 display, except that the ban mark is always off.
            long csn = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetCharacterCSN((int)PVPTeamManager.GetCurrTab(), slotIndex);

            _data = FriendManager.instance.GetMyCharListData(csn);

            if (_data == null)
            {
                ClearUI();
                return;
            }

            if (null != iconSprite)
            {
                iconSprite.gameObject.SetActive(true);

                if (_data.skinIdx > 0)
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.skinIdx, _data.enchant_lv);
                }
                else
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.character, _data.enchant_lv);
                }
            }

            if (null != lvLabel)
            {
                lvLabel.text = string.Format(Localization.Localize("LOBBY90"), _data.level);
            }
            if (null != enchantLabel)
            {
                enchantLabel.gameObject.SetActive(_data.enchant_lv > 0);
                if (_data.isTrainingCharacter)
                    enchantLabel.text = CharTrainingDataManager.GetDanString(_data.character, _data.enchant_lv);
                else
                    enchantLabel.text = string.Format("+{0}", _data.enchant_lv);
            }
            if (null != gradeGauge)
            {
                gradeGauge.SetCountForCharacterGrade(_data, 1.0f);
                if (_data.HasDarkEnchanted)
                    gradeGauge.SetDarkEnchant();
                else
                    gradeGauge.ResetColor();
            }

            if (null != equipGroup)
            {
                equipGroup.SetData(_data);
            }
            if (null != strategyGroup)
            {
                strategyGroup.SetData(ref _data);
            }
            if (null != atkTypeSprite)
            {
                atkTypeSprite.gameObject.SetActive(true);
                atkTypeSprite.attackType = _data.characterAttackType;
            }

            if (null != strategySprite)
            {
                strategySprite.gameObject.SetActive(true);
                strategySprite.spriteName = CommonUtil.GetSpriteByStrategyType(_data.strategyType);
            }

            if (banMark != null)
            {
                banMark.SetActive(false);
            }
        }
        else
        {
            // Outside PvP 4x4 and SilverStar, the character comes from the slot index alone. This
            // branch does not touch strategySprite, so it keeps its previous state.
            _data = FriendManager.instance.GetMyCharacterDataBySlotIndex(slotIndex);

            if (_data == null)
            {
                ClearUI();
                return;
            }

            if (null != iconSprite)
            {
                iconSprite.gameObject.SetActive(true);

                if (_data.skinIdx > 0)
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.skinIdx, _data.enchant_lv);
                }
                else
                {
                    CommonUtil.SetCharacterIcon(iconSprite, _data.character, _data.enchant_lv);
                }
            }

            if (null != lvLabel)
            {
                lvLabel.text = string.Format(Localization.Localize("LOBBY90"), _data.level);
            }
            if (null != enchantLabel)
            {
                enchantLabel.gameObject.SetActive(_data.enchant_lv > 0);
                // Enchant text is delegated to CommonUtil here instead of the training-character
                // check used in the PvP branches.
                CommonUtil.SetCharacterEnchantLabel(enchantLabel, _data);
            }

            if (null != gradeGauge)
            {
                gradeGauge.SetCountForCharacterGrade(_data, 1.0f);
                if (_data.HasDarkEnchanted)
                    gradeGauge.SetDarkEnchant();
                else
                    gradeGauge.ResetColor();
            }

            if (null != equipGroup)
            {
                equipGroup.SetData(_data);
            }
            if (null != strategyGroup)
            {
                strategyGroup.SetData(ref _data);
            }

            if (banMark != null)
            {
                banMark.SetActive(false);
            }

            if (null != atkTypeSprite)
            {
                atkTypeSprite.gameObject.SetActive(true);
                atkTypeSprite.attackType = _data.characterAttackType;
            }
        
        }
    }

    void ShowCharInfoManager()
    {
        if (_data == null) return;
        // The ability mode is set to TEAM before the info screen opens. SilverStar uses its own
        // access type, and all other modes use team change.
        CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.TEAM;

        if (SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            CharacterInfoManage.instance.ShowCharacterInfo(_data, CharacterInfoManage.AccessType.PVPSilverStarSelect);
        }
        else
        {
            CharacterInfoManage.instance.ShowCharacterInfo(_data, CharacterInfoManage.AccessType.PvPCharacterTeamChange);
        }
    }

    void ShowGuildCharInfoManager()
    {
        if (_data == null) return;

        // Opens the info screen with the lobby access type and leaves the ability mode unchanged.
        CharacterInfoManage.instance.ShowCharacterInfo(_data, CharacterInfoManage.AccessType.LobbyCharacterSelect);
    }
}
