/*
 * Holds the inspector references for an enchant screen's probability text, warning panels and
 * material rows, and fills them from material ids and counts. Each SetData variant writes the cost
 * into its own mode's warning rows, red when the owned count is short. Most variants also write
 * the owned count into the shared materialGroup row at the same index. SetData additionally
 * broadcasts the material's tooltip type, so enabled EnchantMaterialTooltip components pick it up.
 * MaterialGroup renders one row, and MaterialTopUIGroup extends it to choose between a tooltip and
 * a shop shortcut.
 */
using System;
using UnityEngine;

[Serializable]
public class EquipmentEnchantUIGroup
{
    public GameObject goProb;
    public GameObject goWarning;
    public GameObject goWarningEvolve;
    public GameObject goWarningBeyond;
    public GameObject goWarningNCSoft;
    public GameObject goWarningGrowth;
    public GameObject goWarningImmortal;

    public UILabel labelProb;
    public UILabel labelProbDesc;
    public GameObject goEvent;

    public MaterialGroup[] warningNormal;
    public MaterialGroup[] warningBeyond;
    public MaterialGroup[] warningNCSoft;
    public MaterialGroup[] warningGrowth;
    public MaterialGroup[] warningImmortal;

    public MaterialGroup[] materialGroup;

    public GameObject matScrollObject;
    public GameObject matGoldDustObject;
    public GameObject matGrowthTicketObject;

	/// <summary>
	/// Hides the probability, warning and event objects and every materialGroup row, but leaves the
	/// per-mode warning rows as they are; HideAll also hides warningNormal.
	/// </summary>
	public void Hide()
    {
        if (this.goProb != null)
            this.goProb.SetActive(false);

        if (this.goWarning != null)
            this.goWarning.SetActive(false);

        if (this.goWarningEvolve != null)
            this.goWarningEvolve.SetActive(false);
        if (this.goWarningBeyond != null)
            this.goWarningBeyond.SetActive(false);
        if (this.goWarningNCSoft != null)
            this.goWarningNCSoft.SetActive(false);
        if (this.goWarningGrowth != null)
            this.goWarningGrowth.SetActive(false);
        if (goWarningImmortal != null)
            goWarningImmortal.SetActive(false);

        if (this.goEvent != null)
            this.goEvent.SetActive(false);

        Array.ForEach(materialGroup, arg => { arg.Hide(); });
    }

    public void HideAll()
    {
        if (this.goProb != null)
            this.goProb.SetActive(false);

        if (this.goWarning != null)
            this.goWarning.SetActive(false);

        if (this.goWarningEvolve != null)
            this.goWarningEvolve.SetActive(false);
        if (this.goWarningBeyond != null)
            this.goWarningBeyond.SetActive(false);
        if (this.goWarningNCSoft != null)
            this.goWarningNCSoft.SetActive(false);
        if (this.goWarningGrowth != null)
            this.goWarningGrowth.SetActive(false);
        if (this.goWarningImmortal != null)
            this.goWarningImmortal.SetActive(false);

        if (this.goEvent != null)
            this.goEvent.SetActive(false);

        if(this.warningNormal != null)
            Array.ForEach(warningNormal, arg => { arg.Hide(); });

        if (this.materialGroup != null)
            Array.ForEach(materialGroup, arg => { arg.Hide(); });
    }
    
    public void SetData(int materialGroupIndex, int matID, int costCount, int haveCount)
    {
        // Each index is checked against its own array, so an index beyond one array still updates
        // the other. The warning row turns red when costCount exceeds haveCount, for example a
        // cost of 5 with 3 owned.
        if (warningNormal.Length > materialGroupIndex)
            warningNormal[materialGroupIndex].SetData(matID, costCount, costCount > haveCount);

        if (materialGroup.Length > materialGroupIndex)
        {

            materialGroup[materialGroupIndex].SetData(matID, haveCount);

			// Only a positive matID broadcasts its tooltip type; the event reaches tooltips
			// enabled at that moment, which store it as their MaterialType.
			if (matID > 0)
			{
				CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_ENCHANT_MATERIAL_TOOLTIP_TYPE);
				evt.arguments.Add("type", GetEnchantMaterialType(matID));
				EventManager.Instance.dispatchEvent(evt);
			}
        }
    }

    public void SetDataBeyond(int materialGroupIndex, int matID, int costCount, int haveCount)
    {
        if (warningBeyond.Length > materialGroupIndex)
            warningBeyond[materialGroupIndex].SetData(matID, costCount, costCount > haveCount);

        if (materialGroup.Length > materialGroupIndex)
            materialGroup[materialGroupIndex].SetData(matID, haveCount);
    }

    public void SetDataNCSoft(int materialGroupIndex, int matID, int costCount, int haveCount)
    {
        if (warningNCSoft.Length > materialGroupIndex)
            warningNCSoft[materialGroupIndex].SetData(matID, costCount, costCount > haveCount);

        if (materialGroup.Length > materialGroupIndex)
            materialGroup[materialGroupIndex].SetData(matID, haveCount);
    }

    public void SetDataGrowth(int materialGroupIndex, int matID, int costCount, int haveCount)
    {
        if (warningGrowth.Length > materialGroupIndex)
        {
            // A zero or negative cost hides the growth warning row and also skips the
            // materialGroup row, so that row keeps whatever it showed before.
            if (costCount > 0)
                warningGrowth[materialGroupIndex].SetData(matID, costCount, costCount > haveCount);
            else if (null != warningGrowth[materialGroupIndex].baseObj)
            {
                warningGrowth[materialGroupIndex].baseObj.SetActive(false);
            }
        }

        if (materialGroup.Length > materialGroupIndex && costCount > 0)
            materialGroup[materialGroupIndex].SetData(matID, haveCount);

        // Index 3 takes its icon from a different source. Raid character equipment uses the
        // material subtype sprite, other equipment uses the exclusive item icon, and the tooltip
        // type follows the same split. This requires EnchantMain.instance.targetEquipmentData to
        // be set first.
        if (materialGroupIndex == 3)
        {
            // 일정 pt 유물은 명예의 성장권 아이콘이 다름
            string iconName = string.Empty;
            EquipData eqData = EnchantMain.instance.targetEquipmentData.data;
            if (eqData.isRaidCharacterEquipment)
            {
                MaterialData matData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(matID);
                iconName = CommonUtil.GetSpriteName(matData.SubType);
            }
            else
            {
                iconName = CommonUtil.GetExclusiveItemIconSpriteName(matID);
            }

            if (warningGrowth.Length > materialGroupIndex)
            {
                warningGrowth[materialGroupIndex].sprIcon.spriteName = iconName;
                warningGrowth[materialGroupIndex].sprIcon.width = 26;
                warningGrowth[materialGroupIndex].sprIcon.height = 26;
            }

            if (materialGroup.Length > materialGroupIndex)
            {
                materialGroup[materialGroupIndex].sprIcon.spriteName = iconName;
                materialGroup[materialGroupIndex].sprIcon.width = 26;
                materialGroup[materialGroupIndex].sprIcon.height = 26;
                materialGroup[materialGroupIndex].toolTip.type = (EnchantMaterialTooltip.MaterialType)(eqData.isRaidCharacterEquipment ? GetEnchantMaterialType(matID) : (int)CommonUtil.GetMaterialTypeWithMatID(matID));
            }
        }
    }

    public void SetDataImmortal(int materialGroupIndex, int matID, int costCount, int haveCount)
    {
        // Immortal mode fills only its warning rows and leaves materialGroup untouched;
        // SetMaterialGroup can fill that row separately.
        if (warningImmortal.Length > materialGroupIndex)
            warningImmortal[materialGroupIndex].SetData(matID, costCount, costCount > haveCount);
    }

    public void SetMaterialGroup(int materialGroupIndex, int matID, int haveCount)
    {
        if (materialGroup.Length > materialGroupIndex)
            materialGroup[materialGroupIndex].SetData(matID, haveCount);
    }

	/// <summary>
	/// Returns the integer of the matching EnchantMaterialTooltip.MaterialType: dust and essence
	/// give 1 (Material), dark 2, holy 3, soul stone piece 4, beyond feather 5 and raid essence 14.
	/// Unknown ids or other subtypes give 0, None.
	/// </summary>
	int GetEnchantMaterialType( int id )
	{
		MaterialData materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData( id );

		if( materialData != null )
		{
			switch( materialData.SubType )
			{
			case EnchantMaterialSubType.eMST_ENCHANT_DUST :
			case EnchantMaterialSubType.eMST_ENCHANT_ESSENCE:
				return 1;
			case EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_DARK:
				return 2;
			case EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_HOLY:
				return 3;
			case EnchantMaterialSubType.eMST_SOUL_STONE_PIECE:
				return 4;
			case EnchantMaterialSubType.eMST_BEYOND_FEATHER_NORMAL:
				return 5;
			case EnchantMaterialSubType.eMST_ENCHANT_RAID_ESSENCE:	// 강탈의 본질
				return 14;
			}
		}
		return 0;
	}

    /// <summary>
    /// Max sits after the last kind, so its value, 7, equals the number of kinds.
    /// </summary>
    public enum EnchantMaterial
    {
        Gold = 0,
        Dust,
        Essence,
        Scroll,
        GoldDust,
        GrowTicket,
        BeyondImmortal,
        Max,
    }

    [Serializable]
    public class MaterialGroup
    {
        public GameObject baseObj;
        public UILabel labelCount;
        public UISprite sprIcon;
		public EnchantMaterialTooltip toolTip = null;

		public void Hide()
        {
            // Unity's object truth test treats an unassigned or destroyed object as false, so a
            // missing root is skipped silently.
            if (this.baseObj)
                this.baseObj.SetActive(false);
        }

        public virtual void SetData(int matID, int count, bool isLack = false)
        {
            if (this.baseObj)
            {
                this.baseObj.SetActive(true);

                if (this.baseObj.GetComponent<BoxCollider2D>() != null)
                {
                    // The collider is enabled only for a positive matID, so rows without a
                    // material do not take clicks through it.
                    this.baseObj.GetComponent<BoxCollider2D>().enabled = matID > 0 ? true : false;
                }
            }

            // [FF1111] and [-] are NGUI color tags. The format adds thousands separators, so
            // 1234567 shows as 1,234,567 and 0 shows as 0.
            string colorString = isLack ? "[FF1111]" : "[-]";
            labelCount.text = colorString + string.Format("{0:#,###0}", count);
            MaterialData materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(matID);
            // An unknown matID falls back to the eMST_NONE sprite, and the icon is always forced
            // to 26 by 26.
            sprIcon.spriteName = CommonUtil.GetSpriteName(materialData == null ? EnchantMaterialSubType.eMST_NONE : materialData.SubType);
            sprIcon.width = 26;
            sprIcon.height = 26;            
        }
    }

    [Serializable]
    public class MaterialTopUIGroup : MaterialGroup
    {
        public EnchantMaterialTooltip tooltip;
        public OpenShopTab openShopTab;

        public override void SetData(int matID, int count, bool isLack = false)
        {
            // The top bar never marks shortage, so isLack is always passed as false.
            base.SetData(matID, count, false);

            var materialData = EnchantMaterialDataManager.instance.GetEnchantMaterialData(matID);
            if (materialData == null)
                return;
            // Beyond feathers show the tooltip and hide the shop shortcut, with id 10002 mapped to
            // BeyondImmortal. Immortal essence shows the shortcut set to the ETC tab, and any
            // other type shows the shortcut with its existing tab. Unknown ids return after the
            // base row is drawn, leaving both toggles as they were.
            switch (materialData.MainType)
            {
                case EnchantMaterialMainType.eMMT_BEYOND_FEATHER:
                    if (null != openShopTab)
                    {
                        openShopTab.gameObject.SetActive(false);
                    }

                    if (null != tooltip)
                    {
                        tooltip.gameObject.SetActive(true);
                        if (matID == 10002)
                        {
                            tooltip.type = EnchantMaterialTooltip.MaterialType.BeyondImmortal;
                        }
                        else
                        {
                            tooltip.type = EnchantMaterialTooltip.MaterialType.BeyondFeather;
                        }
                    }
                    break;
                case EnchantMaterialMainType.eMMT_CHARACTER_IMMORTAL_ESSENCE:
                    if (null != tooltip)
                    {
                        tooltip.gameObject.SetActive(false);
                    }
                    if (null != openShopTab)
                    {
                        openShopTab.gameObject.SetActive(true);
                        openShopTab.shopTab = SHOP_TAB.ETC;
                    }
                    break;
                default:
                    if (null != tooltip)
                    {
                        tooltip.gameObject.SetActive(false);
                    }
                    if (null != openShopTab)
                    {
                        openShopTab.gameObject.SetActive(true);
                    }
                    break;
            }
        }
    }
}
