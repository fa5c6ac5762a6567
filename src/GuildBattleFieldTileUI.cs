/*
 * Draws the overlay for one guild battlefield map tile: an HP bar and a defence icon for each
 * deck, the command marker, the touch highlight and which info groups are visible. SetData records
 * the tile index and draws the HP bars, and the other update methods take the same tile object as
 * its state changes. UpdateInfo shows or hides the base, tile name and graph groups from a status
 * bit mask.
 */
using UnityEngine;
using System;
using Monster;

[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldTileUI")]
public class GuildBattleFieldTileUI : MonoBehaviour, IEventListener
{
	/// <summary>
	/// BASE, TILENAME and GRAPH index infoList_ as 0, 1 and 2.
	/// </summary>
	private enum INFO_TYPE
	{
		NONE = -1,
		BASE,
		TILENAME,
		GRAPH,

		MAX
	}

	/** UI リスト */
	public GameObject[] infoList_ = null;
	/** マイ状態 */
	public UISprite sprMyState_ = null;
	/** 敵状態 */
	public UISprite sprEnemyState_ = null;
	/** 名前から */
	public UILabel labelName_ = null;
	/** HPバー */
	public UISlider[] sliderHp_ = null;
	/** タッチ */
	public UISprite _touchSprite = null;
	/** 防衛デッキ */
	public UISprite[] sprDefence_ = null;
	public GameObject goCommand_;

	/// <summary>
	/// Stays -1 until SetData; ShowTouchUI compares against it.
	/// </summary>
	private int _tileIndex = -1;

	/// <summary>
	/// Unregisters this listener whenever the tile UI is disabled.
	/// </summary>
	public void OnDisable()
	{
		EventManager.RemoveEventListener(this);
	}

	/** タイル別情報の設定 */
	public void SetData(GuildBattleFieldTile ownerTile)
	{
		this._tileIndex = ownerTile.MetaData.tile_index;
		this.UpdateHpBar(ownerTile);
	}

    public void ShowMagicBookTouch(bool enable)
    {
		this._touchSprite.cachedGameObject.SetActive(enable);
    }

    /// <summary>
    /// The marker shows when the player's team has a command on the tile, and enableChild switches
    /// every child on or off separately from the marker itself.
    /// </summary>
    public void RefreshCommand(GuildBattleFieldTile ownerTile, bool enableChild)
	{
		if (null != this.goCommand_)
		{
			this.goCommand_.SetActive(ownerTile.myTeamCommand != GUILD_BF_COMMAND.NONE);
			for (int i = 0; i < this.goCommand_.transform.childCount; ++i)
			{
				this.goCommand_.transform.GetChild(i).gameObject.SetActive(enableChild);
			}
		}
	}

	/** HPバーの表示変更 */
	public void UpdateHpBar(GuildBattleFieldTile ownerTile)
	{
        // Hides every bar first so only the first cnt stay visible; cnt must not exceed
        // sliderHp_.Length. Bars sit 8 apart, at 0 for one deck and from -8 otherwise; e.g. three
        // decks sit at -8, 0 and 8.
        System.Array.ForEach(this.sliderHp_, arg => arg.gameObject.SetActive(false));
        int cnt = ownerTile.MetaData.deck_info.Count;
        float posx = 0f;
        if (cnt == 1) posx = 0f;
        else posx = -8f;

        for (int i = 0; i < cnt; i++)
        {
            GwFieldTileDeckInfo data = ownerTile.MetaData.deck_info[i];

            string barType = string.Empty;
            // Bar colour follows ownership: neutral tiles, the player's team and the enemy each
            // get their own sprite.
            if (ownerTile.OwnerTeam == GUILD_BF_TEAM.NONE)
            {
                barType = SpriteDefine._GUILD_BATTLEFIELD_HP_TYPE_BY_N;
            }
            else
            {
                if (ownerTile.IsMyTeamTile)
                {
                    barType = SpriteDefine._GUILD_BATTLEFIELD_HP_TYPE_BY_MY;
                }
                else
                {
                    barType = SpriteDefine._GUILD_BATTLEFIELD_HP_TYPE_BY_E;
                }
            }

            UISprite sprite = this.sliderHp_[i].foregroundWidget as UISprite;
            sprite.spriteName = barType;
            // The fill is the deck's HP ratio; e.g. hp 30 of max_hp 120 gives 0.25.
            this.sliderHp_[i].value = (float)data.hp / (float)data.max_hp;
            this.sliderHp_[i].gameObject.SetActive(true);
            this.sliderHp_[i].transform.SetLocalPositionX(posx + 8 * i);
        }
    }

	/** デッキ数に応じて、防御マーク変更 */
	public void UpdateDefenceUser(GuildBattleFieldTile ownerTile)
	{
        // Only decks whose usn passes IsUserUsn get an icon. Icons are packed in order into
        // sprDefence_, 16 apart from -16 (0 for a single deck), and any beyond the array are
        // dropped; e.g. if decks 0 and 2 are users, icons 0 and 1 sit at -16 and 0.
        System.Array.ForEach(this.sprDefence_, arg => arg.gameObject.SetActive(false));
        int cnt = ownerTile.MetaData.deck_info.Count;
        float posx = 0f;
        if (cnt == 1) posx = 0f;
        else posx = -16f;

        int spriterXIndex = 0;
        for (int j = 0; j < cnt; ++j)
        {
            if (CommonUtil.IsUserUsn((long)ownerTile.MetaData.deck_info[j].usn) == false) continue;

            if (spriterXIndex >= this.sprDefence_.Length)
                break;

            TweenAlpha ta = this.sprDefence_[spriterXIndex].GetComponent<TweenAlpha>();
            // Resets the alpha tween to its start so that only the icon of the player's own deck
            // on an allied tile replays its animation.
            ta.Sample(0.0f, false);

            if (ownerTile.IsMyTeamTile)//自分の陣営
            {
                this.sprDefence_[spriterXIndex].spriteName = "ico_Goccupy_defence_1";

                //自分のＵＳＮなら、ボタンのアニメーションを起動する。
                if ((long)ownerTile.MetaData.deck_info[j].usn == FriendManager.instance.myData.usn)
                {
                    ta.ResetToBeginning();
                    ta.PlayForward();
                }
            }
            else
            {
                this.sprDefence_[spriterXIndex].spriteName = "ico_Goccupy_defence_2";
            }

            //HPが０なら、マークをGrayの色をだす。
            if (ownerTile.MetaData.deck_info[j].hp <= 0)
            {
                this.sprDefence_[spriterXIndex].color = Color.gray;
            }
            else
            {
                this.sprDefence_[spriterXIndex].color = Color.white;
            }

            this.sprDefence_[spriterXIndex].gameObject.SetActive(true);
            this.sprDefence_[spriterXIndex].transform.SetLocalPositionX(posx + (16 * spriterXIndex));
            ++spriterXIndex;
        }
	}

	//////////////////////////////////////////////////////////////////////
	public void UpdateInfo(GUILD_BF_UI_STATUS status)
	{
		UpdateInfoType(INFO_TYPE.BASE, status, GUILD_BF_UI_STATUS.BASE);
		UpdateInfoType(INFO_TYPE.TILENAME, status, GUILD_BF_UI_STATUS.TILENAME);
		UpdateInfoType(INFO_TYPE.GRAPH,status, GUILD_BF_UI_STATUS.GRAPH);
	}

	/// <summary>
	/// A group is shown when the status has its mask bit set; e.g. a status with only the TILENAME
	/// bit hides BASE and GRAPH.
	/// </summary>
	private void UpdateInfoType(INFO_TYPE type, GUILD_BF_UI_STATUS target, GUILD_BF_UI_STATUS mask)
	{
		if ((mask & target) != 0)
		{
			infoList_[(int)type].SetActive(true);
		}
		else
		{
			infoList_[(int)type].SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when the index matches this tile, so the same call made on every tile's UI changes
	/// just one.
	/// </summary>
	private void ShowTouchUI(int a_tileIndex, bool a_enable)
	{
		if (this._tileIndex == a_tileIndex)
		{
			this._touchSprite.cachedGameObject.SetActive(a_enable);
		}
	}

}
