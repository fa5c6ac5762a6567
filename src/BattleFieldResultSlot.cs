/*
 * Fills one row of the battle field result list from a RankMatchUser. SetData stores the entry and
 * UpdateUI writes its rank, nickname and contribution, turns on the MVP and own-row markers, and
 * tints MVP text.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldResultSlot")]
public class BattleFieldResultSlot : MonoBehaviour
{
    // Serialize
    public GameObject                   m_mvpObj;
    public GameObject                   m_myObj;
    public UILabel                      m_rankingLabel;
    public UILabel                      m_nameLabel;
    public UILabel                      m_pointLabel;
    // Private
    private BattleFieldResultPopup.RankMatchUser    m_data;

    #region Public

    public void SetData( BattleFieldResultPopup.RankMatchUser data )
    {
        m_data = data;

        UpdateUI();
    }
    #endregion

    private void UpdateUI()
    {
        m_mvpObj.SetActive(m_data.isMvp);
        // The own-row marker depends only on whether this row's usn is the local player's.
        m_myObj.SetActive(FriendManager.instance.IsMyUsn(m_data.usn));

        m_rankingLabel.text = m_data.rank.ToString();
        m_nameLabel.text    = m_data.nick;
        // The "#,###0" format prints 12345 as "12,345" and 0 as "0".
        m_pointLabel.text   = string.Format("{0:#,###0}", m_data.contribute);

        Color color = Color.white;
        // MVP rows get a fixed tint on all three labels; every other row is set back to white, so
        // no tint is left over from earlier data.
        if (m_data.isMvp)
            color = new Color(1.0f, (0xE4 / 255f), 0, 1f);

        m_rankingLabel.color   = color;
        m_nameLabel.color     = color;
        m_pointLabel.color    = color;

        // The rank number is hidden on MVP rows.
        m_rankingLabel.cachedGameObject.SetActive(!m_data.isMvp);
    }
}
