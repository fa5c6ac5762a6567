/*
 * Material-slot panel that also shows the evolved form of the target character in _SourceSlot.
 */
using UnityEngine;

public class EnchantCharacterEvolveSlots : EnchantCharacterMaterialSlots
{
	public CharacterSlotBase		_SourceSlot;

	public override void SetTargetData( CharacterData data )
	{
		base.SetTargetData( data );

		CharacterData afterData = new CharacterData();
		afterData.character = CharacterDataManager.GetEvolveNextCharacter( data.character );

		// Only a positive character id is shown; otherwise _SourceSlot keeps whatever it showed
		// before.
		if( afterData.character > 0 )
		{
			_SourceSlot.SetData( afterData );
		}
	}
}
