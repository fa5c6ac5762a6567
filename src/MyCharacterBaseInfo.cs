/*
 * Shows a character's level, optional max level, name and exp gauge, and redraws only when the
 * update_ flag is raised. Awake raises the flag, so the first Update draws once. After that,
 * callers set data and then SetUpdate_ = true so the next frame redraws the labels and the gauge.
 * The steps are virtual so subclasses can replace them.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/MyCharacterBaseInfo")]
public class MyCharacterBaseInfo : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel maxLevelLabel;
    public UILabel nameLabel;

    public UISlider expGauge;
    public UILabel expLabel;

    protected CharacterData data_;
    public CharacterData data
    { set { data_ = value; } get { return data_; }}

    /// <summary>
    /// Dirty flag: Update clears it before redrawing, so each raise causes exactly one redraw.
    /// </summary>
    protected bool update_ = false;

    public bool SetUpdate_ { set { update_ = value; } }

    virtual protected void Awake()
    {
        update_ = true;
    }

    virtual protected void Update()
    {
        if (!update_)
        {
            return;
        }

        update_ = false;

        UpdateNameLabels();
        UpdateExpGuage();
    }

    /// <summary>
    /// The gauge shows progress within the current level: if GetMaxExpByLevel gives 1000 for level
    /// 4 and 1500 for level 5, a level 5 character with 1200 exp gets (1200 − 1000) / (1500 − 1000)
    /// = 0.4, shown as "40%"; at level 1 the lower bound is 0.
    /// </summary>
    virtual protected void UpdateExpGuage()
    {
        if (null != expGauge && null != expLabel)
        {
            SetExpGuageVisible(true);

            // At max level the gauge is full and reads MAX, with no exp lookup.
            if (data_.level == data_.maxLevel)
            {
                expGauge.value = 1.0f;
                expLabel.text = "MAX";
            }
            else
            {
                int currMaxExp = 0;

                if (data_.level > 1)
                {
                    currMaxExp = CharacterDataManager.GetMaxExpByLevel(data_.level - 1);
                }

                int maxExp = CharacterDataManager.GetMaxExpByLevel(data_.level);
                float value = (float)(data_.exp - currMaxExp) / (float)(maxExp - currMaxExp);

                expGauge.value = value;
                // FloorToInt rounds down, so 0.999 shows as 99% and the label never reaches 100%
                // below max level.
                expLabel.text = Mathf.FloorToInt(value * 100) + "%";
            }
        }
    }

    protected void SetExpGuageVisible(bool isVisible)
    {
        expGauge.gameObject.SetActive(isVisible);
        expLabel.gameObject.SetActive(isVisible);
    }

    virtual protected void UpdateNameLabels()
    {
        // set level
        if (maxLevelLabel != null)
        {
            levelLabel.text = string.Format("LV{0}", data.level);

            maxLevelLabel.text = "/" + data.maxLevel;

            // The "/max" label is shown only when maxLevel is above the default cap.
            bool isOver50MaxLevel = data.maxLevel > CommonConst.DefaultMaxCharacterLevel;

            float levelLabelWidth = levelLabel.width;
            float maxLevelLabelWidth = maxLevelLabel.width;

            Vector3 levelLabelPos = levelLabel.transform.localPosition;
            Vector3 maxLevelLabelPos = maxLevelLabel.transform.localPosition;

            // set visible 
            maxLevelLabel.gameObject.SetActive(isOver50MaxLevel);

            // set max level position
            if (isOver50MaxLevel)
            {
                // The max label is placed right after the level label, using the level label's
                // width.
                maxLevelLabelPos.x = levelLabelPos.x + levelLabelWidth;
                maxLevelLabel.transform.localPosition = maxLevelLabelPos;
            }

            // set name position
            levelLabelPos.x = levelLabelPos.x + levelLabelWidth + (isOver50MaxLevel ? maxLevelLabelWidth : 0) + (levelLabel.transform.localScale.x / 2f) ;
            // The name follows the level text: with the level label at x 10, width 40, max label
            // width 30 and x scale 1, the name goes to 10 + 40 + 30 + 0.5 = 80.5.
            nameLabel.transform.localPosition = levelLabelPos;
        }

        // set name
        if (null != nameLabel)
        {
            // The enchant level is passed so the name lookup can return the name for that enchant
            // level.
            nameLabel.text = CharacterDataManager.GetCharacterName(data.character, data.enchant_lv);
            if (data != null)
            {
                // Only an IsArousalCharacter value of 1 turns on the arousal gradient; any other
                // value turns it off, because the label is reused.
                if (data.IsArousalCharacter == 1)
                {
                    nameLabel.applyGradient = true;
                    nameLabel.gradientBottom = CommonConst.ArousalNameColor;
                }
                else
                {
                    nameLabel.applyGradient = false;
                }
            }
        }
    }
}
