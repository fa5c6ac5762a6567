/*
 * Root controller for the lobby history screen, reachable through a static instance set in Awake.
 * It starts hidden, registers with the lobby as LobbyScene.History, and listens for scene switches
 * and GNB button clicks. Entering History stores the switch parameter in SceneEntryParam. Each
 * enable reloads stage drop info and calls UpdateUI, which chooses between a pending direct-open
 * character, the selection panel and the pet list. UpdateHistoryPanel shows one of the two panels
 * and dispatches TOPUI_HELP, while ClickBack either leaves the scene or returns from the list to
 * the selection panel.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/history/HistoryMain_New")]
public class HistoryMain_New : MonoBehaviour, Monster.IEventListener
{
    public HistoryPanelSelect m_panelSelect = null;
    public HistoryPanelList m_panelList = null;

    /// <summary>
    /// Each Awake overwrites this, so the most recently awakened instance wins. OnDestroy never
    /// clears it.
    /// </summary>
    private static HistoryMain_New m_instance = null;
    public static HistoryMain_New instance { get { return m_instance; } }
    public string SceneEntryParam { get; private set; }

    private void Awake()
    {
        m_instance = this;

        SceneEntryParam = string.Empty;
        // The object starts hidden, so OnEnable, and with it UpdateUI, only runs once something
        // later activates it. The listener registration below still happens here.
        gameObject.SetActive(false);

        if (null != LobbySceneBase.instance)
        {
            LobbySceneBase.instance.AddUI(LobbyScene.History, gameObject);
        }

        Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_SwitchScene, this, "OnSwitchScene");
        // Any GNB click clears SceneEntryParam, so a later OnBack will not reset any new flags.
        Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton", -1);
    }

    void OnDestroy()
    {
        Monster.EventManager.RemoveEventListener(GlobalEvents.Event_UI_SwitchScene, this);
        Monster.EventManager.RemoveEventListener(GlobalEvents.GNB_OnClickButton, this);
    }

    void OnEnable()
    {
        LoadTableStageDropInfo.instance.LoadStageDropInfo();

        UpdateUI();
    }

    /// <summary>
    /// Leaving after a pet or character entry clears every history new flag of that kind. "pet" is
    /// tested first, so a parameter containing both words clears only the pet flags. The parameter
    /// is cleared either way.
    /// </summary>
    void OnBack()
    {
        if (string.IsNullOrEmpty(SceneEntryParam) == false)
        {
            if (SceneEntryParam.ToLower().Contains("pet") == true)
            {
                CharacterDataManager.SetHistoryPetNewAll(false);
            }
            else if (SceneEntryParam.ToLower().Contains("character") == true)
            {
                CharacterDataManager.SetHistoryNewAll(false);
            }
        }

        SceneEntryParam = string.Empty;
    }

    void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
    {
        SceneEntryParam = string.Empty;
    }

    /// <summary>
    /// Switches to any other scene are ignored. A parameter containing "pet", compared
    /// case-insensitively, opens the pet list immediately, before it is stored for UpdateUI and
    /// OnBack.
    /// </summary>
    void OnSwitchScene(LobbyScene curScene, LobbyScene prevScene, string param)
    {
        if (curScene != LobbyScene.History)
        {
            return;
        }

        if (param.ToLower().Contains("pet") == true)
        {
            UpdateHistoryPanel(CHARACTER_CLASS.PET);
        }

        SceneEntryParam = param;
    }

    public void UpdateUI()
    {
        // A pending direct-open ID takes priority over the entry parameter. A negative ID marks a
        // transform character: isTransformCharacter becomes -1, so the lookup uses the absolute
        // value. For example, -120 looks up 120.
        if (CharacterDataManager.IsExistCharacterId(SharedData.historyDirectOpenCharacterID) == true)
        {
            int isTransformCharacter = SharedData.historyDirectOpenCharacterID < 0 ? -1 : 1;
            sCharacterData characterData = CharacterDataManager.GetCharacterData(SharedData.historyDirectOpenCharacterID * isTransformCharacter);
            if (characterData != null)
            {
                // The sign is passed on as IsTransformCharacter, and UpdateHistoryPanel multiplies
                // it back in, so the list receives -120 again.
                UpdateHistoryPanel(characterData.characterClass,
                    characterData.characterGroup,
                    characterData.id,
                    0,
                    isTransformCharacter);
            }

            // The ID is cleared even when no data was found, so the next enable falls through to
            // SceneEntryParam.
            SharedData.historyDirectOpenCharacterID = 0;
        }
        else if (string.IsNullOrEmpty(SceneEntryParam) == true)
        {
            // With no parameter the selection panel opens. A parameter without "pet", such as one
            // containing "character", leaves the panels in their current state.
            UpdateHistoryPanel();
        }
        else if (SceneEntryParam.ToLower().Contains("pet") == true)
        {
            UpdateHistoryPanel(CHARACTER_CLASS.PET);
        }
    }

    /// <summary>
    /// CHARACTER_CLASS.NONE selects the selection panel, and any other class opens the list. In
    /// both cases TOPUI_HELP is sent, with "show" true only for IMMORTAL.
    /// </summary>
    public void UpdateHistoryPanel(CHARACTER_CLASS _characterClass = CHARACTER_CLASS.NONE, CHARACTER_GROUP _characterGroup = CHARACTER_GROUP.NONE, int _characterID = 0, int enchantLv = 0, int IsTransformCharacter = 1)
    {
        if (_characterClass == CHARACTER_CLASS.NONE)
        {
            m_panelSelect.gameObject.SetActive(true);
            m_panelList.gameObject.SetActive(false);

            // 히스토리 도움말 버튼
            CustomEventObj evt = new CustomEventObj(CustomEventObj.TOPUI_HELP);
            evt.arguments.Add("show", false);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
        }
        else
        {
            m_panelSelect.gameObject.SetActive(false);
            m_panelList.gameObject.SetActive(true);

            // 히스토리 도움말 버튼
            CustomEventObj evt = new CustomEventObj(CustomEventObj.TOPUI_HELP);
            evt.arguments.Add("show", CHARACTER_CLASS.IMMORTAL == _characterClass);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

            // The ID and the sign factor are recombined here, so a transform character reaches the
            // list as a negative ID.
            m_panelList.Open(_characterClass, _characterGroup, (_characterID * IsTransformCharacter), enchantLv);
        }
    }

    /// <summary>
    /// From the selection panel, or from the pet list, Back goes to the previous lobby scene. From
    /// any other list it refreshes the book slot for the class just viewed and returns to the
    /// selection panel. If neither panel is active, nothing happens.
    /// </summary>
    public void ClickBack()
    {
        if (m_panelSelect != null && m_panelList != null)
        {
            if (m_panelSelect.gameObject.activeInHierarchy == true)
            {
                if (LobbySceneBase.instance != null)
                {
                    LobbySceneBase.instance.SwitchToPrevScene();
                }
            }
            else if (m_panelList.gameObject.activeInHierarchy == true)
            {
                if (m_panelList.selectedCharacterClass == CHARACTER_CLASS.PET)
                {
                    LobbySceneBase.instance.SwitchToPrevScene();
                }
                else
                {
                    m_panelSelect.UpdateHistoryBookSlot(m_panelList.selectedCharacterClass);
                    UpdateHistoryPanel();
                }
            }
        }
    }
}
