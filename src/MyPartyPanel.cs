/*
 * Shows the party's character slots and pet slot, and opens character info for a clicked slot.
 * Start registers listeners that OnDestroy removes, and sets mStarted so OnEnable reruns
 * Initialize only after Start has run once. Initialize swaps the team name and the bottom
 * background on whether the mode is CHANCELAND. Slot numbers given to SelectCharacterSlot are
 * 1-based while characterSlots is 0-based.
 */
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/ready/MyPartyPanel")]
public class MyPartyPanel : MonoBehaviour, Monster.IEventListener {
	
	public 	TagCharacterSlot[]	characterSlots;
	public  TagPetSlot 			petSlot;
	
	public bool isSelectable = true;
	
	public GameObject teamName;
	public GameObject uiBGBottom;

	bool mStarted;

	void Start() {
		EventManager.Instance.addEventListener(CustomEventObj.UI_COSTUME_CHANGE, gameObject, "UpdateUI");
		EventManager.Instance.addEventListener(CustomEventObj.UI_RANDOM_LEVELUP, gameObject, "UpdateCharacterSlots");
		Monster.EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED, this, "UpdateUI", true);
		mStarted = true;
		Initialize();
	}

	void OnEnable() {
		if(mStarted) {
			Initialize();
		}
	}

	void OnDestroy() {
		Monster.EventManager.RemoveEventListener(this);
		if(EventManager.IsCreated()) {
			EventManager.Instance.removeEventListener(CustomEventObj.UI_RANDOM_LEVELUP, gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.UI_COSTUME_CHANGE, gameObject);
		}
	}

	void Initialize() {
		if(uiBGBottom != null)
		{
			uiBGBottom.SetActive(SharedData.GetGameMode() != GameMode.CHANCELAND);
		}

		if(teamName != null)
		{
			teamName.SetActive(SharedData.GetGameMode() == GameMode.CHANCELAND);
		}
	}

	/// <summary>
	/// Selects only the slot at slotIndex - 1 and deselects the rest; slotIndex 2 selects
	/// characterSlots[1].
	/// </summary>
	void setCursor(int slotIndex)
	{
		for (int i=0; i<characterSlots.Length; ++i)
		{
			characterSlots[i].SendMessage("Select", 
				(i == slotIndex - 1) ? true : false);
		}
	}

	/// <summary>
	/// Does nothing when selection is off or the slot is empty. The Manage scene shows info with
	/// AccessType.None; elsewhere the mode chooses the ability mode first. Both paths then tag the
	/// selected slot.
	/// </summary>
	public virtual void SelectCharacterSlot(int slotIndex) 
	{
		if(isSelectable == false) return;

		if(characterSlots[slotIndex - 1].data == null) return;

		setCursor(slotIndex);

		if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
		{
			CharacterInfoManage.instance.ShowCharacterInfo(
				characterSlots[slotIndex - 1].data,
				CharacterInfoManage.AccessType.None);

			if (ManageMain.instance != null)
			{
				ManageMain.instance.isShowSelectedCharacter = false;
				ManageMain.instance.SetInfoCharacterCSN(characterSlots[slotIndex - 1].data.csn, true);
			}
		}
		else
		{
			GameMode gameMode = SharedData.GetGameMode(SharedData.stageIndex);
			// GameMode.Stage maps to WEEK, and any mode not listed falls back to STAGE.
			switch ( gameMode )
			{
				case GameMode.UnderTemple:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.UNKERTEMPLE;
					break;
				case GameMode.Crack:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.CRACK;
					break;
				case GameMode.Stage:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.WEEK;
					break;
				case GameMode.GoldCrack:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.GOLDCRACK;
					break;
		        case GameMode.EventDescent:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.EVENTDESCENT;
		            break;
				case GameMode.Ordeal:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.ORDEAL;
					break;
				case GameMode.GUILD_RAID:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.GUILD_RAID;
					break;
				default:
					CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.STAGE;
					break;
			}
			
			CharacterInfoManage.instance.ShowCharacterInfo(
				characterSlots[slotIndex - 1].data,
				CharacterInfoManage.AccessType.LobbyCharacterSelect);
		}

		CharacterInfoManage.instance.TagSelectCharacterSlot(slotIndex);
	}

	public void UnselectCharacterSlot()
	{
		for (int i=0; i<characterSlots.Length; ++i)
		{
			characterSlots[i].Select(false);
		}
	}

	/// <summary>
	/// Returns the first selected slot's own slotIndex, or 0 when no slot is selected.
	/// </summary>
	public int GetSelectedSlotIndex()
	{
		for (int i=0; i<characterSlots.Length; ++i)
		{
			if (characterSlots[i].IsSelected())
				return characterSlots[i].slotIndex;
		}
		return 0;
	}

	/// <summary>
	/// Registered by name for costume and party-change events, and refreshes both the characters
	/// and the pet.
	/// </summary>
	public void UpdateUI() {
		UpdateCharacterSlots();
		UpdatePetSlot();
	}

	void UpdateCharacterSlots() {
		for( int i = 0 ; i < characterSlots.Length ; ++i ) {
			characterSlots[i].SendMessage("UpdateUI");
		}
	}
	
	void UpdatePetSlot() {
		// The pet slot is optional and skipped when unassigned.
		if(petSlot != null)
		{
			petSlot.SendMessage("UpdateUI");
		}
	}
}
