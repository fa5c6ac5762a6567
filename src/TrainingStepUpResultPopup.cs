/*
 * Show passes the character and skills to Open, which shows the popup, sets the name and lists one
 * skill name per line. Each name is looked up through the skill's tooltip key at the character's
 * enchant level. Skills whose name is empty are left out.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Shown when a character's training step is complete: the character, and its skills at their
/// new training step.
/// </summary>
public class TrainingStepUpResultPopup : AbstractPopupUI<TrainingStepUpResultPopup>, IEscapeListener
{
	public UILabel nameLabel_;
	public UILabel skillLabel_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// charData is passed by ref but only read.
	/// </summary>
	public static void Show(ref CharacterData charData, List<CharacterSkillIcon> skillList)
	{
		instance.Open(charData, skillList);
	}

	private void Open(CharacterData charData, List<CharacterSkillIcon> skillList)
	{
		OnShow();
		nameLabel_.text = charData.name;
		StringBuilder sb = new StringBuilder(128);
		if (skillList != null)
		{
			for (int i = 0; i < skillList.Count; i++)
			{
				string key = CommonUtil.GetCharSkillToolTipKey(charData.character, skillList[i].skillIndex, charData.enchant_lv);
				string name = SkillToolTipDataManager.Instance.GetName(key);
				if (string.IsNullOrEmpty(name))
					continue;
				if (sb.Length > 0)
					sb.Append('\n');
				sb.Append(name);
			}
		}
		// A null or empty skill list leaves the skill label blank.
		skillLabel_.text = sb.ToString();
	}
}
