/*
 * Shows one guild's row in the guild battle total ranking, with its emblem by guild level, name,
 * rank and points. The background highlights the player's own guild, and a click visits any other
 * guild's page and closes the rank view.
 */
using UnityEngine;

namespace GuildBattle
{
    [AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleTotalRankSlot")]
    public class GuildBattleTotalRankSlot : MonoBehaviour
    {
        public UISprite _spriteEmblem;

        public UILabel _labelName;

        public UILabel _labelRank;

        public UILabel _labelPoint;

        public UISprite _spriteBg;

        private GuildBattleRankInfo _data;

        private void Awake()
        {
            if (this._spriteBg != null)
            {
                this._spriteBg.gameObject.SetActive(false);
            }
        }

        public void SetData(GuildBattleRankInfo data)
        {
            this._data = data;
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            // The emblem sprite name comes from the guild level; for example, level 5 gives
            // "grade_5s".
            this._spriteEmblem.spriteName = string.Format("grade_{0}s", this._data.guildLevel.ToString());
            this._labelName.text = this._data.name;
            this._labelRank.text = this._data.rank.ToString();
            this._labelPoint.text = this._data.point.ToString();
            // The background shows only when this row's gid equals the player's own guild gid.
            this._spriteBg.gameObject.SetActive(this._data.gid == FriendManager.instance.myData.guildData.gid);
        }

        private void OnClickVisitGuild()
        {
            // A guild matching the one GuildMain currently holds gets a message instead of a
            // visit.
            if (GuildMain.instance.guildData.gid == this._data.gid)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD92"), null, string.Empty);
                return;
            }
            GuildMain.instance.RequestVisitGuildInfo(this._data.gid);
            AbstractPopupUI<GuildBattleRankView>.instance.Close();
        }
    }
}
