/*
 * Holds a character record, its character id and whether the player owns that character, all set
 * by the constructor.
 */
using UnityEngine;

public class CostumeCharacterSlotData
{
	public CharacterData _data;
	public bool _isOwnedCharacter;
	public int _character;

	public CostumeCharacterSlotData(CharacterData data, int character, bool Owndcharacter)
	{
		_data = data;
		_isOwnedCharacter = Owndcharacter;
		_character = character;
	}
}
