/*
 * One grid entry for a magic book. SetData fills it from a MagicBookTable row, and a click
 * broadcasts the book's index through three events that GuildMagicBookSelect handles. Every
 * enabled slot listens for the slot-selected event, so the picked slot disables itself and the
 * rest re-enable.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/MagicBook/GuildMagicBookSlot")] 
public class GuildMagicBookSlot : MonoBehaviour, Monster.IEventListener
{
    public UISprite		_icon;
    public UILabel		_name;
    public UIButton		_button;
    public UISprite		_bg;
    public UILabel		_stackCount;

    private MagicBookTable _currData;
    private int _bookIndex;

    public int bookIndex
    { 
        get { return _bookIndex; }
        set { _bookIndex = value; } 
    }

    void OnEnable()
    {
        // Listens only while enabled; OnDisable removes every listener of this slot.
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_SLOT_SELECTED, this, "SlotSelected");
    }
    
    void OnDisable()
    {
        EventManager.RemoveEventListener(this);
    }

    [NGUIEventHandler]
    public void OnClickDetail()
    {
        EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_UPDATE_DETAIL_PANEL, true, _currData.index);
        EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_SLOT_SELECTED, true, _currData.index);
        EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_REFRESH_SELECTEDINDEX, true, _currData.index);
    }


    private void SetData(object a_data)
    {
        MagicBookTable temp = a_data as MagicBookTable;
        _currData = temp;
        _name.text = temp.name;
        _bookIndex = temp.index;

        // A count of 0 shows nothing, and a count of 3 shows "X3".
        if (0 == temp.stackCount)
            _stackCount.text = string.Empty;
        else
            _stackCount.text = "X" + temp.stackCount.ToString();
        CommonUtil.GuildMagicBookAttackType_SmallIcon((E_MAGICBOOK_GROUP)temp.group, temp.name, ref _icon, ref _name);
    }
    
    void SlotSelected(int a_index)
    {
        
        // The picked slot gets the disabled look and cannot be clicked again, while the others
        // return to enabled.
        if (_currData.index == a_index)
        {
            _bg.spriteName = SpriteDefine._SPRITE_MAGICBOOK_SLOT_DISENABLE;
            _button.isEnabled = false;
        }
        else
        {
            _bg.spriteName = SpriteDefine._SPRITE_MAGICBOOK_SLOT_ENABLE;
            _button.isEnabled = true;
        }
    }

    public void RefreshUI(int a_stackCount)
    {
        // Always prefixes X, so 0 shows "X0", unlike SetData.
        _stackCount.text = "X" + a_stackCount.ToString();
    }
}
