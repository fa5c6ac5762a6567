/*
 * When its tab becomes active, loads the guide image for GuideBattle's current category and this
 * page, e.g. 2_1.png for BattleTeam page 1.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Guide/GuideBattlePageButton")]
public class GuideBattlePageButton : MonoBehaviour
{
	public UITexture _textureGuide;
	public int _pageNumber;

	void OnActivate(bool active)
	{
		if (active == false)
			return;

		var category = GuideBattle.CurrentCategory;
		_textureGuide.mainTexture = AssetBundleLoader.Load<Texture>(string.Format("ui/localization/guide/{0}_{1}.png", (int)category, _pageNumber));
	}
}
