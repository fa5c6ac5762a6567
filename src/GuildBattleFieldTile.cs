using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// One tile of the guild war field: its table entry (Data), its state as the guild war server
/// reports it (MetaData), and the tile's marks (GuildBattleFieldTileUI on the tile object). A
/// touch selects it (GuildBattleFieldManager.ClickTile). The field's tiles are made by
/// GuildBattleFieldGenerator; the tile popup makes a copy of the touched one (Init).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldTile")]
public class GuildBattleFieldTile : MonoBehaviour
{
	GuildBattleFieldTileData data_ = new GuildBattleFieldTileData();
	GwFieldTile metaData_ = new GwFieldTile();
	bool isMyTeamTile_;
	GuildBattleFieldTileUI ui_;

	public ulong myTeamAccDamage;
	public ulong enemyTeamAccDamage;
	public List<GwBattleUserInfo> myTeamBattleUserList = new List<GwBattleUserInfo>();
	public List<GwBattleUserInfo> enemyTeamBattleUserList = new List<GwBattleUserInfo>();

	public GuildBattleFieldTileData Data
	{
		get { return data_; }
	}

	public GwFieldTile MetaData
	{
		get { return metaData_; }
	}

	public byte Index
	{
		get { return metaData_.tile_index; }
	}

	public GUILD_BF_TEAM OwnerTeam
	{
		get { return (GUILD_BF_TEAM)metaData_.owner_team_color; }
	}

	public bool IsMyTeamTile
	{
		get { return isMyTeamTile_; }
	}

	public GUILD_BF_TILE_STATE State
	{
		get { return (GUILD_BF_TILE_STATE)metaData_.state; }
	}

	public bool IsInvincibleState
	{
		get { return State == GUILD_BF_TILE_STATE.INVINCIBLE; }
	}

	static bool IsBlue
	{
		get { return TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.BLUE; }
	}

	/// <summary>The command the player's side put on the tile.</summary>
	public GUILD_BF_COMMAND myTeamCommand
	{
		get { return (GUILD_BF_COMMAND)(IsBlue ? metaData_.blue_command_type : metaData_.red_command_type); }
	}

	GuildBattleFieldTileUI UI
	{
		get
		{
			if (ui_ == null)
			{
				ui_ = GetComponentInChildren<GuildBattleFieldTileUI>(true);
			}
			return ui_;
		}
	}

	/// <summary>A tile of the field, from its table entry and the server's state of it.</summary>
	public void Setup(GuildBattleFieldTileData data, GwFieldTile meta, bool isMyTeam)
	{
		data_ = data;
		SetMetaData(ref meta, isMyTeam);
	}

	/// <summary>The popup's copy of a field tile.</summary>
	public void Init(ref GuildBattleFieldTile ori)
	{
		data_ = ori.Data;
		GwFieldTile meta = ori.MetaData;
		SetMetaData(ref meta, ori.IsMyTeamTile);
	}

	/// <summary>The decoration of the tile's kind; a magic tile shows the group of its book.</summary>
	public virtual void CreateTileProb(GUILD_BF_TILE type, int skillbook)
	{
	}

	public void SetMetaData(ref GwFieldTile meta, bool isMyTeam)
	{
		metaData_ = meta;
		isMyTeamTile_ = isMyTeam;
		RefreshBattleUser();
		RefreshAccDamage();
		if (UI != null)
		{
			UI.SetData(this);
			UI.UpdateDefenceUser(this);
			UI.RefreshCommand(this, false);
		}
	}

	public void UpdateHp()
	{
		if (UI != null)
		{
			UI.UpdateHpBar(this);
			UI.UpdateDefenceUser(this);
		}
	}

	public void RefreshBattleUser()
	{
		myTeamBattleUserList = IsBlue ? metaData_.battle_blue_list : metaData_.battle_red_list;
		enemyTeamBattleUserList = IsBlue ? metaData_.battle_red_list : metaData_.battle_blue_list;
	}

	public void RefreshAccDamage()
	{
		myTeamAccDamage = IsBlue ? metaData_.blue_damage : metaData_.red_damage;
		enemyTeamAccDamage = IsBlue ? metaData_.red_damage : metaData_.blue_damage;
	}

	/// <summary>Shows the command mark; its details only while the field is in command mode.</summary>
	public void UpdateCommand(bool enableChild)
	{
		if (UI != null)
		{
			UI.RefreshCommand(this, enableChild);
		}
	}

	public void RefreshCommand()
	{
		UpdateCommand(false);
	}

	public void ShowMagicBookTouch(bool enable)
	{
		if (UI != null)
		{
			UI.ShowMagicBookTouch(enable);
		}
	}

	/// <summary>The tile's name as the player's side calls it.</summary>
	public string GetTileName()
	{
		return TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.RED ? data_.name_R : data_.name_B;
	}

	/// <summary>Shows that a magic book acted on the tile.</summary>
	public void PlayTileEffect(byte tileIndex, ushort magicId)
	{
		if (tileIndex == Index)
		{
			ShowMagicBookTouch(false);
		}
	}

	public void UpdateStatusUI(GUILD_BF_UI_STATUS status)
	{
		if (UI != null)
		{
			UI.UpdateInfo(status);
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		TManager<GuildBattleFieldManager>.Instance.ClickTile(data_.pos_x, data_.pos_y);
	}
}
