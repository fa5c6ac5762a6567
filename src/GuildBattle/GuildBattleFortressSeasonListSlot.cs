/*
 * Draws one row of the season log. SetData stores a GuildBattleSeasonLogInfo and redraws at once.
 * The ally and enemy halves are filled with the same steps: alive icons, life slider and text, and
 * stone count. The enemy's grade icon and name, the point change and the remaining time follow.
 */
using UnityEngine;

namespace GuildBattle
{
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleFortressSeasonListSlot")]
	public class GuildBattleFortressSeasonListSlot : MonoBehaviour
	{
		public UISprite stateSprite;
		public UILabel nameLabel;
		public UISprite iconSprite;
		public UILabel addPointLabel;
		public UILabel timeLabel;

		public UISprite[] allyFortress;
		public UISprite[] enemyfortress;

		public UISlider allySlider;
		public UISlider enemySlider;

		public UILabel allyStoneLabel;
		public UILabel enemyStoneLabel;

		public UILabel allyLifeLabel;
		public UILabel enemyLifeLabel;

		GuildBattleSeasonLogInfo _data = null;

		public void SetData(GuildBattleSeasonLogInfo data)
		{
			_data = data;
			UpdateUI();
		}

		void UpdateUI()
		{
			if (_data == null)
				return;

			stateSprite.spriteName = Common.GetLogStateSprite(_data.state);
			stateSprite.MakePixelPerfect();

			int fortressIndex = 0;
			int aliveCount = _data.ally.GetFortressAliveCount();

			// The loop length comes from the data's fortress array, so allyFortress needs at least
			// that many sprites. The first aliveCount take the ally icon, e.g. 2 alive of 5 gives
			// two "ga_icon_05" and then three "ga_icon_04".
			for (; fortressIndex < _data.ally.fortress.Length; ++fortressIndex)
			{
				allyFortress[fortressIndex].spriteName = (fortressIndex < aliveCount) ? "ga_icon_05" : "ga_icon_04";
			}

			// A zero totalLife yields an empty slider and 0 percent instead of a division by zero.
			// Otherwise the percent truncates, e.g. 300 of 1200 gives 25.
			allySlider.value = (_data.ally.totalLife > 0) ? ((float)_data.ally.life / (float)_data.ally.totalLife) : 0.0f;
			allyLifeLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_10"), _data.ally.life, _data.ally.totalLife, ((_data.ally.totalLife > 0) ? ((_data.ally.life * 100) / _data.ally.totalLife) : 0));
			allyStoneLabel.text = string.Format("{0:#,###0}", _data.ally.guildStone);

			fortressIndex = 0;
			aliveCount = _data.enemy.GetFortressAliveCount();

			for (; fortressIndex < _data.enemy.fortress.Length; ++fortressIndex)
			{
				enemyfortress[fortressIndex].spriteName = (fortressIndex < aliveCount) ? "ga_icon_06" : "ga_icon_04";
			}

			enemySlider.value = (_data.enemy.totalLife > 0) ? ((float)_data.enemy.life / (float)_data.enemy.totalLife) : 0.0f;
			enemyLifeLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_10"), _data.enemy.life, _data.enemy.totalLife, ((_data.enemy.totalLife > 0) ? ((_data.enemy.life * 100) / _data.enemy.totalLife) : 0));
			enemyStoneLabel.text = string.Format("{0:#,###0}", _data.enemy.guildStone);

			// The grade icon is drawn at scale 1.0 and then snapped to its pixel size.
			CommonUtil.SetSprite(iconSprite, string.Format("grade_{0}s", _data.enemy.level), 1.0f);
			iconSprite.MakePixelPerfect();

			nameLabel.text = _data.enemy.name;

			addPointLabel.text = Common.GetAddPointString(_data.addPoint);
			timeLabel.text = _data.GetRemainString();
		}
	}
}
