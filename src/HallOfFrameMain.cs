using UnityEngine;

/// <summary>
/// The hall of fame screen (LobbyScene.HallOfFrame): it loads the rankings each time it opens,
/// shows a mode's top three through the ranking view, and shows the deck of the one picked.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/HallOfFrame/HallOfFrameMain")]
public class HallOfFrameMain : MonoBehaviour
{
	public delegate void OnShowUserDeck(int ranking, HOF_GAMEMODE mode, HofInfo info);

	public static HallOfFrameMain instance;

	public HallOfFrameModeRankingView _rankingView;
	public UILabel _deckLabel;
	public HOF_GAMEMODE _startMode = HOF_GAMEMODE.MODE_ARENA;

	/// <summary>The entry whose deck is shown.</summary>
	private HofInfo _shownInfo;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.HallOfFrame, gameObject);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnEnable()
	{
		_shownInfo = null;
		// The ranking view names its mode's title each time it draws a mode's ranking.
		EventManager.Instance.addEventListener(CustomEventObj.UI_TITLE, gameObject, "ClearDeck");
		HallOfFrameManager.Load(OnLoaded);
	}

	void OnDisable()
	{
		if (EventManager.IsCreated())
			EventManager.Instance.removeEventListener(CustomEventObj.UI_TITLE, gameObject);
		if (_rankingView != null)
			_rankingView.Dispose();
	}

	/// <summary>A mode's ranking is drawn: the deck picked before (of that mode or another) goes.</summary>
	private void ClearDeck(CustomEventObj evt)
	{
		_shownInfo = null;
		if (_deckLabel != null)
			_deckLabel.text = string.Empty;
	}

	private void OnLoaded()
	{
		_rankingView.gameObject.SetActive(true);
		_rankingView.SetDelegate(ShowUserDeck);
		_rankingView.Init(_startMode);
	}

	private void ShowUserDeck(int ranking, HOF_GAMEMODE mode, HofInfo info)
	{
		_shownInfo = info;
		if (_deckLabel == null || info == null)
			return;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(ranking).Append(". ").Append(info.nick);
		for (int slot = 1; slot <= 3; slot++)
		{
			CharacterData data = GetCharacterDataBySlotIndex(slot);
			if (data != null && data.character > 0)
				sb.Append('\n').Append(CharacterDataManager.GetCharacterName(data.character)).Append(" Lv.").Append(data.level);
		}
		_deckLabel.text = sb.ToString();
	}

	/// <summary>The shown deck's character at slot 1 to 3, or null.</summary>
	public CharacterData GetCharacterDataBySlotIndex(int slot)
	{
		return _shownInfo == null ? null : _shownInfo.GetCharacterData(0, slot - 1);
	}
}
