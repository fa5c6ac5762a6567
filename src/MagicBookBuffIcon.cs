using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An icon of the guild war field's side panel: the guild's defence orb level, or a magic book
/// group in force on a side with how many books of it act; a touch explains it.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/MagicBookBuffIcon")]
public class MagicBookBuffIcon : MonoBehaviour
{
	public UISprite sprIcon_;
	public UILabel labelCount_;

	string tooltip_ = string.Empty;

	/// <summary>The defence orb at its level.</summary>
	public void SetData(int orbLevel, int size)
	{
		SetIcon("ico_Goccupy_orb", size);
		SetCount(orbLevel);
		tooltip_ = string.Format(Localization.Localize("LOBBY90"), orbLevel);
	}

	/// <summary>A magic book group with count books of it acting (their numbers in books).</summary>
	public void SetData(E_MAGICBOOK_GROUP group, int count, int size, List<int> books, bool isMyTeam)
	{
		string sprite = group == E_MAGICBOOK_GROUP.eMG_ATTACK ? SpriteDefine._SPRITE_MAGICBOOK_ATTACK
			: group == E_MAGICBOOK_GROUP.eMG_DEFENCE ? SpriteDefine._SPRITE_MAGICBOOK_DEFENCE
			: SpriteDefine._SPRITE_MAGICBOOK_SPECIAL;
		SetIcon(sprite, size);
		SetCount(count);
		List<string> names = new List<string>();
		if (books != null)
		{
			foreach (int index in books)
			{
				MagicBookTable table = Monster.TManager<MagicBookManager>.Instance.MagicBookTableFindIndex(index);
				if (table != null)
				{
					names.Add(table.name);
				}
			}
		}
		tooltip_ = string.Join("\n", names);
	}

	void SetIcon(string sprite, int size)
	{
		if (sprIcon_ != null)
		{
			sprIcon_.spriteName = sprite;
			sprIcon_.width = size;
			sprIcon_.height = size;
		}
	}

	void SetCount(int count)
	{
		if (labelCount_ != null)
		{
			labelCount_.text = count > 1 ? count.ToString() : string.Empty;
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (!string.IsNullOrEmpty(tooltip_))
		{
			Vector3 position = transform.position;
			TooltipUI.Show(tooltip_, string.Empty, position.x, position.y, 0f, TextAnchor.UpperLeft, 2f, false, true, null);
		}
	}
}
