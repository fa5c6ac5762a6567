using UnityEngine;

/// <summary>
/// A tag button of the battle screen (ui/TagButton.prefab, one for each waiting deck member,
/// LevelUIManager.AddTagButton): it shows the member's icon and HP, and a tap swaps the member in
/// (LevelManager.TagPlayer). The member that was swapped out comes back on the button cooling
/// down (StartCool): the slot cannot be tagged again for coolTime seconds.
/// </summary>
public class ClickTag : MonoBehaviour
{
	public UISprite charSprite;
	public UISlider hpSlider;
	public UISprite coolSprite;
	public GameObject loadingIcon;
	public GameObject beyondEffect;
	public GameObject warningObject;
	/// <summary>Seconds a swapped-out member waits before it can be tagged in again.</summary>
	public float coolTime = 10f;

	/// <summary>The deck slot of the button (LevelManager.GetDeckPlayerAI).</summary>
	public int index = 0;

	long csn_ = -1;
	float hpRate_ = 1f;
	float remainCool_ = 0f;
	bool loadingComplete_ = false;
	bool gray_ = false;

	public void SetCSN(long csn)
	{
		csn_ = csn;
	}

	public long GetCSN()
	{
		return csn_;
	}

	public void SetTagIndex(int tagIndex)
	{
		index = tagIndex;
	}

	public void ChangeTagButton(long csn)
	{
		CharacterData data = FriendManager.instance.GetMyCharacterData(csn);
		if (data == null || charSprite == null)
			return;
		CommonUtil.SetCharacterIcon(charSprite, data.skinIdx != 0 ? data.skinIdx : data.character, data.enchant_lv);
	}

	void ChangeTagButtonByCharacterId(int characterId)
	{
		if (charSprite != null)
			CommonUtil.SetCharacterIcon(charSprite, characterId, 0);
	}

	public void SetLoadingComplete()
	{
		loadingComplete_ = true;
		if (loadingIcon != null)
			loadingIcon.SetActive(false);
	}

	public void SetGray(bool gray)
	{
		gray_ = gray;
		if (charSprite != null)
			charSprite.color = gray ? Color.gray : Color.white;
	}

	public void SetBeyondState(bool isTransform)
	{
		if (beyondEffect != null)
			beyondEffect.SetActive(isTransform);
	}

	public float GetHPRate()
	{
		return hpRate_;
	}

	void SetHPRate(float hpRate)
	{
		hpRate_ = Mathf.Clamp01(hpRate);
		if (hpSlider != null)
			hpSlider.value = hpRate_;
		SetGray(hpRate_ <= 0f);
	}

	void AddHPRate(float addRate)
	{
		SetHPRate(hpRate_ + addRate);
	}

	void ShowWarning(bool isWarning)
	{
		if (warningObject != null)
			warningObject.SetActive(isWarning);
	}

	/// <summary>True when the member can be tagged in now. Only the PvE modes' buttons wait for
	/// the member's loading (LevelUIManager.AddTagButton sets it there alone).</summary>
	public bool IsEnabled()
	{
		return (loadingComplete_ || !SharedData.IsPvEMode()) && !gray_ && remainCool_ <= 0f && hpRate_ > 0f;
	}

	/// <summary>The swapped-out member comes back here with its HP, and the slot cools down.</summary>
	void StartCool(float hpRate)
	{
		SetHPRate(hpRate);
		remainCool_ = coolTime;
		if (LevelManager.instance != null)
			LevelManager.instance.SetTagCooltime(index, true);
	}

	/// <summary>Ends the cool-down at once (LevelUIManager.TagRemainTimeReset).</summary>
	public void Reset()
	{
		remainCool_ = 0f;
		if (coolSprite != null)
			coolSprite.fillAmount = 0f;
		if (LevelManager.instance != null && index >= 0 && index < 2)
			LevelManager.instance.SetTagCooltime(index, false);
	}

	void Update()
	{
		if (remainCool_ <= 0f)
			return;
		remainCool_ -= Time.deltaTime;
		if (coolSprite != null)
			coolSprite.fillAmount = coolTime > 0f ? Mathf.Clamp01(remainCool_ / coolTime) : 0f;
		if (remainCool_ <= 0f)
			Reset();
	}

	void OnClick()
	{
		if (LevelManager.instance == null || !LevelManager.instance.isControlEnabled())
			return;
		if (!IsEnabled() || LevelUIManager.instance.TagDelay > 0f)
			return;
		LevelManager.instance.TagPlayer(index);
	}
}
