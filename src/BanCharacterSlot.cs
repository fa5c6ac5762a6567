/*
 * Shows one PvP ban character: picture, name, grade, on/off state, whether the ban reaches the
 * local player's league, and a grid of the leagues it covers. With _autoThisWeekBan set, UpdateUI
 * replaces _data with this week's entry at _index from FriendManager, so data passed to SetData
 * only stays when the flag is off.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/BanCharacterSlot")]
public class BanCharacterSlot : MonoBehaviour
{
	public int _index;
	public UITexture _texture;
	public UIImageGauge _gradeGauge;
	public UILabel _name;
	public GameObject _on;
	public GameObject _off;
	public GameObject _banApply;
	public GameObject _banNotApply;
	public UICustomGrid _grid;
	public GameObject _prefab;

	private sBanCharacterPvP _data;

	public bool _autoThisWeekBan = true;

	public void SetData(sBanCharacterPvP data_)
	{
		_data = data_;

		UpdateUI();
	}

    void OnEnable()
    {
        UpdateUI();
    }

	void UpdateUI()
	{
		if (_autoThisWeekBan)
		{
			if (FriendManager.instance.pvpBanCharacterList.Count > _index)
			{
				_data = FriendManager.instance.pvpBanCharacterList[_index];
			}
			else
			{
				_data.Reset();
			}
		}

		bool on = _data.ctype > 0;
		if (_on != null)
		{
			_on.SetActive(on);
		}
		if (_off != null)
		{
			_off.SetActive(!on);
		}

		CommonUtil.SetCharacterTexture(_texture, _data.ctype);
		if (_name != null)
		{
			_name.text = CharacterDataManager.GetCharacterName(_data.ctype);
		}
		if (_gradeGauge != null)
		{
			_gradeGauge.SetCountForCharacterGrade(_data.ctype);
		}
		// The ban applies when a character is set and its league is at or below the player's
		// league grade read as an E_PVPGRADE.
		bool banApply = _data.ctype > 0 && _data.league_no <= (E_PVPGRADE)FriendManager.instance.myData.pvp_league_grade;
		if (_banApply != null)
		{
			_banApply.SetActive(banApply);
		}
		if (_banNotApply != null)
		{
			_banNotApply.SetActive(!banApply);
		}

		if (_grid != null && _prefab != null)
		{
			_grid.Clear();
			if (_data.ctype > 0)
			{
				System.Collections.Generic.List<object> data = new System.Collections.Generic.List<object>();
				// Walks down from E_PG_CHAMPION and adds each grade until one falls below
				// league_no, so the grid lists league_no up to champion, highest first; a
				// league_no two steps below champion gives three entries.
				for (E_PVPGRADE grade = E_PVPGRADE.E_PG_CHAMPION; (int)grade > -1; --grade)
				{
					if (grade >= _data.league_no)
					{
						data.Add(grade);
					}
					else
					{
						break;
					}
				}
				_grid.SetDataList(_prefab, data);
			}
		}
	}

	[NGUIEventHandler]
	void OnClickTooltip()
	{
		if (_data.ctype > 0)
		{
			StringBuilder sb = new StringBuilder();
			// Builds the TEAM_PVP_GRADE key from the league number; the tooltip is anchored at the
			// slot's world position.
			sb.Append("TEAM_PVP_GRADE").Append((int)_data.league_no);
			string message = string.Format(Localization.Localize("TEAM_PVP_COMMON46"), CharacterDataManager.GetCharacterName(_data.ctype), Localization.Localize(sb.ToString()));
			Vector3 position = transform.position;
			TooltipUI.Show(message, string.Empty, position.x, position.y, 0.0f, TextAnchor.LowerRight);
		}
	}
}
