using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss's hp bar at the top of the battle screen: it follows the boss it is linked to (its
/// name, hp and the buffs on it); a fight that reports the boss's hp itself sets it with SetHp.
/// </summary>
public class BossHPBar : MonoBehaviour
{
	public static BossHPBar instance;

	public UISlider hpSlider;
	public UILabel nameLabel;
	public UILabel hpLabel;
	/// <summary>Holds one sprite per buff on the boss, named after the buff type.</summary>
	public UIGrid buffGrid;

	private AI ai_;
	private long hp_ = -1;
	private readonly List<BuffType> buffs_ = new List<BuffType>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Back to no boss (a restart): the bar hides.</summary>
	public void InitStart()
	{
		ai_ = null;
		hp_ = -1;
		buffs_.Clear();
		ShowBuffs();
		gameObject.SetActive(false);
	}

	public void Link(AI ai)
	{
		ai_ = ai;
		hp_ = -1;
		buffs_.Clear();
		ShowBuffs();
		if (nameLabel != null && ai != null)
			nameLabel.text = CharacterDataManager.GetCharacterName(ai.characterId);
		Refresh();
	}

	/// <summary>Another boss (the next phase) takes the bar.</summary>
	public void Change(AI ai)
	{
		Link(ai);
	}

	public bool IsLink(AI ai)
	{
		return ai != null && ai_ == ai;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetHp(long hp)
	{
		hp_ = hp;
		Refresh();
	}

	public void AddBuff(BuffType type)
	{
		if (buffs_.Contains(type))
			return;
		buffs_.Add(type);
		ShowBuffs();
	}

	public void RemoveBuff(BuffType type)
	{
		if (buffs_.Remove(type))
			ShowBuffs();
	}

	void ShowBuffs()
	{
		if (buffGrid == null)
			return;
		CommonUtil.DestroyAllChildren(buffGrid.gameObject);
		foreach (BuffType type in buffs_)
		{
			GameObject icon = NGUITools.AddChild(buffGrid.gameObject, null);
			icon.name = type.ToString();
			icon.AddComponent<UISprite>().spriteName = type.ToString();
		}
		buffGrid.Reposition();
	}

	void Refresh()
	{
		if (ai_ == null || ai_.status == null)
			return;
		long max = ai_.status.maxhp;
		long hp = hp_ >= 0 ? hp_ : ai_.status.hp;
		if (hp < 0)
			hp = 0;
		if (hpSlider != null)
			hpSlider.value = max > 0 ? (float)hp / max : 0f;
		if (hpLabel != null)
			hpLabel.text = hp + " / " + max;
	}

	void Update()
	{
		Refresh();
	}
}
