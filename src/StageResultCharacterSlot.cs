/*
 * Animates one character's experience bar after a stage. SetData records the character and its
 * experience before the stage, sets the icon, and starts UpdateRoutine. UpdateRoutine sweeps from
 * that old value to the character's current exp, calling UpdateExp for each sampled value to
 * redraw name, level and bar. UpdateExp calls PlayLevelupAudio whenever the level changes, and
 * Update counts down the delay that limits how often that sound can play.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/game/StageResultCharacterSlot")]
public class StageResultCharacterSlot : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel nameLabel;

	public UILabel expLabel;
	public UISlider expSlider;

	long csn_;
	int prevExp_;
	int prevLevel_;
	float audioDelay_;

	public void SetData(long csn, int prevExp)
	{		
		// Unknown characters are ignored, and the slot is neither filled nor activated.
		if(false == FriendManager.instance.IsExistCharacter(csn))
			return;

		csn_ = csn;		
		prevExp_ = prevExp;

		gameObject.SetActive(true);
		CharacterData data = FriendManager.instance.GetMyCharacterData(csn);

		// A positive skinIdx supplies the icon in place of the base character.
		if(data.skinIdx > 0)
			CommonUtil.SetCharacterIcon(iconSprite, data.skinIdx, data.enchant_lv);
		else
			CommonUtil.SetCharacterIcon(iconSprite, data.character, data.enchant_lv);

		// The coroutine starts only after the object is activated, since Unity cannot run
		// coroutines on an inactive GameObject.
		StartCoroutine("UpdateRoutine");
	}

	void Update()
	{
		if(audioDelay_ > 0f)
			audioDelay_ -= Time.deltaTime;
	}

	void UpdateExp(CharacterData data, int exp)
	{
		// Any change from the last drawn level triggers the sound, so jumping several levels in
		// one frame plays it once.
		int level = CharacterDataManager.GetLevel(exp);
		if(prevLevel_ != level)
			PlayLevelupAudio();

		prevLevel_ = level;

		// NGUI color tags make the level prefix red.
		nameLabel.text = "[FF0000]LV" + level + "[-] " + data.name;

		if(level == data.maxLevel)
		{
			expSlider.value = 1f;
			expLabel.text = "100%";
		}
		else
		{
			int prevExp = 0;
			if(level > 1)
				prevExp = CharacterDataManager.GetMaxExpByLevel(level-1);

			int nextExp = CharacterDataManager.GetMaxExpByLevel(level);

			// This is progress within the current level. For example, thresholds of 100 and 250
			// with exp 175 give (175-100)/(250-100) = 0.5, shown as 50%.
			float p = (float)(exp-prevExp)/(float)(nextExp-prevExp);
			expSlider.value = p;
			expLabel.text = Mathf.FloorToInt(p*100f) + "%";
		}
	}

	IEnumerator UpdateRoutine()
	{
		CharacterData data = FriendManager.instance.GetMyCharacterData(csn_);

		int prev = prevExp_;
		int next = data.exp;
		float t = 0f;

		// Seeding prevLevel_ first keeps the initial draw from playing the sound.
		prevLevel_ = CharacterDataManager.GetLevel(prev);
		UpdateExp(data, prev);
		yield return new WaitForSeconds(0.5f);

		while (true)
		{
			// t grows by half of deltaTime per frame, so it reaches 1 after about two seconds.
			// Lerp clamps t, so the last pass draws exactly the new exp.
			t += Time.deltaTime * 0.5f;

			UpdateExp(data, (int)Mathf.Lerp((float)prev, (float)next, t));
			if(t >= 1f)
				break;
			yield return 0;
		}
	}

	void PlayLevelupAudio()
	{
		if(audioDelay_ > 0f)
			return;

		// Any level change in the next half second stays silent.
		audioDelay_ = 0.5f;
		AudioManager.PlaySFX("level up");
	}
}
