using UnityEngine;

/// <summary>
/// The guild ruby part of a battle's result screen: the guild ruby this battle gave and how much
/// of the day's limit is used (shown only inside a guild).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildGetRubyResultPanel")]
public class GuildGetRubyResultPanel : MonoBehaviour
{
	public UILabel m_addRubyLabel;
	public UILabel m_dailyRubyLabel;

	int addRuby_;
	int dailyRuby_;
	int maxDailyRuby_;

	public void SetData(int addRuby, int dailyRuby, int maxDailyRuby)
	{
		addRuby_ = addRuby;
		dailyRuby_ = dailyRuby;
		maxDailyRuby_ = maxDailyRuby;
	}

	public void UpdateUI()
	{
		gameObject.SetActive(FriendManager.instance.myData.guildData.hasJoined());
		if (m_addRubyLabel != null)
		{
			m_addRubyLabel.text = string.Format("+{0:#,###0}", addRuby_);
		}
		if (m_dailyRubyLabel != null)
		{
			m_dailyRubyLabel.text = string.Format("{0}/{1}", dailyRuby_, maxDailyRuby_);
		}
	}
}
