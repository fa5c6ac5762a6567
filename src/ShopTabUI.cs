/*
 * Switches the shop between a normal tab group and a point tab group by changing the plate sprite,
 * choosing which tab object is visible and flipping the new-icon markers. CheckTabStatus lets a
 * caller force the normal group for a tab value in 0..6. It records that tab and sets
 * m_IsSetNewIcon, so the next Update refreshes the icons once.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/ShopTabUI")]

public class ShopTabUI : MonoBehaviour {
	public GameObject m_normalTab;
	public GameObject m_pointTab;

	public UIPanel m_dragPanel;
	public UISprite m_plateSprite;

	public NewShopItemList ShopItemList;

	public NewIcon[] m_newIcons;
	[HideInInspector]
	public bool m_IsSetNewIcon = false;

	// 노말 탭이 시작인지, 포인트 탭이 시작인지 판별하는 플래그
	private bool m_isNormal = true;
	private SHOP_TAB m_startTab = SHOP_TAB.NONE;

	// i_SHOP_TAB
	private int clickTabIdx = -1;

	public bool CheckTabStatus(SHOP_TAB shopTab) {

		// Acts only when switching from the point group to the normal group. A normal tab while
		// the normal group is already shown returns false.
		if(IsNormalShopTab((int)shopTab) && m_isNormal == false) {
			m_isNormal = true;
			this.clickTabIdx = (int)shopTab;
			this.m_startTab = shopTab;
			this.m_IsSetNewIcon = true;
			SetAnimationEnd(m_isNormal); //애니메이션 끝나기전에 풀릴 경우 대비
			return true;
		}
		return false;
	}

	private void Update()
	{
		if(m_IsSetNewIcon == true)
		{
			// Refreshes the icons once, from Update, after CheckTabStatus and then clears the
			// request.
			SetNewIcon(IsNormalShopTab((int)m_startTab));
			m_startTab = SHOP_TAB.NONE;
			m_IsSetNewIcon = false;
		}
	}

	public bool IsNormalShopTab(int shopTab) {
		// Tab values 0 through 6 count as normal, and any other value counts as point.
		if (0 <= shopTab && shopTab <= 6) {
			return true;
		}
		return false;
	}

	void OnClickNormalTab ()
	{
		SetAnimationEnd (true);
	}

	void OnClickPointTab ()
	{
		SetAnimationEnd (false);
	}

	private void ClickTab(SHOP_TAB shopTab) {

		if(ShopItemList != null) {
			ShopItemList.ClickTab(shopTab);
		}
	}

	void SetAnimationEnd(bool _isNormal) {

		bool isNormalTab = true;

		Vector3 localPosition = m_dragPanel.cachedTransform.localPosition;
		Vector4 localVec4 = m_dragPanel.baseClipRegion;
		Vector3 tableLocalPosition = ShopItemList.itemTable.transform.localPosition;

		SHOP_TAB shopTab = SHOP_TAB.RECOMMENDATION;


		if (_isNormal) {

			if (clickTabIdx != -1) {
				shopTab = (SHOP_TAB)clickTabIdx;
				clickTabIdx = -1;
			} else {
				shopTab = SHOP_TAB.RECOMMENDATION;
			}

			m_plateSprite.spriteName = "bg_1";
		} else {

			if (clickTabIdx != -1) {
				shopTab = (SHOP_TAB)clickTabIdx;
				clickTabIdx = -1;
			}

			m_plateSprite.spriteName = "bg_page1_blue";
		}


		SetNewIcon (_isNormal);

		// isNormalTab is always true, so m_normalTab is shown when _isNormal is true and
		// m_pointTab otherwise.
		m_normalTab.SetActive(isNormalTab == _isNormal);
		m_pointTab.SetActive(!(isNormalTab == _isNormal));

	}

	private void SetChangeTab(SHOP_TAB shopTab, float posX, float rangeZ, float tablePosX)
	{
		Vector3 localPosition = m_dragPanel.cachedTransform.localPosition;
		Vector4 localVec4 = m_dragPanel.baseClipRegion;
		Vector3 tableLocalPosition = ShopItemList.itemTable.transform.localPosition;

		localPosition.x = posX;
		localVec4.x = 0f;
		localVec4.z = rangeZ;
		tableLocalPosition.x = tablePosX;

		m_dragPanel.cachedTransform.localPosition = localPosition;
		m_dragPanel.baseClipRegion = localVec4;

		ShopItemList.ClickTab(shopTab);
	}

	private void SetNewIcon(bool isRewind)
	{
		if(m_newIcons.Length == 0)
			return;

		for(int i=0; i<m_newIcons.Length; ++i) 
		{
			// Each icon gets the inverse: false in the normal group and true in the point group.
			m_newIcons[i].SetBackIcon(!isRewind);
		}		
	}
}
