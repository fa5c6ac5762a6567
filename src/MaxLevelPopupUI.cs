/*
 * Shows, one at a time, the names of characters queued in SharedData.maxCharacterList_, moving
 * them into a private queue. Show checks IsOpen, empties the shared list into characterList_,
 * shows the first name, marks one unread message, dispatches UI_MSG_NEW_UPDATE and sets the camera
 * depth. Each close press or escape then shows the next queued name and closes only once the queue
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 강화 100% 달성시 강화3단계 해금 UI
/// </summary>
public class MaxLevelPopupUI : AbstractPopupUI<MaxLevelPopupUI>, IEscapeListener
{

    public UILabel nameLabel;

    private List<int> characterList_ = new List<int>();

    /// <summary>
    /// False while a tutorial or another popup is visible, a clear-reward notice is pending, or no
    /// character is queued.
    /// </summary>
    public static bool IsOpen()
    {
        if (TutorialUI.IsVisible() || PopupUI.IsShow() || SharedData.clearRewardNoticeType != 0)
        {
            return false;
        }

        if (SharedData.maxCharacterList_.Count == 0)
        { 
            // 강화 100% 달성 캐릭터 리스트 체크하여 없다면.. false
            return false;
        }

        return true;
    }

    public bool OnEscapeMessage()
    {
        ClickClose();
        return true;
    }
    
    /// <summary>
    /// Hides the base Show.
    /// </summary>
    public new void Show(int depth = 2)
    {
        if (IsOpen() == false)
        {
            return;
        }

        for (int i = 0; i < SharedData.maxCharacterList_.Count; i++)
        {
            characterList_.Add(SharedData.maxCharacterList_[i]);
        }
        SharedData.maxCharacterList_.Clear();

        // Index 0 exists because IsOpen required a non-empty shared list.
        nameLabel.text = CharacterDataManager.GetCharacterName(characterList_[0]);
        characterList_.RemoveAt(0);

        FriendManager.instance.SetUnreadMessage(1);
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
        
        rootCamera_.camera.depth = depth;

        base.OnShow();
    }

    public int GetCharacterCnt()
    {
        return characterList_.Count;
    }

	/// <summary>
	/// Names added while the popup is open are shown by later close presses.
	/// </summary>
	public void AddCharacter(int character)
    {
        characterList_.Add(character);
    }

	public void Hide()
    {
        OnClose();
    }

    private void OnEnable()
    {
		LobbySceneBase.AddEscapeUI( this );
    }
    
    private void OnDisable()
    {
		LobbySceneBase.RemoveEscapeUI( this );
    }

    private void ClickClose()
    {
        if(characterList_.Count == 0)
        {
            Hide();
        }
        else
        {
            nameLabel.text = CharacterDataManager.GetCharacterName(characterList_[0]);
            characterList_.RemoveAt(0);
        }
    }
}

/// <summary>What the popup is shown for: the value is the depth that Show takes.</summary>
public static class MaxLevelPopupType
{
    public const int LevelUpCharacter = 2;
}
