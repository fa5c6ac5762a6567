/*
 * Drives one skill button. A click fires the player's skill at mSkillIndex when the game allows
 * it, and the other methods swap the icons, show the cooldown overlay and pick the frame sprite.
 * While a cooldown shows, the slider is active, and that alone makes clicks ignored.
 */
using NaClass;
using UnityEngine;
using GameEvent;

[AddComponentMenu("Script/UI/newLobby/game/ClickSkill")]
public class ClickSkill : MonoBehaviour
{
	public UITexture onTexture;
	public UITexture offTexture;
	public UISlider slider;
	public UILabel label;
	public UISprite btnNormal_On;

	private int mSkillIndex;

    /// <summary>
    /// SetChangeOn and SetChangeOff use the first pair for index 0 and the second pair for every
    /// other index.
    /// </summary>
    private readonly string BASE_SKILL_ON_SPRITE_NAME = "btn_normal_on2";
    private readonly string BASE_SKILL_OFF_SPRITE_NAME = "btn_off2";
    private readonly string NORMAL_SKILL_ON_SPRITE_NAME = "btn_normal_on";
    private readonly string NORMAL_SKILL_OFF_SPRITE_NAME = "btn_off";

	void OnClick()
	{
		// Clicks are ignored while fading, when skill clicks are disabled, while paused, or during
		// a cooldown shown by the slider.
		if(LevelUIManager.IsFading())
			return;

		if(!LevelManager.instance.isSkillClickEnabled())
			return;

		if(Time.timeScale <= 0f)
			return;

		if(slider.gameObject.activeSelf)
			return;

		AI ai = LevelManager.instance.GetMyPlayerAI();
		// The skill fires only when none of the three AI conditions hold; the virtual-pad flag is
		// passed through to UseSkill.
		if(!ai.CheckMask((int)SKILL_CONDITION_MASK.NOT_STICKY) && !ai.IsUsingNextSkill(mSkillIndex) && !ai.IsNormalSkillCondition(mSkillIndex))
			ai.UseSkill(mSkillIndex, LevelManager.instance.IsVirtualPad);

		if(SharedData.IsCostumePreview())
			LevelManager.instance.OnUseSkill();
	}
	
	private void ChangeSkillIcon(Texture texture)
	{
		if(null != texture)
		{
			//변경되는 스킬 텍스쳐 변경
			string onTextureFile = CommonUtil.GetAlphaTexturePath("ui/skillIcons/" + texture.name+".png");
			Texture onNewAlphaTex = AssetBundleLoader.Load<Texture>(onTextureFile);
			CommonUtil.SetExtendTexture(onTexture, texture, onNewAlphaTex);

			//변경되는 스킬 텍스쳐의 비활성화된 텍스쳐 변경
			Texture mTexture = AssetBundleLoader.Load<Texture>("ui/skillIcons/" + texture.name.Replace("on", "off")+".png");
			string offTextureFile = CommonUtil.GetAlphaTexturePath("ui/skillIcons/" + mTexture.name+".png");
			Texture offNewAlphaTex = AssetBundleLoader.Load<Texture>(offTextureFile);
			CommonUtil.SetExtendTexture(offTexture, mTexture, offNewAlphaTex);
		}

		// Clears the cooldown display, so the new skill shows as ready.
		slider.value = 0f;
		label.text = string.Empty;

		slider.gameObject.SetActive(false);
	}

	/// <summary>
	/// Storing the index also refreshes the frame sprite, because index 0 uses the base sprites.
	/// </summary>
	private void SetSkillIndex(int skillIndex)
	{
		mSkillIndex = skillIndex;
		SetChangeOn();
	}

	/// <summary>
	/// delta is both the slider value and a fraction of the scaled cooldown; the label shows
	/// ceil(coolTime × cooltimeRate × delta). Example: coolTime 10, rate 0.8 and delta 0.55 give
	/// 4.4, shown as 5. A delta of 0 hides the slider and text and shows the on icon.
	/// </summary>
	private void UpdateSkillCooltime(float delta)
	{
		slider.value= delta;
		slider.gameObject.SetActive(delta > 0f);
		onTexture.gameObject.SetActive(delta <= 0f);

		AI ai = LevelManager.instance.GetMyPlayerAI();
		float cooltime = ai._skillManager.SkillList[mSkillIndex].coolTime * ai.cooltimeRate;
		if(delta>0f)
		{
			label.text = Mathf.CeilToInt(cooltime * delta).ToString();
		}
		else
		{
			label.text = string.Empty;
		}
	}

	private void SetChangeOn()
	{
		if(btnNormal_On == null)
		{
			return;
		}

		if(mSkillIndex == 0)
		{
			btnNormal_On.spriteName = BASE_SKILL_ON_SPRITE_NAME;
		}
		else
		{
			btnNormal_On.spriteName = NORMAL_SKILL_ON_SPRITE_NAME;
		}
	}

	private void SetChangeOff()
	{
		if(btnNormal_On == null)
		{
			return;
		}

		if(mSkillIndex == 0)
		{
			btnNormal_On.spriteName = BASE_SKILL_OFF_SPRITE_NAME;
		}
		else
		{
			btnNormal_On.spriteName = NORMAL_SKILL_OFF_SPRITE_NAME;
		}
	}
}
