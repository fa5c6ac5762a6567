using UnityEngine;

/// <summary>
/// The guild monster screen (LobbyScene.GuildMonster): the guild's monster with its grade, level
/// and satiety gauge; its food shop (GuildMonsterEat) feeds it. Registered with the lobby, which
/// shows it.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildMonster/GuildMonsterMain")]
public class GuildMonsterMain : MonoBehaviour
{
	public static GuildMonsterMain instance { get; private set; }

	public UILabel labelName_;
	public UILabel labelLevel_;
	public UISlider sliderSatiety_;
	public UILabel labelSatiety_;
	public GameObject satietyEffect_;

	/// <summary>The monster is full enough for its clover box (its effect shows).</summary>
	public bool _satietyEffectEnable;

	int levelBefore_;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		if (LobbySceneBase.instance != null)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.GuildMonster, gameObject);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnEnable()
	{
		UpdateUI();
	}

	GuildMonsterData Monster
	{
		get { return FriendManager.instance.myData.guildData.monster; }
	}

	void UpdateUI()
	{
		GuildMonsterData monster = Monster;
		if (labelName_ != null)
		{
			labelName_.text = CommonUtil.GetCommonCharacterGradeText(monster.grade, false, true);
		}
		if (labelLevel_ != null)
		{
			labelLevel_.text = string.Format(Localization.Localize("GUILD116"), monster.level);
		}
		SetSatiety(monster.satietyPoint);
	}

	void SetSatiety(int point)
	{
		if (sliderSatiety_ != null)
		{
			sliderSatiety_.value = (float)point / GuildDataManager.MONSTER_EAT_MAX_POINT;
		}
		if (labelSatiety_ != null)
		{
			labelSatiety_.text = string.Format("{0}/{1}", point, GuildDataManager.MONSTER_EAT_MAX_POINT);
		}
	}

	/// <summary>Remembers the level before a feeding, so that a level gained shows after it.</summary>
	public void SetPreLevleupDirection()
	{
		levelBefore_ = Monster.level;
	}

	/// <summary>Shows the satiety after a feeding (from before), and the level reached.</summary>
	public void StartSatietyGague(int before)
	{
		UpdateUI();
		if (satietyEffect_ != null)
		{
			satietyEffect_.SetActive(_satietyEffectEnable);
		}
		if (Monster.level > levelBefore_ && levelBefore_ > 0)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("GUILD116"), Monster.level), null, string.Empty);
		}
	}
}
