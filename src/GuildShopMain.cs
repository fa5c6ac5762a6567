using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild shop screen (LobbyScene.GuildShop): the shop items sold in the guild shop
/// (guild_shop_buy), by tab; a row's buy button buys it through the shop's own buy flow
/// (ShopBuyClient), most of them for guild ruby. Registered with the lobby, which shows it; a
/// screen that sends the player here may choose the tab (SharedData._moveGuildShopTab).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildShopMain")]
public class GuildShopMain : MonoBehaviour, IBillingResultListener
{
	/// <summary>The guild shop's tabs (the guild_shop_buy value of their items).</summary>
	public enum TAB
	{
		NONE = 0,
		BUFF = 1,
		ITEM = 2,
		COSTUME = 3,
	}

	/// <summary>One item row of the guild shop.</summary>
	[AddComponentMenu("Script/UI/newLobby/Guild/GuildShopMain.Slot")]
	public class Slot : MonoBehaviour
	{
		public UILabel nameLabel;
		public UILabel priceLabel;

		ShopMasterData data_;

		void SetData(object data)
		{
			data_ = data as ShopMasterData;
			if (data_ == null)
			{
				return;
			}
			if (nameLabel != null)
			{
				nameLabel.text = Localization.Localize(data_.name);
			}
			if (priceLabel != null)
			{
				priceLabel.text = string.Format("{0:#,###0}", data_.GetPrice());
			}
		}

		[NGUIEventHandler]
		void OnClickBuy()
		{
			if (data_ != null && instance != null)
			{
				instance.Buy(data_);
			}
		}
	}

	public static GuildShopMain instance { get; private set; }

	public UICustomGrid grid;
	public GameObject slotPrefab;
	public UILabel rubyLabel;

	TAB tab_ = TAB.BUFF;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		if (LobbySceneBase.instance != null)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.GuildShop, gameObject);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnEnable()
	{
		if (SharedData._moveGuildShopTab != TAB.NONE)
		{
			tab_ = SharedData._moveGuildShopTab;
			SharedData._moveGuildShopTab = TAB.NONE;
		}
		ShopManager.CheckValidData(OnShopLoaded);
	}

	void OnShopLoaded(object sender, EventArgs e)
	{
		UpdateUI();
	}

	/// <summary>The items of the tab on sale now, in their order.</summary>
	public static List<ShopMasterData> GetItems(TAB tab)
	{
		List<ShopMasterData> list = new List<ShopMasterData>();
		foreach (ShopMasterData data in ShopManager.instance.MasterTable.dic.Values)
		{
			if (data.guild_shop_buy == (int)tab && data.IsValid())
			{
				list.Add(data);
			}
		}
		list.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.sn.CompareTo(b.sn));
		return list;
	}

	void UpdateUI()
	{
		if (rubyLabel != null)
		{
			rubyLabel.text = string.Format("{0:#,###0}", FriendManager.instance.myData.guildData.guild_ruby);
		}
		if (grid != null && slotPrefab != null)
		{
			grid.Clear();
			grid.SetDataList(slotPrefab, GetItems(tab_));
			grid.repositionNow = true;
		}
	}

	void SelectTab(TAB tab)
	{
		tab_ = tab;
		UpdateUI();
	}

	[NGUIEventHandler]
	void OnClickTabBuff()
	{
		SelectTab(TAB.BUFF);
	}

	[NGUIEventHandler]
	void OnClickTabItem()
	{
		SelectTab(TAB.ITEM);
	}

	[NGUIEventHandler]
	void OnClickTabCostume()
	{
		SelectTab(TAB.COSTUME);
	}

	public void Buy(ShopMasterData data)
	{
		Monster.TManager<ShopBuyClient>.Instance.Buy(data, this);
	}

	[NGUIEventHandler]
	void OnClickBack()
	{
		LobbySceneBase.instance.SwitchToPrevScene();
	}

	public void onSetPrevShopTab()
	{
	}

	public void onReloadShopData()
	{
		ShopManager.CheckValidData(OnShopLoaded);
	}

	public void onSuccessBuyItem()
	{
		UpdateUI();
	}

	public void onFailedBuyItem()
	{
	}
}
