using UnityEngine;

/// <summary>A row of the guild war tile popup's battle board (GuildBattleFieldJoinUserData): a fighter and its damage.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldJoinUser")]
public class GuildBattleFieldJoinUser : MonoBehaviour
{
	public UILabel labelNick_;
	public UILabel labelDamage_;

	GuildBattleFieldJoinUserData data_;

	public GuildBattleFieldJoinUserData Data
	{
		get { return data_; }
	}

	void SetData(object data)
	{
		data_ = data as GuildBattleFieldJoinUserData;
		if (data_ == null)
		{
			return;
		}
		if (labelNick_ != null)
		{
			labelNick_.text = CommonUtil.UnEscapeUriString(data_.info.nick);
		}
		UpdateDamage();
	}

	public void UpdateDamage()
	{
		if (data_ != null && labelDamage_ != null)
		{
			labelDamage_.text = string.Format("{0:#,###0}", data_.info.damage);
		}
	}
}
