using UnityEngine;

/// <summary>
/// The quest list (LobbyScene.QuestRequest): a QuestRequestSlot for each quest of
/// QuestListManager, listed each time the screen opens once the player's missions have come
/// (getmissionlist), as their counts and locks depend on them. A touch on a slot opens the quest
/// (LobbyScene.Quest), whose back returns here.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/quest/QuestRequestMain")]
public class QuestRequestMain : MonoBehaviour
{
    #region inspector
    public UICustomGrid m_grid;
    public GameObject m_prefab;
    #endregion

    #region system
    private void Awake()
    {
        if (null != LobbySceneBase.instance)
        {
            LobbySceneBase.instance.AddUI(LobbyScene.QuestRequest, gameObject);
        }

        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // A slot's timed quest that runs out asks for the list again.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.QUEST_TIMEOVER_UI, gameObject, "UpdateUI");

        SendGetMissionList();
    }

    void OnDisable()
    {
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.QUEST_TIMEOVER_UI, gameObject);

        m_grid.Clear();
    }
    #endregion

    #region local method
    private void UpdateUI()
    {
        m_grid.SetDataList(m_prefab, QuestListManager.instance.GetQuestList());
    }
    #endregion

    #region network
    private void SendGetMissionList()
    {
        string url = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
        WWWUtil.instance.Get(url, gameObject, "onSuccess", "LoadTitle", true, false);
    }

    private void onSuccess(string text)
    {
        MissionManager.ReceiveMissionList(text);

        UpdateUI();
    }
    #endregion
}
