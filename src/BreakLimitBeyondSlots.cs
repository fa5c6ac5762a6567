/*
 * Material-slot panel that also shows the character's current maximum level next to the following
 * one from BreakLimitCostTable.
 */
using UnityEngine;

public class BreakLimitBeyondSlots : EnchantCharacterMaterialSlots
{
	public UILabel		curLevel;
	public UILabel		nextLevel;

	public override void SetTargetData( CharacterData data )
	{
		base.SetTargetData( data );
		SetUI( data.maxLevel,  BreakLimitCostTable.instance.GetNextLevel( data.maxLevel ) );
	}

	/// <summary>
	/// Writes curr to curLevel and prev to nextLevel, each as "Lv N".
	/// </summary>
	public void SetUI( int curr , int prev )
	{
		curLevel.text = string.Format( "Lv {0}" , curr.ToString() );
		nextLevel.text = string.Format( "Lv {0}" , prev.ToString() );
	}
}
