/*
 * Shows one skill icon with an optional lock overlay and description label, and opens a skill
 * tooltip when clicked. The Set methods take either a skill data object or a raw icon number. From
 * a data object they read the icon number and text from its EXCLUSIVE or BASE entry. They then
 * load the texture from the active or passive icon folder, size the widget, center the collider
 * and set depths. UpdateCenterAlignment places texture and label side by side once a Set call has
 * sized them. Without skill data, a click is forwarded to the parent object instead of showing a
 * tooltip.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/ready/MyCharacterSkillIcon")]
public class MyCharacterSkillIcon : MonoBehaviour 
{
	public UITexture texture;
	public BoxCollider2D btnCollider;
    public GameObject lockObj_;
    public UILabel _descLabel;

	/// <summary>
	/// Skill slot number passed to the tooltip or parent on click; it is 0 after the
	/// icon-number-only overloads.
	/// </summary>
	protected int skillIndex_ = 0;
	protected bool isPassive_ = false;

    private MyCharacterSkillData m_data;
    /// <summary>
    /// Tooltip anchor; only the data overloads change it from UpperRight.
    /// </summary>
    private TextAnchor m_alignment = TextAnchor.UpperRight;

    /// <param name="index"> 1 부터 시작</param>
    public void SetIcon(int index, MyCharacterSkillData data, int textureSize, int depth, TextAnchor alignment, bool isLock = false)
    {
        m_data = data;
		if(m_data != null)
		{
			int icon_number = 0;
			bool isExclusive = false;
            string desc = string.Empty;

			// EXCLUSIVE wins over BASE, and only BASE supplies a description. With neither entry,
			// icon number 0 is loaded with empty text.
			if(data.datas.ContainsKey (CHAR_SKILL_DATA_TYPE.EXCLUSIVE))
			{
				icon_number = data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].iconNumber;
				isExclusive = true;
			}
			else if(data.datas.ContainsKey (CHAR_SKILL_DATA_TYPE.BASE))
			{
				icon_number = data.datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber;
                desc = data.datas[CHAR_SKILL_DATA_TYPE.BASE].desc;
			}

            SetIcon(icon_number, textureSize, depth, index, isLock, isExclusive, desc);
		}
        // Set even when data is null; m_data is then cleared and clicks go to the parent.
        m_alignment = alignment;
	}

	public void SetPassiveIcon(int index, MyCharacterSkillData data, int textureSize, int depth, TextAnchor alignment, bool isLock = false)
	{
		m_data = data;
		if(m_data != null)
		{
			int icon_number = 0;
			bool isExclusive = false;
            string desc = string.Empty;

			if(data.datas.ContainsKey (CHAR_SKILL_DATA_TYPE.EXCLUSIVE))
			{
				icon_number = data.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].iconNumber;
				isExclusive = true;
			}
			else if(data.datas.ContainsKey (CHAR_SKILL_DATA_TYPE.BASE))
			{
				icon_number = data.datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber;
                desc = data.datas[CHAR_SKILL_DATA_TYPE.BASE].desc;
			}

            SetPassiveIcon(icon_number, textureSize, depth, index, isLock, isExclusive, desc);
		}
        m_alignment = alignment;
	}
	
    /// <summary>An icon of no skill slot (skill index 0), as the history screens show a pet's skills.</summary>
    public void SetIcon(int iconNumber, int textureSize, int depth)
    {
        SetIcon(iconNumber, textureSize, depth, 0);
    }

    public void SetPassiveIcon(int iconNumber, int textureSize, int depth)
    {
        SetPassiveIcon(iconNumber, textureSize, depth, 0);
    }

    public void SetIcon(int iconNumber, int textureSize, int depth, int skillIndex, bool isLock = false, bool isExclusive = false, string desc = "")
    {
        skillIndex_ = skillIndex;

        texture.pivot = UIWidget.Pivot.TopLeft;

        Texture new_texture = null;

		if(!isExclusive)
		{
			// Active icons load from ui/skillIcons/{n}.png and exclusive ones from the passive
			// folder with an E suffix; for example, 12 gives ui/passiveIcons/12E.png.
			new_texture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", iconNumber));
		}
		else
		{	
			new_texture = AssetBundleLoader.Load<Texture>(string.Format("ui/passiveIcons/{0}E.png", iconNumber));
		}

		// A failed load keeps the previous texture on the widget.
		if(null != new_texture)
		{
			texture.mainTexture = new_texture;
        }

        // Size 0 means the default: the widget becomes 37 by 37 while the collider is centered
        // from the loaded texture's pixel size, so a 64 by 64 texture gives (32, -32).
        if (textureSize == 0 && new_texture != null)
        {
            texture.height = texture.width = 37;
            texture.transform.localPosition = new Vector3(0, 0, -1.0f);

            btnCollider.center = new Vector3(new_texture.width * 0.5f, -new_texture.height * 0.5f, 0);
        }
        else
        {
            // With the TopLeft pivot the square extends right and down, so its center is (size /
            // 2, -size / 2). Size 0 with no texture puts the center at the origin.
            texture.height = texture.width = textureSize;
            texture.transform.localPosition = new Vector3(0, 0, -1.0f);

            btnCollider.center = new Vector3(textureSize * 0.5f, -textureSize * 0.5f, 0);
        }

        // The collider's widget gets the same depth as the texture.
        texture.depth = depth;

        UIWidget collider_widget = btnCollider.GetComponent<UIWidget>();
        if (null != collider_widget)
        {
            collider_widget.depth = depth;
        }

        if (lockObj_ != null)
        {
            lockObj_.SetActive(isLock);
        }

        if (_descLabel != null)
        {
            _descLabel.text = desc;
        }
    }

	public void SetPassiveIcon(int iconNumber, int textureSize, int depth, int skillIndex, bool isLock = false, bool isExclusive = false, string desc = "")
	{
		skillIndex_ = skillIndex;

		texture.pivot = UIWidget.Pivot.TopLeft;
		
		Texture new_texture = null;
		
		if(!isExclusive)
		{
			// Passive icons load from ui/passiveIcons whether or not they are exclusive; only the
			// E suffix differs.
			new_texture = AssetBundleLoader.Load<Texture>(string.Format("ui/passiveIcons/{0}.png", iconNumber));
		}
		else
		{	
            new_texture = AssetBundleLoader.Load<Texture>(string.Format("ui/passiveIcons/{0}E.png", iconNumber));
		}
		
		if(null != new_texture)
		{
			texture.mainTexture = new_texture;
		}
		
		if (textureSize == 0 && new_texture != null)
		{
			texture.height = texture.width = 37;
			texture.transform.localPosition = new Vector3(0, 0, -1.0f);
			
            btnCollider.center = new Vector3(new_texture.width * 0.5f, -new_texture.height * 0.5f, 0);
		}
		else
		{
			texture.height = texture.width = textureSize;
			texture.transform.localPosition = new Vector3(0, 0, -1.0f);
			
			btnCollider.center = new Vector3(textureSize * 0.5f, -textureSize * 0.5f, 0);
		}
		
		texture.depth = depth;

        UIWidget collider_widget = btnCollider.GetComponent<UIWidget>();
        if (null != collider_widget)
        {
            collider_widget.depth = depth;
        }

        isPassive_ = true;

        if (lockObj_ != null)
        {
            lockObj_.SetActive(isLock);
        }

        if (_descLabel != null)
        {
            // desc is used as a format string whose {0} receives the localized color text; a desc
            // with higher placeholders or stray braces makes string.Format throw FormatException.
            _descLabel.text = string.Format(desc, Localization.Localize("PET_ENCHANT_UNIQUE_COLOR_2"));
        }
    }

    // 반환 : 1개짜리 높이
    public float UpdateCenterAlignment(float direction)
    {
        // Height is the larger of the texture height and the label's printed height, and y is half
        // of it in the given direction; for example, height 50 with direction -1 gives y = -25.
        float height = GetMaxHieght();
        float y      = height / 2.0f * direction;

        if (texture != null)
        {
            if (_descLabel != null)
            {
                // A label taller than the texture pins the texture's top edge at 0. Otherwise the
                // texture is left-pivoted at y, the same height the label is placed at.
                if (texture.height < _descLabel.printedSize.y)
                {
                    texture.pivot = UIWidget.Pivot.TopLeft;
                    texture.transform.SetLocalPositionY(0f);


                }
                else
                {
                    texture.pivot = UIWidget.Pivot.Left;
                    texture.transform.SetLocalPositionY(y);

                }
            }
            else
            {
                texture.pivot = UIWidget.Pivot.Left;
                texture.transform.SetLocalPositionY(y);
            }
        }

        if (_descLabel != null)
        {
            float x = (float)texture.width;

            // The label starts 5 units right of the texture, for example at x 42 for a 37-wide
            // texture.
            _descLabel.transform.SetLocalPositionX(x + 5.0f);
            _descLabel.transform.SetLocalPositionY(y);
        }

        return height;
    }

    private float GetMaxHieght()
    {
        // Returns 0 when neither widget is assigned.
        float height = 0f;

        if (texture != null)
        {
            height = (float)texture.height;
        }
        if (_descLabel != null)
        {
            if (height < _descLabel.printedSize.y)
            {
                height = _descLabel.printedSize.y;
            }
        }
        return height;
    }

    [NGUIEventHandler]
    void OnClick()
    {
        
        // Clicks are ignored while a scene is loading.
        if (Monster.SceneManager.IsLoading())
        {
            return;
        }
        if (m_data != null)
        {
            
            Vector3 pos = this.transform.position;
            bool isLeaderSkill = m_data.character < 0 ? true : false;

            // The texture width serves as the tooltip's offset from the icon position.
            TooltipUI.ShowSkill(skillIndex_, m_data, pos.x, pos.y, texture.width, m_alignment, 0f);

        }
        else
        {
            // Without DontRequireReceiver, Unity logs an error if the parent has no OnClick
            // receiver.
            this.transform.parent.SendMessage("OnClick", new KeyValuePair<Vector3, int>(this.transform.position, skillIndex_));
        }
    }

    [NGUIEventHandler]
    void ClickLockTooltip()
    {
        Vector3 pos = transform.position;
        // The tooltip is placed 0.3 world units below the icon and anchored at its lower right.
        TooltipUI.Show(Localization.Localize("LEADER_SKILL_LOCK"), string.Empty, pos.x, pos.y - 0.3f, alignment: TextAnchor.LowerRight);
    }

}
