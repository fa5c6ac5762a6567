/*
 * Small confirm panel. SetData fills the icon, name, title and OK label for select or use mode and
 * stores the callback, and OnShow activates the panel and registers it for escape. OnConfirm hides
 * and unregisters before running the callback, while escape and OnClose hide it without running
 * the callback.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/MagicBook/GuildMagicBookSelectConfirm")]
public class GuildMagicBookSelectConfirm : MonoBehaviour, IEscapeListener
{
    public delegate void callBack();

    public BundleTexture _texture;

    public UILabel _name;
    public UILabel _title;
    public UILabel _okBtnLabel;

    private callBack _callBack;

    #region IEscapeListener
    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }
    #endregion

    public void OnShow()
    {
        gameObject.SetActive(true);
        LobbySceneBase.AddEscapeUI(this);
    }

    public void SetData(MagicBookTable a_data, E_MAGICBOOK_MODE a_mode, callBack a_callback)
    {
        //마법 책 선택
        //사용하기

        string icon = string.Empty;
        CommonUtil.GuildMagicBookAttackType_LargeIcon((E_MAGICBOOK_GROUP)a_data.group, a_data.name, ref icon, ref _name);
        
        _texture.LoadTexture(icon, CommonUtil.GetAlphaTexturePath(icon));

        if (E_MAGICBOOK_MODE.eMA_SELECT == a_mode)
        {
            _title.text = Localization.LocalizeStatic("GACHASELECT2_static");
            _okBtnLabel.text = Localization.Localize("GUILD_OCCUPY_19");
        }
        else
        {
            _title.text = Localization.LocalizeStatic("NEWYEARDICE02_static");
            _okBtnLabel.text = Localization.Localize("NEWYEARDICE02_static");
        }
                
        // Stored only here; OnConfirm calls it without a null check, so SetData must run first.
        _callBack = a_callback;
    }

    [NGUIEventHandler]
    public void OnClose()
    {
        gameObject.SetActive(false);
        LobbySceneBase.RemoveEscapeUI(this);
    }

    [NGUIEventHandler]
    void OnConfirm()
    {
        // Hides and unregisters exactly as OnClose does, then runs the callback.
        gameObject.SetActive(false);
        LobbySceneBase.RemoveEscapeUI(this);
        _callBack();
    }

    
}
