/*
 * Shows one shared NGUI tooltip panel in two modes: a boxed tooltip that darkens its surroundings,
 * and a speech bubble. The boxed tooltip holds a title, a description and an optional second title
 * and text section. The static instance property loads the prefab from an asset bundle on first
 * access and records where the description label sits; OnDestroy clears the field so the next
 * access loads it again. The skill, equipment, soul stone, guild, reward and drop methods build
 * localized strings and pass them to one of the two Show overloads that take a title and
 * description. Those overloads store position, anchor and timeout in instance fields, size the
 * background through UpdatePosition and may start a timeout coroutine. Update repeats the layout
 * every frame while the box is active, and closes the box on a mouse press when no timeout was
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// ToolTip UI
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/TooltipUI")]
public class TooltipUI : MonoBehaviour
{
    /// <summary>
    /// Local position of the description label as laid out in the prefab. It is captured once when
    /// the instance is created. Each Show restores it before deciding whether to move the
    /// description up into an empty title's place, so a previous title-less tooltip cannot leave
    /// the label shifted.
    /// </summary>
    private Vector3 originDescPos_ = Vector3.zero;
  
    #region cache
    /// <summary>
    /// Converts viewport positions for bubbles and keeps the box inside the screen; SetStackable
    /// changes this camera's depth.
    /// </summary>
    public UICamera rootCamera;                 //!< 상대 카메라

    /// <summary>
    /// Its active state tells Update which mode is showing: active means the boxed tooltip,
    /// inactive means the bubble.
    /// </summary>
    public GameObject darkObj;                  //!< 주변을 어둡게 처리
    /// <summary>
    /// UpdatePosition sets its width and height to fit the measured labels; ChangeBG swaps its
    /// sprite name.
    /// </summary>
    public UISprite backSprite;                 //!< 백그라운드 스프라이트(주변 어둡게)
    public UILabel titleLabel;                  //!< 툴팁_타이틀
    public UILabel descLabel;                   //!< 툴팁_내용
    /// <summary>
    /// Second section below the description, filled only by the four-string Show overload. Every
    /// other path sets both labels to empty so text from an earlier set tooltip does not stay on
    /// screen.
    /// </summary>
    public UILabel setTitleLabel;
    public UILabel setDescLabel;

    /// <summary>
    /// Root of the bubble mode, placed in world space at x_, y_ by ShowBubble and by Update.
    /// </summary>
    public GameObject lightObj;                 //!< 주변을 뽀샤시
    public UILabel descLabel2;                  //!< 말풍선_내용
    public UISprite backSprite2;                //!< 말풍선_백그라운드

    /// <summary>
    /// World-space anchor point of the last tooltip or bubble. Update passes x_, y_, iconSize_ and
    /// alignment_ back to UpdatePosition each frame, so they must describe the current box.
    /// </summary>
    public float x_;                            //!< 현재 x 포지션
    public float y_;                            //!< 현재 y 포지션
    float iconSize_ = 0f;                       //!< 아이콘 사이즈
    TextAnchor alignment_ = TextAnchor.MiddleCenter;
    /// <summary>
    /// Seconds the box stays up, as passed to Show. A value of 0 or less starts no timer, and
    /// Update then closes the box on the next mouse press instead.
    /// </summary>
    float timeout_ = 0f;
    /// <summary>The description's designed width and the camera's designed depth, captured on first use.</summary>
    int originDescWidth_ = -1;
    /// <summary>
    /// NaN marks the depth as not yet captured, because any float, including 0 and negatives, can
    /// be a real camera depth, while NaN never equals one.
    /// </summary>
    float originCameraDepth_ = float.NaN;
    #endregion

    #region static
    /// <summary>
    /// The single shared panel: null until the instance property is first read, and set back to
    /// null by OnDestroy.
    /// </summary>
    static TooltipUI instance_ = null;          //!< instance

    public static TooltipUI instance
    {
        // Creates the panel lazily: loads the prefab by bundle path, clones it at the origin and
        // takes its TooltipUI component. Any static method that reads instance therefore creates
        // the panel if needed; Hide and IsCreated read instance_ first, so they never cause a
        // load.
        get
        {
            if (null == instance_)
            {
                var prefab = AssetBundleLoader.Load<GameObject>("ui/TooltipUI.prefab");
                var clone = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                instance_ = clone.GetComponent<TooltipUI>();
                // Read right after cloning, before any Show moves the label, so it holds the
                // prefab's layout.
                instance_.originDescPos_ = instance_.descLabel.transform.localPosition;
            }
            return instance_;
        }
    }

    /// <summary>
    /// 생성 여부 확인
    /// </summary>
    /// <returns>생성 여부</returns>
    public static bool IsCreated()
    {
        // Reads the field, not the property, so asking does not create the panel.
        return (null == instance_) ? false : true;
    }
    #endregion

    protected void OnDestroy()
    {
        // Lets the next access of instance build a fresh panel once this object is destroyed.
        instance_ = null;
    }

    public delegate void OnDisableDelegate();
    /// <summary>
    /// Callback that the core Show stores and OnDisable invokes whenever the panel is deactivated,
    /// whether by Hide, a timeout or a click. The bubble methods and the four-string Show set it to
    /// null so an older callback does not fire for them.
    /// </summary>
    private OnDisableDelegate call_func;
    protected void OnDisable()
    {
        if(call_func != null)
        {
            call_func();
        }
    }


    /// <summary>
    /// Builds the parenthesised cooltime line used by ShowSkill. A cooltime under 1 uses the fixed
    /// TOOLTIP11 text; otherwise it is formatted into TOOLTIP9 as {0}. A non-empty color tag wraps
    /// only the value, and the result is placed after the TOOLTIP8 label, e.g. cooltime 12 with
    /// color [FFDF52] gives an opening parenthesis, the TOOLTIP8 text, a space, [FFDF52], the
    /// TOOLTIP9 text with 12, [-] and the closing parenthesis.
    /// </summary>
    static string GetSkillTooltipCooltime(float cooltime, string color = "")
    {
        StringBuilder cooltimeSB = new StringBuilder(64);

        if( 1f > cooltime ) {
            cooltimeSB.Append(Localization.Localize("TOOLTIP11"));
        }
        else {
            cooltimeSB.AppendFormat(Localization.Localize("TOOLTIP9"), cooltime);
        }

        if(string.IsNullOrEmpty(color) == false)
        {
            // Inserting at index 0 puts the tag in front of the value already built; [-] closes
            // the NGUI color tag.
            cooltimeSB.Insert(0, color);
            cooltimeSB.Append("[-]");
        }

        string cooltimeBasic = cooltimeSB.ToString();
        // Reuses the same builder: the value is taken out as a string first, then the builder is
        // emptied and refilled with the label around that value.
        cooltimeSB.Remove(0, cooltimeSB.Length);
        cooltimeSB.AppendFormat("({0} {1})", Localization.Localize("TOOLTIP8"), cooltimeBasic);

        return cooltimeSB.ToString();
    }

    /// <summary>
    /// Builds a skill tooltip from the character's skill data and shows it only when both a title
    /// key and a text were found. Without BASE data nothing is shown. With EXCLUSIVE data the
    /// equipment tooltip keys are used; otherwise the key comes from the character id, the skill
    /// index and a training bonus. Immortal unlock suffixes, trans variants and unlock sections are
    /// then layered on top.
    /// </summary>
    public static void ShowSkill(int index, MyCharacterSkillData data, float x, float y, float iconSize, TextAnchor alignment, float timeout = 0f)
    {
        // Stays empty unless a tooltip entry is found, which suppresses the Show at the end.
        string key = string.Empty;
        StringBuilder desc = new StringBuilder(128);
        List<string> valueList = new List<string>();
        List<float> percentList = new List<float>();

        StringBuilder keyStr = new StringBuilder(50);

        if( true == data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE) )
        {
            if (data.datas.ContainsKey (CHAR_SKILL_DATA_TYPE.EXCLUSIVE)) {
                // Exclusive skills take their text from the equipment key built from the exclusive
                // data's toolTipKey, not from the character key.
                keyStr.Append(SkillToolTipDataManager.GetKeyEquipment(data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].toolTipKey));
                if (true == SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString())) {
                    KeyValuePair<string, string> skillToolTipData;
                    skillToolTipData = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());
                    key = skillToolTipData.Key;
                    desc.Append(skillToolTipData.Value);

                    string cooltimeColor = string.Empty;
                    // The cooltime is highlighted only when the exclusive cooltime differs from
                    // the base one.
                    if(data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].cooltime != data.datas[CHAR_SKILL_DATA_TYPE.BASE].cooltime)
						{ cooltimeColor = "[FFDF52]";}

                    desc.AppendLine().Append(GetSkillTooltipCooltime(data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].cooltime, cooltimeColor));

                    // 이계 타입.
                    if (data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS)) {
                        cooltimeColor = string.Empty;
                        // The trans cooltime is highlighted only when TRANS data exists and its
                        // cooltime differs from the exclusive trans one; without TRANS data it
                        // stays plain.
                        if (data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.TRANS) && data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS].cooltime != data.datas[CHAR_SKILL_DATA_TYPE.TRANS].cooltime)
							{ cooltimeColor = "[FFDF52]";}

                        // keyStr is reused for the trans equipment key; the title key stays the
                        // one from the first lookup.
                        keyStr.Remove(0, keyStr.Length);
                        keyStr.Append(SkillToolTipDataManager.GetKeyEquipment(data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS].toolTipKey));
                        if (true == SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString())) {
                            skillToolTipData = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());
                            desc.Append(skillToolTipData.Value);
                            desc.AppendLine().Append(GetSkillTooltipCooltime(data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS].cooltime, cooltimeColor));
                        }
                    }
                }
            }
            else {
                int bonus = 0;
                // Negative character ids are taken by absolute value, e.g. -1203 becomes 1203, for
                // every lookup below.
                int characterId = data.character < 0 ? (data.character * -1) : data.character;
                // Training data is looked up by the id without skin, while the tooltip key below
                // is built from characterId.
                int changeCharacterId = CharacterDataManager.GetCharacterIDWithoutSkin(characterId);
                CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(changeCharacterId);
                if (CharacterDataManager.IsTrainingCharacterWithClass(charClass))
                {
                    List<CharTrainingData> attachList = CharTrainingDataManager.Instance.GetAttachDataListWithType(changeCharacterId, data.enchant_lv);
                    // Scans the training entries for the character's enchant level. An active
                    // skill entry matches when its id equals index; a passive skill entry matches
                    // when index is 5. If several entries match, the last one wins; with none,
                    // bonus stays 0.
                    for (int i = 0; i < attachList.Count; i++)
                    {
                        CharTrainingData tDt = attachList[i];
                        if (tDt != null)
                        {
                            if ((tDt.training_type == TRAINING_TYPE.TYPE_SKILL && tDt.id == index)
                              || (tDt.training_type == TRAINING_TYPE.TYPE_PASSIVE_SKILL && index == 5))
                            {
                                bonus = tDt.value;
                            }
                        }
                    }
                }

                keyStr.Append(CommonUtil.GetCharSkillToolTipKey(characterId, index, bonus));

                // bIsSkill is true when index is neither the passive index nor the leader index.
                bool bIsBonus = (CommonConst.PASSIVE_SKILL_INDEX == index);
				bool bIsLeader = (CommonConst.LEADER_SKILL_INDEX == index);
                bool bIsSkill = (bIsBonus == false && bIsLeader == false);

                bool bIsBeyond = CharacterDataManager.IsBeyondCharacter(characterId);

				// Unlock sections appended after the main text. Each entry holds the data type
				// whose cooltime it shows, the suffix for its key and the localization key of its
				// heading.
				List<sUnlockKeyData> lockData = new List<sUnlockKeyData>();

                string unlockPostFix = string.Empty;
                // Only immortal characters get unlock handling. The class is read from characterId
                // here, not from the id without skin used for charClass above.
                if(CharacterDataManager.GetCharacterClass(characterId) == CHARACTER_CLASS.IMMORTAL)
                {
					if(bIsSkill)
					{
						// When the unlock data is absent, the main key itself switches to the
						// unlock suffix, if that entry exists. When it is present, the unlock text
						// is listed afterwards as its own section.
						if(data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK) == false)
						{
							unlockPostFix = "_skillunlock";
						}
                        else
                        {
                            if (bIsBeyond)
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK, "_skillunlock", "IMMORTAL_SKILL_BEYOND_UP"));
                            }
                            else
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK, "_skillunlock", "IMMORTAL_SKILL_UP"));
                            }
                        }
					}
                    else if (bIsLeader)
                    {
                        // Leader skills have two unlock stages, 44 and 50, checked one after the
                        // other. When both are missing, unlockPostFix is assigned twice and
                        // _skillunlock_50 replaces _skillunlock_44.
                        if (data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44) == false)
                        {
                            unlockPostFix = "_skillunlock_44";
                        }
                        else
                        {
                            if (bIsBeyond)
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, "_skillunlock_44", "IMMORTAL_LEADER_SKILL_BEYOND_UP"));
                            }
                            else
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, "_skillunlock_44", "IMMORTAL_LEADER_SKILL_UP"));
                            }
                        }

                        if (data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50) == false)
                        {
                            unlockPostFix = "_skillunlock_50";
                        }
                        else
                        {
                            if (bIsBeyond)
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, "_skillunlock_50", "IMMORTAL_LEADER_SKILL_UP_BEYOND_50"));
                            }
                            else
                            {
                                lockData.Add(sUnlockKeyData.Create(CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, "_skillunlock_50", "IMMORTAL_LEADER_SKILL_UP_50"));
                            }
                        }
                    }

                    // The suffix is kept only if the suffixed entry exists, so a missing entry
                    // falls back to the plain key.
                    if (string.IsNullOrEmpty(unlockPostFix) == false)
                    {
                        if (SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString() + unlockPostFix))
                        {
                            keyStr.Append(unlockPostFix);
                        }
                    }
                }
                
                // keyStr may now carry an unlock suffix, which then also decides the title.
                if (SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString()))
                {
                    KeyValuePair<string, string> kv = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());
                    key = kv.Key;
                    desc.Append(kv.Value);
                    
                    // Here the bcooltimecolor flag decides the highlight, unlike the exclusive
                    // branch, which compares two cooltimes.
                    if (data.datas[CHAR_SKILL_DATA_TYPE.BASE].bcooltimecolor) {
                        desc.AppendLine ().Append (GetSkillTooltipCooltime (data.datas[CHAR_SKILL_DATA_TYPE.BASE].cooltime, "[FFDF52]"));
                    }
                    else {
                        desc.AppendLine ().Append (GetSkillTooltipCooltime (data.datas[CHAR_SKILL_DATA_TYPE.BASE].cooltime));
                    }

                    if( true == data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.TRANS) ) {
                        // A leading minus turns a key K into the trans variant's key -K.
                        keyStr.Insert(0, "-");
                        if( true == SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString()) ) {
                            kv = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());
                            desc.Append(kv.Value);
                            if (data.datas[CHAR_SKILL_DATA_TYPE.TRANS].bcooltimecolor) {
                                desc.AppendLine ().Append (GetSkillTooltipCooltime (data.datas[CHAR_SKILL_DATA_TYPE.TRANS].cooltime, "[FFDF52]"));
                            }
                            else {
                                desc.AppendLine ().Append (GetSkillTooltipCooltime (data.datas[CHAR_SKILL_DATA_TYPE.TRANS].cooltime));
                            }
                        }
                    }

					// Each unlock section rebuilds its key as id, a minus, index and the suffix,
					// without the training bonus. A section whose entry is missing is skipped.
					for (int i = 0; i < lockData.Count; ++i )
					{
						keyStr.Remove(0, keyStr.Length);
						keyStr.AppendFormat("{0}-{1}{2}", characterId, index, lockData[i].unlockKey);
						if(SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString()))
						{
							kv = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());

							// A blank line, then the heading and text in the [7F7F7F] tag, which
							// stays open until the [-] after the cooltime lines.
							desc.AppendFormat("\n\n[7F7F7F]{0}\n{1}", Localization.Localize(lockData[i].lockDescKey), kv.Value);

                            if( true == data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.TRANS) ) {
                                // The cooltime is read under the unlock data type; that entry
                                // exists because sections were added to lockData only when their
                                // data was present.
                                desc.AppendLine().Append(GetSkillTooltipCooltime(data.datas[lockData[i].unlockType].cooltime));

                                // A leading minus gives the trans variant of the unlock entry.
                                keyStr.Insert(0, "-");
                                if( true == SkillToolTipDataManager.Instance.IsContainsKey(keyStr.ToString()) ) {
                                    kv = SkillToolTipDataManager.Instance.GetData(keyStr.ToString());
                                    desc.Append(kv.Value);
                                    desc.AppendLine().Append(GetSkillTooltipCooltime(data.datas[CHAR_SKILL_DATA_TYPE.TRANS].cooltime));
                                }
                            }
                            else
                            {
                                desc.AppendLine().Append(GetSkillTooltipCooltime(data.datas[lockData[i].unlockType].cooltime));
                            }

							desc.Append("[-]");
						}
					}
                }
            }
        }

        // When nothing was found, Show is not called and any tooltip already open stays as it is.
        if( false == string.IsNullOrEmpty(key) && false == string.IsNullOrEmpty(desc.ToString()) ) {
            Show(key, desc.ToString(), x, y, iconSize, alignment, timeout);
        }
    }

    /// <summary>
    /// Builds a skill tooltip from the key character, minus, skillIndex, after mapping a skin id to
    /// its character. Immortals at or above the upgrade-unlock level use the _skillunlock entry as
    /// the main text; otherwise immortals get the unlock text appended as an extra section. When
    /// cooldownList is given, index 0 holds the base cooltime, 1 the trans and unlock-trans ones,
    /// and 2 the unlock one.
    /// </summary>
    public static void Show(int character, int skillIndex, float x, float y, float iconSize, TextAnchor alignment, int a_level = -1, int a_maxLevel = -1, float timeout = 0f, float[] cooldownList = null, float textOffsetY = 0f)
    {
        float[] a_cooltime = cooldownList;
        instance.setTitleLabel.text = string.Empty;
        instance.setDescLabel.text = string.Empty;
        character = CharacterDataManager.CharacterSkinToCharacter(character);
        StringBuilder key = new StringBuilder(50);
        StringBuilder desc = new StringBuilder(100);
        StringBuilder unlockMsg = new StringBuilder(100);

        // Immortals start flagged to append the unlock section; the upgrade branch below clears
        // the flag because the unlock text is then the main text.
        bool is_cooltime_diff = CHARACTER_CLASS.IMMORTAL == CharacterDataManager.GetCharacterClass(character);

        key.Append(character).Append("-").Append(skillIndex);

        int lv = a_level > -1 ? a_maxLevel : a_level;
        if (lv >= CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK && CharacterDataManager.GetCharacterClass(character) == CHARACTER_CLASS.IMMORTAL)
        {   // 완성형 개방 스킬 처리.
            // Prefers the unlock entry. If neither the unlock entry nor the plain entry exists,
            // the method returns and shows nothing.
            if( true == SkillToolTipDataManager.Instance.IsContainsKey(key.ToString() + "_skillunlock") ) {
                key.Append("_skillunlock");
            }
            else if( false == SkillToolTipDataManager.Instance.IsContainsKey(key.ToString()) ) {
                return;
            }

            is_cooltime_diff = false;
        }

        KeyValuePair<string, string> data = SkillToolTipDataManager.Instance.GetData(key.ToString());
        desc.Append(data.Value);

        if (a_cooltime != null)
        {
            // Cooltimes of 1 or more are rounded by CommonUtil.RoundToInt and formatted into
            // TOOLTIP9; cooltimes below 1 use the TOOLTIP11 text.
            string cooltime_str = a_cooltime[0] >= 1f ? string.Format(Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(a_cooltime[0])) : Localization.Localize("TOOLTIP11");

            desc.Append("\n").Append("(").Append(Localization.Localize("TOOLTIP8")).Append(" ").Append(cooltime_str).Append(")");
        }

        StringBuilder trans_key = new StringBuilder(100);
        // The trans entry uses the same key with a leading minus.
        trans_key.Append("-").Append(character).Append("-").Append(skillIndex);
        if (SkillToolTipDataManager.Instance.IsContainsKey(trans_key.ToString()))
        {
            KeyValuePair<string, string> trans_data = SkillToolTipDataManager.Instance.GetData(trans_key.ToString());
            desc.Append(trans_data.Value);

            if (a_cooltime != null)
            {
                string cooltime_str = a_cooltime[1] >= 1f ? string.Format(Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(a_cooltime[1])) : Localization.Localize("TOOLTIP11");

                desc.Append("\n").Append("(").Append(Localization.Localize("TOOLTIP8")).Append(" ").Append(cooltime_str).Append(")");
            }
        }

        if (is_cooltime_diff)   // 초월 변경 스킬임.
        {
            // Built from the plain key, because the upgrade branch that appends the suffix also
            // clears is_cooltime_diff.
            string unlock_key = key.ToString() + "_skillunlock";
            if (SkillToolTipDataManager.Instance.IsContainsKey(unlock_key))
            {
                KeyValuePair<string, string> unlock_data = SkillToolTipDataManager.Instance.GetData(unlock_key.ToString());
                unlockMsg.Append(unlock_data.Value);
            }
        }

        if (unlockMsg.Length > 0)
        {
            // A blank line, then the IMMORTAL_SKILL_UP heading and the unlock text in the [7F7F7F]
            // tag, closed by [-].
            desc.Append("\n").Append("\n").Append("[7F7F7F]").Append(Localization.Localize("IMMORTAL_SKILL_UP")).Append("\n").Append(unlockMsg).Append("[-]");

            if (a_cooltime != null)
            {
                string cooltime_str = CommonUtil.RoundToInt(a_cooltime[2]) >= 1f ? string.Format(Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(a_cooltime[2])) : Localization.Localize("TOOLTIP11");

                desc.Append("\n").Append("[7F7F7F]").Append("(").Append(Localization.Localize("TOOLTIP8")).Append(cooltime_str).Append(")");
            }

            // 초월 스킬인경우 개방 스킬정보도 표시.
            StringBuilder unlock_key = new StringBuilder(100);
            // The unlock trans key is a minus, then the plain key, then the unlock suffix.
            string unlock_key_str = key.ToString() + "_skillunlock";
            unlock_key.Append("-").Append(unlock_key_str);
            if (SkillToolTipDataManager.Instance.IsContainsKey(unlock_key.ToString()))
            {
                KeyValuePair<string, string> skill_unlock_data = SkillToolTipDataManager.Instance.GetData(unlock_key.ToString());
                desc.Append(skill_unlock_data.Value);

                if (a_cooltime != null)
                {
                    string cooltime_str = a_cooltime[1] >= 1f ? string.Format(Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(a_cooltime[1])) : Localization.Localize("TOOLTIP11");

                    desc.Append("\n").Append("(").Append(Localization.Localize("TOOLTIP8")).Append(" ").Append(cooltime_str).Append(")");
                }
            }
        }

        // The entry's Key becomes the title.
        Show(data.Key, desc.ToString(), x, y, iconSize, alignment, timeout);
    }

    /// <summary>
    /// The callers pass the icon sprite sizes -1 (the box is placed by iconSize) and textOffsetY 0.
    /// When a_isSame is false, the cooltime is highlighted. Any positive cooltime is shown as a
    /// rounded number. A missing key logs an error and hides the open tooltip.
    /// </summary>
    public static void ShowEquipmentSkill(string equipmentID, float x, float y, float iconSize, TextAnchor alignment, int a_level = -1, int a_maxLevel = -1, float timeout = 0f, float cooltime = 0f, bool isEqual = false, int iconSpriteHeight = -1, int iconSpriteWidth = -1, float textOffsetY = 0f)
    {
        float a_cooltime = cooltime;
        bool a_isSame = isEqual;
        string key = SkillToolTipDataManager.GetKeyEquipment(equipmentID);
        StringBuilder desc = new StringBuilder(100);

        if (SkillToolTipDataManager.Instance.IsContainsKey(key))
        {
            KeyValuePair<string, string> data = SkillToolTipDataManager.Instance.GetData(key);
            desc.Append(data.Value);

            // The color tag wraps only the value, inside the parentheses, and is left out when the
            // cooltimes match.
            StringBuilder colorStr = new StringBuilder(100);
            if(a_isSame == false ) {
                colorStr.Append("[FFDF52]");
            }
            colorStr.Append(a_cooltime > 0f ? string.Format(Localization.Localize("TOOLTIP9"), CommonUtil.RoundToInt(a_cooltime)) : Localization.Localize("TOOLTIP11"));
            if(a_isSame == false ) {
                colorStr.Append("[-]");
            }

            desc.Append("\n").Append("(").Append(Localization.Localize("TOOLTIP8")).Append(" ").Append(colorStr).Append(")");

            Show(data.Key, desc.ToString(), x, y, iconSize, alignment, timeout);
        }
        else
        {
            Debug.LogError("해당 스킬 툴팁이 없습니다. equipID : " + equipmentID);
            Hide();
        }
    }

    /// <summary>
    /// Guild skill tooltip. The title comes from GUILDSKILL0 plus the skill type, formatted with
    /// the monster grade. The description comes from GUILDSKILL1 plus the skill type, formatted
    /// with the grade's bonus.
    /// </summary>
    public static void ShowGuildSkill(int skillType, int monsterGrade, float x, float y, float iconSize, TextAnchor alignment, float timeout = 0f)
    {
        instance.setTitleLabel.text = string.Empty;
        instance.setDescLabel.text = string.Empty;

        GuildMonsterGradeData monsterGradeData = GuildDataManager.Instance.GetMonsterGradeData(monsterGrade);

        // Concatenation, not padding: skill type 2 gives GUILDSKILL02, and type 12 would give
        // GUILDSKILL012.
        string key = string.Format("GUILDSKILL0{0}", skillType);
        string title = string.Format(Localization.Localize(key), monsterGrade);

        key = string.Format("GUILDSKILL1{0}", skillType);
        string desc = string.Empty;

        // Rates are multiplied by 100 before formatting, e.g. 0.15 becomes 15; gold is formatted
        // as stored. Types outside the four cases leave desc empty, and the box shows the title
        // alone.
        switch ((GuildSkillType)skillType)
        {
            case GuildSkillType.ATK:
                desc = string.Format(Localization.instance.Get(key), monsterGradeData.addRateATK * 100.0f);
                break;
            case GuildSkillType.DEF:
                desc = string.Format(Localization.instance.Get(key), monsterGradeData.addRateDEF * 100.0f);
                break;
            case GuildSkillType.EXP:
                desc = string.Format(Localization.instance.Get(key), monsterGradeData.addRateEXP * 100.0f);
                break;
            case GuildSkillType.GOLD:
                desc = string.Format(Localization.instance.Get(key), monsterGradeData.addGOLD);
                break;
        }
        
        Show(title, desc, x, y, iconSize, alignment, timeout);
    }

    /// <summary>
    /// Picks the background sprite: the chat sprite when a_normalBG is true, otherwise the
    /// alternate tooltip sprite. Both Show overloads call it last.
    /// </summary>
    public void ChangeBG(bool a_normalBG)
    {
        if (a_normalBG)
            instance.backSprite.spriteName = SpriteDefine._SPRITE_TOOLTIP_CHAT_BG;
        else
            instance.backSprite.spriteName = SpriteDefine._SPRITE_TOOLTIP_BG_4;
    }

    /// <summary>A message without title in the screen's middle for two seconds.</summary>
    public static void Show(string desc)
    {
        Show(string.Empty, desc);
    }

    /// <summary>A message in the screen's middle for two seconds, as the team editors show it.</summary>
    public static void Show(string title, string desc)
    {
        // A timeout of 2 closes it by coroutine. isFocus false stops Update from repeating the
        // layout and from closing it on a click. a_normalBG false picks the alternate background.
        Show(title, desc, 0f, 0f, 0f, TextAnchor.MiddleCenter, 2f, false, false, null);
    }

    /// <summary>
    /// 툴팁 출력(제목, 설명)
    /// </summary>
    /// <param name="title">제목</param>
    /// <param name="desc">설명</param>
    /// <param name="x">출력 x좌표</param>
    /// <param name="y">출력 y좌표</param>
    /// <param name="iconSize">아이콘 사이즈</param>
    /// <param name="textAnchor">위치 타입</param>
    /// <param name="timeout">유지 시간</param>
    /// <param name="dispDoubleColumn">twice the description's designed line width, for long texts</param>
    /// <param name="isStackable">above every other camera, so that it shows over an open popup</param>
    /// <param name="textOffsetY">the callers pass 0: the box stays where the alignment puts it</param>
    public static void Show(string title, string desc, float x, float y, float iconSize = 0f, TextAnchor alignment = TextAnchor.MiddleCenter, float timeout = 0f, bool isFocus = true, bool a_normalBG = true, OnDisableDelegate call_func = null, bool dispDoubleColumn = false, bool isStackable = false, float textOffsetY = 0f)
    {
        TextAnchor textAnchor = alignment;
        // When false, Update neither repeats the layout nor closes the box on a click for this
        // showing.
        instance._isFocus = isFocus;
        // Width and camera depth are set before the text and the layout, so UpdatePosition
        // measures the description at the chosen width.
        instance.SetDoubleColumn(dispDoubleColumn);
        instance.SetStackable(isStackable);

        // Switches the panel on in boxed mode and hides the bubble.
        instance.gameObject.SetActive(true);
        instance.darkObj.SetActive(true);
        instance.lightObj.SetActive(false);
        // Replaces any earlier callback; passing null clears it.
        instance.call_func = call_func;
        
        // 포지션 원위치로 정렬
        instance.descLabel.transform.localPosition = instance.originDescPos_;

        instance.titleLabel.text = title;
        instance.descLabel.text = desc;

        // Without a title the description moves up into the title's place, so the box shows no
        // empty line.
        if (string.IsNullOrEmpty (title)) {
            instance.descLabel.transform.localPosition = instance.titleLabel.transform.localPosition;
        }
        
        // Clears the second section so text from an earlier four-string Show does not remain.
        instance.setTitleLabel.text = string.Empty;
        instance.setDescLabel.text = string.Empty;
        // Stored for Update, which repeats the layout every frame with these values.
        instance.timeout_ = timeout;
        instance.x_ = x;
        instance.y_ = y;
        instance.iconSize_ = iconSize;
        instance.alignment_ = textAnchor;

        // Sizes and places the box at once, without waiting for the next Update.
        instance.UpdatePosition(x, y, iconSize, textAnchor);

        if(timeout > 0.0f )
        {
            // Stops a running timer first, so an earlier timeout does not hide this newer tooltip
            // early. Stopping by name works because the routine is always started by name.
            instance.StopCoroutine("TimeoutRoutine");
            instance.StartCoroutine("TimeoutRoutine", timeout);
        }
        instance.ChangeBG(a_normalBG);
    }


    /// <summary>
    /// 툴팁 출력(제목, 설명, 추가옵션 제목, 추가옵션 설명)
    /// </summary>
    /// <param name="title">제목</param>
    /// <param name="desc">설명</param>
    /// <param name="setTitle">추가옵션 제목</param>
    /// <param name="setDesc">추가옵션 설명</param>
    /// <param name="x">출력 x좌표</param>
    /// <param name="y">출력 y좌표</param>
    /// <param name="iconSize">아이콘 사이즈</param>
    /// <param name="alignment">위치 타입</param>
    /// <param name="timeout">유지 시간</param>
    public static void Show(string title, string desc, string setTitle, string setDesc, float x, float y, float iconSize, TextAnchor alignment, float timeout = 0f, bool isFocus = true, bool a_normalBG = true)
    {
        instance._isFocus = isFocus;
        // Always a single column at the camera's designed depth.
        instance.SetDoubleColumn(false);
        instance.SetStackable(false);

        instance.gameObject.SetActive(true);
        instance.darkObj.SetActive(true);
        instance.lightObj.SetActive(false);
        // This mode keeps no disable callback.
        instance.call_func = null;
        
        // 포지션 원위치로 정렬
        instance.descLabel.transform.localPosition = instance.originDescPos_;
        
        instance.titleLabel.text = title;
        instance.descLabel.text = desc;
        // Unlike the core Show, an empty title does not move the description up.
        instance.setTitleLabel.text = setTitle;
        instance.setDescLabel.text = setDesc;
        instance.timeout_ = timeout;
        instance.x_ = x;
        instance.y_ = y;
        instance.iconSize_ = iconSize;
        instance.alignment_ = alignment;

        instance.UpdatePosition(x, y, iconSize, alignment);

        if(timeout > 0.0f )
        {
            instance.StopCoroutine("TimeoutRoutine");
            instance.StartCoroutine("TimeoutRoutine", timeout);
        }

        instance.ChangeBG(a_normalBG);
    }

    /// <summary>
    /// 툴팁 숨김
    /// </summary>
    public static void Hide()
    {
        // Returns early so that hiding never creates the panel.
        if(null == instance_)
        {
            return;
        }

        instance.gameObject.SetActive(false);
    }


    /// <summary>
    /// 말풍선 위치 설정
    /// </summary>
    /// <param name="viewportPos">(0 ~ 1.0) 사이 값의 위치</param>
    public static void SetBubblePosition(Vector3 viewportPos)
    {
        instance.call_func = null;
        // Converts a viewport point to world space with the root camera, e.g. (0.5, 0.5) is the
        // camera's centre. The result is kept in x_ and y_, where Update keeps the bubble.
        Vector3 wpos = instance.rootCamera.cachedCamera.ViewportToWorldPoint(viewportPos);
        wpos.z = 0.0f;
        instance.x_ = wpos.x;
        instance.y_ = wpos.y;
    }

    /// <summary>
    /// 말풍선 표시
    /// </summary>
    /// <param name="desc">설명</param>
    /// <param name="viewportPos">(0 ~ 1.0) 사이 값의 위치</param>
    public static void ShowBubble(string desc, Vector3 viewportPos)
    {
        // x_ and y_ are read back after SetBubblePosition has set them.
        SetBubblePosition(viewportPos);
        ShowBubble(desc, instance.x_, instance.y_);
    }

    /// <summary>
    /// 말풍선 표시
    /// </summary>
    /// <param name="desc">설명</param>
    /// <param name="x">x 좌표</param>
    /// <param name="y">y 좌표</param>
    public static void ShowBubble(string desc, float x, float y)
    {
        // Bubble mode: the dark box is off and the light bubble is on, so Update then only keeps
        // lightObj at x_, y_.
        instance.gameObject.SetActive(true);

        instance.darkObj.SetActive(false);
        instance.lightObj.SetActive(true);
        instance.call_func = null;

        instance.descLabel2.text = desc;

        // The label size is read after the text is set. Adding 30 gives 15 of padding on each
        // side, e.g. a 200 by 40 label gives a 230 by 70 background.
        int widthWithoutPadding = instance.descLabel2.width;
        int heightWithoutPadding = instance.descLabel2.height;

        instance.backSprite2.width = widthWithoutPadding + 30;
        instance.backSprite2.height = heightWithoutPadding + 30;
        instance.lightObj.transform.position = new Vector2(x, y);

        // The label is shifted left by half its width plus 15 and up by half its height plus 15
        // from the background's position, e.g. 115 left and 35 up for a 200 by 40 label.
        Vector3 pos = instance.backSprite2.transform.localPosition;

        pos.x -= (widthWithoutPadding * 0.5f + 15.0f);
        pos.y += (heightWithoutPadding * 0.5f + 15.0f);
        pos.z = -1.0f;

        instance.descLabel2.transform.localPosition = pos;
    }

    /// <summary>
    /// Soul stone tooltip shown with the four-string Show. The title holds grade, name, slot
    /// direction and enchant level. The description holds the first ability plus either the rolled
    /// option, when option_type is given, or the stone's option range. The set section comes from
    /// the stone's theme. Nothing is shown when the item id has no data.
    /// </summary>
    public static void ShowSoulStoneToolTip(CharacterData charData, int item_id, int enchant_lv, EquipAbilityType option_type, int option_value, float x, float y, TextAnchor alignment) {
        SoulStoneData soulStoneData = SoulStoneDataManager.GetData(item_id);
        if( soulStoneData != null ) {
            int setCount = 0;   // 세트 갯수.

            StringBuilder strBuilder = new StringBuilder(256);
            // TOOLTIP6 takes the localized grade name as {0} and the stone's name as {1}.
            strBuilder.AppendFormat( Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE"+CommonUtil.ConvertGradeToString(soulStoneData.grade)), soulStoneData.name );
            strBuilder.AppendFormat("({0})", soulStoneData.slot_direction);
            // The enchant level appears only above 0, e.g. 3 appends (+3) inside a color tag.
            if(enchant_lv > 0) {
                strBuilder.AppendFormat("[3c9316](+{0})[-]", enchant_lv);
            }
            string title = strBuilder.ToString();

            strBuilder.Remove(0, strBuilder.Length);
            strBuilder.Append(SoulStoneData.Desc(soulStoneData.type_1st, soulStoneData.value_1st, enchant_lv));
            if(option_type != EquipAbilityType.NONE) {  // 가변옵션을 표시해야하는 경우.
                strBuilder.AppendLine();
                strBuilder.Append("/ ");

                // Below the max enchant level the option uses the [8F897E] tag and gets the
                // SOULSTONE5 note naming that level. At the max level it uses [7CC5FB] once the
                // value reaches option_max and [FFFFFF] otherwise, e.g. with option_max 20, value
                // 20 gives [7CC5FB] and 19 gives [FFFFFF].
                if(CommonConst.MaxSoulStoneEnchantLevel > enchant_lv) {
                    strBuilder.Append("[8F897E]");
                }
                else {
                    if (soulStoneData.option_max <= option_value) {
                        strBuilder.Append("[7CC5FB]");
                    }
                    else {
                        strBuilder.Append("[FFFFFF]");
                    }
                }

                strBuilder.Append(SoulStoneData.Desc(option_type, option_value, 0));
                // EQUIPABIL plus the numeric option type picks the format for the min and max,
                // e.g. type 4 uses EQUIPABIL4_MIN_MAX.
                strBuilder.AppendFormat(Localization.Localize(string.Format("EQUIPABIL{0}_MIN_MAX", (int)option_type)), soulStoneData.option_min, soulStoneData.option_max);

                if (enchant_lv < CommonConst.MaxSoulStoneEnchantLevel) {
                    strBuilder.AppendFormat(Localization.Localize("SOULSTONE5"), CommonConst.MaxSoulStoneEnchantLevel);
                }

                strBuilder.Append("[-]");
            }
            else if(soulStoneData.option_type != EquipAbilityType.NONE) {
                strBuilder.AppendLine();
                strBuilder.Append(" / ");
                strBuilder.Append(SoulStoneData.DescRange(soulStoneData.option_type, soulStoneData.option_min, soulStoneData.option_max));
            }
            string desc = strBuilder.ToString();

            strBuilder.Remove(0, strBuilder.Length);
            string setTitle = string.Empty;
            string setDesc = string.Empty;
            SoulStoneSetData setData = SoulStoneDataManager.Instance.GetSetData(soulStoneData.theme);
            if(setData != null) {
                // Without a rolled option the set shows as active. With one, it needs a character
                // whose equipped count for the theme reaches the set's equipCount, and with no
                // character it shows inactive.
                bool bSetEquip = true;
                if(option_type != EquipAbilityType.NONE) {
                    if(charData != null) {
                        // Falls back to counting by item id when counting by theme gives 0.
                        setCount = charData.GetSoulStoneEquipedCnt(soulStoneData.theme);
                        if(setCount == 0) {
                            setCount = charData.GetSoulStoneEquipedItemIdCnt(soulStoneData.theme);
                        }
                        bSetEquip = setCount >= setData.equipCount;
                    }
                    else {
                        bSetEquip = false;
                    }
                }
                string activate_color = (bSetEquip) ? "[FFFFFF]" : "[8F897E]";
                strBuilder.AppendFormat("{0}{1}[-]", activate_color, Localization.Localize("SETABIL"));
                setTitle = strBuilder.ToString();

                strBuilder.Remove(0, strBuilder.Length);
                // A second set ability is joined with a slash only when the set has one.
                if (setData.type_2nd != EquipAbilityType.NONE) {
                    strBuilder.AppendFormat("{0}{1} / {2}[-]", activate_color, SoulStoneData.Desc(setData.type_1st, setData.value_1st, 0), SoulStoneData.Desc(setData.type_2nd, setData.value_2nd, 0));
                }
                else {
                    strBuilder.AppendFormat("{0}{1}[-]", activate_color, SoulStoneData.Desc(setData.type_1st, setData.value_1st, 0));
                }
                setDesc = strBuilder.ToString();
                strBuilder.Remove(0, strBuilder.Length);
            }

            // iconSize 0 and the default timeout of 0, so the box closes on a click.
            TooltipUI.Show(title, desc, setTitle, setDesc, x, y, 0, alignment);
        }
    }

    public static void ShowSoulStoneToolTip(CharacterData charData, SoulStoneItem item, float x, float y, TextAnchor alignment) {
        // Passes on the item's id, enchant level and rolled option.
        ShowSoulStoneToolTip(charData, item.item_id, item.enchant_lv, item.option_type, item.option_value, x, y, alignment);
    }

    public static void ShowRewardToolTip(RewardData reward, float x, float y, TextAnchor alignment, bool isSubDesc = false)
    {
        // Soul stone rewards use the item in sub_data with no character, so the set shows inactive
        // whenever the item has a rolled option. A soul stone reward with another kind of sub_data
        // shows nothing. Every other type goes to the typed overload.
        if (reward != null)
        {
            if (reward.type == REWARD_TYPE.SOUL_STONE) {
                SoulStoneItem item = reward.sub_data as SoulStoneItem;
                if (item != null) {
                    ShowSoulStoneToolTip(null, item, x, y, alignment);
                }
            }
            else {
                ShowRewardToolTip(reward.type, reward.id, reward.qty, x, y, alignment, isSubDesc, reward.sub_data);
            }
        }
    }

    /// <summary>A reward's tooltip to the upper right of the point.</summary>
    public static void ShowRewardToolTip(REWARD_TYPE type, int value, int qty, float x, float y)
    {
        // UpperRight places the box to the left of the point, because UpdatePosition moves
        // right-anchored boxes left by their full width.
        ShowRewardToolTip(type, value, qty, x, y, TextAnchor.UpperRight);
    }

    /// <summary>
    /// Prefers the localized reward text from RewardLocalizeManager and returns after showing it;
    /// only types without such data fall through to the branches below. Most boxes use an iconSize
    /// of 26, equipment 53.
    /// </summary>
    public static void ShowRewardToolTip(REWARD_TYPE type, int value, int qty, float x, float y, TextAnchor alignment, bool isSubDesc = false, IRewardSubData sub_data = null)
    {
        string title = string.Empty;
        string desc = string.Empty;

        #region New DropData 
        {
            RewardTextData data = RewardLocalizeManager.GetData ((int)type, value);
            if (data != null) {
                title = data.GetRewardName (qty);

                // isSubDesc picks the short sub description and also suppresses the set section.
                if (isSubDesc) {
                    desc = data.sub_desc;
                }
                else {
                    desc = data.GetTooltipDesc ();
                }

                if (!isSubDesc && data.IsSetReward) {
                    string setTitle = data.GetSetItemTitle ();
                    string setDesc = data.GetSetItemAbility ();

                    Show(title, desc, setTitle, setDesc, x, y, 26.0f, alignment);
                }
                else {   
                    Show (title, desc, x, y, 26.0f, alignment);
                }

                return;
            }
        }
        #endregion

        string second_desc = string.Empty;
        // Characters and pets put the formatted name into the title with an empty description.
        // TOOLTIP0 and TOOLTIP2 take the grade name and the character name.
        if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.SUMMON_CHARACTER || type == REWARD_TYPE.PET)
        {
            int gradeCharacter = CharacterDataManager.GetCharacterGrade(value);
            if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET)
            {
                desc = string.Format(Localization.Localize("TOOLTIP0"), CommonUtil.GetCharacterGradeName(gradeCharacter), CharacterDataManager.GetCharacterName(value));
            }
            else
            {
                desc = string.Format(Localization.Localize("TOOLTIP2"), CommonUtil.GetCharacterGradeName(gradeCharacter), CharacterDataManager.GetCharacterName(value));
            }

            Show(desc, string.Empty, x, y, 26.0f, alignment);
        }
        else if (type == REWARD_TYPE.CHARACTER_COSTUME)
        {
            desc = CommonUtil.GetRewardText(type, value, qty, sub_data);

            Show(desc, string.Empty, x, y, 26.0f, alignment);
        }
        else if (type == REWARD_TYPE.EQUIPMENT || type == REWARD_TYPE.SUMMON_EQUIPMENT 
            || (CommonUtil.IsEquipmentGachaReward(type) && value != 0) )
        {
            // Equipment shows grade and name as the title and the ability text as the description.
            // Items with a set index also get the second section listing each set option.
            EquipData eqData = EquipDataManager.GetEquipData(value);
            string newTitle = string.Empty;
            newTitle = string.Format(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE"+CommonUtil.ConvertGradeToString((int)eqData.grade)), eqData.name);
            desc = EquipData.Desc(eqData, 0, true);

            // 셋 아이템 셋팅
            string setTitle = "";
            string second_desc_2 = "";

            int setId = eqData.setOptionIndex;
            int equipTotalCnt = 0;
            if (setId != 0)
            {
                SetAbilData setData = EquipDataManager.GetSetData(setId);
                // Smallest enableCondition among the options, e.g. options needing 2 and 4 give 2;
                // with an empty list it stays Int32.MaxValue.
                int minSetItemCnt = Int32.MaxValue;
                foreach (var item in setData.optionList)
                {
                    minSetItemCnt = minSetItemCnt > item.enableCondition ? item.enableCondition : minSetItemCnt;
                }

                string activate_color;
                StringBuilder second_desc_sb = new StringBuilder();

                if (equipTotalCnt >= minSetItemCnt) // 셋트 효과가 모두 적용됐을때
                {
                    activate_color = "[C9FF10]";
                }
                else
                {
                    activate_color = "[8F897E]";
                }
                setTitle = string.Format ("{0}{1} [-]", activate_color, Localization.Localize ("SETABIL"));

                second_desc_sb.Remove(0, second_desc_sb.Length);
                for( int i = 0; i<setData.optionList.Count ; i++)
                {
                    if (i != 0)
                    {
                        second_desc_sb.Append("\n");
                    }
                    // Each option gets its own tag by comparing the count with its condition.
                    // SETABIL_TOOLTIP is formatted with the tag, the condition and the option
                    // text.
                    activate_color = (equipTotalCnt >= setData.optionList[i].enableCondition) ? "[C9FF10]" : "[8F897E]";
                    second_desc_sb.Append(Localization.Localize("SETABIL_TOOLTIP", activate_color, setData.optionList[i].enableCondition, setData.optionList[i].desc));
                }
                second_desc_2 = second_desc_sb.ToString();

                Show(newTitle, desc, setTitle, second_desc_2, x, y, 53.0f, alignment);
            }
            else
            {
                Show(newTitle, desc, x, y, 53.0f, alignment);
            }
        }
        else if (type == REWARD_TYPE.SOUL_STONE)
        {
            ShowSoulStoneToolTip(null, value, 0, EquipAbilityType.NONE, 0, x, y, alignment);
        }
        else if(type == REWARD_TYPE.ENCHANT_MATERIAL)
        {
            MaterialData materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(value);
            if( materialData != null ) {
                // In the raid lobby the anchor is forced to LowerRight, whatever the caller
                // passed.
                if (LobbySceneBase.GetCurrentScene() == LobbyScene.Raid)
                {
                    alignment = TextAnchor.LowerRight;
                }

                desc = string.Format(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString(materialData.GetGradeToNum())), materialData.ItemName);

                Show(desc, second_desc, x, y, 26.0f, alignment);
            }
        }
        else
        {
            // Any other type goes through GetStringRewardText, with DELETE_TEXT1 as the only entry
            // of its string array.
            List<string> listRemainDesc = new List<string>();
            listRemainDesc.Add(Localization.Localize("DELETE_TEXT1"));

            desc = CommonUtil.GetStringRewardText(type, value, qty, sub_data, listRemainDesc.ToArray(), false);
            Show(desc, second_desc, x, y, 26.0f, alignment);
        }
    }

    /// <summary>
    /// Drop info tooltip. A drop's own text_key, when set, becomes the description and takes
    /// priority: localized reward descriptions and equipment or soul stone details do not replace
    /// it. The title comes from RewardLocalizeManager when it has data, otherwise from branches on
    /// the numeric type code. Nothing is shown when the title stays empty.
    /// </summary>
    public static void ShowDropInfoToolTip(StageDropInfo dropInfo, float x, float y, TextAnchor alignment, IRewardSubData sub_data = null)
    {
        if (dropInfo != null)
        {
            string title = string.Empty;
            string desc = !string.IsNullOrEmpty(dropInfo.text_key) ? Localization.Localize(dropInfo.text_key) : string.Empty;
            string setTitle = string.Empty;
            string setDesc = string.Empty;
            // Counts of 0 or less are treated as 1 when naming the reward.
            int cnt = dropInfo.count > 0 ? dropInfo.count : 1;
                        
            RewardTextData data = RewardLocalizeManager.GetData (dropInfo.type, dropInfo.id);
            if (data != null) {
                title = data.GetRewardName (cnt);
                if (string.IsNullOrEmpty (desc)) {
                    if (dropInfo.sub_desc) {
                        desc = data.sub_desc;
                    }
                    else {
                        desc = data.GetTooltipDesc ();
                    }

                    if (data.IsSetReward) {
                        setTitle = data.GetSetItemTitle ();
                        setDesc = data.GetSetItemAbility ();
                    }
                }
            }
            else {
                StringBuilder strBuilder = new StringBuilder(256);
                // Types 1 and 95 format with TOOLTIP0, type 36 with TOOLTIP2.
                if (dropInfo.type == 1 || dropInfo.type == 36 || dropInfo.type == 95)
                {
                    int gradeCharacter = CharacterDataManager.GetCharacterGrade(dropInfo.id);
                    if (dropInfo.type == 1 || dropInfo.type == 95)
                    {
                        strBuilder.AppendFormat(Localization.Localize("TOOLTIP0"), CommonUtil.GetCharacterGradeName(gradeCharacter), CharacterDataManager.GetCharacterName(dropInfo.id));
                    }
                    else
                    {
                        strBuilder.AppendFormat(Localization.Localize("TOOLTIP2"), CommonUtil.GetCharacterGradeName(gradeCharacter), CharacterDataManager.GetCharacterName(dropInfo.id));
                    }

                    title = strBuilder.ToString();
                }
                else if (dropInfo.type == 77)
                {
                    title = CommonUtil.GetRewardText((REWARD_TYPE)dropInfo.type, dropInfo.id, 1, sub_data);
                }
                else if (dropInfo.type == 3 || dropInfo.type == 37)
                {
                    EquipData eqData = EquipDataManager.GetEquipData(dropInfo.id);
                    if (eqData != null)
                    {
                        // With a text_key description only the title is built, from base_name.
                        // Without one, the name, the ability text and the set section are built.
                        if (!string.IsNullOrEmpty(desc))
                        {
                            strBuilder.AppendFormat(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)eqData.grade)), eqData.base_name);
                            title = strBuilder.ToString();
                        }
                        else
                        {
                            strBuilder.AppendFormat(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)eqData.grade)), eqData.name);
                            title = strBuilder.ToString();
                            desc = EquipData.Desc(eqData, 0, true);
                            // 셋 아이템 설정
                            int setId = eqData.setOptionIndex;
                            int equipTotalCnt = 0;
                            if (setId != 0)
                            {
                                SetAbilData setData = EquipDataManager.GetSetData(setId);
                                int minSetItemCnt = Int32.MaxValue;
                                foreach (var item in setData.optionList)
                                    minSetItemCnt = minSetItemCnt > item.enableCondition ? item.enableCondition : minSetItemCnt;

                                string activate_color;

                                if (equipTotalCnt >= minSetItemCnt) // 셋트 효과가 모두 적용됐을때
                                {
                                    activate_color = "[C9FF10]";
                                }
                                else
                                {
                                    activate_color = "[8F897E]";
                                }
                                strBuilder.Remove(0, strBuilder.Length);
                                strBuilder.AppendFormat("{0}{1} [-]", activate_color, Localization.Localize("SETABIL"));
                                setTitle = strBuilder.ToString();

                                strBuilder.Remove(0, strBuilder.Length);
                                for (int i = 0; i < setData.optionList.Count; i++)
                                {
                                    if (i != 0)
                                    {
                                        strBuilder.Append("\n");
                                    }
                                    activate_color = (equipTotalCnt >= setData.optionList[i].enableCondition) ? "[C9FF10]" : "[8F897E]";
                                    strBuilder.Append(Localization.Localize("SETABIL_TOOLTIP", activate_color, setData.optionList[i].enableCondition, setData.optionList[i].desc));
                                }
                                setDesc = strBuilder.ToString();
                            }
                        }
                    }
                }
                else if (dropInfo.type == 29)
                {
                    if (!string.IsNullOrEmpty(desc))
                    {
                        SoulStoneData soulStoneData = SoulStoneDataManager.GetData(dropInfo.id);
                        if(soulStoneData != null) {
                            strBuilder.AppendFormat(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString(soulStoneData.grade)), soulStoneData.name);
                            strBuilder.AppendFormat("({0})", soulStoneData.slot_direction);
                            title = strBuilder.ToString();
                        }
                    }
                    else
                    {
                        // Without a text_key the full soul stone tooltip is shown instead, and the
                        // method returns before the generic Show.
                        ShowSoulStoneToolTip(null, dropInfo.id, 0, EquipAbilityType.NONE, 0, x, y, alignment);
                        return;
                    }
                }
                else if (dropInfo.type == 45)
                {
                    MaterialData materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(dropInfo.id);

                    if (materialData != null)
                    {
						if (LobbySceneBase.GetCurrentScene() == LobbyScene.Raid)
						{
							alignment = TextAnchor.LowerRight;
						}

                        strBuilder.AppendFormat(Localization.Localize("TOOLTIP6"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString(materialData.GetGradeToNum())), materialData.ItemName);
                        title = strBuilder.ToString();
                    }
                }
                else
                {
                    List<string> listRemainDesc = new List<string>();
                    listRemainDesc.Add(Localization.Localize("DELETE_TEXT1"));

                    title = CommonUtil.GetStringRewardText((REWARD_TYPE)dropInfo.type, dropInfo.id, cnt, sub_data, listRemainDesc.ToArray(), false);
                }
            }

            // The set overload is chosen only when a set title was built.
            if (!string.IsNullOrEmpty(title))
            {
                if(!string.IsNullOrEmpty(setTitle))
                    Show(title, desc, setTitle, setDesc, x, y, 26.0f, alignment);
                else
                    Show(title, desc, x, y, 26.0f, alignment);
            }
        }
    }

    /// <summary>
    /// Printed size of the label's text, or zero for empty text, so an empty label adds no width or
    /// height to the box.
    /// </summary>
    private Vector2 funcGetLabelSize(UILabel label)
    {
        if(!System.String.IsNullOrEmpty(label.text))
        {
            var printedSize = label.printedSize;
            return printedSize;
        }
        else
        {
            return Vector2.zero;
        }
    }

    /// <summary>
    /// 배경 사이즈를 갱신
    /// </summary>
    private void UpdatePosition(float x, float y, float iconSize, TextAnchor alignment)
    {
		// Measures all four labels; each section's width becomes the wider of its title and its
		// text.
		var descSize = funcGetLabelSize(descLabel);
        var titleSize = funcGetLabelSize(titleLabel);

        var setDescSize = funcGetLabelSize(setDescLabel);
        var setTitleSize = funcGetLabelSize(setTitleLabel);

        if (descSize.x < titleSize.x)
            descSize.x = titleSize.x;

        if (setDescSize.x < setTitleSize.x)
            setDescSize.x = setTitleSize.x;

        // Moves the labels' shared parent to the anchor point in world space; the alignment offset
        // below is then applied in local space.
        instance.titleLabel.transform.parent.position = new Vector3(x, y, 0.0f);

        // The set title sits 10 below the bottom of the description, and the set text directly
        // under the set title.
        instance.setTitleLabel.transform.localPosition = new Vector3(instance.descLabel.transform.localPosition.x, instance.descLabel.transform.localPosition.y - descSize.y - 10.0f, 0.0f);
        instance.setDescLabel.transform.localPosition = new Vector3(instance.setTitleLabel.transform.localPosition.x, instance.setTitleLabel.transform.localPosition.y - setTitleSize.y, 0.0f);

        // The 10 gap counts towards the height only when a set title exists.
        if (setTitleSize.y > 0)
            setTitleSize.y += 10.0f;

        // Width is the wider section plus the description's x offset on both sides, e.g. offset 15
        // and widths 200 and 150 give 230.
        var totalWidth = instance.descLabel.transform.localPosition.x * 2.0f + Mathf.Max(descSize.x, setDescSize.x);
        var totalHeight = 0.0f;
        // A box with no description uses the title's offset as the margin above and below, e.g. a
        // title at y -12 that is 20 high gives 44. Otherwise the height adds both offsets and all
        // section heights.
        if (descSize.y <= 0.0f)
        {
            totalHeight = -instance.titleLabel.transform.localPosition.y * 2.0f + titleSize.y;
        }
        else
        {
            totalHeight = -instance.descLabel.transform.localPosition.y - instance.titleLabel.transform.localPosition.y + descSize.y + setDescSize.y + setTitleSize.y;
        }

        instance.backSprite.width = Mathf.RoundToInt(totalWidth);
        instance.backSprite.height = Mathf.RoundToInt(totalHeight);

        // Offsets the parent so the box sits beside the icon. Left anchors move right by iconSize;
        // center anchors move left by half the width; right anchors by the full width. Middle rows
        // move up by half the height, lower rows by the height minus iconSize, and upper rows keep
        // y.
        Vector3 titlePos = instance.titleLabel.transform.parent.localPosition;

        switch (alignment)
        {
            case TextAnchor.UpperLeft:
                titlePos.x += iconSize;
                break;

            case TextAnchor.UpperCenter:
                titlePos.x -= totalWidth * 0.5f;
                break;

            case TextAnchor.UpperRight:
                titlePos.x -= totalWidth;
                break;

            case TextAnchor.MiddleLeft:
                titlePos.x += iconSize;
                titlePos.y += totalHeight * 0.5f;
                break;

            case TextAnchor.MiddleCenter:
                titlePos.x -= totalWidth * 0.5f;
                titlePos.y += totalHeight * 0.5f;
                break;

            case TextAnchor.MiddleRight:
                titlePos.x -= totalWidth;
                titlePos.y += totalHeight * 0.5f;
                break;

            case TextAnchor.LowerLeft:
                titlePos.x += iconSize;
                titlePos.y += (totalHeight - iconSize);
                break;

            case TextAnchor.LowerCenter:
                titlePos.x -= totalWidth * 0.5f;
                titlePos.y += (totalHeight - iconSize);
                break;

            case TextAnchor.LowerRight:
                titlePos.x -= totalWidth;
                titlePos.y += (totalHeight - iconSize);
                break;
        }

        instance.titleLabel.transform.parent.localPosition = titlePos;

        // 툴팁 박스가 화면을 벗어나는지 체크
        Vector3 lt = rootCamera.camera.WorldToScreenPoint(instance.titleLabel.transform.parent.position);

        // titlePos becomes the opposite corner, one width right and one height down; rb is that
        // corner's screen offset from lt.
        titlePos.x += totalWidth;
        titlePos.y -= totalHeight;

        Vector3 rb = rootCamera.camera.WorldToScreenPoint(instance.titleLabel.transform.parent.localToWorldMatrix.MultiplyVector(titlePos)) - lt;

        Rect r = rootCamera.camera.pixelRect;
        bool moved = false;

        // Left inset of the platform safe area; it narrows the allowed area on both sides.
        float safe_area_width = PlatformPlugins.instance.GetSafeArea().xMin;
        
        // Pushes the box right when its left edge, less the inset, passes the camera's left edge;
        // the 0.5 keeps the corner half a pixel inside.
        if (lt.x - safe_area_width < r.xMin)
        {
            lt.x = r.xMin - 0.5f + safe_area_width;
            moved = true;
        }
        // Moves the box left when its right edge plus the inset passes xMax, e.g. lt.x 900, width
        // 200, inset 0 and xMax 1024 move it left by 76.
        if (lt.x + Mathf.Abs(rb.x) + safe_area_width > r.xMax)
        {
            lt.x += (r.xMax - (lt.x + rb.x)) - safe_area_width;
            moved = true;
        }
        // Moves the top edge down to just inside the top of the camera's rect.
        if (lt.y > r.yMax)
        {
            lt.y = r.yMax - 0.5f;
            moved = true;
        }

        // Sets the top to the box's height, so that its bottom lands at screen y 0.
        if (lt.y - Mathf.Abs(rb.y) < r.yMin)
        {
            lt.y = Mathf.Abs(rb.y);
            moved = true;
        }

        // Writes back only when clamped, converting the corrected corner to world space with its
        // original screen z.
        if (moved)
        {
            instance.titleLabel.transform.parent.position = rootCamera.camera.ScreenToWorldPoint(lt);
        }
    }


    /// <summary>
    /// Set by both Show overloads that take a title and a description; when false, Update neither
    /// repeats the layout nor closes the box on a click.
    /// </summary>
    bool _isFocus = true;

    /// <summary>
    /// Sets the width from the captured designed width, not the current one, so repeated calls
    /// never compound, e.g. designed 300 gives 600 and then 300 again.
    /// </summary>
    private void SetDoubleColumn(bool doubleColumn)
    {
        if (originDescWidth_ < 0)
            originDescWidth_ = descLabel.width;
        descLabel.width = doubleColumn ? originDescWidth_ * 2 : originDescWidth_;
    }

    /// <summary>
    /// Raises the tooltip camera above the others when stackable, or restores the designed depth
    /// otherwise. Each call starts from the captured depth, so the depth does not climb, e.g. own
    /// 10 with others at 5 and 20 gives 21. Returns without change when there is no camera.
    /// </summary>
    private void SetStackable(bool stackable)
    {
        if (null == rootCamera || null == rootCamera.camera)
            return;
        Camera own = rootCamera.camera;
        if (float.IsNaN(originCameraDepth_))
            originCameraDepth_ = own.depth;
        float depth = originCameraDepth_;
        if (stackable)
        {
            // Ends one above the deepest other camera at or above the starting depth, whatever
            // order the cameras come in.
            foreach (Camera cam in Camera.allCameras)
            {
                if (cam != own && cam.depth >= depth)
                    depth = cam.depth + 1f;
            }
        }
        own.depth = depth;
    }

    /// <summary>
    /// update
    /// </summary>
    protected void Update()
    {
        // An unfocused box stays where it is and closes only by a timeout or Hide.
        if (!this._isFocus)
        {
            return;
        }


        if (true == gameObject.activeSelf)
        {
            // Boxed mode repeats the layout every frame, so it follows changes in label size and
            // screen size.
            if (true == instance.darkObj.activeSelf)
            {
                UpdatePosition(x_, y_, iconSize_, alignment_);

                // Only a box without a timeout closes on a click, and any left mouse press hides
                // it, including one on the box itself.
                if (timeout_ <= 0.0f && Input.GetMouseButtonDown(0))
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                // Bubble mode only follows x_ and y_.
                instance.lightObj.transform.position = new Vector2(x_, y_);
            }
        }
    }

    /// <summary>
    /// 타임아웃 루틴
    /// </summary>
    /// <param name="timeout">지속시간</param>
    /// <returns>coroutine</returns>
    private IEnumerator TimeoutRoutine(float timeout)
    {
        // WaitForSeconds counts scaled time, so the timer pauses while Time.timeScale is 0.
        yield return new WaitForSeconds(timeout);
        // Deactivating fires call_func through OnDisable and ends this coroutine with the object.
        gameObject.SetActive(false);
        yield break;
    }

	/// <summary>
	/// One unlock section for ShowSkill: the data type whose cooltime it shows, the suffix added
	/// after id and index for its key, and the localization key of its heading.
	/// </summary>
	private struct sUnlockKeyData
	{
		public CHAR_SKILL_DATA_TYPE unlockType;
		public string unlockKey;
		public string lockDescKey;
		public static sUnlockKeyData Create(CHAR_SKILL_DATA_TYPE unlockType, string unlockKey, string lockDescKey)
		{
			return new sUnlockKeyData { unlockType = unlockType, unlockKey = unlockKey, lockDescKey = lockDescKey };
		}
	}
}
