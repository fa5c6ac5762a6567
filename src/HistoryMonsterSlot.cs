/*
 * One cell in the history grid for a single character ID. It shows the icon, grade gauge and
 * overlays for max level, new, reward, lock and enchant level. Set stores the ID, class, group,
 * category and enchant level; a known ID is rendered through UpdateState, and any other ID becomes
 * a placeholder with the preview sprite. SetEmpty produces a blank placeholder. OnClick either
 * selects the slot, by dispatching UI_SELECT_HISTORY_SLOT and playing a delayed voice, or, when
 * the reward marker is showing, requests the history reward from the server and handles the answer
 * in onSuccessReward or onErrorReward.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/history/HistoryMonsterSlot")]
public class HistoryMonsterSlot : MonoBehaviour
{
    public UISprite iconSprite = null;
    public UISprite darkSprite = null;
    public UISprite disabledSprite = null;
    public UISprite rewardSprite = null;
    public UISprite newSprite = null;
    public UISprite rewardBlock = null;
    public UISprite maxLvSprite = null;
    public UIImageGauge gradeGauge = null;
    //New Contents3.Character sprite display when no monster exists
    public UISprite spritePreView = null;
    //New Contents4.Attach the sign of transformation
    public UILabel enchantLvLabel = null;
    /// <summary>
    /// 0 means an empty slot, and OnEnable skips its refresh for it. OnClick only reacts to
    /// positive values.
    /// </summary>
    int id_ = 0;
    /// <summary>
    /// Passed to the icon, to the training dan lookup and to the selection event.
    /// </summary>
    int enchant_lv_ = 0;
    CHARACTER_CLASS m_characterClass;
    CHARACTER_GROUP m_characterGroup;
    CHARACTER_CATEGORY m_characterCategory;
    
    public Vector3 slotPosition
    {
        get
        {
            // The offset sits 12 units below the pivot and is scaled per axis by lossyScale. For
            // example, a y scale of 0.5 gives a world offset of -6.
            Vector3 ret = new Vector3(0.0f, -12.0f, 0.0f);
            ret.x *= transform.lossyScale.x;
            ret.y *= transform.lossyScale.y;
            ret.z *= transform.lossyScale.z;
            return transform.position + ret;
        }
    }

    public int CharacterID
    {
        get { return this.id_; }
    }

    public Transform transfromValue
    {
        get
        {
            return this.gameObject.transform;
        }
    }

    /// <summary>
    /// Overlays are recomputed each time the slot becomes active, since new and reward states can
    /// change while it is hidden.
    /// </summary>
    void OnEnable()
    {
        if (0 != id_)
        {
            UpdateState();
        }
    }

    public void SetData(HistoryMonsterSlotData data)
    {
        Set(data.id, data.characterClass, data.characterGroup, data.characterCategory, data.enchant_lv);
    }

    public void Set(int id, CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup, CHARACTER_CATEGORY characterCategory, int enchant_lv = 0)
    {
        id_ = id;
        enchant_lv_ = enchant_lv;
        m_characterClass = characterClass;
        m_characterGroup = characterGroup;
        m_characterCategory = characterCategory;
       
        // The known-ID branch expects iconSprite, gradeGauge and spritePreView to be assigned. The
        // other branch also writes maxLvSprite, rewardBlock, newSprite and darkSprite without null
        // checks.
        if (CharacterDataManager.IsExistCharacterId(id) == true)
        {
            this.iconSprite.gameObject.SetActive(true);

            //새로 추가된 내용2.Character sprite display
            CommonUtil.SetCharacterIcon(this.iconSprite, id, enchant_lv);

            gradeGauge.SetCountForCharacterGrade(id, 0.8f);


            this.UpdateState();

            //새로 추가된 내용3.Character sprite display when no monster exists
            this.spritePreView.gameObject.SetActive(false);
        }
        else
        {
            this.iconSprite.gameObject.SetActive(false);
            this.maxLvSprite.gameObject.SetActive(false);
            this.rewardBlock.gameObject.SetActive(false);
            if (null != this.disabledSprite)
            {
                this.disabledSprite.gameObject.SetActive(true);
            }
            this.newSprite.gameObject.SetActive(false);
            this.darkSprite.gameObject.SetActive(false);
            gradeGauge.SetCount(id * -1, 0.8f);
            gradeGauge.ResetColor();

            //새로 추가된 내용3.Character sprite display when no monster exists
            this.spritePreView.gameObject.SetActive(true);
        }
    }
    //새로 추가된 내용3.Character sprite display when no monster exists
    public void SetEmpty()
    {
        // Clearing id_ makes OnEnable and OnClick ignore this slot. The gauge then shows
        // PET_MAX_GRADE instead of a character's grade.
        id_ = 0;
        this.iconSprite.gameObject.SetActive(false);
        this.maxLvSprite.gameObject.SetActive(false);
        this.rewardBlock.gameObject.SetActive(false);
        if (null != this.disabledSprite)
        {
            this.disabledSprite.gameObject.SetActive(true);
        }
        this.newSprite.gameObject.SetActive(false);
        this.darkSprite.gameObject.SetActive(false);
        gradeGauge.SetStarGrade(CommonConst.PET_MAX_GRADE, 0.8f, true);

        this.spritePreView.gameObject.SetActive(true);
    }



    /// <summary>
    /// A reward monster that is not yet opened but whose class, group and category reward is
    /// receivable counts as opened and shows the reward marker. When it is neither opened nor
    /// receivable, rewardBlock appears, and OnClick then refuses the click. disabledSprite reflects
    /// the adjusted isOpened value.
    /// </summary>
    private void UpdateState()
    {
        bool hasReward = false;
        bool isOpened = CharacterDataManager.IsHistoryOpened(id_);

        this.maxLvSprite.gameObject.SetActive(CharacterDataManager.IsHistoryMaxLv(id_));

        if (CharacterDataManager.IsHistoryRewardMonster(id_) == true)
        {
            if (isOpened == false && CharacterDataManager.IsHistoryRewardReceivable(m_characterClass, m_characterGroup, m_characterCategory) == true)
            {
                hasReward = true;
                isOpened = true;
                
                this.rewardBlock.gameObject.SetActive(false);
            }
            else if (isOpened == true)
            {
                this.rewardBlock.gameObject.SetActive(false);
            }
            else
            {
                this.rewardBlock.gameObject.SetActive(true);
            }
        }
        else
        {
            rewardBlock.gameObject.SetActive(false);
        }
        
        if (null != disabledSprite)
        {
            disabledSprite.gameObject.SetActive(isOpened == false);
        }
        rewardSprite.gameObject.SetActive(hasReward == true);

        bool isNew = CharacterDataManager.IsHistoryNew(id_);

        CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(this.id_);
        bool isTrainingChar = CharacterDataManager.IsTrainingCharacterWithClass(characterClass);

        // As a result, only the enchant-level-0 slot of a training character can show the new
        // marker.
        if (isTrainingChar && 0 < enchant_lv_)
        {
            // training 캐릭터는 강화된쪽이 최신이므로 이전 character의 new를 지움.
            isNew = false;
        }

        newSprite.gameObject.SetActive(isNew);

        if (null != this.darkSprite)
        {
            this.darkSprite.gameObject.SetActive(false);
        }

        gradeGauge.ResetColor();

        if (enchantLvLabel != null)
        {
            // The label is only written for training characters whose GetDan result is above 0.
            // Otherwise its existing text is left unchanged.
            string colorName = string.Empty;
            int testLv = 0;

            if (true == isTrainingChar)
            {
                colorName = "COMMON10";
                testLv = CharTrainingDataManager.GetDan(id_, enchant_lv_);
            }

            if (testLv > 0 )
            {
                // The localized "COMMON10" text is used as a format string, with the dan as {0}.
                enchantLvLabel.text = string.Format(Localization.Localize(colorName), testLv.ToString());
            }
        }
    }

    /// <summary>
    /// When the reward marker is hidden, a blocked slot returns early. Otherwise the new flag is
    /// cleared both on screen and in CharacterDataManager, then the selection is dispatched. When
    /// the marker is showing, the click sends the reward request instead.
    /// </summary>
    void OnClick()
    {
        if (0 < id_)
        {
            if (rewardSprite.gameObject.activeSelf == false)
            {
                if (rewardBlock.gameObject.activeSelf == true)
                {
                    return;
                }

                // This is read before clearing, so the event reports whether the click consumed a
                // new flag. HistoryListTabSlot refreshes its marker only in that case.
                bool isNew = newSprite.gameObject.activeInHierarchy;

                if (isNew == true)
                {
                    newSprite.gameObject.SetActive(false);
                    CharacterDataManager.SetHistoryNew(id_, false);
                }

                CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_SELECT_HISTORY_SLOT);
                evt.arguments.Add("transform", this.transform);
                evt.arguments.Add("position", slotPosition);
                evt.arguments.Add("id", id_);
                // 벤지, 밀리 id로 자기전환형 구분
                evt.arguments.Add("enchant_lv", enchant_lv_);
                evt.arguments.Add("isNew", isNew);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

                // The coroutine is started by name, so startVoice must keep that name and its
                // single int parameter.
                StartCoroutine("startVoice", id_);
            }
            else
            {
                // The request carries the player's sid and the group's integer value as theme. The
                // callbacks are resolved by name on this GameObject.
                string uri = "getcharacterhistoryreward?sid=" + FriendManager.instance.myData.sid;
                uri += "&theme=" + (int)m_characterGroup;

                WWWUtil.instance.Get(uri, this.gameObject, "onSuccessReward", "onErrorReward", true, false, true);
            }
        }
    }

    System.Collections.IEnumerator startVoice(int characterID)
    {
        yield return new WaitForSeconds(0.5f);

        int grade = CharacterDataManager.GetCharacterGrade(characterID);
        bool isPet = CharacterDataManager.GetPetData(characterID) != null;

        // Only pets and characters of grade 6 or higher speak, after a 0.5 second delay.
        if (isPet == true || grade >= 6)
        {
            string voice = CharacterDataManager.GetCharacterVoice(characterID);

            if (false == isPet)
            {
                // Random.Range with ints excludes the upper bound, so non-pet voices get a suffix
                // of _01, _02 or _03.
                voice += string.Format("_0{0}", Random.Range(1, 4));
            }

            AudioManager.PlayVoice(voice, 0);
        }
    }

#region WWWUtil Callback
    void onSuccessReward(string text)
    {
        CharacterData cd = new CharacterData();

		LitJson.JsonReader reader = new LitJson.JsonReader(text);
        // A single pass over the response: mission_list and president are handed to their
        // managers, and the character object fills cd. After the loop the character is added, the
        // reward marker is hidden, the reward window is shown and CyraVan is called.
        while (reader.Read() == true)
        {
            if (JsonUtil.IsPropertyName(reader, "mission_list") == true)
            {
                MissionManager.UpdateMissionList(reader, true, true);
            }
            else if (JsonUtil.IsPropertyName(reader, "character") == true)
            {
    			// This inner loop consumes tokens up to the character object's end token, so the
    			// outer loop resumes after it. Other properties inside the object are skipped.
    			while (reader.Read() == true)
    			{
                    if (JsonUtil.IsObjectEndToken(reader) == true)
                    {
                        break;
                    }

                    if (JsonUtil.IsPropertyToken(reader) == true)
                    {
                        if (JsonUtil.IsPropertyName(reader, "ctype") == true) // type
                        {
                            cd.character = JsonUtil.GetValueInt(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "csn") == true) // 인스턴스 아이디
                        {
                            cd.csn = JsonUtil.GetValueLong(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "lock_yn") == true) // 잠김
                        {
                            cd.locked = JsonUtil.GetValueBoolean(reader);
                        }
                    }
    			}
            }
            else if (JsonUtil.IsPropertyName(reader, "president") == true)
            {
                 FriendManager.instance.ParsePresidentData(reader, true);
            }
        }
		reader.Close();

        FriendManager.instance.AddMyCharacter(cd, true); // Update Character Data

        this.rewardSprite.gameObject.SetActive(false);
        
        RewardCharacterUI.Show(cd.character, Localization.Localize("LOBBY22"), null, string.Empty, string.Empty, null);

        CyraVan.CharHistReward((int)this.m_characterGroup, cd.csn);
    }

    void onErrorReward(string error)
    {
        // The two slot-shortage codes get dedicated popups. Any other error text is formatted into
        // ERROR4, with LoadTitle as the OK callback.
        if ("not-enough-character-slot" == error)
        {
            PopupUI.instance.ShowCharacterError(null, "MoveToManage");
        }
        else if ("vip_not-enough-character-slot" == error)
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR78"), this.gameObject, "NewPresidentData");
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
        }
    }
#endregion
}
