using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "new" mark on a lobby button or tab. status names what the mark watches: unread mail (Message),
/// the friend tab (Friend), an event not yet opened today (News, Event, NewsAll: stringParm is the
/// event's part of its daily key, CommonConst.NEWICON_NEWS_KEY + stringParm), or the shop marks, which
/// SetShopNewIcon turns on and a click on a shop mark's button turns off. Every shown mark is
/// re-checked on UI_MSG_NEW_UPDATE.
/// </summary>
public class NewIcon : MonoBehaviour
{
	public LobbyNewMark status = LobbyNewMark.Shop;
	public string stringParm = string.Empty;
	/// <summary>The mark itself.</summary>
	public GameObject iconObject;
	/// <summary>The mark drawn on the back of a tab, shown instead of iconObject while SetBackIcon(true).</summary>
	public GameObject backIconObject;

	private static readonly List<NewIcon> s_shown = new List<NewIcon>();
	private static bool s_shopNew = false;

	private bool mBack = false;

	/// <summary>Turns the shop marks on, e.g. after a purchase or a shop mission reward, and updates the shown ones.</summary>
	public static void SetShopNewIcon()
	{
		s_shopNew = true;
		UpdateAll();
	}

	private static void UpdateAll()
	{
		foreach (NewIcon icon in s_shown.ToArray())
			icon.UpdateIcon();
	}

	private bool isShopMark
	{
		get
		{
			return status == LobbyNewMark.Shop || status == LobbyNewMark.ShopDailyBoxTab || status == LobbyNewMark.ShopVIP
				|| status == LobbyNewMark.ShopPackageTab || status == LobbyNewMark.ShopDailyGacha;
		}
	}

	void OnEnable()
	{
		s_shown.Add(this);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_MSG_NEW_UPDATE, gameObject, "OnMsgNewUpdate");
		UpdateIcon();
	}

	void OnDisable()
	{
		s_shown.Remove(this);
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_MSG_NEW_UPDATE, gameObject);
	}

	void OnMsgNewUpdate(CustomEventObj evt)
	{
		UpdateIcon();
	}

	void OnClick()
	{
		if (isShopMark && s_shopNew)
		{
			s_shopNew = false;
			UpdateAll();
		}
	}

	/// <summary>Shows the mark on the tab's back (true) or on its front.</summary>
	public void SetBackIcon(bool back)
	{
		mBack = back;
		UpdateIcon();
	}

	public void UpdateIcon()
	{
		bool isNew = IsNew();
		if (iconObject != null)
			iconObject.SetActive(isNew && (!mBack || backIconObject == null));
		if (backIconObject != null)
			backIconObject.SetActive(isNew && mBack);
	}

	private bool IsNew()
	{
		switch (status)
		{
			case LobbyNewMark.Message:
				return FriendManager.instance.GetUnreadMessage() > 0;
			case LobbyNewMark.Friend:
				return FriendManager.instance.GetFriendTapNewIcon();
			case LobbyNewMark.News:
			case LobbyNewMark.NewsAll:
			case LobbyNewMark.Event:
				return !string.IsNullOrEmpty(stringParm) && CommonUtil.IsDailyOpenableWithKey(CommonConst.NEWICON_NEWS_KEY + stringParm);
		}
		return isShopMark && s_shopNew;
	}
}
