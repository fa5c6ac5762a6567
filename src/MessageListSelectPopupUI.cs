/*
 * Drives a popup where the player picks up to CommonData.MessageReadAllCount messages from one
 * message tab, then passes their serial numbers to a callback supplied by the caller. Show copies
 * and filters the messages and builds the main and sub category grids. It then selects ALL, which
 * runs SetMessageList to fill, sort and, if enabled, auto-select the list grid. Category clicks,
 * message clicks, search input and auto-select all change the shared selection sets and set
 * m_needUpdateUI, and Update then redraws through updateUI at most once per frame. Each pick is
 * checked against the selection limit and against inventory capacity, with pending picks counted
 * per reward type in m_selectedMessageCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;


/// <summary>
/// Gets MatchingData, used by the name search, from SearchingDataSystem. The private selection and
/// category state is declared at the end of the class, and clear() resets it as a group.
/// </summary>
public class MessageListSelectPopupUI : SearchingDataSystem, IEscapeListener
{
    /// <summary>
    /// Holds one slot per entry of m_mainCategory. After it is built, its slots are refreshed by
    /// sending them UpdateUI and are not rebuilt.
    /// </summary>
    public UICustomGrid m_gridMainCategory;
    public GameObject m_prefabMainCategory;

    /// <summary>
    /// Gets one slot per sub category. Only the MONSTER tab defines sub categories, so on other
    /// tabs this grid is rebuilt empty.
    /// </summary>
    public UICustomGrid m_gridSubCategory;
    public GameObject m_prefabSubCategory;

    /// <summary>
    /// Holds the filtered and sorted MessageData objects. Its item count decides whether the
    /// auto-select button, the vertical scrollbar and the list-empty message are enabled or shown.
    /// </summary>
    public UICustomGrid m_gridList;
    public GameObject m_prefabList;

    /// <summary>
    /// Label objects that UpdateWarningMsg shows or hides. SetActiveWarningMsg also expects a
    /// UILabel on them for the localized text.
    /// </summary>
    public GameObject m_objectSelectCategory;
    public GameObject m_objectListEmptyMsg;

    /// <summary>
    /// Enabled only while the list grid has items. The sprite beneath it shows whether auto-select
    /// is on.
    /// </summary>
    public UIButton m_buttonAutoSelect;
    public UISprite m_spriteAutoSelect;

    /// <summary>
    /// Rotated 180 degrees for ascending remaining time and 0 degrees for descending.
    /// </summary>
    public UISprite m_spriteSort;

    public UILabel m_labelSelectCount;

    public UIButton m_buttonGet;

    public UIScrollView m_scrollView;

    /// <summary>
    /// Receives the serial numbers of the chosen messages when Get is clicked.
    /// </summary>
    public delegate void get_callback(List<Int64> message);
    /// <summary>
    /// Set to null by Close and by clear(), so a callback passed to an earlier Show is never
    /// invoked after the popup closes.
    /// </summary>
    private get_callback m_getCallback = null;

    /// <summary>
    /// Working copy of the array passed to Show. On the OTHER tab it is cut down to the read-all
    /// reward types, and TimeOutMessage removes expired entries from it.
    /// </summary>
    private List<MessageData> m_messageDatas = new List<MessageData>();

    /// <summary>
    /// While true, every list rebuild in SetMessageList runs setAutoSelectMessage again, because
    /// the rebuild always empties the selection first.
    /// </summary>
    private bool m_isAutoSelectMessage = false;
    /// <summary>
    /// Dirty flag: setting it does no work right away, and the next Update runs updateUI once and
    /// clears it.
    /// </summary>
    private bool m_needUpdateUI = false;

    //!! MonsterSearch
    private bool m_isCallSearchPopup = false;
    /// <summary>
    /// The active state of this object tells search mode apart from category mode, for example in
    /// UpdateWarningMsg, OnClickOpenSearch and OnDisable.
    /// </summary>
    public GameObject searchPopup;
    public GameObject categoryUIBase;       // 카테고리 UI Base 입니다. 서치 모드에서는 닫혀 있습니다.
    public GameObject mainCategoryUI;
    public GameObject subCategoryUI;
    /// <summary>
    /// Shown only on the MONSTER tab, because name search is implemented only in
    /// SetMessageListOfMonsters.
    /// </summary>
    public GameObject btnMonsterSearch;
    
    /// <summary>
    /// Set to the popup in OnEnable and set back to null in OnDisable, so it is non-null only while
    /// a popup is enabled.
    /// </summary>
    public static MessageListSelectPopupUI instance = null;
    public SearchKeyPadScript keyPad;
    /// <summary>
    /// Optional. When it is assigned, OnEnable routes its search button to OnClickSearchButton, and
    /// search results must also pass its condition in SearchConditionCheck.
    /// </summary>
    public CharacterSearchCondition searchCondition;

    [NGUIEventHandler]
    void OnClickOpenSearch()
    {
        if( null != searchPopup && null != mainCategoryUI && null != subCategoryUI )
        {
            if( false == searchPopup.activeSelf )
            {
                OpenSearchKeyPad( );
                return;
            }
            else if( true == searchPopup.activeSelf )
            {
                CloseSearchKeyPad( );
                return;
            }
        }
        
        return;
    }

    [NGUIEventHandler]
    void OnClickSearchButton( bool isSelectCondition = false )
    {
        string searchWord = keyPad.SearchText;

        if (1 < searchWord.Length )
        {
            SetMessageList(searchWord);
            m_needUpdateUI = true;
        }
        else if (2 > searchWord.Length && !isSelectCondition)
        {
            TooltipUI.Show(Localization.Localize("SEARCH_TOOLTIP_1"));
        }

        m_scrollView.ResetPosition();

        if(m_scrollView.verticalScrollBar != null)
            m_scrollView.verticalScrollBar.gameObject.SetActive( 0 < m_gridList.GetItemCount() );
    }

    /// <summary>
    /// Enters search mode with an empty list. The grid, selections, per-type counts and auto-select
    /// are all dropped. m_isCallSearchPopup makes the next redraw hide the list-empty message, so
    /// an empty grid before any search does not look like a failed search.
    /// </summary>
    private void OpenSearchKeyPad()
    {
        searchPopup.SetActive(true);
        categoryUIBase.SetActive(false);
        m_gridList.Clear();

        m_isAutoSelectMessage = false;
        m_selectedMessage.Clear();
        m_selectedMessageCount.Clear();

        m_needUpdateUI = true;

        m_isCallSearchPopup = true;

        if (m_scrollView.verticalScrollBar != null)
            m_scrollView.verticalScrollBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Remove(0) removes every character, so the keypad text starts blank the next time. Leaving
    /// search mode turns auto-select off and rebuilds the list from the current category selection
    /// with no search word.
    /// </summary>
    private void CloseSearchKeyPad()
    {
        if( 0 < keyPad.SearchText.Length )
            keyPad.SearchText = keyPad.SearchText.Remove( 0 );
        searchPopup.SetActive(false);
        categoryUIBase.SetActive(true);

        m_isAutoSelectMessage = false;
        SetMessageList( string.Empty );

        m_needUpdateUI = true;
    }

    /// <summary>
    /// Returning true reports the escape key as consumed, after Close has hidden the popup.
    /// </summary>
    public bool OnEscapeMessage()
    {
        Close();
        return true;
    }

    /// <summary>
    /// The order of steps matters. clear() drops state from the previous opening, and activation
    /// runs OnEnable. The OTHER-tab filter runs before setMainCategoryCount, so counts match the
    /// messages that can be listed. setGridCategory fills m_subCategory before
    /// SelectMainCategory(ALL) copies it into the enabled sub categories. Because clear() emptied
    /// the selection, selecting ALL adds it instead of toggling it off.
    /// </summary>
    public void Show(MESSAGE_TAB type, MessageData[] messageList, get_callback getCallback = null)
    {
        clear();

        gameObject.SetActive(true);

        m_tabType = type;
        m_getCallback = getCallback;

        m_messageDatas.AddRange(messageList);
        FilteringReadAllMessageType(type);
        
        // 카테고리 UI를 활성화 합니다.
        categoryUIBase.SetActive(true);

        // 카테고리 타입 확인
        CheckCategoryType(type);

        // 카테고리 UI를 활성화 합니다.
        SetActiveAllCategoryUI(true);

        //!! Monster Tab 활성화 확인
        SetActiveMonsterSearchButton(type);

        // 카테고리 유아이 설정
        setMainCategoryCount();
        setGridCategory(m_tabType);

        // 전체 카테고리의 메시지는 보여줌.
        SelectMainCategory(eMAIN_CATEGORY.ALL);
    }

    /// <summary>
    /// Deactivating the object triggers OnDisable. That empties the search box, unregisters the
    /// escape listener and runs clear().
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);

        m_getCallback = null;
    }

    /// <summary>
    /// Categories with no messages have no key and read as 0. ALL is always present after Show and
    /// holds the total message count.
    /// </summary>
    public int GetMainCategoryCount(eMAIN_CATEGORY category)
    {
        if (m_mainCategoryCount.ContainsKey(category))
        {
            return m_mainCategoryCount[category];
        }

        return 0;
    }

    public bool isSelectedMainCategory(eMAIN_CATEGORY category)
    {
        return m_selectedMainCategory.Contains(category);
    }

    /// <summary>
    /// Toggles one main category. Choosing ALL, or choosing anything while ALL is selected,
    /// replaces the whole selection: {ALL} plus NATURE gives {NATURE}, and {NATURE, GUARDIAN} plus
    /// ALL gives {ALL}. Clicking a selected category removes it and may leave the set empty, which
    /// UpdateWarningMsg reports with the select-category message.
    /// </summary>
    public void SelectMainCategory(eMAIN_CATEGORY category)
    {
        if (!isSelectedMainCategory(category))
        {
            if (category == eMAIN_CATEGORY.ALL || isSelectedMainCategory(eMAIN_CATEGORY.ALL))
                m_selectedMainCategory.Clear();
            
            m_selectedMainCategory.Add(category);
        }
        else
        {
            m_selectedMainCategory.Remove(category);
        }

        // On the two-level MONSTER layout, any main category change rebuilds the enabled sub
        // categories as the union over the selected mains. It then reselects every one of them, so
        // earlier sub category choices are lost.
        if (m_categoryType == eCATEGORY_TYPE.DOUBLE)
        {
            m_enabledSubCategory.Clear();
            getEnableSubCategory(m_selectedMainCategory, ref m_enabledSubCategory );
            m_selectedSubCategory = new HashSet<eSUB_CATEGORY>(m_enabledSubCategory);
        }

        // The rebuild also empties the message selection.
        SetMessageList(string.Empty);

        m_needUpdateUI = true;
    }

    public bool isEnableSubCategory(eSUB_CATEGORY category)
    {
        return m_enabledSubCategory.Contains(category);
    }

    public bool isSelectedSubCategory(eSUB_CATEGORY category)
    {
        return m_selectedSubCategory.Contains(category);
    }

    /// <summary>
    /// Clicks on sub categories that the current main selection does not enable are ignored, with
    /// no redraw.
    /// </summary>
    public void SelectSubCategory(eSUB_CATEGORY category)
    {
        if (isEnableSubCategory(category))
        {
            if (!isSelectedSubCategory(category))
            {
                m_selectedSubCategory.Add(category);
            }
            else
            {
                m_selectedSubCategory.Remove(category);
            }

            SetMessageList(string.Empty);

            m_needUpdateUI = true;
        }
    }

    public bool isSelectedMessage(Int64 messageSN)
    {
        return m_selectedMessage.Contains(messageSN);
    }

    /// <summary>
    /// Toggles one message. Deselecting always succeeds. Selecting returns false and shows a popup,
    /// changing nothing, when the limit is reached (with a limit of 30 and 30 already chosen, a
    /// 31st pick fails) or when the reward's inventory cannot hold it plus the same-type picks
    /// already made.
    /// </summary>
    public bool SelectMessage(Int64 messageSN, int msg_type = 0)
    {
        if (!isSelectedMessage(messageSN))
        {
            // Check Select-limit.
            if (CommonData.MessageReadAllCount <= m_selectedMessage.Count)
            {
                PopupUI.instance.ShowOk(Localization.Localize(GetMsgLocalizeKey(m_tabType, eWARNING_TYPE.SELECT_LIMIT_FULL, eINVENTORY_TYPE.NONE)));
                return false;
            }

            // Check Inventory Space.
            if ( !CheckInventoryHasSpace((REWARD_TYPE)msg_type) )
            {
                PopupUI.instance.ShowOk(Localization.Localize(GetMsgLocalizeKey(m_tabType, eWARNING_TYPE.INVEN_FULL, ConvertMsgTypeToInventoryType(msg_type))));
                return false;
            }

            // Adds to the per-type count together with the selection, so later inventory checks
            // include this pick.
            m_selectedMessage.Add(messageSN);
            CountSeletedMessagePerMsgType( msg_type, 1 );
        }
        else
        {
            m_selectedMessage.Remove(messageSN);
            CountSeletedMessagePerMsgType( msg_type, -1 );
        }

        m_needUpdateUI = true;
        return true;
    }

    /// <summary>
    /// Removes an expired message from the grid, the working list and the selection, with its
    /// per-type count lowered only if it was selected. Only the count label and the Get button are
    /// refreshed here. An unknown serial number changes nothing.
    /// </summary>
    public void TimeOutMessage( Int64 messageSN )
    {
        MessageData data = m_messageDatas.Find(
            delegate(MessageData x)
            {
                return x.sn == messageSN;
            }
        );

        if( null != data )
        {
            if( null != m_gridList )
                m_gridList.DeleteItem( data );

            m_messageDatas.Remove( data );
            if( m_selectedMessage.Remove( messageSN ) )
                CountSeletedMessagePerMsgType( data.msg_type, -1 );

            SetNumberLabelSelectedCount(m_selectedMessage.Count);
            SetActiveButtonGet();
        }
    }

    /// <summary>
    /// Registers for escape handling and becomes the static instance. The search condition hook is
    /// reassigned on every enable.
    /// </summary>
    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);

        instance = this;

        if (null != searchCondition)
        {
            searchCondition.OnClickSearchButton = OnClickSearchButton;
        }
    }

    /// <summary>
    /// Ends any open search so the popup reopens in category mode, then unregisters and resets all
    /// selection state.
    /// </summary>
    private void OnDisable()
    {
        // 서치 팝업의 경우 서치창이 닫혀 있는 상태로 엽니다.
        if (searchPopup.activeSelf)
        {
            if (0 < keyPad.SearchText.Length)
                keyPad.SearchText = keyPad.SearchText.Remove(0);
            searchPopup.SetActive(false);
        }

        LobbySceneBase.RemoveEscapeUI(this);

        clear();

        instance = null;
    }

    /// <summary>
    /// Redraws at most once per frame, however many changes set the flag during that frame.
    /// </summary>
    private void Update()
    {
        if (m_needUpdateUI == true)
        {
            m_needUpdateUI = false;
            updateUI();
        }
    }

    /// <summary>
    /// Resets the sort direction to ascending as well. m_tabType and m_categoryType are left as
    /// they are, and Show sets them again.
    /// </summary>
    private void clear()
    {
        if (null != m_gridList)
        {
            m_gridList.Clear();
        }
        m_getCallback = null;

        m_messageDatas.Clear();

        m_mainCategory.Clear();
        m_selectedMainCategory.Clear();
        m_mainCategoryCount.Clear();

        m_subCategory.Clear();
        m_selectedSubCategory.Clear();
        m_enabledSubCategory.Clear();

        m_selectedMessage.Clear();
        m_selectedMessageCount.Clear();

        m_isAutoSelectMessage = false;
        m_isSortByTimeUp = true;
    }
    //!! UI Settings
    private void updateUI()
    {
        // Category slots are refreshed first, then message slots, then warnings and controls.
        // m_isCallSearchPopup is reset only after UpdateWarningMsg has read it, so the list-empty
        // message is hidden for exactly one redraw.
        updateGridCategory();

        updateGridMessageList();

        UpdateWarningMsg();

        SetActiveSpriteAutoSelect(m_isAutoSelectMessage);
        SetRotationSpriteSort(m_isSortByTimeUp);
        SetNumberLabelSelectedCount(m_selectedMessage.Count);

        SetActiveButtonAutoSelect();
        SetActiveButtonGet();

        if( m_isCallSearchPopup )
        {
            // 최초 서치를 여는 경우 1회 설정하고 리스트 비어있음 메시지 보여주지 않게 합니다.
            m_isCallSearchPopup = false;
        }
    }

    /// <summary>
    /// Builds the counts from the messages left after filtering. For example, two NATURE messages
    /// and one ORIENTAL message give {ALL: 3, NATURE: 2, ORIENTAL: 1}.
    /// </summary>
    private void setMainCategoryCount()
    {
        m_mainCategoryCount.Clear();
        m_mainCategoryCount.Add( eMAIN_CATEGORY.ALL, m_messageDatas.Count );

        for (int i = 0; i < m_messageDatas.Count; i++)
        {
            eMAIN_CATEGORY category = getMainCategoryByMessage(m_messageDatas[i]);

            if ( !m_mainCategoryCount.ContainsKey(category))
            {
                m_mainCategoryCount.Add(category, 1);
            }
            else
            {
                m_mainCategoryCount[category]++;
            }
        }
    }

    private void SetActiveSpriteAutoSelect(bool value)
    {
        if (null != m_spriteAutoSelect)
        {
            m_spriteAutoSelect.gameObject.SetActive(value);
        }
    }

    private void SetRotationSpriteSort(bool isSortByTimeUp)
    {
        if (null != m_spriteSort)
        {
            // A true isSortByTimeUp turns the sprite 180 degrees; false sets it back to 0.
            CommonUtil.SetLocalRotationZ(m_spriteSort.gameObject, isSortByTimeUp ? 180f : 0f);
        }
    }

    private void SetNumberLabelSelectedCount(int selectedCount)
    {
        if (null != m_labelSelectCount)
        {
            StringBuilder sb = new StringBuilder(32);
            // Shows the selected count against the limit, for example 3 selected with a limit of
            // 30 reads "3/30".
            sb.AppendFormat("{0}/{1}", selectedCount, CommonData.MessageReadAllCount);
            m_labelSelectCount.text = sb.ToString();
        }
    }

    private void SetActiveButtonAutoSelect()
    {
        if (null != m_buttonAutoSelect)
        {
            m_buttonAutoSelect.isEnabled = (null != m_gridList && 0 < m_gridList.GetItemCount()) ? true : false;
        }
    }

    private void SetActiveButtonGet()
    {
        if (null != m_buttonGet)
        {
            // Get can only be pressed when at least one message is selected.
            m_buttonGet.isEnabled = (0 < m_selectedMessage.Count) ? true : false;
        }
    }

    /// <summary>
    /// 메시지 전체의 대한 정렬 프로세스 , 정렬 조건이 달라 질 시 분할 시키고 정렬함수에 넣도록한다.
    /// </summary>
    private int sortByMessageTimeUp(object l_value, object r_value)
    {
        // Sorts by ascending remainTime, so a message with 60 left comes before one with 3600
        // left. Equal times return 0, and List.Sort does not promise to keep their earlier order.
        MessageData l = (MessageData)l_value;
        MessageData r = (MessageData)r_value;
        if (l.timer.remainTime < r.timer.remainTime)
        {
            return -1;
        }
        else if (l.timer.remainTime > r.timer.remainTime)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 메시지 전체의 대한 정렬 프로세스 , 정렬 조건이 달라 질 시 분할 시키고 정렬함수에 넣도록한다.
    /// </summary>
    private int sortByMessageTimeDown(object l_value, object r_value)
    {
        // The reverse of sortByMessageTimeUp: larger remainTime comes first.
        MessageData l = (MessageData)l_value;
        MessageData r = (MessageData)r_value;
        if (l.timer.remainTime > r.timer.remainTime)
        {
            return -1;
        }
        else if (l.timer.remainTime < r.timer.remainTime)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// An empty inputStr means category filtering, and any other text means name search. The
    /// selection is emptied before the grid check, so even a popup without a grid or prefab loses
    /// its picks here.
    /// </summary>
    private void SetMessageList(string inputStr = "")
    {
        // Initailize Selected Messages.
        m_selectedMessage.Clear();
        m_selectedMessageCount.Clear();

        if ((null == m_gridList) || (null == m_prefabList))
        {
            return;
        }

        // Push SelectedType messages.
        List<object> dataList = new List<object>();
        // Tabs other than MONSTER and OTHER produce an empty list.
        if (m_tabType == MESSAGE_TAB.MONSTER)
        {
            SetMessageListOfMonsters(ref dataList, inputStr);
        }
        else if (m_tabType == MESSAGE_TAB.OTHER)
        {
            SetMessageListOfOthers(ref dataList);
        }


        // Sort as 'Time-up'
        SortMessageListByTimeUp(m_isSortByTimeUp, ref dataList);

        // Set UI-component with sorted-list.
        m_gridList.Clear();
        // Replaces the grid contents with slots for the sorted data.
        m_gridList.SetDataList(m_prefabList, dataList);
        m_gridList.repositionNow = true;

        // autoSelectMessage 가 Enable 되있으면,
        // MessageList 를 새로고침 했을 때, autoSelect 를 다시 실행해줌.
        if (m_isAutoSelectMessage)
        {
            // Picks again from the new list in its new order, because the selection was emptied
            // above.
            setAutoSelectMessage();
        }
    }

    /// <summary>
    /// Without a search word, messages must pass both the main and the sub category filters. With a
    /// search word, categories are ignored: a message is kept when its character name passes
    /// MatchingData and, if a search condition exists, SearchConditionCheck.
    /// </summary>
    private void SetMessageListOfMonsters(ref List<object> pushDataList, string inputStr = "")
    {
        if (inputStr.IsNullOrEmpty())
        {
            for (int i = 0; i < m_messageDatas.Count; i++)
            {
                // When ALL is selected, the main category lookup is skipped for every message.
                if (!m_selectedMainCategory.Contains(eMAIN_CATEGORY.ALL))
                {
                    eMAIN_CATEGORY category = getMainCategoryByMessage(m_messageDatas[i]);
                    if (!m_selectedMainCategory.Contains(category))
                    {
                        continue;
                    }
                }

                // When every enabled sub category is selected, sub filtering is skipped. After
                // selecting ALL, all five are enabled and selected, so nothing is filtered.
                // Deselecting GRADE5 leaves 4 of 5, so each message's sub category is checked, and
                // those outside the selection, including non-character ones that map to NONE, are
                // dropped.
                if (m_selectedSubCategory.Count != m_enabledSubCategory.Count)
                {
                    eSUB_CATEGORY category = getSubCategoryByMessage(m_messageDatas[i]);
                    if (!m_selectedSubCategory.Contains(category))
                    {
                        continue;
                    }
                }

                pushDataList.Add(m_messageDatas[i]);
            }
        }
        else
        {
            for (int i = 0; i < m_messageDatas.Count; i++)
            {
                // Looks up both the name and the character data by char_id, while the category
                // helpers use msg_value.
                string characterName = CharacterDataManager.GetCharacterName(m_messageDatas[i].char_id);
                if (MatchingData(inputStr, characterName))
                {
                    if (null != searchCondition)
                    {
                        if (SearchConditionCheck(CharacterDataManager.GetCharacterData(m_messageDatas[i].char_id)))
                        {
                            pushDataList.Add(m_messageDatas[i]);
                        }
                    }
                    else
                    {
                        pushDataList.Add(m_messageDatas[i]);
                    }
                }
            }
        }
    }

    bool SearchConditionCheck(sCharacterData data)
    {
        // ALL accepts every character, and each star condition needs that exact grade.
        // NOT_EVOLUTION accepts characters that cannot evolve and are below grade 7. Any other
        // condition value rejects every message.
        CONDITION_CHECK condition = searchCondition.GetConditionCheck();

        if (CONDITION_CHECK.ALL == condition)
            return true;
        else if (CONDITION_CHECK.FIVE_STAR == condition)
            return data.grade == 5;
        else if (CONDITION_CHECK.SIX_STAR == condition)
            return data.grade == 6;
        else if (CONDITION_CHECK.SEVEN_STAR == condition)
            return data.grade == 7;
        else if (CONDITION_CHECK.TRAINING == condition)
            return CharacterDataManager.IsTrainingCharacter(data.id);
        else if (CONDITION_CHECK.NOT_EVOLUTION == condition)
            return (!CharacterDataManager.IsCharacterPossibleEvolve(data.id) && data.grade < 7);

        return false;
    }

    /// <summary>
    /// The OTHER tab has no sub categories, so only the main category filter applies.
    /// </summary>
    private void SetMessageListOfOthers(ref List<object> pushDataList)
    {
        for (int i = 0; i < m_messageDatas.Count; i++)
        {
            if (!m_selectedMainCategory.Contains(eMAIN_CATEGORY.ALL))
            {
                eMAIN_CATEGORY category = getMainCategoryByMessage(m_messageDatas[i]);
                if (!m_selectedMainCategory.Contains(category))
                {
                    continue;
                }
            }
            pushDataList.Add(m_messageDatas[i]);
        }
    }

    private void SortMessageListByTimeUp(bool sortByTimeUp, ref List<object> dataList)
    {
        // m_isSortByTimeUp picks the direction. The grid is later given the list in this order.
        if (sortByTimeUp)
        {
            dataList.Sort(new Comparison<object>(sortByMessageTimeUp));
        }
        else
        {
            dataList.Sort(new Comparison<object>(sortByMessageTimeDown));
        }
    }

    private void updateGridCategory()
    {
        // On the MONSTER two-level layout both grids are refreshed, on the single layout only the
        // main grid. With eCATEGORY_TYPE.NONE, nothing is refreshed.
        if (m_categoryType == eCATEGORY_TYPE.DOUBLE)
        {
            // MainCategoryOnly
            if (null != m_gridMainCategory)
            {
                UpdateGridCategorySlot(m_gridMainCategory);
            }

            // SubCategory
            if (null != m_gridSubCategory)
            {
                UpdateGridCategorySlot(m_gridSubCategory);
            }
        }
        else if (m_categoryType == eCATEGORY_TYPE.SINGLE)
        {
            if (null != m_gridMainCategory)
            {
                UpdateGridCategorySlot(m_gridMainCategory);
            }
        }
    }

    private void UpdateGridCategorySlot(UICustomGrid targetGrid)
    {
        if (null != targetGrid)
        {
            ICollection col = targetGrid.GetActiveList();
            foreach (object item in col)
            {
                GameObject slot = item as GameObject;
                // Slots whose object is inactive in the hierarchy are skipped and not sent
                // UpdateUI.
                if (null != slot && slot.activeInHierarchy)
                {
                    slot.SendMessage("UpdateUI");
                }
            }
        }
    }

    private void updateGridMessageList()
    {
        if (null != m_gridList)
        {
            ICollection col = m_gridList.GetActiveList();
            foreach (object item in col)
            {
                GameObject slot = item as GameObject;
                if (null != slot)
                {
                    // Only marks each message slot for refresh, so slots redraw their selected
                    // state on their own update. Unlike category slots, inactive ones are
                    // included.
                    slot.SendMessage("SetNeedUpdateUI");
                }
            }
        }
    }

    /// <summary>
    /// The select-category message appears when no main category is selected, or when sub
    /// categories are enabled but none is selected. It never appears in search mode. The list-empty
    /// message appears only when the select-category message is not needed and the grid is empty.
    /// </summary>
    private void UpdateWarningMsg()
    {
        bool isShowSelectCategoryMsg = false;
        bool isShowListEmptyMsg = false;

        if (m_selectedMainCategory.Count == 0) // Not hited anything on atleast one category.
        {
            isShowSelectCategoryMsg = true;
        }
        // If mainCategory only selected, not need to check subCategory.
        else if (0 < m_enabledSubCategory.Count)
        {
            // A main selection that enables no sub category, such as any category on the OTHER
            // tab, never triggers this message.
            if (m_selectedSubCategory.Count == 0)
            {
                isShowSelectCategoryMsg = true;
            }
        }

        //!! MonsterSearch
        if( searchPopup.activeSelf )
        {
            // 서치팝업 시 카테고리 라벨 숨김
            isShowSelectCategoryMsg = false;
        }

        if (null != m_objectSelectCategory)
        {
            SetActiveWarningMsg(m_objectSelectCategory, isShowSelectCategoryMsg, m_tabType, eWARNING_TYPE.SELECT_CATEGORY);
        }

        //!! MonsterSearch
        if( m_isCallSearchPopup )
        {
            // Hides the list-empty message for the first redraw after entering search mode. Unlike
            // the branch below, this call does not check m_objectListEmptyMsg for null.
            SetActiveWarningMsg(m_objectListEmptyMsg, false, m_tabType, eWARNING_TYPE.LIST_EMPTY);
        }
        else if ( null != m_objectListEmptyMsg )
        {
            if( !isShowSelectCategoryMsg &&               // 카테고리가 선택됐고
                null != m_gridList &&
                0 == m_gridList.GetItemCount() )
            {
                // 메시지 리스트가 비어있는 경우 (&& 카테고리가 선택됨.)
                isShowListEmptyMsg = true;
            }
            else
            {
                isShowListEmptyMsg = false;
            }

            SetActiveWarningMsg(m_objectListEmptyMsg, isShowListEmptyMsg, m_tabType, eWARNING_TYPE.LIST_EMPTY);
        }

        return;
    }

    private void SetActiveWarningMsg(GameObject targetLabelGO, bool isActive, MESSAGE_TAB tabType, eWARNING_TYPE warningType)
    {
        // The label text is localized only when the message is shown. A hidden label keeps its old
        // text.
        targetLabelGO.gameObject.SetActive(isActive);
        if (isActive)
        {
            UILabel targetLabel = targetLabelGO.GetComponent<UILabel>();
            string targetLocalizeKey = GetMsgLocalizeKey(tabType, warningType);
            targetLabel.text = Localization.Localize(targetLocalizeKey);
        }
    }

    /// <summary>
    /// Only the OTHER tab is filtered: messages whose reward type fails
    /// CommonUtil.CheckReadAllMessageType are dropped. The MONSTER tab keeps every message, and
    /// other tabs only log.
    /// </summary>
    private void FilteringReadAllMessageType(MESSAGE_TAB type)
    {
        switch (type)
        {
            case MESSAGE_TAB.MONSTER:
                break;
            case MESSAGE_TAB.OTHER:
                // Walks backwards so RemoveAt does not shift entries that have not been visited
                // yet.
                for (int i = m_messageDatas.Count - 1; 0 <= i; --i )
                {
                    REWARD_TYPE rewardType = (REWARD_TYPE)m_messageDatas[i].msg_type;

                    if (CommonUtil.CheckReadAllMessageType( rewardType ))
                        continue;

                    m_messageDatas.RemoveAt( i );
                }
                break;
            default:
                Debug.Log("Add case by new MESSAG_TAB.");
                break;
        }
    }

    /// <summary>
    /// MONSTER uses main and sub categories. Every other tab uses main categories only. The value
    /// is stored in m_categoryType as well as returned.
    /// </summary>
    private eCATEGORY_TYPE CheckCategoryType(MESSAGE_TAB type)
    {
        switch (type)
        {
            case MESSAGE_TAB.MONSTER:
                m_categoryType = eCATEGORY_TYPE.DOUBLE;
                break;
            case MESSAGE_TAB.OTHER:
                m_categoryType = eCATEGORY_TYPE.SINGLE;
                break;
            default:
                m_categoryType = eCATEGORY_TYPE.SINGLE;
                break;
        }
        return m_categoryType;
    }

    private void setGridCategory(MESSAGE_TAB type)
    {
        // The main grid is filled first and the sub grid second. Each call also rebuilds the
        // matching category list.
        SetGridMainCategoryByTabType(type);
        SetGridSubCategoryByTabType(type);
    }

    /// <summary>
    /// ALL is always the first category. The remaining entries and their display order depend on
    /// the tab, and unknown tabs get only ALL.
    /// </summary>
    private void SetGridMainCategoryByTabType(MESSAGE_TAB tabType)
    {
        m_mainCategory.Clear();
        m_mainCategory.Add(eMAIN_CATEGORY.ALL);

        switch (tabType)
        {
            case MESSAGE_TAB.MONSTER:
                m_mainCategory.Add(eMAIN_CATEGORY.NATURE);
                m_mainCategory.Add(eMAIN_CATEGORY.DIMENTIONAL);
                m_mainCategory.Add(eMAIN_CATEGORY.DESTRUCTION);
                m_mainCategory.Add(eMAIN_CATEGORY.ORIENTAL);
                m_mainCategory.Add(eMAIN_CATEGORY.IMMORTAL);
                m_mainCategory.Add(eMAIN_CATEGORY.GUARDIAN);
                m_mainCategory.Add(eMAIN_CATEGORY.ADVENTURER);
                m_mainCategory.Add(eMAIN_CATEGORY.ETC_CHARACTER);
                break;

            case MESSAGE_TAB.OTHER:
                m_mainCategory.Add(eMAIN_CATEGORY.CASH);
                m_mainCategory.Add(eMAIN_CATEGORY.COIN);
                m_mainCategory.Add(eMAIN_CATEGORY.EQUIPMENT);
                m_mainCategory.Add(eMAIN_CATEGORY.SUMMON_EQUIPMENT);
                m_mainCategory.Add(eMAIN_CATEGORY.SOUL_STONE);
                m_mainCategory.Add(eMAIN_CATEGORY.PET);
                m_mainCategory.Add(eMAIN_CATEGORY.ENCHANT_MATERIAL);
                m_mainCategory.Add(eMAIN_CATEGORY.ETC_ITEM);
                break;

            default:
                break;
        }

        if ((null != m_gridMainCategory) && (null != m_prefabMainCategory))
        {
            m_gridMainCategory.Clear();

            List<object> dataList = new List<object>();
            for (int i = 0; i < m_mainCategory.Count; i++)
            {
                dataList.Add(m_mainCategory[i]);
            }
            // Both layouts fill the main grid the same way. With eCATEGORY_TYPE.NONE the grid
            // stays cleared.
            if (m_categoryType == eCATEGORY_TYPE.SINGLE)
            {
                m_gridMainCategory.SetDataList(m_prefabMainCategory, dataList);
                m_gridMainCategory.repositionNow = true;
            }
            else if (m_categoryType == eCATEGORY_TYPE.DOUBLE)
            {
                m_gridMainCategory.SetDataList(m_prefabMainCategory, dataList);
                m_gridMainCategory.repositionNow = true;
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// Sub categories, from grade 7 downwards, exist only for MONSTER. The grid is still cleared
    /// and rebuilt for other tabs, leaving it empty.
    /// </summary>
    private void SetGridSubCategoryByTabType(MESSAGE_TAB tabType)
    {
        m_subCategory.Clear();

        switch (tabType)
        {
            case MESSAGE_TAB.MONSTER:
                m_subCategory.Add(eSUB_CATEGORY.CHARACTER_GRADE7);
                m_subCategory.Add(eSUB_CATEGORY.CHARACTER_GRADE6);
                m_subCategory.Add(eSUB_CATEGORY.CHARACTER_GRADE5);
                m_subCategory.Add(eSUB_CATEGORY.CHARACTER_GRADE4_BELOW);
                m_subCategory.Add(eSUB_CATEGORY.CHARACTER_ETC);
                break;

            case MESSAGE_TAB.OTHER:
                break;

            default:
                break;
        }

        if ((null != m_gridSubCategory) && (null != m_prefabSubCategory))
        {
            m_gridSubCategory.Clear();

            List<object> dataList = new List<object>();
            for (int i = 0; i < m_subCategory.Count; i++)
            {
                dataList.Add(m_subCategory[i]);
            }

            m_gridSubCategory.SetDataList(m_prefabSubCategory, dataList);
            m_gridSubCategory.repositionNow = true;
        }
    }

    private void SetActiveAllCategoryUI( bool value )
    {
        // Both objects must be assigned, since there is no null check here.
        mainCategoryUI.SetActive(value);
        subCategoryUI.SetActive(value);
    }

    private void SetActiveMonsterSearchButton(MESSAGE_TAB tabType)
    {
        if (tabType == MESSAGE_TAB.MONSTER)
        {
            btnMonsterSearch.SetActive(true);
        }
        else
        {
            btnMonsterSearch.SetActive(false);
        }
    }

    /// <summary>
    /// Builds "MESSAGE_MSP_" + tab name + "_" + warning suffix. For example, OTHER with LIST_EMPTY
    /// gives MESSAGE_MSP_OTHER_L_EMPTY, and MONSTER with INVEN_FULL for CHARACTER gives
    /// MESSAGE_MSP_MONSTER_L_CHAR_INVEN_FULL. An unknown warning type, or INVEN_FULL with NONE or
    /// another inventory type, logs and returns an empty key.
    /// </summary>
    private string GetMsgLocalizeKey(MESSAGE_TAB tabType, eWARNING_TYPE warningType, eINVENTORY_TYPE invenType = eINVENTORY_TYPE.NONE)
    {
        StringBuilder sb = new StringBuilder(64);
        string warningTypeStr = string.Empty;

        switch (warningType)
        {
            case eWARNING_TYPE.LIST_EMPTY:
                warningTypeStr = "L_EMPTY";
                break;

            case eWARNING_TYPE.SELECT_CATEGORY:
                warningTypeStr = "C_SELECT";
                break;

            case eWARNING_TYPE.SELECT_LIMIT_FULL:
                warningTypeStr = "L_SELECT_FULL";
                break;

            case eWARNING_TYPE.INVEN_FULL:
                if (invenType == eINVENTORY_TYPE.NONE)
                {
                    Debug.Log("Var Fault. InvenRewardType cannot be NONE.");
                    return string.Empty;
                }

                if (invenType == eINVENTORY_TYPE.CHARACTER)
                {
                    warningTypeStr = "L_CHAR_INVEN_FULL";
                }
                else if (invenType == eINVENTORY_TYPE.PET)
                {
                    warningTypeStr = "L_PET_INVEN_FULL";
                }
                else if (invenType == eINVENTORY_TYPE.SOUL_STONE)
                {
                    warningTypeStr = "L_SOULSTONE_INVEN_FULL";
                }
                else if (invenType == eINVENTORY_TYPE.EQUIPMENT)
                {
                    warningTypeStr = "L_EQUIPMENT_INVEN_FULL";
                }
                else
                {
                    Debug.Log("eINVENTORY_TYPE params out of range. Check New eINVENTORY_TYPE is defined and Add new Case of new defined one.");
                    return string.Empty;
                }
                break;

            default:
                Debug.Log("eWARNING_TYPE params out of range. Check New eWARNING_TYPE is defined and Add new Case of new defined one.");
                return string.Empty;
        }

        sb.Append("MESSAGE_MSP_");
        // Uses the enum name, so renaming a MESSAGE_TAB member changes every key built for it.
        sb.AppendFormat("{0}_", tabType.ToString());
        sb.Append(warningTypeStr);
        return sb.ToString();
    }

    /// <summary>
    /// Adds, and never removes, the sub categories one main category allows. ALL allows all of
    /// m_subCategory. NATURE, DIMENTIONAL, DESTRUCTION and ORIENTAL allow only CHARACTER_ETC.
    /// IMMORTAL, GUARDIAN and ADVENTURER allow grades 7 to 5. ETC_CHARACTER allows grade 6 down to
    /// 4-and-below. Item categories allow none.
    /// </summary>
    private void getEnableSubCategory(eMAIN_CATEGORY mainCategory, ref HashSet<eSUB_CATEGORY> list )
    {
        if (mainCategory == eMAIN_CATEGORY.ALL)
        {
            for (int i = 0; i < m_subCategory.Count; i++)
            {
                list.Add(m_subCategory[i]);
            }
        }
        else if (mainCategory == eMAIN_CATEGORY.ORIENTAL ||
            mainCategory == eMAIN_CATEGORY.DESTRUCTION ||
            mainCategory == eMAIN_CATEGORY.DIMENTIONAL ||
            mainCategory == eMAIN_CATEGORY.NATURE)
        {
            list.Add(eSUB_CATEGORY.CHARACTER_ETC);
        }
        else if (mainCategory == eMAIN_CATEGORY.IMMORTAL ||
            mainCategory == eMAIN_CATEGORY.GUARDIAN ||
            mainCategory == eMAIN_CATEGORY.ADVENTURER)
        {
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE7);
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE6);
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE5);
        }
        else if (mainCategory == eMAIN_CATEGORY.ETC_CHARACTER)
        {
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE6);
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE5);
            list.Add(eSUB_CATEGORY.CHARACTER_GRADE4_BELOW);
        }
        return;
    }

    /// <summary>
    /// Collects the union over all selected mains into the same set. The caller empties the set
    /// first, and a HashSet ignores duplicates.
    /// </summary>
    private void getEnableSubCategory(HashSet<eMAIN_CATEGORY> mainCategorys, ref HashSet<eSUB_CATEGORY> list )
    {
        HashSet<eMAIN_CATEGORY>.Enumerator iter = mainCategorys.GetEnumerator();
        while (iter.MoveNext())
        {
            getEnableSubCategory(iter.Current, ref list);
        }
    }

    /// <summary>
    /// Character rewards map to a main category by the character's class, and unlisted classes go
    /// to ETC_CHARACTER. SUMMON_EXCLUSIVE_ITEM maps to SUMMON_EQUIPMENT. Any reward type not listed
    /// here falls into ETC_ITEM.
    /// </summary>
    private eMAIN_CATEGORY getMainCategoryByMessage(MessageData data)
    {
        REWARD_TYPE rewardType = (REWARD_TYPE)data.msg_type;

        if (rewardType == REWARD_TYPE.CHARACTER)
        {
            CHARACTER_CLASS classType = CharacterDataManager.GetCharacterClass(data.msg_value);
            if ( CHARACTER_CLASS.ORIENTAL == classType )
                return eMAIN_CATEGORY.ORIENTAL;
            else if ( CHARACTER_CLASS.DESTRUCTION == classType )
                return eMAIN_CATEGORY.DESTRUCTION;
            else if ( CHARACTER_CLASS.NATURE == classType )
                return eMAIN_CATEGORY.NATURE;
            else if ( CHARACTER_CLASS.DIMENTIONAL == classType )
                return eMAIN_CATEGORY.DIMENTIONAL;
            else if ( CHARACTER_CLASS.IMMORTAL == classType )
                return eMAIN_CATEGORY.IMMORTAL;
            else if ( CHARACTER_CLASS.GUARDIAN == classType )
                return eMAIN_CATEGORY.GUARDIAN;
            else if ( CHARACTER_CLASS.ADVENTURER == classType )
                return eMAIN_CATEGORY.ADVENTURER;
            else
                return eMAIN_CATEGORY.ETC_CHARACTER;
        }
        else if (rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
        {
            return eMAIN_CATEGORY.SUMMON_EQUIPMENT;
        }
        else if (rewardType == REWARD_TYPE.CASH ||
            rewardType == REWARD_TYPE.COIN ||
            rewardType == REWARD_TYPE.EQUIPMENT ||
            rewardType == REWARD_TYPE.SUMMON_EQUIPMENT ||
            rewardType == REWARD_TYPE.SOUL_STONE ||
            rewardType == REWARD_TYPE.PET ||
            rewardType == REWARD_TYPE.ENCHANT_MATERIAL)
        {
            // Relies on each listed item category's value being the reward type's integer plus
            // 100. For example, an integer of 3 gives 103, the value declared for EQUIPMENT.
            return (eMAIN_CATEGORY)((int)rewardType + 100);
        }

        // elements.
        return eMAIN_CATEGORY.ETC_ITEM;
    }

    /// <summary>
    /// Grades 7, 6 and 5 get their own sub categories, and grade 4 or lower, including 0 or
    /// negative values, goes to GRADE4_BELOW. Only grades above 7 reach CHARACTER_ETC.
    /// Non-character messages return NONE.
    /// </summary>
    private eSUB_CATEGORY getSubCategoryByMessage(MessageData data)
    {
        if (data.msg_type == (int)REWARD_TYPE.CHARACTER) // Character.
        {
            int grade = CharacterDataManager.GetCharacterGrade(data.msg_value);

            if (grade == 7)
            {
                return eSUB_CATEGORY.CHARACTER_GRADE7;
            }
            else if (grade == 6)
            {
                return eSUB_CATEGORY.CHARACTER_GRADE6;
            }
            else if (grade == 5)
            {
                return eSUB_CATEGORY.CHARACTER_GRADE5;
            }
            else if (grade <= 4)
            {
                return eSUB_CATEGORY.CHARACTER_GRADE4_BELOW;
            }
            return eSUB_CATEGORY.CHARACTER_ETC;
        }

        return eSUB_CATEGORY.NONE;
    }

    /// <summary>
    /// Selects grid items in display order until the selection limit is reached. On MONSTER it
    /// stops at the first item whose inventory is full. On OTHER it skips that item and continues,
    /// so cheaper rewards after a full equipment inventory can still be picked. Each pick updates
    /// the per-type counts, so the space checks take earlier picks into account.
    /// </summary>
    private void setAutoSelectMessage()
    {
        if (null != m_gridList)
        {
            int itemCount = m_gridList.GetItemCount();
            REWARD_TYPE curNeedInvenType = REWARD_TYPE.NONE;

            for (int i = 0; i < itemCount; i++)
            {
                // Checked before each item, so the selection never goes above the limit.
                if ( (CommonData.MessageReadAllCount <= m_selectedMessage.Count) )
                {
                    break;
                }

                MessageData msgData = m_gridList.GetItemObject(i) as MessageData;
                if( null != msgData )
                    curNeedInvenType = (REWARD_TYPE)msgData.msg_type;

                // Monster category and other category has different AutoSelection logic.
                if (m_tabType == MESSAGE_TAB.MONSTER)
                {
                    // If count of inventory is full, Stop autoSelection at now.
                    if (!CheckInventoryHasSpace(curNeedInvenType))
                    {
                        break;
                    }
                }
                else if (m_tabType == MESSAGE_TAB.OTHER)
                {
                    // If count of inventory is full, skip this items and continue to next item.
                    if (!CheckInventoryHasSpace(curNeedInvenType))
                    {
                        continue;
                    }
                }

                // Already-selected messages are not added twice or counted twice.
                if (null != msgData && !m_selectedMessage.Contains(msgData.sn))
                {
                    m_selectedMessage.Add(msgData.sn);
                    CountSeletedMessagePerMsgType( msgData.msg_type, 1 );
                }
            }
            m_needUpdateUI = true;
        }
    }

    /// <summary>
    /// Keeps one pending count per reward type. A count that would reach 0 or less is removed
    /// instead of stored, so the space checks read a missing key as 0. For example, a count of 1
    /// with delta -1 removes the key. A decrease for a type with no entry only logs.
    /// </summary>
    private void CountSeletedMessagePerMsgType( int msgType, int delta)
    {
        REWARD_TYPE curInvenType = (REWARD_TYPE)msgType;

        if (m_selectedMessageCount.ContainsKey(curInvenType))
        {
            if (m_selectedMessageCount[curInvenType] + delta <= 0) // Case of Deleting at last item.
            {
                m_selectedMessageCount.Remove( curInvenType );
            }
            else // Just Adding or removing.
            {
                m_selectedMessageCount[curInvenType] += delta;
            }
        }
        else // Case of 1st time entry.
        {
            if ( delta <= 0)
            {
                Debug.Log("Error : Cannot entry here. It means delete item (decrease count) which is not selected yet.");
            }
            else
            {
                m_selectedMessageCount.Add( curInvenType, delta);
            }
        }
    }

    /// <summary>
    /// 본 함수는 반드시 선택된 카테고리가 적어도 1개 이상인 상황에 사용합니다.
    /// 거짓(false) 의미 : 선택된 카테 중, 부분 카테 중, (보상이 펫, 장비, 영)영혼석 중 하나만 포함할 시 해당 카테 탭에서 AutoSelect 시 인벤을 체크해줍니다.
    /// 참(true) 의미 : 1. 캐릭터 카테 이거나
    ///                 혹은 2. 전체 카테를 선택했거나
    ///                 혹은 3. 기타 카테 선택 시 장비,영혼석,펫 을 하나도 선택 안한
    ///                          경우가 포함되어 있다면, 제일 처음에 나오는 아이템만 펫,장비,영혼석 중 하나인지 체크해준다.
    /// </summary>
    /// <returns></returns>
    private bool IsSelectedCategoryOnlyLimitedInven()
    {
        // For MONSTER it returns true. Otherwise it returns true only when every selected main
        // category is PET, EQUIPMENT or SOUL_STONE, and also when nothing is selected. Any other
        // category, ALL included, makes it return false.
        if (m_tabType == MESSAGE_TAB.MONSTER)
        {
            return true;
        }

        // 선택 불가한 카테는 걸러낸다. ( All Category 선택 시 껴서 추가되서, 그냥 예외 처리 하기로 결정 )
        // (전체카테 ∪ 캐릭카테 ∪ 펫 ∪ 장비 ∪ (영)혼석)_선택 - (펫 ∪ 장비 ∪ (영)혼석)_선택
        HashSet<eMAIN_CATEGORY>.Enumerator iter = m_selectedMainCategory.GetEnumerator();
        while (iter.MoveNext())
        {
            if (m_tabType != MESSAGE_TAB.MONSTER)
            {
                if (iter.Current != eMAIN_CATEGORY.PET &&
                    iter.Current != eMAIN_CATEGORY.EQUIPMENT &&
                    iter.Current != eMAIN_CATEGORY.SOUL_STONE)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the data through the slot component of the item at idx. It returns null if the grid,
    /// the index, the object, the component or its data is missing.
    /// </summary>
    private MessageData GetCurrentGridMessageData(int idx)
    {
        if (m_gridList == null)
        {
            return null;
        }

        if (m_gridList.GetItemCount() <= idx)
        {
            return null;
        }

        GameObject go = m_gridList.GetItem(idx);
        if (go == null)
        {
            return null;
        }

        MessageListSelectMessageSlot slot = go.GetComponent<MessageListSelectMessageSlot>();
        if (slot == null)
        {
            return null;
        }

        MessageData msgData = slot.data;
        if (msgData == null)
        {
            return null;
        }

        return msgData;
    }

    /// <summary>
    /// The MONSTER tab depends on character space. The OTHER tab returns false only if the pet,
    /// soul stone and equipment inventories are all full, and any other tab returns true.
    /// </summary>
    private bool CheckInventoryHasSpace(MESSAGE_TAB tabType)
    {
        bool ret = true;
        switch (tabType)
        {
            case MESSAGE_TAB.MONSTER:
                ret = CheckInventoryHasSpace(REWARD_TYPE.CHARACTER);
                break;
            case MESSAGE_TAB.OTHER:
                if (!CheckInventoryHasSpace(REWARD_TYPE.PET) &&
                    !CheckInventoryHasSpace(REWARD_TYPE.SOUL_STONE) &&
                    !CheckInventoryHasSpace(REWARD_TYPE.EQUIPMENT))
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
                break;
            default:
                ret = true;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Returns true as soon as one selected category is not a limited inventory, or has space. It
    /// returns false only when every selected category is PET, EQUIPMENT or SOUL_STONE with a full
    /// inventory, or when nothing is selected.
    /// </summary>
    private bool CheckInventoryHasSpace(HashSet<eMAIN_CATEGORY> curSelectedMainCategory)
    {
        if (m_tabType == MESSAGE_TAB.MONSTER)
        {
            return CheckInventoryHasSpace(REWARD_TYPE.CHARACTER);
        }
        
        // Case ( Petㄴㄴ || Equipㄴㄴ || (영)혼석ㄴㄴ ) == !( Pet || Equip || (영)혼석 )
        HashSet<eMAIN_CATEGORY>.Enumerator iter = curSelectedMainCategory.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current == eMAIN_CATEGORY.PET)
            {
                if (IsPetInventoryHasSpace())
                    return true;
                else
                    continue;
            }
            else if (iter.Current == eMAIN_CATEGORY.EQUIPMENT)
            {
                if (IsEquipmentInventoryHasSpace())
                    return true;
                else
                    continue;
            }
            else if (iter.Current == eMAIN_CATEGORY.SOUL_STONE)
            {
                if (IsSoulStoneInventoryHasSpace())
                    return true;
                else
                    continue;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only character, pet, soul stone and equipment rewards have capacity checks. Every other
    /// reward type passes.
    /// </summary>
    private bool CheckInventoryHasSpace(REWARD_TYPE type)
    {
        bool retVal = false;
        switch( type )
        {
            case REWARD_TYPE.CHARACTER:
                retVal = IsCharacterInventoryHasSpace();
                break;

            case REWARD_TYPE.PET:
                retVal = IsPetInventoryHasSpace();
                break;

            case REWARD_TYPE.SOUL_STONE:
                retVal = IsSoulStoneInventoryHasSpace();
                break;

            case REWARD_TYPE.EQUIPMENT:
                retVal = IsEquipmentInventoryHasSpace();
                break;

            default:    // 위 인벤 경우 이의 - Cash, Coin, ExpPotion 경우 인벤 체크 할 게 없으니, true(Default)를 반환하도록 한다.
                retVal = true;
                break;
        }
        return retVal;
    }

    /// <summary>
    /// Full when capacity is at most owned plus pending. For example, capacity 100 with 98 owned
    /// and 2 selected gives 100 &lt;= 100, so there is no room for another.
    /// </summary>
    private bool IsCharacterInventoryHasSpace()
    {
        int additionalCount = 0;
        if (m_selectedMessageCount.ContainsKey(REWARD_TYPE.CHARACTER))
        {
            additionalCount = m_selectedMessageCount[REWARD_TYPE.CHARACTER];
        }

        if (FriendManager.instance.myData.total_inventory_character <= FriendManager.instance.myData.character_list.Count + additionalCount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the same rule as the character check, applied to the pet capacity, the pet list and
    /// pending pet picks.
    /// </summary>
    private bool IsPetInventoryHasSpace()
    {
        int additionalCount = 0;
        if (m_selectedMessageCount.ContainsKey(REWARD_TYPE.PET))
        {
            additionalCount = m_selectedMessageCount[REWARD_TYPE.PET];
        }

        if (FriendManager.instance.myData.inventory_pet_info.max_count <= FriendManager.instance.myData.pet_list.Count + additionalCount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Owned soul stones come from FriendManager.GetSoulStoneInvenCnt, and pending soul stone picks
    /// are added to them.
    /// </summary>
    private bool IsSoulStoneInventoryHasSpace()
    {
        int additionalCount = 0;
        if (m_selectedMessageCount.ContainsKey(REWARD_TYPE.SOUL_STONE))
        {
            additionalCount = m_selectedMessageCount[REWARD_TYPE.SOUL_STONE];
        }

        if (FriendManager.instance.myData.total_inventory_soulstone <= FriendManager.instance.GetSoulStoneInvenCnt() + additionalCount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Owned equipment comes from FriendManager.GetInventoryCount, compared against the equipment
    /// capacity with pending picks included.
    /// </summary>
    private bool IsEquipmentInventoryHasSpace()
    {
        int additionalCount = 0;
        if (m_selectedMessageCount.ContainsKey(REWARD_TYPE.EQUIPMENT))
        {
            additionalCount = m_selectedMessageCount[REWARD_TYPE.EQUIPMENT];
        }

        if (FriendManager.instance.myData.inventory_equipment_info.max_count <= FriendManager.instance.GetInventoryCount() + additionalCount)
        {
            return false;
        }
        return true;
    }

    private eINVENTORY_TYPE ConvertMsgTypeToInventoryType(int msgType)
    {
        // Casts the raw msg_type directly. Only 1, 3, 29 and 95 keep a named value; for example 95
        // becomes PET, while 4 becomes NONE.
        eINVENTORY_TYPE invenType = (eINVENTORY_TYPE)msgType;
        if (invenType != eINVENTORY_TYPE.CHARACTER &&
            invenType != eINVENTORY_TYPE.EQUIPMENT &&
            invenType != eINVENTORY_TYPE.PET &&
            invenType != eINVENTORY_TYPE.SOUL_STONE)
        {
            invenType = eINVENTORY_TYPE.NONE;
        }
        return invenType;
    }

    // callbacks.
    [NGUIEventHandler]
    private void onClickAutoSelectMessage()
    {
        // Turning auto-select on for MONSTER is refused with a popup when the character inventory
        // is already full. Turning it off drops every selection, not only those made
        // automatically.
        if (!m_isAutoSelectMessage)
        {
            // both of monster and other has diff logic of AutoSelection.
            if (m_tabType == MESSAGE_TAB.MONSTER)
            {
                // Check curret inven
                if (!CheckInventoryHasSpace(REWARD_TYPE.CHARACTER))
                {
                    PopupUI.instance.ShowOk(Localization.Localize(GetMsgLocalizeKey(m_tabType, eWARNING_TYPE.INVEN_FULL, eINVENTORY_TYPE.CHARACTER)));
                    return;
                }

                m_isAutoSelectMessage = true;
                setAutoSelectMessage();
            }
            else if (m_tabType == MESSAGE_TAB.OTHER)
            {
                // Check that ( 1st Item inventory space status  ==  ( Pet || Equip || (영)혼석 에 대한 인벤 꽉참 여부 ) ) 
                // Select category means that main-content visual state. (Except of subCategory.)
                if (IsSelectedCategoryOnlyLimitedInven() && !CheckInventoryHasSpace(m_selectedMainCategory))
                {
                    // Reached when the selection holds only pet, equipment or soul stone
                    // categories and every one of them is full. The warning names the inventory of
                    // the first listed message. If that message has no limited inventory type, or
                    // there is no first message, auto-select stays off and no popup is shown.
                    if (m_gridList != null)
                    {
                        MessageData msgData = GetCurrentGridMessageData(0);
                        if (msgData != null)
                        {
                            int msgType = msgData.msg_type;
                            eINVENTORY_TYPE invenType = ConvertMsgTypeToInventoryType(msgType);

                            if (invenType == eINVENTORY_TYPE.NONE)
                            {
                                return;
                            }

                            PopupUI.instance.ShowOk(Localization.Localize(GetMsgLocalizeKey(m_tabType, eWARNING_TYPE.INVEN_FULL, invenType)));
                            return;
                        }
                    }
                }
                else
                {
                    // Any other category mix enables auto-select, and per-item checks in
                    // setAutoSelectMessage skip rewards that do not fit.
                    m_isAutoSelectMessage = true;
                    setAutoSelectMessage();
                }
            }
            else
            {

            }
        }
        else
        {
            m_isAutoSelectMessage = false;

            m_selectedMessage.Clear();
            m_selectedMessageCount.Clear();
        }
        m_needUpdateUI = true;
    }

    [NGUIEventHandler]
    private void onClickMessageListSort()
    {
        // Re-sorts the existing grid in place without a rebuild, so the current selection is kept.
        // The flag also decides the order of later rebuilds.
        m_isSortByTimeUp = !m_isSortByTimeUp;

        if (m_isSortByTimeUp)
        {
            m_gridList.Sort(new Comparison<object>(sortByMessageTimeUp));
        }
        else
        {
            m_gridList.Sort(new Comparison<object>(sortByMessageTimeDown));
        }

        if (null != m_spriteSort)
        {
            CommonUtil.SetLocalRotationZ(m_spriteSort.gameObject, m_isSortByTimeUp ? 180f : 0f);
        }
    }

    [NGUIEventHandler]
    private void onClickGet()
    {
        // The callback receives the field itself. Close then disables the popup, and clear()
        // empties that list, so a callback must use or copy the serial numbers before it returns.
        if (m_getCallback != null)
        {
            m_getCallback(m_selectedMessage);
        }

        Close();
    }

    /// <summary>
    /// Values 7 to 14 are character classes. Values of 100 and above are item categories, laid out
    /// so getMainCategoryByMessage can add 100 to a reward type. The enum is public because
    /// category slots pass these values back in.
    /// </summary>
    public enum eMAIN_CATEGORY
    {
        NONE = -1,

        ALL = 0,

        NATURE = 7,
        DIMENTIONAL = 8,
        DESTRUCTION = 9,
        ORIENTAL = 10,
        IMMORTAL = 11,
        GUARDIAN = 12,
        ADVENTURER = 13,
        ETC_CHARACTER = 14,

        /// <summary>
        /// Declaration order differs from the numeric order, and SetGridMainCategoryByTabType sets
        /// the display order.
        /// </summary>
        CASH = 104,
        COIN = 102,
        EQUIPMENT = 103,
        SUMMON_EQUIPMENT = 137,
        SOUL_STONE = 129,
        PET = 195,
        ENCHANT_MATERIAL = 145,
        ETC_ITEM = 100,
    }

    /// <summary>
    /// Values of slots in the sub category grid. NONE marks non-character messages and is never
    /// selectable.
    /// </summary>
    public enum eSUB_CATEGORY
    {
        NONE = -1,

        CHARACTER_GRADE7 = 10,
        CHARACTER_GRADE6 = 11,
        CHARACTER_GRADE5 = 12,
        CHARACTER_GRADE4_BELOW = 13,
        CHARACTER_ETC = 14,
    }

    // category type.
    public enum eCATEGORY_TYPE
    {
        NONE = -1,
        SINGLE = 0,     // only MainCategory
        DOUBLE = 1,     // MainCategory and SubCategory.
    }

    /// <summary>
    /// Compares and hashes categories by their integer value for m_mainCategoryCount.
    /// </summary>
    public class eMainCategoryComparer : IEqualityComparer<eMAIN_CATEGORY>
    {
        bool IEqualityComparer<eMAIN_CATEGORY>.Equals(eMAIN_CATEGORY lhs, eMAIN_CATEGORY rhs)
        {
            return lhs == rhs;
        }

        int IEqualityComparer<eMAIN_CATEGORY>.GetHashCode(eMAIN_CATEGORY obj)
        {
            return (int)obj;
        }
    }

    /// <summary>
    /// Matched against raw msg_type values in ConvertMsgTypeToInventoryType, and used only to
    /// choose inventory-full warning keys.
    /// </summary>
    private enum eINVENTORY_TYPE
    {
        NONE = -1,
        CHARACTER = 1,
        PET = 95,
        SOUL_STONE = 29,
        EQUIPMENT = 3,
    }
    /// <summary>
    /// Each value chooses one suffix in GetMsgLocalizeKey.
    /// </summary>
    private enum eWARNING_TYPE
    {
        NONE = -1,
        LIST_EMPTY,
        SELECT_CATEGORY,
        SELECT_LIMIT_FULL,
        INVEN_FULL,
    }

    /// <summary>
    /// Set by Show and read by nearly every filter, check and localization key. It stays NONE until
    /// the first Show.
    /// </summary>
    private MESSAGE_TAB m_tabType = MESSAGE_TAB.NONE;
    private eCATEGORY_TYPE m_categoryType = eCATEGORY_TYPE.NONE;

    // Select MessageData per categories.
    private List<eMAIN_CATEGORY> m_mainCategory = new List<eMAIN_CATEGORY>();
    /// <summary>
    /// Selected main categories. An empty set is allowed and shows the select-category message.
    /// </summary>
    private HashSet<eMAIN_CATEGORY> m_selectedMainCategory = new HashSet<eMAIN_CATEGORY>();
    /// <summary>
    /// Counts messages per main category for the category slots, rebuilt only by Show.
    /// </summary>
    private Dictionary<eMAIN_CATEGORY, int> m_mainCategoryCount = new Dictionary<eMAIN_CATEGORY, int>(new eMainCategoryComparer());

    private List<eSUB_CATEGORY> m_subCategory = new List<eSUB_CATEGORY>();
    /// <summary>
    /// Always a subset of m_enabledSubCategory after a main category change, since
    /// SelectSubCategory ignores disabled entries.
    /// </summary>
    private HashSet<eSUB_CATEGORY> m_selectedSubCategory = new HashSet<eSUB_CATEGORY>();
    /// <summary>
    /// Sub categories that the selected mains allow, recomputed on every main category change on
    /// the MONSTER tab.
    /// </summary>
    private HashSet<eSUB_CATEGORY> m_enabledSubCategory = new HashSet<eSUB_CATEGORY>();
    
    /// <summary>
    /// Serial numbers of selected messages in pick order. Duplicates are avoided by Contains checks
    /// before each add, not by the list type.
    /// </summary>
    private List<Int64> m_selectedMessage = new List<Int64>();

    // Save key=msg_type to check autoSelect space of inventory.    
    private Dictionary<REWARD_TYPE, int> m_selectedMessageCount = new Dictionary<REWARD_TYPE, int>( new RewardTypeComparer() );

    /// <summary>
    /// True means ascending remaining time, and clear() restores it on each Show.
    /// </summary>
    private bool m_isSortByTimeUp = true;
}
