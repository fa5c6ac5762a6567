using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// The enchant panel of the enchant screen, for characters and soul stones. For a character the
/// player picks material characters from the list (up to the slots of EnchantMain.enchantCharInfo);
/// each adds the success chance and the points of the probability table row of the target's and the
/// material's grades, and the enchant costs ENCHANT_PRICE_PER_MATERIAL coins a material. The request
/// "enchantcharacter" answers {"success", "enchant_lv", "enchant_pnt", "coin"}; the target takes the
/// new values, the materials leave the roster and EnchantResultPanel shows the outcome. A soul stone
/// is enchanted in runs ("enchantsoulstone", answered with {"success", "enchant_lv", "coin",
/// "use_mat_id", "use_mat_cnt", "logs": [{"status", "lv"}]}).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantPanel")]
public class EnchantPanel : MonoBehaviour
{
	public const int ENCHANT_PRICE_PER_MATERIAL = 1000;

	/// <summary>One try of a soul stone run: status 0 failed, 1 succeeded (lv is the new level), 3 stopped.</summary>
	public class EnchantLog
	{
		public int status;
		public int lv;
	}

	public UILabel labelProb;
	public UILabel labelPrice;

	private int prevSoulStoneLv_;

	void OnEnable()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER, gameObject, "OnClickCharacter");
		UpdateInfo();
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER, gameObject);
	}

	/// <summary>A character of the list was touched: it becomes a material, or stops being one.</summary>
	void OnClickCharacter(CustomEventObj evt)
	{
		CharacterData data = evt.arguments["data"] as CharacterData;
		EnchantCharInfo slots = EnchantMain.instance.enchantCharInfo;
		if (data == null || slots == null || EnchantMain.instance.targetCharacterData == null || data.csn == EnchantMain.instance.targetCharacterData.csn)
			return;
		slots.SetSourceData(data.csn);
		UpdateInfo();
	}

	/// <summary>The materials picked now.</summary>
	public List<CharacterData> GetMaterials()
	{
		List<CharacterData> list = new List<CharacterData>();
		EnchantCharInfo slots = EnchantMain.instance.enchantCharInfo;
		if (slots != null)
			foreach (EnchantCharSourceSlot slot in slots.SlotList)
				if (slot.data != null)
					list.Add(slot.data);
		return list;
	}

	/// <summary>The success chance in percent of enchanting the target with the materials, at most 100.</summary>
	public static int GetProbability(CharacterData target, List<CharacterData> materials)
	{
		int prob = 0;
		foreach (CharacterData m in materials)
			prob += EnchantProbDataManager.Instance.GetData(target.grade.ToString() + m.grade.ToString()).prob;
		return Mathf.Min(100, prob);
	}

	public static int GetPrice(List<CharacterData> materials)
	{
		return ENCHANT_PRICE_PER_MATERIAL * materials.Count;
	}

	private void UpdateInfo()
	{
		CharacterData target = EnchantMain.instance != null ? EnchantMain.instance.targetCharacterData : null;
		if (target == null || EnchantMain.instance.mode == EnchantMain.EnchantMode.SoulStone)
			return;
		List<CharacterData> materials = GetMaterials();
		if (null != labelProb)
			labelProb.text = GetProbability(target, materials) + "%";
		if (null != labelPrice)
			labelPrice.text = string.Format("{0:#,##0}", GetPrice(materials));
	}

	[NGUIEventHandler]
	void OnClickEnchant()
	{
		if (EnchantMain.instance.mode == EnchantMain.EnchantMode.SoulStone)
		{
			if (CheckEnchantSoulStone(true))
				SendEnchantSoulStone();
			return;
		}
		CharacterData target = EnchantMain.instance.targetCharacterData;
		List<CharacterData> materials = GetMaterials();
		if (target == null || materials.Count == 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR01"));
			return;
		}
		if (target.enchant_lv >= CommonConst.MaxEnchantLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ENCHANTERROR02"));
			return;
		}
		if (FriendManager.instance.myData.GetCoin() < GetPrice(materials))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));
			return;
		}
		StringBuilder url = new StringBuilder("enchantcharacter?sid=").Append(FriendManager.instance.myData.sid);
		url.Append("&csn=").Append(target.csn).Append("&src_list=");
		for (int i = 0; i < materials.Count; i++)
			url.Append(i > 0 ? "," : "").Append(materials[i].csn);
		WWWUtil.instance.Get(url.ToString(), gameObject, "OnSuccessEnchant", "OnFailEnchant", true, false, true);
	}

	void OnSuccessEnchant(string text)
	{
		CharacterData target = EnchantMain.instance.targetCharacterData;
		int prevPnt = target.enchant_pnt;
		bool success = false;
		LitJson.JsonData reply = JsonMapper.ToObject(text);
		if (reply.ContainsKey("success"))
			success = (bool)reply["success"];
		if (reply.ContainsKey("enchant_lv"))
			target.enchant_lv = (int)reply["enchant_lv"];
		if (reply.ContainsKey("enchant_pnt"))
			target.enchant_pnt = (int)reply["enchant_pnt"];
		if (reply.ContainsKey("coin"))
			FriendManager.instance.myData.coin = (int)reply["coin"];
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		List<long> used = GetMaterials().ConvertAll(m => m.csn);
		foreach (long csn in used)
			FriendManager.instance.RemoveMyCharacter(csn);
		EnchantMain.instance.enchantCharInfo.Clear();
		EnchantMain.instance.enchantCharInfo.SetTargetData(target);
		UpdateInfo();

		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_ENCHANT_RESULT);
		evt.arguments.Add("data", target);
		evt.arguments.Add("ctype", target.character);
		evt.arguments.Add("enchant_pnt", target.enchant_pnt);
		evt.arguments.Add("added_enchant_pnt", target.enchant_pnt - prevPnt);
		evt.arguments.Add("success", success);
		evt.arguments.Add("csnList", used);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}

	void OnFailEnchant(string reason)
	{
		PopupUI.instance.ShowOk(reason);
	}

	/// <summary>
	/// True when the target soul stone can be enchanted once more: below the top level, and, when
	/// asked to tell, with the reason shown otherwise.
	/// </summary>
	public bool CheckEnchantSoulStone(bool showMessage)
	{
		SoulStoneItem item = EnchantMain.instance.targetSoulStoneItem;
		string error = null;
		if (item == null)
			error = "ENCHANTERROR01";
		else if (item.enchant_lv >= CommonConst.MaxSoulStoneEnchantLevel)
			error = "ENCHANTERROR02";
		if (error != null && showMessage)
			PopupUI.instance.ShowOk(Localization.Localize(error));
		return error == null;
	}

	/// <summary>Sends one run of enchant tries on the target soul stone.</summary>
	public void SendEnchantSoulStone()
	{
		SoulStoneItem item = EnchantMain.instance.targetSoulStoneItem;
		prevSoulStoneLv_ = item.enchant_lv;
		StringBuilder url = new StringBuilder("enchantsoulstone?sid=").Append(FriendManager.instance.myData.sid);
		url.Append("&ssn=").Append(item.ssn);
		WWWUtil.instance.Get(url.ToString(), gameObject, "OnSuccessSoulStone", "OnFailEnchant", true, false, true);
	}

	void OnSuccessSoulStone(string text)
	{
		SoulStoneItem item = EnchantMain.instance.targetSoulStoneItem;
		LitJson.JsonData reply = JsonMapper.ToObject(text);
		List<EnchantLog> logs = new List<EnchantLog>();
		if (reply.ContainsKey("logs"))
			for (int i = 0; i < reply["logs"].Count; i++)
				logs.Add(new EnchantLog { status = (int)reply["logs"][i]["status"], lv = (int)reply["logs"][i]["lv"] });
		int coin = FriendManager.instance.myData.coin;
		if (reply.ContainsKey("coin"))
			FriendManager.instance.myData.coin = (int)reply["coin"];
		int newLv = reply.ContainsKey("enchant_lv") ? (int)reply["enchant_lv"] : item.enchant_lv;

		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_ENCHANT_CONTINUOUSSOULSTONE_RESULT);
		evt.arguments.Add("ssn", item.ssn);
		evt.arguments.Add("useCoin", coin - FriendManager.instance.myData.coin);
		evt.arguments.Add("useMatId", reply.ContainsKey("use_mat_id") ? (int)reply["use_mat_id"] : 0);
		evt.arguments.Add("useMatCnt", reply.ContainsKey("use_mat_cnt") ? (int)reply["use_mat_cnt"] : 0);
		evt.arguments.Add("prvenchant_lv", prevSoulStoneLv_);
		evt.arguments.Add("enchant_logs", logs);
		evt.arguments.Add("success", reply.ContainsKey("success") && (bool)reply["success"]);
		evt.arguments.Add("enchant_lv", newLv);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}
}
