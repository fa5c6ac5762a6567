/// <summary>
/// Character slot that draws the texture, using the skin when skinIdx is nonzero and the base
/// character otherwise. It also draws the grade gauge and an optional attack-type icon, then passes
/// each click with the slot's data to a settable listener. ClearSlot drops the data and listener
/// and hides the slot.
/// </summary>
public class EnchantCharSourceSlot : CharacterSlotBase
{
	public delegate void OnClickListener( CharacterData data );
	private OnClickListener clickListener_;

	public EnchantCharSourceSlot.OnClickListener clickListener
	{
		set { clickListener_ = value; }
	}

	public override void SetData( CharacterData data )
	{
		if (data.skinIdx == 0) {
			CommonUtil.SetCharacterTexture(_texture, data.character, data.enchant_lv, false);
		} else {
			CommonUtil.SetCharacterTexture(_texture, data.skinIdx, data.enchant_lv, false);
		}
		gradeGauge.SetCountForCharacterGrade(data, 1f);

		if( atkTypeIcons != null )
		{
			atkTypeIcons.attackType = data.characterAttackType;
		}

		base.SetData( data );
	}

	// 空スロットにする
	public void ClearSlot()
	{
		mData = null;
		clickListener_ = null;
		gameObject.SetActive( false );
	}

	private void OnClick()
	{
		if( clickListener_ != null )
		{
			clickListener_( data );
		}
	}
}
