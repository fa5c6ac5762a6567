/*
 * Shows a localized tooltip above a clicked enchant material icon, choosing the text key from a
 * material type. The type is set either directly through the type property or by the
 * UI_ENCHANT_MATERIAL_TOOLTIP_TYPE event. EquipmentEnchantUIGroup dispatches that event with an
 * integer matching this enum, and the listener exists only while the component is enabled. Each
 * click handler converts a point 20 units above the icon into world space and passes it to
 * TooltipUI.Show.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantMaterialTooltip")]
public class EnchantMaterialTooltip : MonoBehaviour
{
	/// <summary>
	/// The numeric values matter: EquipmentEnchantUIGroup.GetEnchantMaterialType returns raw
	/// integers that are cast to this enum, and GetMaterialTypeKey embeds the scroll-like values as
	/// numbers in localization keys, so reordering the entries shifts both.
	/// </summary>
	public enum MaterialType
	{
		None = 0,
		Material,
		DarkEssence,
		HolyEssence,
		SoulStonePiece,
		BeyondFeather,
		GoldDust,
		Scroll_Weapon,
		Scroll_Aromor,
		Scroll_Necklace,
		Scroll_Ring,
		Scroll_Orb,
		Growth_Ticket,
		BeyondImmortal,
		RaidEssence,
	};

    public MaterialType _type = MaterialType.Material;
    public MaterialType type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

	void OnEnable()
	{
        EventManager.Instance.addEventListener(CustomEventObj.UI_ENCHANT_MATERIAL_TOOLTIP_TYPE, this.gameObject, "SetMaterialType");
    }
    void OnDisable()
    {
		if (EventManager.IsCreated())
		{
			EventManager.Instance.removeEventListener(CustomEventObj.UI_ENCHANT_MATERIAL_TOOLTIP_TYPE, gameObject);
		}
    }

    void SetMaterialType(CustomEventObj evt)
    {
        // The argument is unboxed to int before the enum cast; a value outside the enum is kept as
        // it is and later falls through to the default key.
        _type = (MaterialType)(int)evt.arguments["type"];
    }

	[NGUIEventHandler]
	void OnClickMaterialTooltip()
	{
        Vector3 curPos = transform.localPosition;
		curPos.y += 20;
		curPos = transform.parent.TransformPoint(curPos);
		// Passes 100 where the other two handlers pass 130, and always uses the fixed key
		// ENCHANT18 whatever the current type is.
		TooltipUI.Show(Localization.Localize("ENCHANT18"), string.Empty, curPos.x, curPos.y, 100, TextAnchor.UpperRight);
	}

	[NGUIEventHandler]
	void OnClickEnchantMaterialTooltip()
	{
		Vector3 curPos = transform.localPosition;
		curPos.y += 20;
		curPos = transform.parent.TransformPoint(curPos);
        TooltipUI.Show(Localization.Localize(GetMaterialTypeKey()), string.Empty, curPos.x, curPos.y, 130, TextAnchor.UpperRight);
	}

    [NGUIEventHandler]
    void OnClickEnchantLuckyChamTooltip()
    {
        Vector3 curPos = transform.localPosition;
        curPos.y += 20;
        curPos = transform.parent.TransformPoint(curPos);
        TooltipUI.Show(Localization.Localize("ENCHANT38"), string.Empty, curPos.x, curPos.y, 130, TextAnchor.UpperRight);
    }

    /// <summary>
    /// Returns a localization key. For example, Scroll_Ring, value 10, yields
    /// ENCHANT_MATERIAL_TOOLTIP_10, and None, Material or any unlisted value falls through to
    /// ENCHANT18.
    /// </summary>
    string GetMaterialTypeKey()
    {
        switch (_type)
        {
            case MaterialType.RaidEssence:
                return "ENCHANT123";
            case MaterialType.DarkEssence:
            case MaterialType.HolyEssence:
                return "ENCHANT30";
            case MaterialType.SoulStonePiece:
                return "ENCHANT33";
            case MaterialType.BeyondFeather:
                return "BEYONDTOOLTIP01";
            case MaterialType.GoldDust:
                return "ENCHANT110";
            case MaterialType.Scroll_Weapon:
            case MaterialType.Scroll_Aromor:
            case MaterialType.Scroll_Necklace:
            case MaterialType.Scroll_Ring:
            case MaterialType.Scroll_Orb:
            case MaterialType.Growth_Ticket:
            case MaterialType.BeyondImmortal:
                return string.Format("ENCHANT_MATERIAL_TOOLTIP_{0}", (int)_type);
        }

        return "ENCHANT18";
    }
}
