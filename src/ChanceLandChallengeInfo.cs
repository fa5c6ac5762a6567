/*
 * Toggles the challenge-info panel and rotates the arrow sprite around z, to -90 degrees when
 * closed and 90 when open. The text is fetched again from ChanceLandDataManager on every open.
 */
using UnityEngine;

public class ChanceLandChallengeInfo : MonoBehaviour
{
	public UILabel challengeInfo;
	public UISprite upDownSprite;
	public GameObject infoObject;

	public void SetCloseUI()
	{
		Vector3 newAngle = upDownSprite.transform.localEulerAngles;
		upDownSprite.transform.localEulerAngles = new Vector3(newAngle.x, newAngle.y, -90);

		infoObject.SetActive(false);
	}

	public void SetOpenUI()
	{
		infoObject.SetActive(true);
		Vector3 newAngle = upDownSprite.transform.localEulerAngles;
		upDownSprite.transform.localEulerAngles = new Vector3(newAngle.x, newAngle.y, 90);
		challengeInfo.text = ChanceLandDataManager.instance.GetChallengeInfoData();
	}

	public bool IsActiveInfo()
	{
		return infoObject.activeSelf;
	}

	/// <summary>
	/// 클릭하여 도전정보를 열거나 숨긴다.
	/// </summary>
	public void OnClickMyChallengeInfo()
	{
		// The panel's own active state decides which way the toggle goes.
		if(infoObject.activeSelf == true)
		{
			SetCloseUI();
		}
		else
		{
			// 정보출력한다.
			SetOpenUI();
		}
	}
}
