/*
 * Popup that opens HistoryPetInfoUI for a character ID through the static Show, which forwards to
 * the shared instance. While enabled it takes escape input and listens for the reward-character
 * close event. Disabling removes both and hides any tooltip.
 */
using UnityEngine;


//---------------------------------------------------------------------
public class HistoryPetInfo : AbstractPopupUI<HistoryPetInfo>, IEscapeListener
{
	public HistoryPetInfoUI		_historyInfo;
	
	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}
	
	void Awake()
	{
		LoadTableStageDropInfo.instance.LoadStageDropInfo();
	}
	
	
    //---------------------------------------------------------------------
	public static void Show(int characterID, HistoryPetInfoUI.OPEN_TYPE openType = HistoryPetInfoUI.OPEN_TYPE.NONE)
	{
		instance.OnShow(characterID, openType);
	}
	
	
	//---------------------------------------------------------------------
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_REWARD_CHARACTER_CLOSE, gameObject, "OnRewardUIClose");
	}
	
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated() == true)
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_REWARD_CHARACTER_CLOSE, gameObject);
		}
		
		if(TooltipUI.IsCreated() == true)
		{
			TooltipUI.Hide();
		}
	}
	
	
	//---------------------------------------------------------------------
	private void OnShow(int characterID, HistoryPetInfoUI.OPEN_TYPE openType = HistoryPetInfoUI.OPEN_TYPE.NONE)
	{
		// The base popup is opened only for a positive ID, but the info panel is shown for any ID.
		if (0 < characterID)
		{
			base.OnShow(null, string.Empty);
		}
		_historyInfo.Show(characterID, openType);
	}

	
	//---------------------------------------------------------------------
	public void OnClickClose()
	{
		base.OnClose();
	}

	public void OnRewardUIClose()
	{
        // Limits the root camera's event mask to layer 11 alone (1 << 11 is 2048).
        rootCamera_.eventReceiverMask = (1 << 11);
	}
}
