/*
 * Grid slot showing one summonable character: its texture, name, grade gauge, attack type and a
 * count label. Each of the four setters first calls DataReset and then fills the fields for its
 * case: owned data, a gacha result, a plain id and count, or a reward. UpdateUI draws from those
 * fields. OnClick opens the character's summon view unless the slot is in gacha mode.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Summons/SummonsCharacterSlot")]
public class SummonsCharacterSlot : MonoBehaviour
{
	private const string possibleSummonText		= "[FFFD52]{0}/{1}[-]";
	private const string impossibleSummonText	= "[FFFFFF]{0}/{1}[-]";
	
	
	public UITexture _texture;
	
	public UILabel nameLabel;
	public UILabel countLabel;
	
	public UIImageGauge gradeGauge;
	public UIAtkTypeIcons atkTypeIcons;
	
	public GameObject disabledObject;

	public UISprite imgSummons;
	protected SummonsData data_;

	bool isDisable = false;
	int characterIndex = 0;
	int rewardCount = 0;
	int haveCount = 0;
	bool isGacha = false;
    bool isReward = false;
    bool isSummons = true;

	#region InterfaceMethods


	/// <summary>
	/// Restores every field to its default so values from an earlier setter never carry over into
	/// the next one.
	/// </summary>
	private void DataReset()
	{
		data_				= null;
		characterIndex		= 0;
		rewardCount = 0;
		haveCount = 0;
		isDisable			= false;
        isGacha = false;
        isReward = false;
        isSummons = true;
    }


    public SummonsData data
    {
        get
        {
            return data_;
        }
    }


	public void SetData(SummonsData summonData)
	{
		DataReset();

		data_		= summonData;

		characterIndex	= summonData.id;
        rewardCount = summonData.needCount;
        haveCount = summonData.haveCount;

        // The slot is shown disabled only when no copies are held.
        isDisable = (summonData.haveCount == 0);

		UpdateUI();
	}

    // 필요개수는 보유(가챠리스트에서는 타입별 획득개수) 개수로 채운다.
    public void SetGacha(SummonsData summonData, bool isGacha_ = true)
    {
        DataReset();

        data_ = summonData;

        characterIndex = summonData.id;
        rewardCount = summonData.haveCount;

        isGacha = isGacha_;

        UpdateUI();
    }

	/// <summary>
	/// Used without a SummonsData: nothing is held, the slot is disabled and data stays null.
	/// </summary>
	public void SetData(int characterIndex_, int rewardCount_)
	{
		DataReset();

		characterIndex	= characterIndex_;

		rewardCount = rewardCount_;
		haveCount	= 0;
		isDisable 	= true;

		UpdateUI();
	}

    /// <summary>
    /// Reward mode shows rewardCount as an X-prefixed quantity; passing false for isSummons_ hides
    /// the count label and the summon image.
    /// </summary>
    public void SetReward(int characterIndex_, int rewardCount_, bool isSummons_)
    {
        DataReset();

        characterIndex = characterIndex_;

        rewardCount = rewardCount_;
        isReward = true;

        isDisable = false;

        isSummons = isSummons_;

        UpdateUI();
    }

    protected virtual void UpdateUI()
    {
		if (disabledObject != null)
		{
			disabledObject.SetActive(isDisable);
		}

		CommonUtil.SetCharacterTexture(_texture, characterIndex, 0, false);
			
		// The default label is held/needed; gacha and reward modes replace it below, e.g. a
		// rewardCount of 5 shows "X5".
		countLabel.text = GetCountText(haveCount ,rewardCount);
		gradeGauge.SetCountForCharacterGrade(characterIndex, 1f);			
		atkTypeIcons.SetAttackTypeIcon(CharacterDataManager.GetCharacterAttackType(characterIndex));

		if (true == this.isGacha || true == this.isReward)
		{
			this.countLabel.text = string.Format("X{0}", this.rewardCount);
			this.atkTypeIcons.gameObject.SetActive(false);
		}

        if (!isSummons)
        {
            this.countLabel.gameObject.SetActive(false);
            if (imgSummons != null)
                this.imgSummons.gameObject.SetActive(false);
        }
        else
        {
            this.countLabel.gameObject.SetActive(true);
            if (imgSummons != null)
                this.imgSummons.gameObject.SetActive(true);
        }
            
        nameLabel.text = CharacterDataManager.GetCharacterName(characterIndex, 0);	
	}
		
	/// <summary>
	/// Chooses the first format once have reaches need and the second otherwise, e.g. have 3 and
	/// need 5 give "[FFFFFF]3/5[-]".
	/// </summary>
	private string GetCountText(int haveCount, int rewardCount)
	{
		if (haveCount < rewardCount)
		{
			return string.Format(impossibleSummonText, haveCount, rewardCount);
		}
		
		return string.Format(possibleSummonText, haveCount, rewardCount);
	}
	
	public void OnClick()
	{
		if(this.isGacha == true)
			return;

        // Prefers the values in data_; slots filled by the int overloads pass their stored index
        // and count with zero held.
        if(data_ != null)
        {
            SummonsUI.ShowCharacter(data_.id, data_.needCount, data_.haveCount);
        }
        else
        {
		    SummonsUI.ShowCharacter(this.characterIndex, this.rewardCount, 0);
        }
	}
	#endregion
}
