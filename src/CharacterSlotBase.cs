/*
 * Fills a lobby character slot's widgets (name, level, enchant, face texture, grade gauge,
 * attack-type icons, lock and ban markers) from a CharacterData. It also defines plain holders
 * that pair that data with slot state and a click callback. SetData(CharacterData) stores the
 * data, activates the slot and calls UpdateUI. UpdateUI calls the int-based SetData overload for
 * the name, gauge, icon and texture, then applies enchant colouring and marker visibility.
 * SetCharacter builds a minimal CharacterData from ids and follows the same path, and subclasses
 * may override SetData, RemoveData and UpdateUI.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/CharacterSlotBase")]
public class CharacterSlotBase : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel		levelLabel;
	public UILabel	enchantLabel;
	public UITexture			_texture;
	public GameObject	labelObject;
	
	public UIImageGauge   gradeGauge;
	
	
	public UIAtkTypeIcons atkTypeIcons;
	public UISprite strategySprite;
	public UISprite usedStateSpr;
	public GameObject _spriteLocker = null;   // 잠금 Object
	public GameObject _banObject;

	/// <summary>
	/// Set by SetData or SetCharacter and cleared by RemoveData; UpdateUI returns early while it is
	/// null.
	/// </summary>
	protected CharacterData mData;	
	
	/// <summary>
	/// Callback type stored in CharacterSlotData, receiving the data of the slot that was clicked.
	/// </summary>
	public delegate void OnClickListener(CharacterData data);

    public CharacterData data
    {
        get
        {
            return mData;
        }
    }

    /// <summary>
    /// Hides the label object at start; SetLabelText writes into it later.
    /// </summary>
    protected virtual void Awake()
    {
        if(labelObject != null)
        {
            labelObject.SetActive(false);
        }
    }
	
	public virtual void SetData(CharacterData data)
	{
		mData = data;
		gameObject.SetActive(true);
		
		UpdateUI();
	}
	public virtual void SetData(DarkStoneItem data)
	{
		
	}
	
	public virtual void RemoveData()
	{
		mData = null;
	}
	
	/// <summary>
	/// Builds a fresh CharacterData carrying only level, character id and enchant level, so other
	/// fields keep their defaults, e.g. skinIdx 0, which makes UpdateUI use the character id.
	/// </summary>
	public void SetCharacter(int character, int level = 1, int a_enchantLv = 0) // ic_blocked때문에 기존 SetCharacter는 놔두옴
	{
		mData = new CharacterData();
		mData.level = level;
		mData.character = character;
		mData.enchant_lv = a_enchantLv;
		UpdateUI();
	}
	public void SetData(int character, string name, int grade, CharacterAttackType attackType, int enchant_lv = 0)
	{
		// The gradient check reads the data property, so the arousal colour follows the stored
		// CharacterData rather than the character argument; with no stored data the gradient
		// setting is left as it was.
		if( null != nameLabel )
		{
			nameLabel.text = name;
			// 각성 캐릭터 이름 색 노랑색
			if(data != null)
			{
				if(data.IsArousalCharacter == 1)
				{
					nameLabel.applyGradient = true;
					nameLabel.gradientBottom = CommonConst.ArousalNameColor;
				}
				else
				{
					nameLabel.applyGradient = false;
				}
			}
		}

		if( null != gradeGauge )
			gradeGauge.SetCountForCharacterGrade( character, 1f );

		if( atkTypeIcons != null )
		{
			atkTypeIcons.attackType = attackType;
		}
		
		// Texture
		_texture.gameObject.SetActive(false); // ic_blocked를 위한 비활성, 활성 처리
		CommonUtil.SetCharacterTexture(_texture, character , enchant_lv,  false); // 상점에서 캐릭터 얼굴 텍스쳐 로딩
		_texture.gameObject.SetActive(true);
	}
	
	protected virtual void UpdateUI()
	{
		if(mData == null)
		{
			return;
		}
		if( null != levelLabel )
			levelLabel.text = "LV" + mData.level;
		
		//skin idx 가 존재하면 해당 스킨의 정보로 셋팅.
		if(mData.skinIdx != 0)
		{
			// A non-zero skinIdx replaces the character id for the gauge and texture, while name
			// and attack type still come from the base data.
			SetData(mData.skinIdx, mData.name, mData.grade, mData.characterAttackType, mData.enchant_lv);
		}
		else
		{
			SetData(mData.character, mData.name, mData.grade, mData.characterAttackType, mData.enchant_lv);
		}
		
		CommonUtil.SetCharacterEnchantLabel(enchantLabel, mData);

		// Dark-enchanted characters get the dark gauge and label colour; otherwise both are reset,
		// so a reused slot does not keep the previous character's colours.
		if( mData.HasDarkEnchanted )
		{
			if( null != gradeGauge )
    		{
    			gradeGauge.SetDarkEnchant();
    		}
			if (enchantLabel != null)
			{
                enchantLabel.color = CommonConst.UIDarkColor;
			}
		}
		else
		{
			if(null != gradeGauge)
    		{
    			gradeGauge.ResetColor();
    		}
			if (enchantLabel != null)
			{
				enchantLabel.color = Color.white;
			}
		}

		// 잠금 활성화
		if( _spriteLocker != null )
			_spriteLocker.SetActive(data.locked);
		
		// 밴 이미지 활성화
		if( _banObject != null )
		    _banObject.SetActive(false); // 처음에는 false로 초기화
	}
	
	protected void SetLabelText(string text)
	{
		if(null == labelObject)
		{
			Debug.LogError("labelObject has null.");
			return;
		}
		
		// Every child label, including inactive ones, gets the text; maxWidth ends as the scaled
		// printed width of the last label visited.
		float maxWidth = 0f;		
		UILabel[] labelArray = labelObject.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel label in labelArray)
		{
			label.text = text;
			
			Vector2 size = label.printedSize;
			maxWidth = size.x * label.transform.localScale.x;
		}
		
		// Each child sprite is then resized to that width plus 20, e.g. a label printed 100 wide
		// at scale 1 gives a sprite 120 wide.
		UISprite[] spriteArray = labelObject.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite sprite in spriteArray)
		{
			int width = sprite.width;
			width = (int)maxWidth + 20;
			sprite.width = width;
		}
	}

    /// <summary>
    /// Id of the held character, or -1 when the slot holds no data.
    /// </summary>
    public long csn
    {
        get
        {
            if(mData == null)
            {
                return -1;
            }
            return mData.csn;
        }
    }
}

/// <summary>
/// Carries one slot's character, its in-use and state-update flags, whether a select object is
/// used, and the click callback.
/// </summary>
public class CharacterSlotData
{
	public bool isUsing = false;
	public bool isUpdateSlotState;
	public bool isUseSelectObject;
	public CharacterData		data;
	public CharacterSlotBase.OnClickListener 	onClickListener;
	
	public CharacterSlotData(){}
	
	public CharacterSlotData(CharacterData _data, bool _isUsing = false, bool _isUpdateSlotState = false, CharacterSlotBase.OnClickListener _listener = null)
	{
		data = _data;
		isUsing = _isUsing;
		isUpdateSlotState = _isUpdateSlotState;
		onClickListener = _listener;
	}
	
	public void SetUseSelectObject(bool use)
	{
		isUseSelectObject = use;
	}
}

public class CharacterSlotDataForPVP : CharacterSlotData
{
	public bool isBan =  false;
	
	/// <summary>
	/// isBan is false for an empty slot; otherwise CommonUtil decides it from the character id and
	/// the local player's PvP league grade, read from FriendManager once at construction.
	/// </summary>
	public CharacterSlotDataForPVP(CharacterData _data, bool _isUsing = false, bool _isUpdateSlotState = false, CharacterSlotBase.OnClickListener _listener = null)
	{
		data = _data;
		isUsing = _isUsing;
		isUpdateSlotState = _isUpdateSlotState;
		onClickListener = _listener;
		 // PVP 밴 캐릭터
		isBan = (data == null) ? false : CommonUtil.IsBanCharacterPvPCharacter(data.character, FriendManager.instance.myData.pvp_league_grade);
	}
}
