/*
 * One feed item in the guild monster shop grid, showing its icon, satiety value with any event
 * bonus, owned count and a buy button. It re-renders on the global UI_UPDATE event while enabled.
 * It also loads the drag item with the type, shop serial and satiety that GuildMonsterEat reads on
 * drop.
 */
using System.Collections;
using UnityEngine;

internal class GuildMonsterEatSlot : MonoBehaviour
{
	public UITexture _tex;
	public UILabel _haveCountLabel;
	public UILabel _friendlyPointLabel;
	public UILabel _friendlyBonusPointLabel;
	public GameObject _bounsFriendlyObj;
	public UIButtonObject _buyButtonObj;
	public GuildMonsterDragDropItem _dragItem;

	private ShopMasterData _data;
	private sGuildMonsterEatShopData eatShopData = new sGuildMonsterEatShopData();


	void OnEnable() {
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateUI");
	}
	void OnDisable() {
		if (GlobalReferencingMonoBehaviour<EventManager>.Instance) GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, gameObject);
		StopAllCoroutines();
	}


	/// <summary>
	/// Caches the shop row and its eat-shop data by serial before the first render; UpdateUI
	/// dereferences _data, so this must run first.
	/// </summary>
	private void SetData(ShopMasterData data) {
		_data = data;
		eatShopData = GuildDataManager.Instance.GetEatShopData(_data.sn);
		UpdateUI();
	}

	private void UpdateUI() {
		_tex.mainTexture = _data.GetIconMainTexture();
		_tex.alphaTexture = _data.GetIconAlphaTexture();

		// The drag value starts at the base satiety and gains any event bonus, while the main
		// label shows only the base: base 10 with bonus 5 shows 10 and a separate +5, and the drop
		// check uses 15.
		_dragItem.getSatietyPoint = eatShopData.addSatiety;
		_dragItem.shop_sn = _data.sn;

		_bounsFriendlyObj.SetActive(eatShopData.addSatiety >= GuildDataManager.MONSTER_GET_CLOVERBOX_SATIETY_POINT);
		if (SharedData.IsActiveGuildEvnet(GuildEventKey.FEED_SATIETYUP)) {
				int add_value = SharedData.GetGuildEventBonusValue(GuildEventKey.FEED_SATIETYUP, eatShopData.addSatiety);
				_friendlyBonusPointLabel.gameObject.SetActive(true);
				_friendlyBonusPointLabel.text = string.Format(Localization.Localize("COMMON8"), add_value);
				_dragItem.getSatietyPoint += add_value;
		} else {
			_friendlyBonusPointLabel.gameObject.SetActive(false);
		}

		_friendlyPointLabel.text = string.Format(Localization.Localize("COMMON8"), eatShopData.addSatiety);
		_dragItem.type = eatShopData.type;

		int haveCount = GuildMain.instance.guildData.monster.GetEatHaveCountFromType((int)eatShopData.type);

		// During the tutorial the rose shows one more than owned, every other feed loses its
		// collider, and buying is disabled.
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.GUILD_MONSTER_EAT) == true) {
			if (eatShopData.type == GUILDMONSTER_EAT_TYPE.Eat_Rose) {
				++haveCount;
			} else {
				_dragItem.SetColliderEnable(false);
			}
			_buyButtonObj.SetIsEnabled(false);
		}

		// Negative counts display as 0.
		_haveCountLabel.text = string.Format(Localization.Localize("LOBBY95"), haveCount > 0 ? haveCount : 0);
		// Stopped by name first so repeated UpdateUI calls keep only one polling loop.
		StopCoroutine("BuyIconRoutine");
		StartCoroutine("BuyIconRoutine");
	}

	/// <summary>
	/// Polls once a second and shows ico_7 while the item's remaining time is positive, then
	/// switches to manage_btn_3.
	/// </summary>
	private IEnumerator BuyIconRoutine() {
		WaitForSeconds delay = new WaitForSeconds(1.0f);

		while (true) {
			long remain = _data.GetRemainSec();
			if (remain <= 0) break;

			_buyButtonObj.SetSprite("ico_7");
			yield return delay;
		}

		_buyButtonObj.SetSprite("manage_btn_3");
	}

	//buy
	[NGUIEventHandler]
	void OnClickBuy() {
		Monster.TManager<ShopBuyClient>.Instance.Buy(_data, null);
	}
}
