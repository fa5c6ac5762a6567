/*
 * Drives one character's portrait slot in battle: the texture, level, enchant label, grade gauge,
 * strategy icon, HP text and slider, skill icons, buff icons and a summon cooldown countdown.
 * SetSlotTexture and SetPlayerImage fill the slot and store the character id, csn and enchant
 * level. SetBeyondState, OnEnable and SameCsn read those stored values later. The dark-enchant
 * colouring is looked up by csn, first in the local player's character list and then in the
 * enemy's. Buff icons are laid out in a grid indexed by addbuffIdx_, which InitBuffIcon resets
 * before a new set is added. Update counts the summon cooldown down in real time once
 * StartSummonCoolTime has been called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/PlayerImage")]
public class PlayerImage : MonoBehaviour, ISlotController
{
    public enum E_BUFFUI_DIRECTION
    {
        DOWN = 0,
        UP = 1
    }

    /// <summary>
    /// Number of buff icons placed in one row before AddBuffIcon wraps to the next row.
    /// </summary>
    public int _columPerLine = 3;
    public UILabel hpLabel;
    public UISlider hpSlider;
    public UITexture playerImage;
    public UILabel playerLevel;
    public UILabel enchantLabel;
    public PVPSkillIcons skillIcons;
    public UIImageGauge grade;
    public UISprite icon;
    public GameObject buffIconPivot_;
    public CustomEffectComponent beyondEffect;
    private int characterId;  // 캐릭터 종류 구별
    private long csn_;
    private int enchant_lv;
    /// <summary>
    /// Count of buff icons placed since the last InitBuffIcon; AddBuffIcon also uses it as the grid
    /// index of the next icon.
    /// </summary>
    private int addbuffIdx_;
    /// <summary>
    /// Local position of the buff pivot, saved when the first enemy buff icon is added and restored
    /// by InitBuffIcon; Vector3.zero means nothing has been saved.
    /// </summary>
    private Vector3 prevPos = Vector3.zero;

    /// <summary>
    /// When true, SetPlayerSkill returns at once and SetPlayerImage skips the guild-occupy
    /// visibility toggles.
    /// </summary>
    public bool _miniMode;
    public UILabel _summonCoolTime;
    public UISprite _mask;
    public BoxCollider2D _collider;
    public E_BUFFUI_DIRECTION _buffUIDirect;
    public GameObject _aiImg;
    /// <summary>
    /// Countdown state for the summon cooldown: _cooltime is the remaining seconds and _timeStamp
    /// is the real time of the last Update that subtracted from it.
    /// </summary>
    private bool _isSummonCoolTimeUpdate;
    private float _cooltime;
    private float _timeStamp;
    /// <summary>
    /// The most recently created buff icon, which is the only one HideBuffIcon hides.
    /// </summary>
    private GameObject _buffIcon;
    /// <summary>
    /// The last flag SetAIImg applied in Chaos mode, kept so that OnEnable can restore the AI
    /// marker.
    /// </summary>
    private bool isSelect;

    public void SetLevel(int level)
    {
        if (null != playerLevel)
        {
            playerLevel.text = "LV " + level.ToString();
        }
    }

    /// <summary>
    /// Stops the beyond effect unless a player AI with the same csn reports IsTransform; if no AI
    /// matches, the effect is stopped as well.
    /// </summary>
    public void OnEnable()
    {
        if (null != beyondEffect)
        {
            bool isTransform = false;
            List<AI> aiList = LevelManager.instance.GetPlayerAIList();
            if (aiList != null)
            {
                for (int i = 0; i < aiList.Count; ++i)
                {
                    if (aiList[i] != null && aiList[i].csn == csn_)
                    {
                        isTransform = aiList[i].IsTransform;
                        break;
                    }
                }
            }
            if (isTransform == false)
            {
                beyondEffect.Stop();
            }
        }

        if (null != buffIconPivot_)
        {
            // AddBuffIcon reparents the pivot under another transform, so it no longer follows
            // this object's active state and is toggled here and in OnDisable.
            buffIconPivot_.gameObject.SetActive(true);
        }

        if (null != _aiImg)
        {
            _aiImg.SetActive(isSelect);
        }
    }

    private void OnDisable()
    {
        if (null != buffIconPivot_)
        {
            buffIconPivot_.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True loads the texture with the negated character id (for example 1203 becomes -1203) and
    /// plays the effect. False reloads the positive id and stops the effect. With no beyondEffect
    /// assigned, neither the texture nor the effect changes.
    /// </summary>
    public void SetBeyondState(bool tf)
    {
        if (tf && (null != beyondEffect))
        {
            CommonUtil.SetCharacterTexture(playerImage, characterId * -1, enchant_lv);
            beyondEffect.Play();
        }
        else if (null != beyondEffect)
        {
            CommonUtil.SetCharacterTexture(playerImage, characterId, enchant_lv);
            beyondEffect.Stop();
        }
    }

    /// <summary>
    /// Strategy values other than the four listed leave the current sprite unchanged.
    /// </summary>
    public void SetStrategy(StrategyType strategyType)
    {
        if (strategyType == StrategyType.ATTACK_MAX)
        {
            icon.spriteName = SpriteDefine._SPRITE_ID_ATTACK_UP;
        }
        else if (strategyType == StrategyType.ATTACK_MIN)
        {
            icon.spriteName = SpriteDefine._SPRITE_ID_ATTACK_DOWN;
        }
        else if (strategyType == StrategyType.DEFENSE_MAX)
        {
            icon.spriteName = SpriteDefine._SPRITE_ID_DEFENCE_UP;
        }
        else if (strategyType == StrategyType.DEFENSE_MIN)
        {
            icon.spriteName = SpriteDefine._SPRITE_ID_DEFENCE_DOWN;
        }
    }

    public void SetEnchantLevel(CharacterData data)
    {
        if (null == enchantLabel)
            return;

        CommonUtil.SetCharacterEnchantLabel(enchantLabel, data);
    }

    /// <summary>
    /// A zero character id or csn hides the whole slot and keeps the previously stored id, csn and
    /// enchant level.
    /// </summary>
    public void SetPlayerImage(int _characterId, long csn, string skillChange, int _enchant_lv)
    {
        if (_characterId == 0 || csn == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);
        this.characterId = _characterId;
        this.csn_ = csn;
        this.enchant_lv = _enchant_lv;

        CommonUtil.SetCharacterTexture(playerImage, _characterId, _enchant_lv);
        SetPlayerSkill(_characterId, csn, skillChange);
        // Runs after SetPlayerSkill so that the dark-enchant colours apply to the grade and
        // enchant label that SetPlayerSkill may have just activated.
        SetDarkEnchantThumb(csn);

        // For AI members in guild occupy mode, the enchant, level and grade are hidden; this runs
        // last, so it overrides the activation done by SetPlayerSkill.
        if (SharedData.isGuildOccupy && !_miniMode)
        {
            bool isAI = SharedData.isAIMember(csn);
            enchantLabel.gameObject.SetActive(!isAI);
            playerLevel.gameObject.SetActive(!isAI);
            grade.gameObject.SetActive(!isAI);
        }
    }

    /// <summary>
    /// Skill icons, the strategy icon, the enchant label and the grade are shown only in party play
    /// modes other than Chaos; in other modes they are hidden and the skill icons are left
    /// untouched.
    /// </summary>
    public void SetPlayerSkill(int _characterId, long csn, string skillChange)
    {
        if (_miniMode)
        {
            return;
        }

        if (SharedData.IsPartyPlayMode() && SharedData.GetGameMode() != GameMode.Chaos)
        {
            skillIcons.setPlayerSkill(_characterId, csn, skillChange);

            if (icon != null)
            {
                icon.gameObject.SetActive(true);
            }

            if (enchantLabel != null)
            {
                enchantLabel.gameObject.SetActive(true);
            }

            if (grade != null)
            {
                grade.gameObject.SetActive(true);
                grade.SetCountForCharacterGrade(_characterId);
            }
        }
        else
        {
            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }

            if (grade != null)
            {
                grade.gameObject.SetActive(false);
            }

            if (enchantLabel != null)
            {
                enchantLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In PvP the label shows a rounded percentage: hp 333 of 1000 gives 33.3, which rounds to
    /// "33%". Results of 100 or more, such as hp above maxhp, print "100%". Other modes print
    /// "hp/maxhp".
    /// </summary>
    public void UpdateHP(long hp, long maxhp)
    {
        if (SharedData.IsPvPMode())
        {
            float percent = Mathf.Round((float)hp / maxhp * 100);
            if (percent < 100)
                hpLabel.text = percent.ToString() + "%";
            else
                hpLabel.text = 100 + "%";
        }
        else
        {
            hpLabel.text = hp + "/" + maxhp;
        }

        if (SharedData.IsPartyPlayMode() || SharedData.GetGameMode() == GameMode.Chaos)
        {
            // In party or Chaos modes the portrait is dimmed to grey at zero or negative HP and
            // reset to white otherwise.
            if (hp <= 0)
            {
                playerImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            }
            else
            {
                playerImage.color = Color.white;
            }
        }

        if (null != hpSlider)
        {
            // Setting the steps to maxhp makes the slider snap to whole HP points; the value is
            // the fraction of HP left, for example 250 of 1000 gives 0.25.
            hpSlider.numberOfSteps = (int)maxhp;
            hpSlider.value = (float)hp / maxhp;
        }
    }

    public void UpdateSkillCooltime(int skillindex, float delta)
    {
        skillIcons.UpdateCooltime(skillindex, delta);
    }

    public void LockSkill(int skillindex, bool bLock)
    {
        skillIcons.LockSkill(skillindex, bLock);
    }

    /// <summary>
    /// The local player's list is searched first, so a csn present in both lists uses the local
    /// data. A csn found in neither list leaves the colours as they are.
    /// </summary>
    public void SetDarkEnchantThumb(long csn)
    {
        CharacterData character = FriendManager.instance.myData.character_list.Find(data => data.csn == csn);

        if (character != null)
        {
            SetDarkEnchantUI(CommonUtil.isDarkEnchanted(character.characterClass, character.grade, character.enchant_lv));
            return;
        }

        CharacterData enemy = FriendManager.instance.enemyData.character_list.Find(data => data.csn == csn);

        if (enemy != null)
        {
            SetDarkEnchantUI(CommonUtil.isDarkEnchanted(enemy.characterClass, enemy.grade, enemy.enchant_lv));
            return;
        }
    }

    public void SetDarkEnchantThumb(CHARACTER_CLASS characterClass, int characterGrade, int enchantLevel)
    {
        SetDarkEnchantUI(CommonUtil.isDarkEnchanted(characterClass, characterGrade, enchantLevel));
    }

    /// <summary>
    /// Dark-enchanted slots get the dark grade and UIDarkColor on the label. Otherwise the grade
    /// colour is reset and the label gets an RGB of 254, 170, 0. The black outline is applied in
    /// both cases.
    /// </summary>
    private void SetDarkEnchantUI(bool hasEnchanted)
    {
        if (hasEnchanted)
        {
            if (grade != null)
            {
                grade.SetDarkEnchant();

            }

            if (enchantLabel != null)
            {
                enchantLabel.color = CommonConst.UIDarkColor;
            }
        }
        else
        {
            if (grade != null)
            {
                grade.ResetColor();
            }

            if (enchantLabel != null)
            {
                enchantLabel.color = new Color(254f / 255f, 170f / 255f, 0f);
            }
        }

        if (enchantLabel != null)
        {
            enchantLabel.effectStyle = UILabel.Effect.Outline;
            enchantLabel.effectColor = Color.black;
        }
    }

    public void SetSlotTexture(int characterID, int enchant_lv, long csn, bool tf)
    {
        // Passes "0" as the skill change value.
        this.SetSlotTexture(characterID, enchant_lv, csn, tf, "0");
    }

    public void SetSlotTexture(int characterID, int enchant_lv, long csn, bool tf, string skillChange)
    {
        // SetPlayerImage must run first because it stores the characterId and enchant_lv that
        // SetBeyondState reloads the texture with.
        SetPlayerImage(characterID, csn, skillChange, enchant_lv);
        SetBeyondState(tf);
    }

    public void UpdateSlotHP(long hp, long maxHp)
    {
        UpdateHP(hp, maxHp);
        if (hp == 0)
        {

        }
    }

    public bool SameCsn(long csn)
    {
        return csn_ == csn;
    }

    public void AddBuffIcon(PassiveSkillData data, long csn, int skillIndex, Transform parentTransfrom, bool isEnemy)
    {
        // Icons whose data has no skillIcon are skipped and do not use up an index.
        int idx = addbuffIdx_;

        if (buffIconPivot_ == null)
        {
            return;
        }

        if (null != data.skillIcon)
        {
            // 버프 아이콘의 y좌표, 무빙카드의 경우,y값을 변형하고자함.
            float heigth = _buffUIDirect == E_BUFFUI_DIRECTION.DOWN ? -37f : 37f;

            GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/passiveIcon.prefab");
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Columns are 37 apart; rows go down (-37) or up (+37) depending on _buffUIDirect.
            // With 3 per line, idx 4 lands at x = 4 % 3 * 37 = 37 and y = 4 / 3 * -37 = -37 when
            // the direction is DOWN.
            Vector2 gap = new Vector2(37, heigth);
            // The pivot is moved under the caller's transform on every call, so each new icon is
            // placed under that transform.
            buffIconPivot_.transform.parent = parentTransfrom;
            go.transform.parent = buffIconPivot_.transform;
            go.transform.localPosition = new Vector3(idx % _columPerLine * gap.x, (idx / _columPerLine) * gap.y, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            BuffIcon toolTip = go.GetComponentInChildren<BuffIcon>();
            _buffIcon = go;

            if (toolTip)
            {
                toolTip.SetWidthHeight(48, 48);
                toolTip.SetData(data, csn, skillIndex);
            }

            // For enemies, the first icon records the pivot's original position, and each later
            // icon shifts the whole pivot left by one column so the set grows leftwards. After
            // three icons the pivot has moved -74 on x; InitBuffIcon moves it back.
            if (isEnemy)
            {
                if (addbuffIdx_ == 0)
                {
                    prevPos = buffIconPivot_.transform.localPosition;
                }
                else
                {
                    buffIconPivot_.transform.localPosition = new Vector3(buffIconPivot_.transform.localPosition.x - gap.x,
                                                                     buffIconPivot_.transform.localPosition.y, buffIconPivot_.transform.localPosition.z);
                }
            }

            addbuffIdx_++;
        }
    }

    public void InitBuffIcon()
    {
        // Only the index and the pivot position are reset; icons created earlier are not removed
        // here.
        addbuffIdx_ = 0;

        // A saved position of exactly zero cannot be told apart from nothing saved, so in that
        // case it is not restored.
        if (prevPos != Vector3.zero)
        {
            buffIconPivot_.transform.localPosition = prevPos;
        }
    }

    public void StartSummonCoolTime()
    {
        // Real time is used so that the countdown keeps running regardless of Time.timeScale.
        _timeStamp = Time.realtimeSinceStartup;
        _isSummonCoolTimeUpdate = true;
        _cooltime = SharedData.GetGuildOccSummonTime();
    }

    private void Update()
    {
        if (_isSummonCoolTimeUpdate && null != _summonCoolTime)
        {
            float currentTime = Time.realtimeSinceStartup;
            // Subtracts the real time elapsed since the previous frame. When the time reaches zero
            // or less, counting stops and the label is hidden; the text is still written once more
            // with the rounded value, for example -0.2 gives "0".
            _cooltime -= (currentTime - _timeStamp);
            _timeStamp = currentTime;

            if (_cooltime <= 0f)
            {
                _isSummonCoolTimeUpdate = false;

                _summonCoolTime.gameObject.SetActive(false);
            }

            _summonCoolTime.text = CommonUtil.RoundToInt(_cooltime).ToString();
        }
    }

    /// <summary>
    /// Both the mask and the collider must be assigned or nothing changes; showing the mask
    /// disables the collider so the slot cannot be clicked through it.
    /// </summary>
    public void ShowMask(bool a_show)
    {
        if (null != _mask && null != _collider)
        {
            if (a_show)
            {
                _collider.enabled = false;
                _mask.gameObject.SetActive(true);
            }
            else
            {
                _collider.enabled = true;
                _mask.gameObject.SetActive(false);
            }
        }
    }

    public void HideBuffIcon()
    {
        _buffIcon.SetActive(false);
    }

    public void SetAIImg(bool bFlag)
    {
        // Only Chaos mode changes the marker or the stored isSelect flag.
        if (SharedData.GetGameMode() == GameMode.Chaos && null != _aiImg)
        {
            _aiImg.SetActive(bFlag);
            isSelect = bFlag;
        }
    }
}
