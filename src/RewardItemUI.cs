/*
 * A singleton reward popup that shows what the player has received: an icon, a title, a count
 * message and a description. There are also rolling "gacha" animations, an intro scale-up
 * animation and a full equipment-result panel. Each public static Show* helper follows the same
 * pattern: it clears state with Reset, records the reward with Set, and then ends in one of the
 * two core Show overloads. Those overloads fill the labels, load the icon texture and block input
 * on every other UI camera. Closing the popup restores the cameras, notifies the stored listener
 * by SendMessage, and then either shows the next queued equipment item or destroys the popup. The
 * shared state lives on the single instance, so a helper that skips Reset/Set inherits the flags
 * and reward data of the previous call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/popup/RewardItemUI")]
public class RewardItemUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Backing field for the lazily created singleton. It is cleared in OnDestroy so that the next
	/// access to instance builds a fresh popup from the prefab.
	/// </summary>
	private static RewardItemUI instance_ = null;

	public UICamera rootCamera;
	public UILabel titleLabel;
	public UILabel countLabel;
	public UILabel countLabelFromSendMessgae;
	public UILabel descLabel;
	public UITexture iconTexture;
	public UIButton closeButton;
	public UISprite spriteNewbieTag;
	public UISprite spriteItemBg;
	public UISprite spriteSummon;
	public UICostumeGrade costumeGrade;
	public GameObject spriteWhite;
	public GameObject spriteBlack;
	public GameObject normalObj;
	public GameObject sendMessageObj;
	public GameObject BackObj;
	public CustomEffectComponent introEffect;
	public Animation messageAnimetion;

	public GameObject popupPanel;
	public RewardItemEquipmentResult rewardEquipmentResultUI;
	public GameObject rewardEquipmentBG;

	public GuildBoardShowoffButton m_buttonShowoff;

	/// <summary>
	/// Every static helper goes through this getter. The first use, or any use after the popup was
	/// destroyed, loads the prefab from the asset bundle and instantiates it at the origin.
	/// </summary>
	public static RewardItemUI instance
	{
		get
		{
			if(null == instance_)
			{
				// If the prefab or its RewardItemUI component is missing, instance_ stays null and
				// later member access throws.
				GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/RewardItemUI.prefab");
				GameObject obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
				instance_ = obj.GetComponent<RewardItemUI>();
			}
			return instance_;
		}
	}

	/// <summary>
	/// Cameras whose collision this popup turned off. EnableCollision(true) re-enables only these,
	/// so cameras that were already disabled stay disabled.
	/// </summary>
	private List<UICamera> cameraList_ = new List<UICamera>();
	private bool _isShowEffect = true;
	private bool _isViewBG = true;
	/// <summary>
	/// The reward currently shown. Show reads its type for the costume-grade badge,
	/// onMessageEffectPlay reads it to decide on the effect, the tooltip reads it, and
	/// EventGachaRoutine uses it to build the final text.
	/// </summary>
	private RewardData rewardData_ = new RewardData(0, 0, 0);
	/// <summary>
	/// Object and method name that receive a SendMessage when the popup closes or rebuy is clicked.
	/// They are overwritten on each Show.
	/// </summary>
	private GameObject eventListener_ = null;
	private string methodName_ = null;

	/// <summary>
	/// World position of the icon, captured once in Awake. It is used as the tooltip anchor even
	/// after the icon is resized or scaled.
	/// </summary>
	private Vector3 iconPosition = Vector3.zero;
	/// <summary>
	/// FIFO queue of equipment ids still to be shown. OnClose pops the next entry through
	/// ShowNextEquipmentPopup, and an empty queue destroys the popup.
	/// </summary>
	private List<int> itemList_ = new List<int>();
	private bool _isGacha = false;
	private bool _isMessageGet = false;
	/// <summary>
	/// When true, Show skips the message effect. GachaRoutine plays that effect itself once the
	/// rolling ends, if effects are enabled.
	/// </summary>
	private bool _isRollingRoutine = false;
	/// <summary>
	/// Chat message type sent for notable equipment. ShowEquipmentPopup resets it to empty after
	/// use, so a custom type applies to one popup only.
	/// </summary>
	private string chatMsgType_ = null;

	/// <summary>
	/// Box id read by EventGachaRoutine to select the candidate icons in the event gacha list. It
	/// is set by ShowEquipmentCharacterGacha before the routine starts.
	/// </summary>
	private int boxId_ = 0;

	/// <summary>
	/// True while a rolling animation is running. OnClickViewTooltip checks it so the tooltip
	/// cannot open on a placeholder icon.
	/// </summary>
	private bool isPlayingGachaAni = false;

	/// <summary>
	/// Captures the icon position before any Show call resizes or hides the icon.
	/// </summary>
	private void Awake()
	{
		iconPosition = iconTexture.cachedTransform.position;
	}

	/// <summary>
	/// Drops the static reference so a destroyed popup is never reused.
	/// </summary>
	private void OnDestroy()
	{
		instance_ = null;
	}

	/// <summary>
	/// Registers with the lobby's escape handling while the popup is visible, so the back key
	/// routes to OnEscapeMessage.
	/// </summary>
	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	/// <summary>
	/// Handles the back key as a close. Returning true reports the escape as consumed.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Reads optional flags from the option table. A missing key falls back to a default: isGacha,
	/// isMessageGet and isRollingRoutine default to false, while isViewEffect and isViewBG default
	/// to true. A null table changes nothing, so the flags keep their current values. Values are
	/// cast directly to bool, so a non-bool value throws InvalidCastException.
	/// </summary>
	private void SetOption(Hashtable option)
	{
		if(option == null) return;
		_isGacha = option.ContainsKey("isGacha")? (bool)option["isGacha"] : false;
		_isMessageGet = option.ContainsKey("isMessageGet")? (bool)option["isMessageGet"] : false;
		_isShowEffect = option.ContainsKey ("isViewEffect")? (bool)option ["isViewEffect"] : true;
		_isViewBG = option.ContainsKey ("isViewBG")? (bool)option ["isViewBG"] : true;
		_isRollingRoutine = option.ContainsKey("isRollingRoutine")? (bool)option["isRollingRoutine"] : false;
		
		return;
	}

	/// <summary>
	/// Restores per-popup defaults before a new reward is shown. _isViewBG is not touched here, so
	/// with a null option it keeps whatever the last option set.
	/// </summary>
	private void Reset()
	{
		itemList_.Clear();
		_isGacha = false;
		_isMessageGet = false;
		_isShowEffect = true;
		_isRollingRoutine = false;
		rewardData_.Clear();
	}

	/// <summary>
	/// Writes the reward fields into the existing rewardData_ object and then applies the option
	/// flags. Callers normally call Reset first, so these fields overwrite cleared data.
	/// </summary>
	private void Set(REWARD_TYPE type, int value = 0, int qty = 0, Hashtable option = null, IRewardSubData sub_data = null)
	{
		rewardData_.type = type;
		rewardData_.id = value;
		rewardData_.qty = qty;
		rewardData_.sub_data = sub_data;		

		SetOption(option);
	}

	/// <summary>
	/// Replaces rewardData_ with the caller's object rather than copying it, so later Reset/Clear
	/// calls act on that caller's instance.
	/// </summary>
	private void Set(RewardData data, Hashtable option = null)
	{
		rewardData_ = data;
		SetOption(option);
	}

	/// <summary>
	/// Applies the icon and its alpha mask and sizes the widget to the texture's pixel size. A null
	/// texture hides the icon instead.
	/// </summary>
	private static void SetTexture(Texture texture, Texture alphaTexture)
	{
		if(texture != null)
		{
			instance.iconTexture.cachedGameObject.SetActive(true);
			CommonUtil.SetExtendTexture(instance.iconTexture, texture, alphaTexture);
			instance.iconTexture.alpha = 1.0f;

			float scale = 1.0f;
			// Textures exactly 348 pixels high are shrunk to 57 percent. For example, a 348x348
			// texture becomes RoundToInt(198.36) = 198 on each side; any other size is shown at
			// 1:1.
			if(texture.height == 348f)
			{
				scale = 0.57f;
			}

			instance.iconTexture.width = Mathf.RoundToInt(texture.width * scale);
			instance.iconTexture.height = Mathf.RoundToInt(texture.height * scale);
		}
		else
		{
			instance.iconTexture.cachedGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the icon and alpha textures from an asset path and then delegates to the texture
	/// overload. bEquipDefaultAlpha and bDarkStoneAlpha only choose the alpha path and are not
	/// passed on.
	/// </summary>
	public static void Show(string title, string icon ,string msg, GameObject eventListener = null, string methodName = "", string desc = "", bool bEquipDefaultAlpha = false, bool bDarkStoneAlpha = false ,bool showTag = false, bool isSendMessage = false)
	{
		string path = icon ;
		
		// Contains checks the whole path, not just its end, so any path that already includes
		// ".png" anywhere is left unchanged.
		if(path.Contains(".png") == false)
		{
			path += ".png";
		}
		
		Texture texture = AssetBundleLoader.Load<Texture>(path);
		string alphaPath = string.Empty;
		
		// If both flags are true, the equipment alpha path is used.
		if(bEquipDefaultAlpha)
		{
			alphaPath = CommonUtil.GetEquipAlphaTexturePath(path);
		}
		else if(bDarkStoneAlpha)
		{
			alphaPath = CommonUtil.GetDarkStoneAlphaTexturePath(path);
		}
		else
		{
			alphaPath = CommonUtil.GetAlphaTexturePath(path);
		}

		Texture alphaTexture = AssetBundleLoader.Load<Texture>(alphaPath);
		
		Show(title, texture, alphaTexture ,msg, eventListener, methodName, desc, showTag, isSendMessage);

		return;
	}

	/// <summary>
	/// Core display routine that all other Show paths reach. It activates the popup, blocks other
	/// UI cameras, resets the result-panel views, fills the labels, sets the icon, stores the close
	/// listener and picks the normal or send-message layout. Callers must run Set before this,
	/// because the costume badge and effect decisions read rewardData_ and the option flags.
	/// </summary>
	public static void Show(string title, Texture texture, Texture alphaTexture ,string msg, GameObject eventListener = null, string methodName = "", string desc = "", bool showTag = false, bool isSendMessage = false)
	{
		instance.gameObject.SetActive(true);
		// Disables input on every other UI camera so taps behind the popup are ignored until
		// OnClose restores them.
		instance.EnableCollision(false);

		instance.popupPanel.SetActive(true);
		instance.rewardEquipmentResultUI.gameObject.SetActive(false);
		instance.rewardEquipmentBG.gameObject.SetActive(false);

		// The costume-grade badge is visible only for costume rewards, decided from the type
		// already stored by Set.
		instance.costumeGrade.gameObject.SetActive(instance.rewardData_.type == REWARD_TYPE.CHARACTER_COSTUME);

		instance.countLabel.text = msg;
		instance.titleLabel.text = title;
		instance.descLabel.text = desc;
		instance.countLabelFromSendMessgae.text = msg;

		SetTexture(texture, alphaTexture);

		TweenScale tScale = instance.iconTexture.GetComponent<TweenScale>();
		if(tScale)
		{
			tScale.enabled = false;
		}

		instance.BackObj.SetActive(true);
		instance.eventListener_ = eventListener;
		instance.methodName_ = methodName;

		instance.spriteNewbieTag.gameObject.SetActive(showTag);
		instance.spriteSummon.gameObject.SetActive(false);

		// The same message goes to both labels, and isSendMessage decides which of the two layouts
		// is visible.
		instance.normalObj.SetActive(!isSendMessage);
		instance.sendMessageObj.SetActive(isSendMessage);


		instance.spriteBlack.SetActive(instance._isViewBG);
		// Rolling popups return here without the effect. GachaRoutine plays it after the roll
		// finishes.
		if(instance._isRollingRoutine)
		{
			return;
		}

		// The effect plays unless isViewEffect was false. Even then it still plays for a non-gacha
		// reward that is marked as a message reward.
		if(instance._isShowEffect == true || (instance._isGacha == false && instance._isMessageGet == true) )
		{
			instance.onMessageEffectPlay();
		}


	}

	// 소환의 서 연출
	public static void ShowSummonTicket(string title, Texture texture, Texture alphaTexture ,string msg, string desc)
	{
		// The icon is shrunk after Show, because Show resets the widget to the texture size and
		// the scale rate multiplies the current size.
		Show(title, texture, alphaTexture, msg, null, string.Empty, desc);

		// 연출 중에 글림을 꺼내면 소환의 서가 강조되어 게임의 몰입을 저해하는 요소가 되므로.
		// 강조시키기 전에 연출 아이콘의 사이즈를 줄여준다.
		SetIconTextrueScaleRate(0.9f);
	}
	/// <summary>
	/// Coin reward. The count is formatted into the localized REWARD2 text and a fixed gold icon is
	/// shown.
	/// </summary>
	public static void ShowCoin(int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.COIN, 0, count, option);
		// The count fills placeholder {0} of the localized format string. A format string without
		// that placeholder simply omits the number.
		string msg = string.Format(Localization.Localize("REWARD2"), count);
		
		Show(title, "ui/shopItem/img_gold_1", msg, eventListener, methodName);
	}

	public static void ShowLife(int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.KEY, 0, count, option);
		string msg = string.Format(Localization.Localize("REWARD5"), count);

		Show(title, "ui/shopItem/img_key_1", msg, eventListener, methodName);
	}

	public static void ShowCash(int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.CASH, 0, count, option);
		string msg = string.Format(Localization.Localize("REWARD4"), count);

		Show(title, "ui/shopItem/img_crystal_1", msg, eventListener, methodName);
	}

	public static void ShowExchangeGachaGold(int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.EXCHANGE_GACHA, 0, count, option);
		string msg = string.Format(Localization.Localize("REWARD8"), count);
		
		Show(title, "ui/shopItem/img_EGbox", msg, eventListener, methodName);
	}

	/// <summary>
	/// Shows an arbitrary shop-item image by file name. It does not Reset or Set, so rewardData_
	/// and the flags keep their previous values.
	/// </summary>
	public static void ShowRewardWithFileName(string filename, string title, string msg, GameObject eventListener = null, string methodName = "", bool isSendMessage = false)
	{
		Show(title, "ui/shopItem/" + filename, msg, eventListener, methodName, string.Empty, false, false, false, isSendMessage);
	}

	/// <summary>
	/// Like ShowCash but with a different crystal icon and without Reset/Set. The costume badge,
	/// effect and tooltip therefore follow whatever reward was stored last.
	/// </summary>
	public static void ShowCashForMonthly(int count, string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = string.Format(Localization.Localize("REWARD4"), count);
		
		Show(title, "ui/shopItem/img_crystal_10", msg, eventListener, methodName);
	}

	/// <summary>
	/// This and the following event helpers pair a fixed localized message with a fixed icon path.
	/// None of them call Reset or Set.
	/// </summary>
	public static void ShowHalloweenChar(string title, GameObject eventListener = null, string methodName = "") {
		string msg = Localization.Localize("REWARD11");

		Show(title, "ui/character/2005", msg, eventListener, methodName);
	}

	public static void ShowHalloweenGacha(string title, GameObject eventListener = null, string methodName = "") {
		string msg = Localization.Localize("REWARD10");

		Show(title, "ui/rewardItem/icon_10", msg, eventListener, methodName);
	}

	public static void ShowChristmasChar(string title, GameObject eventListener = null, string methodName = "") {
		string msg = Localization.Localize("REWARD13");
		
		Show(title, "ui/character/2014", msg, eventListener, methodName);
	}
	
	public static void ShowChristmasBox(string title, GameObject eventListener = null, string methodName = "") {
		string msg = Localization.Localize("REWARD12");
		
		Show(title, "ui/rewardItem/icon_12", msg, eventListener, methodName);
	}

	public static void ShowNewyearChar(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARD16");
		
		Show(title, "ui/character/2021", msg, eventListener, methodName);
	}
	
	public static void ShowNewyearBox(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARD15");
		
		Show(title, "ui/rewardItem/icon_luckybag_big", msg, eventListener, methodName);
	}

	public static void ShowHalloweenBox(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARD30");
		
		Show(title, "ui/rewardItem/img_halloween2014_1", msg, eventListener, methodName);
	}

	public static void ShowFiremanEventBox(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARD32");
		
		Show(title, "ui/shopItem/img_EVENT_love", msg, eventListener, methodName);
	}

	/// <summary>
	/// Entry point for the two-stage "open a box" presentation. The real reward is stored first,
	/// and then IntroScaleIconRoutine animates the box icon before showing it.
	/// </summary>
	public static void ShowIntroScaleIconPopup(REWARD_TYPE openType, REWARD_TYPE rewardType, int value, int qty, Hashtable option = null)
	{
		instance.Reset();
		instance.Set(rewardType, value, qty, option);

		instance.ShowIntroScaleIcon(openType, rewardType, value, qty, option);
	}

	/// <summary>
	/// Generic reward shown by type and count, with text and image resolved by CommonUtil. It also
	/// marks one unread message and broadcasts UI_MSG_NEW_UPDATE.
	/// </summary>
	public static void ShowItemId(REWARD_TYPE type, int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null, string desc = "")
	{
		instance.Reset();
		instance.Set(type, 0, count, option);
		string msg = CommonUtil.GetRewardText(type, 0, count);
		string strDesc = string.Empty;

		// A caller-supplied description wins. Otherwise friend points, cash and keys get no
		// description, and every other type gets REWARDDESC10.
		if(!string.IsNullOrEmpty(desc))
		{
			strDesc = desc;
		}
		else if(type != REWARD_TYPE.FRIENDPOINT && type != REWARD_TYPE.CASH && type != REWARD_TYPE.KEY)
		{
			strDesc = Localization.Localize("REWARDDESC10");
		}

		Show(title, CommonUtil.GetRewardImgName(type), msg, eventListener, methodName, strDesc);
		// Increments the unread-message badge by 1 for each call, whether or not the reward came
		// from a message.
		FriendManager.instance.SetUnreadMessage(1); 
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	/// <summary>
	/// Shows a reward with the type's own localized name as the title and plays the lottery sound
	/// unless option["soundOff"] is true.
	/// </summary>
	public static void ShowRewardWithType(REWARD_TYPE type, int count, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(type, 0, count, option);
		// The option table is also passed to Set, where unrelated keys are ignored, so soundOff
		// only matters here.
		bool bSoundOff = option != null && option.ContainsKey("soundOff") ? (bool)option["soundOff"] : false;

		// Builds the title key from the enum's numeric value; for example, a type whose value is 5
		// looks up "REWARDNAME5".
		string typeTitle = Localization.Localize("REWARDNAME" + (int)type);
		string strCnt = CommonUtil.GetRewardText(type, 0, count);

		Show(typeTitle, CommonUtil.GetRewardImgName(type), strCnt, eventListener, methodName);
		if(bSoundOff == false)
			AudioManager.PlaySFX("item_lottery", 0, false);
	}

	/// <summary>
	/// Single-character variant that always passes a count of 1.
	/// </summary>
	public static void ShowCharacterId(REWARD_TYPE type, int characterId, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		ShowCharacterIdWithCount(type, characterId, 1, title, eventListener, methodName, option);
	}
	
	/// <summary>
	/// Character and pet rewards use the character id as the file name, together with one shared
	/// alpha texture.
	/// </summary>
	public static void ShowCharacterIdWithCount(REWARD_TYPE type, int characterId, int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(type, characterId, count, option);
		string msg = CommonUtil.GetRewardText(type, characterId, count);
		// An int id never contains ".png", so the extension is always appended here, giving for
		// example "ui/character/1001.png".
		string path = "ui/character/" + characterId;
		
		if(path.Contains(".png") == false)
		{
			path += ".png";
		}
		
		Texture iconTexture = AssetBundleLoader.Load<Texture>(path);
		Texture alphaTexture = AssetBundleLoader.Load<Texture>("ui/character/alpha.png");
		
		Show(title, iconTexture, alphaTexture, msg, eventListener, methodName, Localization.Localize("REWARDDESC10"));

		FriendManager.instance.SetUnreadMessage(1); 
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	/// <summary>
	/// Costume reward. It keeps the sub data so the grade badge can be set, and marks unread mail
	/// only when isSendMessage is true, although the update event is dispatched in both cases.
	/// </summary>
	public static void ShowCharacterCostume(RewardData data, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null, bool isSendMessage = false)
	{
		instance.Reset();
		instance.Set(data.type, data.id, data.qty, option, data.sub_data);
		// The sub data is null if it is missing or is not a costume sub data, and in that case the
		// grade badge keeps its previous grade.
		RewardSubDataCostume sub_data = (data.sub_data != null) ? data.sub_data as RewardSubDataCostume : null;

		string msg = CommonUtil.GetRewardText(data.type, data.id, data.qty,data.sub_data);
		string desc = string.Empty;
		string path = "ui/character/" + data.id;

		if(path.Contains(".png") == false)
		{
			path += ".png";
		}

		Texture iconTexture = AssetBundleLoader.Load<Texture>(path);
		Texture alphaTexture = AssetBundleLoader.Load<Texture>("ui/character/alpha.png");

		// The grade is set before Show, which then makes the badge visible because Set stored a
		// costume type.
		if(sub_data != null)
		{
			instance.costumeGrade.Init((CostumeGrade)sub_data.m_costume_grade);
		}

		// For mail rewards the description becomes REWARDDESC10, and the unread badge is
		// incremented before display.
		if(isSendMessage)
		{
			desc = Localization.Localize("REWARDDESC10");
			FriendManager.instance.SetUnreadMessage(1);
		}

		Show(title, iconTexture, alphaTexture, msg, eventListener, methodName, desc);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	/// <summary>
	/// Enchant material reward. The icon comes from the material table; if the id is unknown, the
	/// icon is null and Show hides it.
	/// </summary>
	public static void ShowEnchantMaterial(int id, int count, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.ENCHANT_MATERIAL, id, count, option);

		Texture iconTexture = null;
		Texture alphaTexture = AssetBundleLoader.Load<Texture>("ui/equipIcons/equip_alpha.png");
		string msg = CommonUtil.GetRewardText(REWARD_TYPE.ENCHANT_MATERIAL, id, count);
		MaterialData materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(id);
		if(materialData != null)
		{
			iconTexture = materialData.iconTexture;
		}

		Show(title, iconTexture, alphaTexture, msg, eventListener, methodName, Localization.Localize("REWARDDESC10"));

		FriendManager.instance.SetUnreadMessage(1); 
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	/// <summary>
	/// Routes a purchased reward to the matching specialised popup by type. Character and pet use
	/// the count variant only when qty exceeds 1: qty 3 shows count 3, while qty 0 or 1 shows count
	/// 1.
	/// </summary>
	public static void ShowBuyRewardItem(REWARD_TYPE type, int value, int qty, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET)
		{
			if (qty > 1)
				ShowCharacterIdWithCount(type, value, qty, title, eventListener, methodName, option);
			else
				ShowCharacterId(type, value, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.EQUIPMENT)
		{
			// The equipment and summon branches pass no listener, so eventListener and methodName
			// are not called when those popups close.
			ShowEquipment(value, title, true, true, null, string.Empty, Localization.Localize("POINTSHOP108"), string.Empty, option);
		}
		else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			ShowEnchantMaterial(value, qty, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.SUMMON_CHARACTER)
		{
			ShowSummonCharacterTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			ShowSummonItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
		{
			ShowSummonExclusiveItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else
		{
			ShowItemId(type, qty, title, eventListener, methodName, option);
		}
	}

	/// <summary>
	/// Same routing as ShowBuyRewardItem. The only difference is that the final fallback passes
	/// REWARDDESC10 as the description.
	/// </summary>
	public static void ShowBuyEventShopRewardItem(REWARD_TYPE type, int value, int qty, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET)
		{
			if (qty > 1)
				ShowCharacterIdWithCount(type, value, qty, title, eventListener, methodName, option);
			else
				ShowCharacterId(type, value, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.EQUIPMENT)
		{
			ShowEquipment(value, title, true, true, null, string.Empty, Localization.Localize("POINTSHOP108"), string.Empty, option);
		}
		else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			ShowEnchantMaterial(value, qty, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.SUMMON_CHARACTER)
		{
			ShowSummonCharacterTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			ShowSummonItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
		{
			ShowSummonExclusiveItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else
		{
			ShowItemId(type, qty, title, eventListener, methodName, option, Localization.Localize("REWARDDESC10"));
		}
	}

	/// <summary>
	/// Same routing as ShowBuyEventShopRewardItem, including the REWARDDESC10 fallback description.
	/// </summary>
	public static void ShowEventLuckyBagRewardItem(REWARD_TYPE type, int value, int qty, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET)
		{
			if (qty > 1)
				ShowCharacterIdWithCount(type, value, qty, title, eventListener, methodName, option);
			else
				ShowCharacterId(type, value, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.EQUIPMENT)
		{
			ShowEquipment(value, title, true, true, null, string.Empty, Localization.Localize("POINTSHOP108"), string.Empty, option);
		}
		else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			ShowEnchantMaterial(value, qty, title, eventListener, methodName, option);
		}
		else if (type == REWARD_TYPE.SUMMON_CHARACTER)
		{
			ShowSummonCharacterTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			ShowSummonItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
		{
			ShowSummonExclusiveItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
		}
		else
		{
			ShowItemId(type, qty, title, eventListener, methodName, option, Localization.Localize("REWARDDESC10"));
		}
	}

	/// <summary>
	/// Plays the lucky-box opening first and routes the reward only when its completion callback
	/// runs.
	/// </summary>
	public static void ShowBuyBeyondGachaRewardItem(ITEM_TYPE_INDEX itemIndex, REWARD_TYPE type, int value, int qty, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		ShopGachaPresentation.ShopGachaLuckyBoxController.Show(itemIndex, type, value, () => {
			// Any option passed in is replaced. The popup always shows without the message effect
			// and without the dark background, since the lucky-box presentation is already on
			// screen.
			option = new Hashtable();
			option.Add("isViewEffect", false);
			option.Add("isViewBG", false);

			if (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET)
			{
				if (qty > 1)
					ShowCharacterIdWithCount(type, value, qty, title, eventListener, methodName, option);
				else
					ShowCharacterId(type, value, title, eventListener, methodName, option);
			}
			else if (type == REWARD_TYPE.EQUIPMENT)
			{
				ShowEquipment(value, title, true, true, null, string.Empty, Localization.Localize("POINTSHOP108"), string.Empty, option);
			}
			else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
			{
				ShowEnchantMaterial(value, qty, title, eventListener, methodName, option);
			}
			else if (type == REWARD_TYPE.SUMMON_CHARACTER)
			{
				ShowSummonCharacterTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
			}
			else if (type == REWARD_TYPE.SUMMON_EQUIPMENT)
			{
				ShowSummonItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
			}
			else if (type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
			{
				ShowSummonExclusiveItemTicket(value, title, qty, Localization.Localize("POINTSHOP108"), option);
			}
			else
			{
				ShowItemId(type, qty, title, eventListener, methodName, option);
			}
		});
	}

	/// <summary>
	/// Uses the opening item's localized type name as the title and then routes the reward like a
	/// normal purchase.
	/// </summary>
	public static void ShowRewardItemWithType(REWARD_TYPE type, int value, int qty, REWARD_TYPE openType, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		string msg = Localization.Localize("REWARDNAME" + (int)openType);
		ShowBuyRewardItem(type, value, qty, msg, eventListener, methodName, option);
	}

	/// <summary>
	/// Nickname-change reward. It shows a fixed message and description and marks one unread
	/// message, without Reset or Set.
	/// </summary>
	public static void ShowChangeNickname(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARD14");
		
		Show(title, CommonUtil.GetRewardImgName(REWARD_TYPE.CHANGE_NICK), msg, eventListener, methodName, Localization.Localize("REWARDDESC11"));
		FriendManager.instance.SetUnreadMessage(1); 
	}
	
	public static void ShowShopNewbiePackage(string title, GameObject eventListener = null, string methodName = "")
	{
		string msg = Localization.Localize("REWARDNEWBIE");
		
		Show(title, "ui/shopItem/img_monster_8", msg, eventListener, methodName, Localization.Localize("REWARDDESC11"));
		FriendManager.instance.SetUnreadMessage(1); 
	}

	/// <summary>
	/// Popup for equipment taken off. If the equipment id is unknown, nothing is shown, but the
	/// lottery sound still plays.
	/// </summary>
	public static void ShowUseEquipOffPopup(int item_id, string title)
	{
		EquipData data = EquipDataManager.GetEquipData(item_id);

		if(data != null)
		{
			string msg = string.Format(Localization.Localize("REWARD41_SUCCESS"), data.GetGradeColor(), data.GetGrade(), data.name);

			Show(title, data.iconpath, msg, null , string.Empty ,string.Empty, true);

			// Show has already sized the icon to its texture, so 1.3 enlarges that size; for
			// example, 64 becomes 83.
			SetIconTextrueScaleRate(1.3f);
		}

		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	/// <summary>
	/// Shows a single equipment item, optionally posts a chat announcement, and updates the
	/// show-off button. ShowNextEquipmentPopup also uses it for each non-gacha queued item.
	/// </summary>
	private void ShowEquipmentPopup(int item_id, string title, bool isChat, bool isMsgReward, GameObject eventListener, string methodName, string desc,int cnt = 0)
	{
		EquipData data = EquipDataManager.GetEquipData(item_id);
		if(data != null)
		{
			string msg = CommonUtil.GetRewardText(REWARD_TYPE.EQUIPMENT, item_id, cnt);
			// Set before Show so that the effect condition in Show and the tooltip see the
			// message-reward state.
			_isMessageGet = isMsgReward;

			Show(title, data.iconpath, msg, eventListener, methodName, desc, true);
			
			SetIconTextrueScaleRate(1.3f);

			// Announces only when chat is requested, the equipment's flag allows it, the item is a
			// message reward, and its grade is LEGENDARY or higher. The default message type is
			// used when none was set.
			if(isChat && !data.isNCSoftEquipments && isMsgReward && data.grade >= EquipGrade.LEGENDARY)
			{
				if(string.IsNullOrEmpty(chatMsgType_))
					ChatUI.SendChat("EQUTKT", data.id.ToString());
				else
					ChatUI.SendChat(chatMsgType_, data.id.ToString());
				VibrationManager.Vibrate();
			}

			// The show-off button is visible only when it accepts this equipment.
			if(null != m_buttonShowoff)
			{
				if(m_buttonShowoff.SetBoardShowoffFromEquipment(data))
					m_buttonShowoff.gameObject.SetActive(true);
				else
					m_buttonShowoff.gameObject.SetActive(false);
			}
			// Cleared so the next popup falls back to the default type unless a caller sets one
			// again.
			chatMsgType_ = string.Empty;
		}

		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	// 강화 재료 아이템 팝업.
	private void ShowEnchantPopup(int item_id, string title, GameObject eventListener, string methodName, string desc,int cnt = 0)
	{
		// An unknown material id skips the popup, but the sound still plays.
		MaterialData data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(item_id);
		if(data != null)
		{
			string msg = null;

			// 받은 개수가 1개를 초과하면 개수를 표시해준다.
			if(cnt > 1)
			{
				// The count is included only for more than one item; with cnt 1 or 0 the
				// REWARDBONUS7 format without a count is used.
				msg = string.Format(Localization.Localize("REWARDBONUS8"), new object[]{data.GetGradeColor()
					, data.GetGrade(), data.ItemName, cnt});			
			}
			else
			{
				msg = string.Format(Localization.Localize("REWARDBONUS7"), data.GetGradeColor(), data.GetGrade(), data.ItemName);
			}
			
			Show(title, data.ItemIconPath, msg, eventListener, methodName, desc, true );
			SetIconTextrueScaleRate(1.3f);
		}
		
		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	/// <summary>
	/// Starts a rolling equipment gacha. The close button stays disabled until GachaRoutine ends,
	/// and the message label is filled in only when the roll finishes.
	/// </summary>
	private void ShowEquipmentGachaPopup(int item_id, bool showOnlySameCategoryIcon, string title, GameObject eventListener, string methodName, REWARD_TYPE rewardType)
	{
		// Disabled first so the player cannot close the popup during the roll. The null-data path
		// below re-enables it.
		closeButton.isEnabled = false;
		EquipData data = EquipDataManager.GetEquipData(item_id);

		if(data != null)
		{
			Show(title, data.iconpath, string.Empty, eventListener, methodName, string.Empty, true);
		}

		if(data == null)
		{
			closeButton.isEnabled = true;
			return;
		}

		// showOnlySameCategoryIcon and rewardType determine which candidate icons appear in the
		// roll.
		Texture[] textures = EquipDataManager.GetRandomIconTextures(item_id, rewardType, showOnlySameCategoryIcon);
		string alphaPath = CommonUtil.GetEquipAlphaTexturePath(EquipDataManager.GetEquipData(item_id).iconpath);
		rewardData_.type = rewardType;
		// Grade, name and item id are passed so the routine can build the final text and decide on
		// a chat announcement.
		StartCoroutine(GachaRoutine(item_id, (int)data.grade, data.name, textures, alphaPath));
	}
	/// <summary>
	/// Soul stone version of the rolling gacha. The candidate icons come from the supplied
	/// variation characters.
	/// </summary>
	private void ShowSoulStoneCachaPopup(int item_id, char[] varation, string title, GameObject eventListener, string methodName)
	{
		closeButton.isEnabled = false;
		SoulStoneData data = SoulStoneDataManager.GetData(item_id);
		
		if (data != null)
		{
			Show(title, data.iconpath, string.Empty, eventListener, methodName, string.Empty, true);
		}
		
		if(data == null)
		{
			closeButton.isEnabled = true;
			return;
		}

		Texture[] textures = SoulStoneDataManager.GetIconTextures(item_id, varation);
		string alphaPath = CommonUtil.GetEquipAlphaTexturePath(SoulStoneDataManager.GetData(item_id).iconpath);
		StartCoroutine(GachaRoutine(item_id, data.grade, data.name, textures, alphaPath));
	}
	/// <summary>
	/// Enchant material version of the rolling gacha. It uses the material's grade index for the
	/// result text.
	/// </summary>
	private void ShowEnchantMaterialGachaPopup(int item_id, string title, GameObject eventListener, string methodName, REWARD_TYPE rewardType)
	{
		closeButton.isEnabled = false;
		MaterialData data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(item_id);
		
		if(data != null)
		{
			Show(title, data.ItemIconPath, string.Empty, eventListener, methodName, string.Empty, true);
		}

		if(data == null)
		{
			closeButton.isEnabled = true;
			return;
		}

		rewardData_.type = rewardType;
		Texture[] textures = EnchantMaterialDataManager.instance.GetIconTextures(item_id, rewardType);

		string alphaPath = CommonUtil.GetEquipAlphaTexturePath(EnchantMaterialDataManager.instance.GetEnchantMaterialData(item_id).ItemIconPath);
		StartCoroutine(GachaRoutine(item_id, data.GetGradeIdx(), data.ItemName, textures, alphaPath));
	}

	/// <summary>
	/// Dark stone reward. It shows with the dark-stone alpha mask and an icon at half size, for
	/// example 128 becomes 64.
	/// </summary>
	private void ShowDarkStonePopup(int item_id, string title, GameObject eventListener, string methodName)
	{
		DarkStoneItemData data = DarkEnchantDataTables.Instance.GetItemData(item_id);
		if(data != null)
		{
			string msg = string.Format(Localization.Localize("REWARD3"), CommonUtil.GetGradeColor(data.grade), 
				CommonUtil.GetGradeName(data.grade), data.name);

			Show(title, data.iconpath, msg, eventListener, methodName, string.Empty, false, true);
			SetIconTextrueScaleRate(0.5f);

			// Vibrates for stones of grade 6 or above.
			if(data.grade >= 6)
				VibrationManager.Vibrate();
		}

		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	/// <summary>
	/// Soul stone reward. The grade name comes from the key "TOOLTIPGRADE" plus the converted grade
	/// string.
	/// </summary>
	private void ShowSoulStonePopup(int item_id, string title, bool isChat, GameObject eventListener, string methodName)
	{
		SoulStoneData data = SoulStoneDataManager.GetData(item_id);
		if(data != null)
		{
			string msg = string.Format(Localization.Localize("REWARDSOULSTONE"), Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString(data.grade)), data.name);

			Show(title, data.iconpath, msg, eventListener, methodName, string.Empty, true, true);
			SetIconTextrueScaleRate(1.3f);
		}
		
		AudioManager.PlaySFX("item_soulstone", 0, false);
	}

	/// <summary>
	/// Equipment summon ticket. The ticket badge is placed at a fixed offset and shown on top of
	/// the icon.
	/// </summary>
	private void ShowSummonItemTicket(int item_id, string title, int takeCnt, GameObject eventListener, string methodName, string desc)
	{
		EquipData data = EquipDataManager.GetEquipData(item_id);

		if(data != null)
		{
			string msg = string.Format(Localization.Localize("REWARD37"), data.name, takeCnt);
			Show(title, data.iconpath, msg, eventListener, methodName, desc, true);
			SetIconTextrueScaleRate(1.3f);
			// Each ticket kind sets its own badge offset, because one spriteSummon object is
			// reused for all of them.
			CommonUtil.SetLocalPositionXY(instance.spriteSummon.gameObject, -15.5f, 20.5f);
			instance.spriteSummon.gameObject.SetActive(true);
			AudioManager.PlaySFX("item_summonbook", 0, false);
		}
	}

	/// <summary>
	/// Character summon ticket. The icon is first forced to 64x64 and then scaled by 1.3 to 83x83,
	/// whatever the texture size.
	/// </summary>
	private void ShowSummonCharacterTicket(int char_Id, string title, int takeCnt, GameObject eventListener, string methodName, string desc)
	{
		string path = "ui/character/" + char_Id;

		if(path.Contains(".png") == false)
		{
			path += ".png";
		}

		Texture iconTexture = AssetBundleLoader.Load<Texture>(path);
		Texture alphaTexture = AssetBundleLoader.Load<Texture>("ui/character/alpha.png");

		string msg = string.Format(Localization.Localize("REWARD36"), CharacterDataManager.GetCharacterName(char_Id, 0), takeCnt);

		Show(title, iconTexture, alphaTexture, msg, eventListener, methodName, desc);
		// The size is forced here because Show sized the widget to the character texture, and the
		// following scale multiplies the current size.
		instance.iconTexture.width = 64;
		instance.iconTexture.height = 64;
		SetIconTextrueScaleRate(1.3f);
		CommonUtil.SetLocalPositionXY(instance.spriteSummon.gameObject, -17.5f, 20.5f);
		instance.spriteSummon.gameObject.SetActive(true);
		AudioManager.PlaySFX("item_summonbook", 0, false);
	}

	/// <summary>
	/// Exclusive-item summon ticket. The icon is looked up by category through a sprite name rather
	/// than by an item id.
	/// </summary>
	private void ShowSummonExclusiveItemTicket(int category, string title, int takeCnt, GameObject eventListener, string methodName, string desc)
	{
		string msg = CommonUtil.GetRewardText(REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM, category, takeCnt);
		// The sprite name becomes a file under ui/equipIcons, for example a name "x" resolves to
		// "ui/equipIcons/x.png".
		string leadership_sprite_name = CommonUtil.GetExclusiveItemSpriteName(category);
		string path = "ui/equipIcons/" + leadership_sprite_name + ".png";
		
		Show(title, path, msg, eventListener, methodName, desc, true);
		SetIconTextrueScaleRate(1.3f);
		CommonUtil.SetLocalPositionXY(instance.spriteSummon.gameObject, -15.5f, 20.5f);
		instance.spriteSummon.gameObject.SetActive(true);
		AudioManager.PlaySFX("item_summonbook", 0, false);
	}
	/// <summary>
	/// Dark stone rolling gacha. It starts with no icon and lets GachaRoutine fill it in.
	/// </summary>
	private void ShowDarkStoneGachaPopup(int item_id, string title, GameObject eventListener, string methodName)
	{
		closeButton.isEnabled = false;
		
		Texture iconTexture = null;
		// Passing a null texture makes SetTexture hide the icon.
		Show(title, iconTexture, null, string.Empty, eventListener, methodName, string.Empty);
		Texture[] textures = DarkEnchantDataTables.GetRandomIconTextures(item_id);
		
		string alphaPath = CommonUtil.GetDarkStoneAlphaTexturePath(DarkEnchantDataTables.Instance.GetItemData(item_id).iconpath);
		DarkStoneItemData itemData = DarkEnchantDataTables.Instance.GetItemData(item_id);
		StartCoroutine(GachaRoutine(item_id, itemData.grade, itemData.name, textures, alphaPath));
	}

	/// <summary>
	/// Enchant hammer reward. The message format depends on the tier: one key for legendary or
	/// beyond, one for ancient, and a graded default otherwise.
	/// </summary>
	private void ShowEnchantHammerPopup(int item_id, string title, GameObject eventListener, string methodName)
	{
		EquipData data = EquipDataManager.GetEquipData(item_id);
		if(data != null)
		{
			string msg = null;

			if(data.isLegendary || data.isBeyond)
			{
				msg = string.Format(Localization.Localize("REWARD17"), data.GetGrade(), data.name);
			}
			else if(data.isAncient)
			{
				msg = string.Format(Localization.Localize("REWARD18"), data.GetGrade(), data.name);
			}
			else
			{
				msg = string.Format(Localization.Localize("REWARD3"), data.GetGradeColor(), data.GetGrade(), data.name);
			}

			Show(title, data.iconpath, msg, eventListener, methodName, string.Empty, true);
			// Fixed 64x64 size regardless of texture size, overriding the sizing done by
			// SetTexture in Show.
			instance.iconTexture.width = 64;
			instance.iconTexture.height = 64;
		}

		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	private void ShowEnchantHammerGachaPopup(int item_id, string title, GameObject eventListener, string methodName)
	{

	}

	/// <summary>
	/// Event box gacha. It shows an empty popup and then rolls through the box's candidate icons.
	/// </summary>
	private void ShowEquipmentCharacterGachaPopup(int item_id, string title, GameObject eventListener, string methodName)
	{
		closeButton.isEnabled = false;
		Texture iconTexture = null;
		Show(title, iconTexture, null, string.Empty, eventListener, methodName, string.Empty);
		// Started by name, so this coroutine can be stopped by name; the item id is passed as its
		// single argument.
		StartCoroutine("EventGachaRoutine", item_id);
	}

	/// <summary>
	/// Runs on this instance so the coroutine stops if the popup is destroyed.
	/// </summary>
	private void ShowIntroScaleIcon(REWARD_TYPE openType, REWARD_TYPE rewardType, int value, int qty, Hashtable option = null)
	{
		StartCoroutine(IntroScaleIconRoutine(openType, rewardType, value, qty, option));
	}

	/// <summary>
	/// Two-stage box opening. The box icon scales from 1x to 1.6x over one second while the opening
	/// effect is queued for the moment the scale ends. After the wait, the real reward popup
	/// replaces the box.
	/// </summary>
	private IEnumerator IntroScaleIconRoutine(REWARD_TYPE openType, REWARD_TYPE reward_type, int value, int qty, Hashtable option = null)
	{
		// Measures the whole routine, including the one-second wait, for the log line at the end.
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

		sw.Reset();
		sw.Start();

		float intro_duration = 1f;
		string path = CommonUtil.GetRewardImgName(openType);
		// The alpha path is derived before ".png" is appended to path, and then receives its own
		// extension if it lacks one.
		string alphaPath = CommonUtil.GetAlphaTexturePath(path);

		if(path.Contains(".png") == false)
		{
			path += ".png";
		}

		if(alphaPath.Contains(".png") == false)
		{
			alphaPath += ".png";
		}

		// The box image for openType, shown without Show so that the labels and listener are not
		// changed yet.
		Texture tex = AssetBundleLoader.Load<Texture>(path);
		Texture alpha = AssetBundleLoader.Load<Texture>(alphaPath);
		
		// SetTexture sizes the widget to this texture before the scale tween enlarges it.
		SetTexture(tex, alpha);
			
		// The background object is hidden during the intro and shown again once the box has
		// finished growing.
		BackObj.SetActive(false);

		TweenScale tScale = instance.iconTexture.GetComponent<TweenScale>();
		if(tScale)
		{
			// The tween runs from the current scale 1 to 1.6 on x and y only, over intro_duration
			// seconds.
			float mul = 1.6f;
			tScale.from = Vector3.one;
			tScale.to = new Vector3(mul, mul, 1f);
			tScale.duration = intro_duration;
			tScale.ResetToBeginning();
			tScale.Play(true);
		}

		// Reward types without a mapped effect return an empty path and get no intro effect.
		string effectPath = GetIntroEffectPathWithRewardType(openType);

		if(!string.IsNullOrEmpty(effectPath))
		{
			NgObject.ChangeLayerWithChild(introEffect.gameObject, this.gameObject.layer);
			introEffect.prefabBundlePath = effectPath;
			// The effect delay equals the tween length, so the burst starts as the box reaches
			// full size.
			introEffect.delay = intro_duration;
			introEffect.Play();
		}

		// The reward popup appears only after the intro has finished.
		yield return new WaitForSeconds(intro_duration);
		BackObj.SetActive(true);

		// The box icon is hidden before the reward helper resizes it for the real reward.
		iconTexture.gameObject.SetActive(false);

		// Cash uses ShowCash with the opening item's name as the title. Every other type is routed
		// by ShowRewardItemWithType. Both paths call Reset/Set again with the same option table.
		if (reward_type == REWARD_TYPE.CASH)
		{		
			RewardItemUI.ShowCash(qty, CommonUtil.GetRewardName(openType), null, "", option);	
			AudioManager.PlaySFX("event_cash", 0, false);
		}
		else
		{
			RewardItemUI.ShowRewardItemWithType(reward_type, value, qty, openType, null, "", option);
			AudioManager.PlaySFX("item_lottery", 0, false);
		}

		// Toggling off and on re-activates the icon, which the line above hid, after the new
		// texture has been applied.
		iconTexture.gameObject.SetActive(false);
		iconTexture.gameObject.SetActive(true);

		sw.Stop();

		// Converts milliseconds to seconds; for example, 1020 ms is logged as 1.02.
		Debug.Log("excute time sec : " + sw.ElapsedMilliseconds/1000.0f);
	}

	/// <summary>
	/// Rolls random candidate icons for about three seconds, changing every 0.1 seconds, then shows
	/// element 0 and the graded result text. At 60 fps each wait lasts about six frames, which
	/// gives roughly 30 changes.
	/// </summary>
	private IEnumerator GachaRoutine(int item_id, int grade, string name, Texture[] randomTextures, string alphaPath)
	{
		// The starting icon is random. Each later pick must differ from the current one, so the
		// same icon never appears twice in a row.
		int index = Random.Range(0, randomTextures.Length);
		instance.iconTexture.width = 64;
		instance.iconTexture.height = 64;

		// Both timers are decreased by the same frame deltas, so rollingTime ends the loop only at
		// a change boundary.
		float rollingTime = 3.0f;
		float waitTime = 0.1f;
		AudioManager.PlaySFX("item_lottery_loding", 0, false);

		Texture alpha = AssetBundleLoader.Load<Texture>(alphaPath);

		// While true, OnClickViewTooltip ignores clicks.
		isPlayingGachaAni = true;
		while(true)
		{
			// The alpha mask is loaded once and reused for every candidate icon.
			CommonUtil.SetExtendTexture(instance.iconTexture, randomTextures[index], alpha);

			// The check comes after the texture is set, so the last rolled icon stays visible for
			// one frame before element 0 replaces it.
			if(rollingTime <= 0f)
				break;

			// Yields once per frame until 0.1 seconds have passed, then picks the next icon.
			while(waitTime > 0f)
			{
				rollingTime -= Time.deltaTime;
				waitTime -= Time.deltaTime;
				yield return 0;
			}

			// Retries until the random index differs from the current one.
			while(true)
			{
				int newIndex = Random.Range(0, randomTextures.Length);
				if(newIndex != index)
				{
					index = newIndex;
					break;
				}
			}
			waitTime = 0.1f;
		}
		// Cleared before the result is shown, so the tooltip works again from here on.
		isPlayingGachaAni = false;


		// The final icon is always element 0 of the array, whichever index the roll stopped on.
		instance.iconTexture.mainTexture = randomTextures[0];
		closeButton.isEnabled = true;

		string msg = string.Format(Localization.Localize("REWARD3"), CommonUtil.GetGradeColor(grade),
			CommonUtil.GetGradeName(grade), name);
		instance.countLabel.text = msg;

		// Announces only when a chat type was set, the grade counts as special, and the grade is
		// not ENERGY. ShowEquipmentGacha sets the type to "EQU".
		if(string.IsNullOrEmpty(chatMsgType_) == false && CommonUtil.IsSpecialGradeItem((EquipGrade)grade) && (EquipGrade)grade != EquipGrade.ENERGY)
		{
			ChatUI.SendChat(chatMsgType_, item_id.ToString());
			VibrationManager.Vibrate();
		}

		AudioManager.PlaySFX("item_lottery", 0, false);

		// This completes the effect that Show skipped for rolling popups, and it plays only when
		// effects are enabled.
		if(_isRollingRoutine && _isShowEffect)
		{
			onMessageEffectPlay();
		}
	}

	/// <summary>
	/// Same rolling pattern as GachaRoutine, but it uses a 100x100 icon without an alpha mask and
	/// builds its candidates from the event gacha list for boxId_.
	/// </summary>
	private IEnumerator EventGachaRoutine(int item_id)
	{
		// The won item's icon is at index 0 of this list, which is what the final frame shows.
		Texture[] randomTextures = ReadEventGachItemList(boxId_, item_id);

		int index = Random.Range(0, randomTextures.Length);
		instance.iconTexture.width = 100;
		instance.iconTexture.height = 100;

		float rollingTime = 3.0f;
		float waitTime = 0.1f;
		AudioManager.PlaySFX("item_lottery_loding", 0, false);
		isPlayingGachaAni = true;
		while(true)
		{
			instance.iconTexture.mainTexture = randomTextures[index];

			if(rollingTime <= 0f)
				break;

			while(waitTime > 0f)
			{
				rollingTime -= Time.deltaTime;
				waitTime -= Time.deltaTime;
				yield return 0;
			}

			while(true)
			{
				int newIndex = Random.Range(0, randomTextures.Length);
				if(newIndex != index)
				{
					index = newIndex;
					break;
				}
			}
			waitTime = 0.1f;
		}
		isPlayingGachaAni = false;
		
		// Shows the won item, because ReadEventGachItemList inserts its texture first.
		instance.iconTexture.mainTexture = randomTextures[0];
		
		
		closeButton.isEnabled = true;
		// The result text uses the reward type stored by Set and a count of 1.
		string msg = CommonUtil.GetRewardText(rewardData_.type, item_id, 1);
		instance.countLabel.text = msg;
		
		AudioManager.PlaySFX("item_lottery", 0, false);
	}

	/// <summary>
	/// Streams through the event gacha JSON text and collects icons for every entry of the given
	/// box. Character and pet icons come from the character folder and equipment icons from the
	/// equipment table; other types are skipped.
	/// </summary>
	private Texture[] ReadEventGachItemList(int boxId, int reward_item_id)
	{
		TextAsset textFile = AssetBundleLoader.Load<TextAsset>("text/data/eventGachaList.txt");

		// Property values persist across objects, so an entry that omits a field reuses the value
		// from the previous entry.
		int select_boxId = 0;
		int select_item_id = 0;
		REWARD_TYPE select_reward_type = REWARD_TYPE.NONE;

		List<Texture> texture_list = new List<Texture>();
		
		// Tokens are read one at a time. Properties update the current values, and each ObjectEnd
		// acts on the entry just finished.
		JsonReader reader = new JsonReader(textFile.text);
		while (reader.Read ())
		{
			if(reader.Token.ToString() == "ObjectStart")
			{
			}
			else if(reader.Token.ToString() == "ObjectEnd")
			{
				// Only entries whose box id matches are used; others are read and ignored.
				if(select_boxId == boxId)
				{
					Texture iconTexture = null;

					if(select_reward_type == REWARD_TYPE.CHARACTER || select_reward_type == REWARD_TYPE.PET)
					{
						iconTexture = AssetBundleLoader.Load<Texture>("ui/character/" + select_item_id + ".png");
					}
					else if(select_reward_type == REWARD_TYPE.EQUIPMENT)
					{
						EquipData data = EquipDataManager.GetEquipData(select_item_id);
						iconTexture = data.iconTexture;
					}

					// Types with no texture, and types other than character, pet or equipment, add
					// nothing.
					if(iconTexture != null)
					{
						// The won item is inserted at the front and also appended. For example,
						// for box entries A and B where B was won, the result is [B, A, B].
						if(reward_item_id == select_item_id)
						{
							texture_list.Insert(0, iconTexture);
						}
						texture_list.Add(iconTexture);
					}
				}
			}
			else if(reader.Token.ToString() == "PropertyName")
			{
				if(JsonUtil.IsPropertyName(reader, "box_id"))
				{
					select_boxId = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "item_id"))
				{
					select_item_id = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "reward_type"))
				{
					select_reward_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
				}
			}
		}
		
		reader.Close();

		return texture_list.ToArray();
	}

	/// <summary>
	/// Advances the equipment queue. It is called from OnClose, so each close shows the next queued
	/// item, and the popup is destroyed once the queue is empty.
	/// </summary>
	private void ShowNextEquipmentPopup(string title, GameObject eventListener, string methodName)
	{
		// With nothing left, the popup is destroyed and any open lucky-box presentation is hidden.
		if(itemList_.Count == 0)
		{
			Object.Destroy(this.gameObject);
			ShopGachaPresentation.ShopGachaLuckyBoxController.Hide();
			return;
		}

		// Takes items from the front; for example, [10, 20, 30] shows 10 and leaves [20, 30].
		int item_id = itemList_[0];
		itemList_.RemoveAt(0);

		if(_isGacha)
		{
			ShowEquipmentGachaPopup(item_id, false, title, eventListener, methodName, rewardData_.type);
		}
		else
		{
			ShowEquipmentPopup(item_id, title, true, false, eventListener, methodName, string.Empty);
		}
	}

	/// <summary>
	/// Coin reward for the lucky-bag event. It uses a fixed gold image path, and the count is
	/// passed to Localize together with the key.
	/// </summary>
	private void ShowEventLuckybagCoin(int count, string title, GameObject eventListener, string methodName)
	{
		string msg = string.Format(Localization.Localize("EVENT_LUCKYBAG_REWARD_COIN", count));

		Show(title, "ui/shopitem/img_4annigold.png", msg, eventListener, methodName);
	}

	/// <summary>
	/// Stores the event coin type with a quantity of 0, so the count is used only for the message.
	/// </summary>
	public static void ShowEventLuckybagCoinPopup(int count, string title,
	                                         GameObject eventListener = null, string methodName = "")
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.EVENT_LUCKY_BAG_COIN, 0, 0);
		instance.ShowEventLuckybagCoin(count, title, eventListener, methodName);	
	}

	/// <summary>
	/// Plays the card-opening presentation for a shop equipment gacha, then shows the full
	/// equipment-result panel instead of the small popup.
	/// </summary>
	public static void ShowEquipmentShopGachaResult(ShopMasterData _data, int _itemId, int _cnt, GameObject _eventListener, string _methodName)
	{
		ShopGachaPresentation.ShopGachaCardController controller = ShopGachaPresentation.ShopGachaCardController.Create(ShopGachaPresentation.ShopGachaCardType.Item);
		// Everything below runs only once the card controller reports that the opening has
		// finished.
		controller.OnFinishOpenEvent = () => 
		{
			instance.gameObject.SetActive(true);
			instance.EnableCollision(false);
			
			instance.popupPanel.SetActive(false);
			instance.rewardEquipmentResultUI.gameObject.SetActive(true);
			instance.rewardEquipmentBG.gameObject.SetActive(true);
			instance.spriteWhite.SetActive(true);
			CommonUtil.ClearTweens(instance.spriteWhite);
			// The white overlay fades from fully opaque to clear over 1.5 seconds with no delay.
			CommonUtil.AddTweenAlpha(instance.spriteWhite, 1f, 0f, 1.5f, 0f);
			
			instance.rewardEquipmentResultUI.SetEquipmentData(_data, _itemId, _cnt);
			
			instance.eventListener_ = _eventListener;
			instance.methodName_ = _methodName;
			EquipData data = EquipDataManager.GetEquipData(_itemId);
			
			// An unknown item id skips the chat announcement and the show-off button, but the
			// result panel and sound still play.
			if(data != null)
			{
				if(!data.isNCSoftEquipments && data.grade >= EquipGrade.LEGENDARY)
				{
					ChatUI.SendChat("EQUGACHA", data.id.ToString());
					VibrationManager.Vibrate();
				}
				
				if(null != instance.m_buttonShowoff)
				{
					if(instance.m_buttonShowoff.SetBoardShowoffFromEquipment(data))
						instance.m_buttonShowoff.gameObject.SetActive(true);
					else
						instance.m_buttonShowoff.gameObject.SetActive(false);
				}
			}
			
			AudioManager.PlaySFX("item_lottery", 0, false);
		};
		// The callback is assigned before Show, so it is already in place when the opening
		// finishes.
		controller.Show(_itemId);
	}

	/// <summary>
	/// Shows one equipment item, with an optional custom chat type. chatMsgType_ is set after
	/// Reset, which does not clear it.
	/// </summary>
	public static void ShowEquipment(int item_id, string title, bool isMsgReward, bool isChat = true, GameObject eventListener = null, string methodName = "", string desc = "", string chatMsg = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.EQUIPMENT, item_id, 0, option);
		instance.chatMsgType_ = chatMsg;
		instance.ShowEquipmentPopup(item_id, title, isChat, isMsgReward, eventListener, methodName, desc);
	}

	public static void ShowEnchant(int item_id, string title, int qty, GameObject eventListener = null, string methodName = "", string desc = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.ENCHANT_MATERIAL, item_id, qty, option);
		instance.ShowEnchantPopup(item_id, title, eventListener, methodName, desc, qty);
	}

	/// <summary>
	/// Equipment with a count. It skips Reset and Set, so rewardData_ keeps the previous reward,
	/// and only the gacha flag and queue are cleared.
	/// </summary>
	public static void ShowEquipmentWithCnt(int item_id, string title, int cnt,bool isMsgReward, bool isChat = true, GameObject eventListener = null, string methodName = "", string desc = "")
	{
		instance._isGacha = false;
		instance.itemList_.Clear();
		instance.ShowEquipmentPopup(item_id, title, isChat, isMsgReward, eventListener, methodName, desc, cnt);
	}

	public static void ShowEnchantMatarialWithCnt(int item_id, string title, int cnt, bool isChat = true, GameObject eventListener = null, string methodName = "", string desc = "")
	{
		instance._isGacha = false;
		instance.itemList_.Clear();
		instance.ShowEnchantPopup(item_id, title, eventListener, methodName, desc, cnt);
	}

	public static void ShowDarkStone(int item_id, string title, GameObject eventListener = null, string methodName = "")
	{
		instance._isGacha = false;
		instance.itemList_.Clear();
		instance.ShowDarkStonePopup(item_id, title, eventListener, methodName);
	}

	/// <summary>
	/// Rolling gacha for a single equipment item. Only icons from the same category are used as
	/// candidates.
	/// </summary>
	public static void ShowEquipmentRollingGacha(int item_id, string title, REWARD_TYPE rewardType, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.EQUIPMENT, item_id, 0, option);
		instance.ShowEquipmentGachaPopup(item_id, true, title, eventListener, methodName, rewardType);
	}
	
	/// <summary>
	/// Passes the caller's RewardData object to Set, which stores that object itself.
	/// </summary>
	public static void ShowSoulStone(RewardData reward, string title, bool isChat, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(reward, option);
		instance.ShowSoulStonePopup(reward.id, title, isChat, eventListener, methodName);
	}
	/// <summary>
	/// Popup for a soul stone taken off. It does nothing for a null reward or an unknown id.
	/// </summary>
	public static void ShowSoulStoneEquipOff(RewardData reward, string title)
	{
		if(reward != null)
		{
			SoulStoneData data = SoulStoneDataManager.GetData(reward.id);
			if(data != null)
			{
				string msg = string.Format(Localization.Localize("REWARDSOULSTONE_EQUIPOFF"),
				    CommonUtil.GetGradeColor(data.grade), CommonUtil.GetGradeName(data.grade), data.name, data.slot_direction);
				Show(title, data.iconpath, msg, null , string.Empty ,string.Empty, true);
				SetIconTextrueScaleRate(1.3f);
				AudioManager.PlaySFX("item_lottery", 0, false);
			}
		}
	}

	/// <summary>
	/// Multi-item gacha. The whole id list is queued and the first item shown; each later close
	/// shows the next one with its own roll.
	/// </summary>
	public static void ShowEquipmentGacha(int[] item_id_list, string title, GameObject eventListener = null, string methodName = "")
	{
		instance._isGacha = true;
		instance.chatMsgType_ = "EQU";
		instance.itemList_.Clear();
		// The queue is cleared first, so items left over from an earlier sequence are dropped.
		instance.itemList_.AddRange(item_id_list);
		instance.ShowNextEquipmentPopup(title, eventListener, methodName);
	}
	
	/// <summary>
	/// Soul stone version of the card-opening result. Without soul stone sub data, the panel
	/// receives option type NONE with a value of 0.
	/// </summary>
	public static void ShowSoulStoneShopGachaResult(ShopMasterData _data, RewardData _reward, GameObject _eventListener = null, string _methodName = "")
	{
		ShopGachaPresentation.ShopGachaCardController controller = ShopGachaPresentation.ShopGachaCardController.Create(ShopGachaPresentation.ShopGachaCardType.SoulStone);
		controller.OnFinishOpenEvent = () => 
		{
			instance.gameObject.SetActive(true);
			instance.EnableCollision(false);
			
			instance.popupPanel.SetActive(false);
			instance.rewardEquipmentResultUI.gameObject.SetActive(true);
			instance.rewardEquipmentBG.gameObject.SetActive(true);
			instance.spriteWhite.SetActive(true);
			CommonUtil.ClearTweens(instance.spriteWhite);
			CommonUtil.AddTweenAlpha(instance.spriteWhite, 1f, 0f, 1.5f, 0f);
			
			// A sub data of another type also gives null here and takes the NONE branch.
			RewardSubDataSoulStone sub_data = _reward.sub_data as RewardSubDataSoulStone;
			
			if(sub_data != null)
			{
				EquipAbilityType option_type = sub_data.option_type;
				instance.rewardEquipmentResultUI.SetSoulStoneData(_data, _reward.id, 0, option_type, sub_data.option_value);
			}
			else
			{
				instance.rewardEquipmentResultUI.SetSoulStoneData(_data, _reward.id, 0, EquipAbilityType.NONE, 0);
			}
			
			instance.eventListener_ = _eventListener;
			instance.methodName_ = _methodName;
			AudioManager.PlaySFX("item_lottery", 0, false);
		};
		controller.Show(_reward.id);
	}
	public static void ShowEnchantHammer(int item_id, string title, GameObject eventListener = null, string methodName = "")
	{
		instance._isGacha = false;
		instance.itemList_.Clear();
		instance.ShowEnchantHammerPopup(item_id, title, eventListener, methodName);
	}

	/// <summary>
	/// Flags the popup as a rolling gacha, so the message effect in Show is deferred.
	/// </summary>
	public static void ShowEnchantHammerGacha(int item_id, string title, GameObject eventListner = null, string methodName = "")
	{
		instance._isGacha = true;
		instance._isRollingRoutine = true;
		instance.itemList_.Clear();
		instance.ShowEnchantHammerGachaPopup(item_id, title, eventListner, methodName);
	}

	/// <summary>
	/// Public entry points for summon tickets. Each one stores the reward and then calls its
	/// private overload without a listener.
	/// </summary>
	public static void ShowSummonItemTicket(int item_id, string title, int takeCnt, string desc = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.SUMMON_EQUIPMENT, item_id, takeCnt, option);
		instance.ShowSummonItemTicket(item_id, title, takeCnt, null , string.Empty, desc);
	}

	public static void ShowSummonCharacterTicket(int char_id, string title, int takeCnt, string desc = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.SUMMON_CHARACTER, char_id, takeCnt, option);
		instance.ShowSummonCharacterTicket(char_id, title, takeCnt, null , string.Empty,desc);
	}

	public static void ShowSummonExclusiveItemTicket(int category, string title, int takeCnt, string desc = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM, category, takeCnt, option);
		instance.ShowSummonExclusiveItemTicket(category, title, takeCnt, null , string.Empty,desc);
	}

	/// <summary>
	/// Logs an error and shows nothing.
	/// </summary>
	public static void ShowList(string title, string msg, List<RewardItemData> rewardList)
	{
		Debug.LogError("제거된 함수 호출 RewardItemUI.cs, ShowList()");
	}

	/// <summary>
	/// Event box gacha. The reward type stored here determines the final text produced by
	/// EventGachaRoutine.
	/// </summary>
	public static void ShowEquipmentCharacterGacha(int box_id, REWARD_TYPE rewardType, int item_id, string title, GameObject eventListener = null, string methodName = "", Hashtable option = null)
	{
		instance.Reset();
		instance.Set(rewardType, item_id, 0, option);
		instance._isGacha = true;
		// Must be set before the popup starts, because EventGachaRoutine reads it immediately.
		instance.boxId_ = box_id;
		instance.ShowEquipmentCharacterGachaPopup(item_id, title, eventListener, methodName);
	}

	/// <summary>
	/// Uniform scale on x and y.
	/// </summary>
	public static void SetIconTextrueScaleRate(float scale)
	{
		SetIconTextrueScaleRate(new Vector3(scale, scale, 1f));
	}
	
	/// <summary>
	/// Multiplies the current widget size, so repeated calls compound; for example, two calls of
	/// 1.3 turn 64 into 83 and then 108.
	/// </summary>
	public static void SetIconTextrueScaleRate(Vector3 scale)
	{
		instance.iconTexture.width = Mathf.RoundToInt(instance.iconTexture.width * scale.x);
		instance.iconTexture.height = Mathf.RoundToInt(instance.iconTexture.height * scale.y);
	}

	/// <summary>
	/// Maps an opening item type to its intro effect prefab. Types not listed return an empty
	/// string, and the intro then plays no effect.
	/// </summary>
	private string GetIntroEffectPathWithRewardType(REWARD_TYPE type)
	{
		if(type == REWARD_TYPE.MISSION_LUCKY_BOX)//오늘의 임무 선물 오픈
		{
			return "effect_new/1 Project/Prefab09/ui_effect_mission_reward_boom/ui_effect_mission_reward_boom.prefab";
		}
		else if(type == REWARD_TYPE.EVENT_VALENTINE2016_LOVEBOX_RANDOM)//발렌티온 이벤트 상자
		{
			return "effect_new/1 Project/Prefab10/Common/UI_Box/Valentine_Fx_Particle.prefab";
		}
		else if(type == REWARD_TYPE.EVENT_WHITEDAY2016_LOVEBOX_RANDOM)//화이트데이 이벤트 상자
		{
			return "effect_new/1 Project/Prefab10/Common/UI_Box/WhitedayEffect.prefab";
		}
		else if(type == REWARD_TYPE.CRYSTAL_BOX)// 수정 상자 오픈
		{
			return "effect_new/1 Project/Prefab09/ui_effect_crystal_boom/ui_effect_crystal_boom.prefab";
		}
		else if(type == REWARD_TYPE.CHRISMAS_EVENT_BOX_OLD ||
		        type == REWARD_TYPE.CHRISMAS_EVENT_BOX_NORMAL ||
		        type == REWARD_TYPE.CHRISMAS_EVENT_BOX_RARE ||
		        type == REWARD_TYPE.EVENT_CHRISTMAS_BOX)// 크리스마스 박스
		{
			// The same box types use a different effect depending on whether the event flag is
			// set.
			if(CommonData.IsChrismasEvent)
			{
				return "effect_new/1 Project/Prefab09/ui_effect/event_effect/ui_effect_event_christmas_boom.prefab";
			}
			else
			{
				return "effect_new/1 Project/Prefab09/ui_effect/event_effect/ui_effect_event_ice_cream_boom.prefab";
			}
		}
		else if(type == REWARD_TYPE.GROW_MATERIAL_BOX || type == REWARD_TYPE.PREMIUM_MONTH_REWARD)
		{
			return "effect_new/1 Project/Prefab09/ui_effect/event_effect/ui_effect_event_monthly_payment_box_boom.prefab";
		}
		return string.Empty;
	}
	/// <summary>
	/// Plays the reward burst effect and the message animation unless CommonUtil reports the intro
	/// as already read for this reward type.
	/// </summary>
	private void onMessageEffectPlay()
	{
		if(CommonUtil.isReadIntroMessage(rewardData_.type) == true)
		{
			return;
		}
		
		if(introEffect != null)
		{
			NgObject.ChangeLayerWithChild(introEffect.gameObject, this.gameObject.layer);
			introEffect.prefabBundlePath = "effect_new/1 Project/Prefab09/ui_effect/event_effect/ui_effect_event_massage_reward.prefab";
			introEffect.delay = 0.4f;
			// Stopping before playing restarts an effect that is still running from a previous
			// popup.
			introEffect.Stop();
			introEffect.Play();
			AudioManager.PlaySFX("ui_fireworks", 0.4f, false);
		}
		if(messageAnimetion != null)
		{
			messageAnimetion.Play();
		}

	}

	/// <summary>
	/// Closes the popup. The equipment-result panel is destroyed outright without notifying the
	/// listener. The normal popup is hidden, notifies the listener, and then moves on to the next
	/// queued item or is destroyed.
	/// </summary>
	private void OnClose()
	{
		// 장비 팝업 결과 화면이 열려있는 상태에서는
		// BG를 선택했을 때 해당 팝업을 닫는다.
		if(null != rewardEquipmentResultUI && rewardEquipmentResultUI.gameObject.activeInHierarchy)
		{
			// The show-off button is re-activated before the popup is destroyed.
			if(null != m_buttonShowoff)
				m_buttonShowoff.gameObject.SetActive(true);
			EnableCollision(true);
			gameObject.SetActive(false);
			Object.Destroy(this.gameObject);
		}
		else
		{
			// Cameras are restored before the listener runs, so any UI the listener opens receives
			// input.
			EnableCollision(true);
			gameObject.SetActive(false);

			if(null != spriteSummon)
				spriteSummon.gameObject.SetActive(false);
			
			// DontRequireReceiver means a listener without the named method is silently ignored.
			if(null != eventListener_)
			{
				eventListener_.SendMessage(methodName_, SendMessageOptions.DontRequireReceiver);
			}

			// Reuses the current title and listener for the next queued item. With an empty queue
			// this destroys the popup.
			ShowNextEquipmentPopup(titleLabel.text, eventListener_, methodName_);
		}
	}

	/// <summary>
	/// Closes the popup and then sends the listener message again, on top of the one sent inside
	/// OnClose.
	/// </summary>
	private void OnClickRebuy()
	{
		OnClose();
		
		if(null != eventListener_)
		{
			eventListener_.SendMessage(methodName_, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Disabling scans every UI camera except this popup's own and switches off only those that
	/// currently accept input, remembering them. Enabling restores only the remembered cameras.
	/// </summary>
	private void EnableCollision(bool enable)
	{
		if(enable == false)
		{
			// Cleared so that only cameras turned off in this pass are restored.
			cameraList_.Clear();
			
			UICamera[] cameras = FindObjectsOfType(typeof(UICamera)) as UICamera[];	
			
			foreach(UICamera cam in cameras)
			{
				if(null == cam)
					continue;
				
				// The popup's own camera is skipped, so its buttons keep working.
				if(cam == rootCamera)
					continue;
				
				// Cameras that were already off are not recorded, so they stay off after the popup
				// closes.
				if(cam.IsCollisionEnabled())
				{
					cam.EnableCollision(false);
					cameraList_.Add(cam);
				}
			}
		}
		else
		{
			// Null checks skip cameras destroyed while the popup was open.
			for(int i = 0; i < cameraList_.Count; ++i)
			{
				UICamera cam = cameraList_[i];
				if(cam != null)
					cam.EnableCollision(true);				}
		}
	}

	/// <summary>
	/// A tooltip opens only for a stored reward that is marked as a message reward and only when no
	/// roll is running. It is anchored at the icon position captured in Awake.
	/// </summary>
	private void OnClickViewTooltip()
	{
		if(rewardData_.type != REWARD_TYPE.NONE && _isMessageGet && !isPlayingGachaAni)
			TooltipUI.ShowRewardToolTip(rewardData_, iconPosition.x, iconPosition.y, TextAnchor.UpperLeft);
	}

	/// <summary>
	/// Reads the backing field directly, so the check never creates the popup as a side effect.
	/// </summary>
	public static bool IsCreated()
	{
		return (instance_ != null);
	}
}
