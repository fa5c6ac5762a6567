/*
 * Shows the player's chosen characters on a PVP ready screen. On enable, and whenever
 * UI_PVPREADY_UPDATE fires, it empties every character and pet slot and refills the character
 * slots from the csn list in SharedData.silverStarPvPInfoStorage. The team-add object is hidden
 * while this view is enabled and shown again when it is disabled. The listener is added in Start
 * and removed in OnDestroy.
 */
using UnityEngine;
using SimpleJSON;
using Monster;


[AddComponentMenu("Script/UI/newLobby/pvp/PVPReadySilverStarReady")]
public class PVPSilverStarReady : MonoBehaviour , Monster.IEventListener
{
    public GameObject _teamAdd;
    public NewPVPCharacterSlot[] _characterSlot;
    public PVPPetSlot[] _petSlot;

    void Start()
    {
        Monster.EventManager.AddEventListener(GlobalEvents.UI_PVPREADY_UPDATE, this, "OnUpdate");
    }

    void OnDestroy()
    {
        Monster.EventManager.RemoveEventListener(GlobalEvents.UI_PVPREADY_UPDATE, this);
    }

     void OnEnable()
    {        
        _teamAdd.SetActive(false);
        OnUpdate();
        
    }

     void OnDisable()
     {
         _teamAdd.SetActive(true);
     }

    void OnUpdate()
    {        
         _processUICharSlot();      
    }

    /// <summary>
    /// A count of 0, or any multiple of CommonConst.PVPMinNumber, is valid; any other count makes
    /// _processUICharSlot log an error and leave the slots unchanged.
    /// </summary>
    bool CheckValidCount()
    { 
        int count = SharedData.GetMyPvPInfoStorage().Count;
        if(0 == count) return true;
        return count % CommonConst.PVPMinNumber == 0 ;
    }

    void _processUICharSlot()
    {        
        if (!CheckValidCount())
        {
            Debug.LogError("Count MissMatch");
            return;
        }

        // Slot i shows the i-th stored csn, and a csn missing from the player's character list
        // leaves that slot empty. The count must not exceed _characterSlot.Length.
        int count = SharedData.silverStarPvPInfoStorage.Count;
        for (int i = 0; i < _characterSlot.Length; ++i)
        {
            _characterSlot[i].EmptySlot();
        }
        for (int i = 0; i < count; ++i)
        {
            long csn = SharedData.silverStarPvPInfoStorage[i].get();
            CharacterData data = FriendManager.instance.myData.character_list.Find((CharacterData x) =>
            {
                return x.csn == csn;
            });

            if (null == data) continue;
            _characterSlot[i].SetData(new CharacterSlotDataForPVP(data, false, false, null));
        }
        
        // Pet slots are always emptied here; this view never fills them.
        for (int i = 0; i < _petSlot.Length; ++i)
        {
            _petSlot[i].EmptySlot();
        }        
    }

	void SetTeamSetting()
	{
        PVPTeamManager.Show();
	}
}
