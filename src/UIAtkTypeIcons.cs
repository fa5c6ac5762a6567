/*
 * Shows a character's or a pet's attack type as icon sprites and as a localized label. Setting
 * attackType or petAttackType only forwards to the matching setter. With two or more icons, the
 * character version shows only the icon whose index equals the enum's integer value. With exactly
 * one icon, it changes that icon's sprite name instead.
 */
using UnityEngine;


/// <summary>
/// アタックタイプIcon
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/UIAtkTypeIcons")]
public class UIAtkTypeIcons : MonoBehaviour
{

	/// <summary>
	/// アタックのアイコン.
	/// </summary>
	public UISprite[] icons;
	public UILabel label;

	/// <summary>
	/// アタックタイプ
	/// </summary>
	public CharacterAttackType attackType
	{
		set
		{
			SetAttackTypeIcon(value);
		}
	}

	/// <summary>
	/// ペットのアタックのアイコン.
	/// </summary>
	public PetAttackType petAttackType
	{
		set
		{
			SetPetAttackTypeIcon (value);
		}
	}

	/// <summary>
	/// アタックのアイコンをセットする
	/// </summary>
	public void SetAttackTypeIcon(CharacterAttackType type)
	{
		// For multi-icon arrays, the icon order must match the enum's integer values. A value
		// outside the array leaves every icon hidden.
		if ( icons != null  &&  2 <= icons.Length )
		{
			for ( int i = 0; i < icons.Length; i++ )
			{
				icons[i].gameObject.SetActive( i==(int)type );
			}
		}
		else if( icons != null && icons.Length == 1 )
		{
			// A type without a case here, such as None, leaves the sprite as it was.
			switch (type)
			{
			case CharacterAttackType.Attack:
				icons[0].spriteName = "ico_attack";
				break;
				
			case CharacterAttackType.Defense:
				icons[0].spriteName = "ico_defense";
				break;
				
			case CharacterAttackType.Complex:
				icons[0].spriteName = "ico_mix";
				break;
				
			case CharacterAttackType.Support:
				icons[0].spriteName = "ico_support";
				break;
			}
		}

		if ( label != null )
		{
			if (type != CharacterAttackType.None)
			{
				// The key is built from the enum's integer value, so a value of 2 gives
				// "ATKTYPE2".
				label.text = Localization.Localize("ATKTYPE" + (int)type);
			}
			else
			{
				label.text = string.Empty;
			}
		}

	}

	/// <summary>
	/// ペットのアタック種類のアイコンをセットする
	/// </summary>
	/// <param name="type">Type.</param>
	private void SetPetAttackTypeIcon(PetAttackType type)
	{
		// Pets use only the first icon, and every other icon is hidden.
		if (icons != null)
		{
			for ( int i = 0; i < icons.Length; i++ )
			{
				if (i == 0)
				{
					// The icon is hidden for None. Types without a case keep the previous sprite
					// name.
					icons[i].gameObject.SetActive( type != PetAttackType.None );
					switch (type)
					{
						case PetAttackType.Attack:
							icons[i].spriteName = "ico_attack";
							break;
						case PetAttackType.Defense:
							icons[i].spriteName = "ico_defense";
							break;
						case PetAttackType.HP:
							icons[i].spriteName = "ico_hp";
							break;
					}					
				}
				else
				{
					icons[i].gameObject.SetActive( false );
				}
			}
		}

		if ( label != null )
		{
			if (type != PetAttackType.None)
			{
				label.text = Localization.Localize("ATKTYPE_PET" + (int)type);
			}
			else
			{
				label.text = string.Empty;
			}
		}
	}
}
