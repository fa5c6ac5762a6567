/*
 * Works through the shared popup instance. Show hands a character to Open, which copies the
 * costume id and grade into fields and fills the name, icon and both grade widgets. OnClickEvolve
 * builds its request from those fields. The success handler stores the returned grade, cash, coin
 * and mission list, raises the costume-list and UI update events, and closes. Open registers the
 * popup for escape handling and OnClose removes it, so the close button, the escape key and a
 * finished evolve all leave through OnClose.
 */
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Raises an owned costume to its next grade (Normal, High, Rare, Legendary, Beyond): shows the
/// grade now and after, and on confirmation sends evolvecharactercostume; the reply's
/// costume_grade (and cash, coin) update the character and the costume list is read again.
/// </summary>
public class CostumeEvolvePopupUI : AbstractPopupUI<CostumeEvolvePopupUI>, IEscapeListener
{
	public UICostumeGrade gradeBefore;
	public UICostumeGrade gradeAfter;
	public UILabel nameLabel;
	public UITexture iconTexture;

	private CharacterData character_;
	private int costumeId_;
	private int grade_;

	/// <summary>costume may be null: the costume the character wears is meant then.</summary>
	public static void Show(CharacterData character, CostumeChangeSlotData costume)
	{
		if (null == character)
			return;
		instance.Open(character, costume);
	}

	private void Open(CharacterData character, CostumeChangeSlotData costume)
	{
		character_ = character;
		// With no slot data the worn skin stands in: costumeId_ becomes skinIdx and grade_ becomes
		// skin_grade.
		costumeId_ = null != costume ? costume.costume_id : character.skinIdx;
		grade_ = null != costume ? costume.owned_grade : character.skin_grade;

		OnShow();
		LobbySceneBase.AddEscapeUI(this);

		if (null != nameLabel)
			nameLabel.text = CharacterDataManager.GetCharacterName(costumeId_, 0);
		if (null != iconTexture)
			CommonUtil.SetCharacterTexture(iconTexture, costumeId_, 0, false);
		if (null != gradeBefore)
			gradeBefore.Init((CostumeGrade)grade_);
		if (null != gradeAfter)
			gradeAfter.Init(NextGrade((CostumeGrade)grade_));
	}

	/// <summary>
	/// None and Normal give High, High gives Rare, and Rare gives Legendary. Legendary and every
	/// other value fall to default and give Beyond, so Beyond maps to itself.
	/// </summary>
	public static CostumeGrade NextGrade(CostumeGrade grade)
	{
		switch (grade)
		{
		case CostumeGrade.None:
		case CostumeGrade.Normal: return CostumeGrade.High;
		case CostumeGrade.High: return CostumeGrade.Rare;
		case CostumeGrade.Rare: return CostumeGrade.Legendary;
		default: return CostumeGrade.Beyond;
		}
	}

	[NGUIEventHandler]
	void OnClickEvolve()
	{
		// No request goes out for a costume id of zero or less, or once grade_ has reached the
		// numeric value of Beyond.
		if (costumeId_ <= 0 || (int)CostumeGrade.Beyond <= grade_)
			return;

		StringBuilder sb = new StringBuilder(100);
		sb.Append("evolvecharactercostume?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&csn=").Append(character_.csn);
		sb.Append("&costumeid=").Append(costumeId_);
		sb.Append("&ctype=").Append(character_.character);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessEvolve", "OnFailEvolve", true, false, true);
	}

	void OnSuccessEvolve(string text)
	{
		// Starts from the current grade, so a reply without costume_grade leaves the grade
		// unchanged.
		int grade = grade_;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
				continue;
			if (JsonUtil.IsPropertyName(reader, "costume_grade"))
				grade = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "cash"))
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				MissionManager.UpdateMissionList(reader, true, true);
		}
		reader.Close();

		// Only when the evolved costume is the one being worn does the character's skin_grade
		// change. For any other costume only grade_ is updated here.
		if (character_.skinIdx == costumeId_)
			character_.skin_grade = grade;
		grade_ = grade;

		SharedData.isManageClear[0] = true;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_COSTUME_LIST_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		OnClose();
	}

	/// <summary>
	/// Three known reasons get localized messages; any other reason string is shown to the player
	/// as it came.
	/// </summary>
	void OnFailEvolve(string reason)
	{
		switch (reason)
		{
		case "not-enough-cash":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP3"));
			break;
		case "not-enough-coin":
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"));
			break;
		case "stored-character":
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"));
			break;
		default:
			PopupUI.instance.ShowOk(reason);
			break;
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Removes the escape registration made in Open before the base close runs; every way out of
	/// the popup calls this override.
	/// </summary>
	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
