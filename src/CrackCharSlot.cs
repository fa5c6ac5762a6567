/*
 * A selectable cell for one character or group in the target picker, showing a thumbnail, a name,
 * a grade gauge and whether the player owns the character. While enabled, it listens for
 * UI_SELECTED_CHARACTER and UI_UNSELECTED_CHARACTER and toggles its highlight only when the
 * event's target matches its own type and id. A click adds or removes the target through
 * CrackBless.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/crack/CrackCharSlot")]
public class CrackCharSlot : MonoBehaviour, Monster.IEventListener
{
    public UITexture _thumbnail;
    public UIImageGauge _imageGauge;
    public UILabel _name;
    public UISprite _selectedBox;
    public GameObject _ownSprite;

    private CrackBlessTarget m_data;
    /// <summary>
    /// -1 when no target is set.
    /// </summary>
    private int m_characterId
    {
        get { return (m_data == null) ? -1 : m_data.id; }
    }
        
    void OnEnable()
    {
        Monster.EventManager.AddEventListener(GlobalEvents.UI_SELECTED_CHARACTER, this, "OnSelection");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_UNSELECTED_CHARACTER, this, "OnUnSelected");
    }


    void OnDisable()
    {
        Monster.EventManager.RemoveEventListener(this);
    }

    /// <summary>
    /// Groups use a thumbnail path and a localized name key built from the group id, and hide the
    /// gauge and the owned mark. Characters use their character data.
    /// </summary>
    private void SetData(CrackBlessTarget item)
    {
        m_data = item;

        bool isGroup = m_data.type == CrackBlessTarget.TYPE.GROUP ? true : false;

        if (_thumbnail != null)
        {
            if (isGroup)
            {
                _thumbnail.mainTexture = AssetBundleLoader.Load<Texture>("ui/characterExclusiveGroup/thumbnail_group" + m_data.id + ".png");
            }
            else
            {
                CommonUtil.SetCharacterTexture(_thumbnail, m_characterId);
            }
        }

        if (_imageGauge != null)
        {
            if (isGroup)
            {
                _imageGauge.gameObject.SetActive(false);
            }
            else
            {
                _imageGauge.gameObject.SetActive(true);
                _imageGauge.SetCountForCharacterGrade(m_characterId, 1.0f);
            }
        }

        if (_name != null)
        {
            if (isGroup)
            {
                _name.text = Localization.Localize("CRACK_BLESS_GROUP" + m_data.id);
            }
            else
            {
                sCharacterData data = CharacterDataManager.GetCharacterData(m_characterId);
                if (data != null)
                {
                    _name.text = data.name;
                }
            }
        }

        if (_ownSprite != null)
        {
            if (isGroup)
            {
                _ownSprite.SetActive(false);
            }
            else if (FriendManager.instance.myData.character_list.Find(x => { return x.character == m_characterId; }) != null)
            {
                _ownSprite.SetActive(true);
            }
            else
            {
                _ownSprite.SetActive(false);
            }
        }

        // Brings the highlight in line with CrackBless's current selection whenever the cell is
        // filled.
        if (CrackBless.instance.isSelectedCharID(m_data))
        {
            OnSelection(m_data);
        }
        else
        {
            OnUnSelected(m_data);
        }
    }

    /// <summary>
    /// Deselecting clears the highlight here directly. Selecting leaves it alone, and the highlight
    /// turns on only when OnSelection runs for UI_SELECTED_CHARACTER.
    /// </summary>
    private void OnClick()
    {
        if (CrackBless.instance.isSelectedCharID(m_data))
        {
            CrackBless.instance.DeleteRightGrid(m_data);
            OnUnSelected(m_data);
        }
        else
        {
            CrackBless.instance.AddRightGrid(m_data);
        }
    }

    /// <summary>
    /// Matches by type and id rather than by reference, so an event carrying a different object for
    /// the same target still applies.
    /// </summary>
    void OnUnSelected(CrackBlessTarget item)
    {
        if (m_data.type == item.type && m_data.id == item.id)
        {
            _selectedBox.gameObject.SetActive(false);
        }
    }

    void OnSelection(CrackBlessTarget item)
    {
        if (m_data.type == item.type && m_data.id == item.id)
        {
            _selectedBox.gameObject.SetActive(true);
        }
    }
}
