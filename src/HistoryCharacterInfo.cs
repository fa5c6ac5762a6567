/*
 * Popup that opens the character detail view. The static Show forwards to the singleton, which
 * opens the popup only for an existing character id and then passes the id, open type and enchant
 * level to HistoryCharacterInfoUI. While enabled, it is registered for escape handling and for the
 * reward-character-close event.
 */
using UnityEngine;

public class HistoryCharacterInfo : AbstractPopupUI<HistoryCharacterInfo>, IEscapeListener
{
    public HistoryCharacterInfoUI m_historyInfo;

	// Use this for initialization
    protected override void Awake()
    {
        // Stage drop info is loaded when the popup instance is created, before any Show call.
        LoadTableStageDropInfo.instance.LoadStageDropInfo();
        
        gameObject.transform.localPosition = new Vector3(0, 0, -1);
    }

    public static void Show(int characterID, HistoryCharacterInfoUI.OPEN_TYPE openType = HistoryCharacterInfoUI.OPEN_TYPE.NONE, int enchantLv = 0)
    {
        instance.OnShow(characterID, openType, enchantLv);
    }
    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
        EventManager.Instance.addEventListener(CustomEventObj.UI_REWARD_CHARACTER_CLOSE, gameObject, "OnRewardUIClose");
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
        // The event manager and tooltip may not exist when this object is disabled, so each is
        // checked before use.
        if (EventManager.IsCreated())
        {
            EventManager.Instance.removeEventListener(CustomEventObj.UI_REWARD_CHARACTER_CLOSE, gameObject);
        }
        if (TooltipUI.IsCreated())
        {
            TooltipUI.Hide();
        }
    }
    void OnShow(int characterID, HistoryCharacterInfoUI.OPEN_TYPE openType = HistoryCharacterInfoUI.OPEN_TYPE.NONE, int enchantLv = 0)
    {
        // CharacterID 존재 유무 검사
        if (CharacterDataManager.IsExistCharacterId(characterID) == true)
        {
            base.OnShow(null, string.Empty);
        }

        // The detail UI is filled even when the id check fails and the popup itself was not
        // opened.
        m_historyInfo.Show(characterID, openType, enchantLv);
    }

    public void OnClickClose()
    {
        base.OnClose();        
    }    

    public bool OnEscapeMessage()
    {
        OnClickClose();

        return true;
    }

    public void OnRewardUIClose()
    {
        rootCamera_.eventReceiverMask = 2048;
    }
}
