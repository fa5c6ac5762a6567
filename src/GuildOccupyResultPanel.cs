/*
 * Shows the result of a guild occupation attack built from local shared data. RequestPacket fills
 * the panel without any server call, so OnSuccess does nothing. Show copies the attacked area into
 * its labels and loads the background after base.Show. RequestPacket stops the level and fills the
 * statistics slots, the damage, the party view and the title. Both exits return to the guild
 * battle field and reset the current attack tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TORRALOR;
using NewResult;

public class GuildOccupyResultPanel : ResultPanel {
	public UISprite _areaIcon;
	public UILabel _areaNum;

	public UILabel _totalDamage;
	public PVPStatisticsSlot[] _PVPStatisticsSlot;
	public LobbyCharacterView _characterView;
	public UILabel _returnArea;
    public UILabel[] _title;
	public BundleTexture m_textureBG;

	/// <summary>
	/// Clears auto retry and disables all buttons until RequestPacket has filled the panel.
	/// </summary>
	public override void Restart()
	{
		base.Restart();

		_isAutoRetry = false;
		AllButtonDisable(true);

	}

	public override void Show()
	{
		_returnArea.text = SharedData.attackArea;
		_areaNum.text = SharedData.attackArea;

		base.Show();

        if (null != m_textureBG)
        {
            StringBuilder sb = new StringBuilder(32);

			// An empty image path leaves the builder empty, so LoadTexture receives an empty
			// string.
			if (!string.IsNullOrEmpty(LevelManager.instance.resultPanelImagePath))
                sb.Append(LevelManager.instance.resultPanelImagePath);

			m_textureBG.LoadTexture(sb.ToString(), string.Empty);
        }
	}

	protected override void RequestPacket()
	{
		if (LevelManager.instance != null && LevelManager.instance.isControlEnabled())
		{
			LevelManager.instance.StopGame();
		}

		m_rootObject.SetActive(true);

		// The accumulated damage is read and then reset, so the next attack counts from zero.
		ulong totalDamage = SharedData.guildOccupyAttackTileTotalDamage;
		SharedData.guildOccupyAttackTileTotalDamage = 0;
		// Fills four statistics slots; a slot with no data is hidden.
		for (int i = 0; i < 4; i++)
		{
			StatisticsData data = SharedData.GetStatisticsDataByIndex(i);
			if (data != null)
			{
				_PVPStatisticsSlot[i].SetData(data);
			}
			else
			{
				_PVPStatisticsSlot[i].gameObject.SetActive(false);
			}
		}

		// Zero damage is shown as the bare number '0'. Any other total goes through the localized
		// format.
		_totalDamage.text = totalDamage == 0 ? totalDamage.ToString() : string.Format(Localization.Localize("GUILD_OCCUPY_02"), totalDamage);

		// With no attack team the AI area sprite is used; otherwise the enemy sprite is used.
		_areaIcon.spriteName = SharedData.attackTeam == E_MAP_ATTACKTEAM.eMA_NONE ?
			SpriteDefine._ATTACK_AREA_SPRITE_AI : SpriteDefine._ATTACK_AREA_SPRITE_ENEMY;

		if (_characterView != null)
		{
			_characterView.gameObject.SetActive(true);

			List<TorraLorLong> mySlotList = SharedData.GetMyPvPSlotList();

			int index = SharedData.MyLoadingStartPoint;
			int character_idx = 1;

			// 슬롯
			for (; index < SharedData.MyLoadingStartPoint + CommonConst.PVPMinNumber; index++)
			{
				if (mySlotList != null && mySlotList.Count > index)
				{
					CharacterData cData = SharedData.GetInGameCharacter(mySlotList[index].get());

					_characterView.LoadCharacter(character_idx, cData);
				}

				character_idx++;
			}

			if (SharedData.m_BattleFieldMyPet != null)
			{
				PetData petData = SharedData.GetInGamePet(SharedData.m_BattleFieldMyPet.csn);

				if (petData != null)
				{
					_characterView.LoadCharacter(4, petData, true);
				}
			}

			StartCoroutine(coPlaySuccessAnimation());
		}

        var title = LevelScoreData.instance.isCleared ? Localization.Localize("GUILD_OCCUPY_56") : Localization.Localize("GUILD_OCCUPY_57");
        _title[1].text = title;
        _title[0].text = title;

		if (LevelScoreData.instance.isCleared)
		{
			AudioManager.PlaySFX("guild_win2", 0f, false);
		}
		else
		{
			AudioManager.PlaySFX("guild_lose2", 0f, false);
		}

		// The panel is filled: its buttons, off since Restart, take touches.
		AllButtonDisable(false);
	}

	protected override void OnSuccess(IJsonPacket packet, string text, bool isFailed)
	{
	}

	/// <summary>
	/// After a quarter of a second, each character position counted from the PvP slot list plays
	/// succ, then wait, whatever the outcome.
	/// </summary>
	IEnumerator coPlaySuccessAnimation()
	{
		yield return new WaitForSeconds(0.25f);

		List<TorraLorLong> slotList = SharedData.GetMyPvPSlotList();
		if (slotList != null)
		{
			int startIndex = SharedData.MyLoadingStartPoint;
			int i = 1;
			while (startIndex < SharedData.MyLoadingStartPoint + CommonConst.PVPMinNumber)
			{
				_characterView.PlayAnimation(i, "succ", "wait");

				i++;
				startIndex++;
			}
		}
	}

	protected override void ExitGame()
	{
		// 점령전용 코드.
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.GuildBattleField;

		// 점령전 타일
		SharedData.initCurrAttackTileIndex();

		base.ExitGame();
	}

	/// <summary>
	/// The current attack tile is copied into selectedTileIndex before initCurrAttackTileIndex is
	/// called.
	/// </summary>
	protected override void ExitToGuildTile()
	{
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.GuildBattleFieldTile;
		SharedData.selectedTileIndex = SharedData.currAttackTileIndex;
		SharedData.initCurrAttackTileIndex();

		base.ExitGame();
	}
}
