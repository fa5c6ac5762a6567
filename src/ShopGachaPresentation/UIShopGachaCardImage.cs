/*
 * Fills a gacha card overlay with a character's portrait, name, star gauge and attack type, and
 * tints its two border sprites by card grade. Awake blanks every widget. SetData only stores the
 * ID and sets the tint, and the character details are drawn by UpdateUI each time the object is
 * enabled.
 */
using UnityEngine;

namespace ShopGachaPresentation
{
    [AddComponentMenu("Script/UI/newLobby/shop/UIShopGachaCardImage")]
    public class UIShopGachaCardImage : MonoBehaviour
    {
        public UITexture _textureCharacter; //; character image
        public UILabel _labelName; //; character name
        public UIImageGauge _gaugeGrade;	//; character star count
        public UIAtkTypeIcons _iconAttackType; //; character attack type

        public UISprite[] _spriteBorder = new UISprite[2]; //; border color

        private int _characterID;

        public Color32 _tintForNormal = Color.white;

        void Awake()
        {
            _textureCharacter.mainTexture = null;
            _textureCharacter.alphaTexture = null;
            _labelName.text = string.Empty;
            _gaugeGrade.SetCount(1, 1f);
            _iconAttackType.attackType = CharacterAttackType.None;
        }

        void OnEnable()
        {
            // The character details are drawn only here, so data stored by SetData appears after
            // the next enable.
            UpdateUI();
        }

        public void SetData(int characterID, ShopGachaCardGrade cardGrade)
        {
            _characterID = characterID;
            Color32 tint = Color.white;

            // Normal uses the tint set in the inspector, while Luxury and every other grade get
            // white.
            if (cardGrade == ShopGachaCardGrade.Normal)
                tint = _tintForNormal;
            else if (cardGrade == ShopGachaCardGrade.Luxury)
                tint = Color.white;

            // Both border slots must be assigned, or neither border is tinted.
            if (_spriteBorder[0] != null && _spriteBorder[1] != null)
            {
                _spriteBorder[0].color = tint;
                _spriteBorder[1].color = tint;
            }
        }

        private void UpdateUI()
        {
            // An ID of 0 means no data has been set, and the blank state from Awake is kept.
            if (_characterID != 0)
            {
                sCharacterData characterData = CharacterDataManager.GetCharacterData(_characterID);
                
                CommonUtil.SetCharacterTexture(_textureCharacter, _characterID);

                _labelName.text = characterData.name;
                _gaugeGrade.SetCountForCharacterGrade(_characterID);

                _iconAttackType.attackType = characterData.attackType;
            }
        }
    }
}
