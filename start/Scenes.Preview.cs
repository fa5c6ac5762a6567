// The battle-scene previews, as the character screen's prefab holds their buttons: the costume
// list's preview button (a costume tried on in the preview scene) and the history tab's skill
// preview button (the character's skills tried there). Both ask first (COSTUME06), then load
// sceneBase at stage 1000, which the preview level manager runs. Also the history tab's stat steppers.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyPreview(LobbyMainNew lobby)
	{
		// The preview's map: its training monsters stand at regen points 0 and 1, as the preview's
		// reset puts monster i back at point i.
		GameObject map = Resources.Load<GameObject>("map/map_preview");
		if (map.transform.Find("RegenPoint0") == null)
		{
			GameObject point = Child(map, "RegenPoint0");
			point.tag = Monster.CommonConst._TAG_NAME_RESPAWN_;
			point.transform.localPosition = new Vector3(-5f, 0f, 8f);
			point.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}

		CharacterInfoManage info = Resources.Load<GameObject>("ui/CharacterInfoManage").GetComponent<CharacterInfoManage>();
		CostumeList costumes = info.CostumeList;
		// The prefab is loaded once: its buttons are wired the first time only.
		if (costumes.previewButton.GetComponent<UIButton>() != null)
			return;
		OnClick(costumes.previewButton, costumes, "ClickPreview");
		HistoryCharacterInfoUI history = info.historyInfo;
		OnClick(history.m_objectPreviewSkill, history, "OnClickPreview");
		// The stat preview's steppers (levelDown, levelUp, enchantDown, enchantUp): a press steps the
		// level or enchant the stats are drawn at; at its bound a stepper's button is off.
		foreach (eChangeStatType type in new[] { eChangeStatType.LEVEL, eChangeStatType.ENCHANT })
			foreach (eHoldCheckerDirect direct in new[] { eHoldCheckerDirect.DOWN, eHoldCheckerDirect.UP })
			{
				string name = type.ToString().ToLower() + (direct == eHoldCheckerDirect.UP ? "Up" : "Down");
				StatCtrlHoldChecker stepper = Part<StatCtrlHoldChecker>(history.gameObject, name);
				stepper.gameObject.AddComponent<UIButton>();
				stepper.m_type = type;
				stepper.m_direct = direct;
				history.m_holdCheckerList.Add(stepper);
			}
		// The screen's skill rows (the info tab's, the history tab's) show an icon a skill.
		foreach (MyCharacterSkillIcons icons in info.GetComponentsInChildren<MyCharacterSkillIcons>(true))
			icons.prefab = SlotPrefab("MyCharacterSkillIcon");
		ActiveSkill("char_4001");
	}

	// A character's one active skill (skill01 with its icon, its hit at the 10th frame as the normal
	// attack's): the history tab lists it, and offers the skill preview only for a character with
	// one. The training character 4001 gets it: it is in no team, squad or opponent list, whose
	// screens would show its skill too.
	static void ActiveSkill(string character)
	{
		GameObject ai = Resources.Load<GameObject>("ai/ai/" + character + "_AI");
		SkillManager skills = ai.GetComponent<SkillManager>();
		if (skills.SkillList.Exists(s => s.aniName == "skill01"))
			return;
		SkillData skill = Serialized(new SkillData());
		skill.aniName = "skill01";
		skill.range = 2f;
		skill.coolTime = 5f;
		skill.skillIcon = new Texture2D(1, 1) { name = "sk_" + character + "_on" };
		skills.SkillList.Add(skill);
		AnimationSignalData hit = Serialized(new AnimationSignalData());
		hit.aniName = "skill01";
		hit.signalFrames = "10";
		hit.signalType = SignalType.Skill;
		ai.GetComponent<AnimationController>().signalDataList.Add(hit);
		Resources.Load<GameObject>("monster/" + character).GetComponent<AnimationLinker>().animationNames.Add("skill01");
	}
}
