/*
 * Shows one character's portrait, attack type, grade gauge and name with a message, and runs a
 * caller-supplied callback on OK. Show stores the id, callback and message on the singleton, opens
 * the popup, then fills the widgets.
 */
using UnityEngine;

public class CharacterSelectPopupUI : AbstractPopupUI<CharacterSelectPopupUI>
{
    int characterID_;
    string descMsg_ = string.Empty;
    OkEventListener okListener_;

    public UITexture _textureCharacter;
    public UIAtkTypeIcons _iconAttackType;
    public UIImageGauge _imgGuageGrade;
    public UILabel _labelName;
    public UILabel _labelMessage;

    public delegate void OkEventListener();

	public static void Show (int characterID, OkEventListener listener, string descId)
	{
        instance.OnShow(characterID, listener, descId);
	}

    void OnShow(int characterID, OkEventListener listener, string descMsg)
    {
        characterID_ = characterID;
        okListener_ = listener;
        descMsg_ = descMsg;
		base.OnShow (null, string.Empty);
        UpdateUI();
    }

    void UpdateUI()
    {
        CharacterAttackType attackType = CharacterDataManager.GetCharacterAttackType(characterID_);
        string name = CharacterDataManager.GetCharacterName(characterID_, 0);

        CommonUtil.SetCharacterTexture(_textureCharacter, characterID_);
        this._iconAttackType.attackType = attackType;
        this._imgGuageGrade.SetCountForCharacterGrade(characterID_, 1);
        _labelName.text = name;
        // descMsg_ is used directly as a format string with the name as {0}; no localization
        // happens here, and a placeholder above {0} would throw FormatException.
        _labelMessage.text = string.Format(descMsg_, name);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void OnClickOk()
    {
        // The popup closes first and the callback runs afterwards; with a null callback OK only
        // closes.
        OnClose();
        if (okListener_ != null) okListener_();
    }
}
