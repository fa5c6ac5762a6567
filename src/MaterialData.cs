/*
 * Holds one enchant material's table fields, filled by EnchantMaterialDataManager as it parses
 * JSON. Icon and shop icon names are stored bare, and their path properties add the asset folder
 * and .png. iconTexture loads through AssetBundleLoader on every read. The grade helpers pass the
 * raw grade to CommonUtil, while GetGradeIdx groups materials by main type for icon matching.
 */
using UnityEngine;

public class MaterialData
{
    int				m_itemID;			// 아이템 ID
    string			m_itemName;			// 아이템 이름
    string			m_itemIconName;		// 아이템 아이콘
    string			m_shopIconName;		// 상점 아이콘
    int				m_itemPrice;		// 가격
    string			m_itemDesc;			// 설명
    EnchantMaterialMainType m_mainType;	// 재료 아이템 Main 타입
    EnchantMaterialSubType 	m_subType;	// 재료 아이템 Sub 타입 (main type이 니콘인경우 강화,마법,효과 주문서)
    int				m_grade;			// 등급 (등급제한 확인용)
    int				m_exp;				// 제련인 경우 성장치
	
    #region GetterSetter
    public int ItemID
    {
        get { return m_itemID; }
        set { m_itemID = value; }
    }

    public string ItemName
    {
        get { return m_itemName; }
        set { m_itemName = value; }
    }

    /// <summary>
    /// The setter takes a bare name and the getter returns a full path, so name a reads back as
    /// ui/equipIcons/a.png; it shares its field with ItemIconName.
    /// </summary>
    public string ItemIconPath
    {
        get { return "ui/equipIcons/" + m_itemIconName + ".png"; }
        set { m_itemIconName = value; }
    }
    
    public string ItemIconName 
    {
        get { return m_itemIconName; }
        set { m_itemIconName = value; }
    }
    
    /// <summary>
    /// Same pattern as ItemIconPath under ui/shopItem, sharing its field with ShpoIconName.
    /// </summary>
    public string ShpoIconPath
    {
        get { return "ui/shopItem/" + m_shopIconName + ".png"; }
        set { m_shopIconName = value; }
    }
    
    public string ShpoIconName 
    {
        get { return m_shopIconName; }
        set { m_shopIconName = value; }
    }
    
    public int ItemPrice
    {
    	get { return m_itemPrice; }
    	set { m_itemPrice = value; }
    }

    public string ItemDesc
    {
    	get { return m_itemDesc; }
    	set { m_itemDesc = value; }
    }

    public EnchantMaterialMainType MainType
    {
        get { return m_mainType; }
        set { m_mainType = value; }
    }
    
    public EnchantMaterialSubType SubType
    {
        get { return m_subType; }
        set { m_subType = value; }
    }

    public int Grade
    {
        get { return m_grade; }
        set { m_grade = value; }
    }

    public int Exp
    {
        get { return m_exp; }
        set { m_exp = value; }
    }

    /// <summary>
    /// No caching: each read calls AssetBundleLoader.Load with ItemIconPath.
    /// </summary>
    public Texture iconTexture
    {
        get { return AssetBundleLoader.Load<Texture>(ItemIconPath); }
    }
	
	#endregion

    public string GetGrade()
    {
        return CommonUtil.GetGradeName(GetGradeToNum());
    }

    public int GetGradeToNum()
    {
        return m_grade;
    }

    /// <summary>
    /// A group index, not the grade: halidoms give 99, scrolls 90 and every other main type 0, so
    /// the manager's GetIconTextures treats all other materials as one group.
    /// </summary>
    public int GetGradeIdx()
    {   
        if(m_mainType == EnchantMaterialMainType.eMMT_HALIDOM)
        {
            return 99;
        }
        else if(m_mainType == EnchantMaterialMainType.eMMT_NC_SCROLL)
        {
            // 주문서
            return 90;
        }
        return 0;
    }

    public string GetGradeColor()
    {
        return CommonUtil.GetGradeColor(GetGradeToNum());
    }

	/// <summary>
	/// True only for the weapon, armor and accessory bless scroll sub types; the main type is not
	/// checked.
	/// </summary>
	public bool isBlessScroll()
    {
        switch (m_subType)
        {
            case EnchantMaterialSubType.eMST_BLESS_WEAPON_SCROLL:
                return true;
            case EnchantMaterialSubType.eMST_BLESS_ARMOR_SCROLL:
                return true;
            case EnchantMaterialSubType.eMST_BLESS_ACCESSORIES_SCROLL:
                return true;
        }
        return false;
    }
}
