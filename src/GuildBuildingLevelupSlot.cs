/*
 * Displays one guild building at one level inside the level-up popup: its localized name, an LV
 * label, the level's texture, an optional per-level description and an effect. SetData stores the
 * type and level and redraws at once. OnDisable disposes the texture and destroys the effect.
 */
using UnityEngine;
using System.Text;

[AddComponentMenu ("Script/UI/newLobby/guild/New/GuildBuildingLevelupSlot")]
public class GuildBuildingLevelupSlot : MonoBehaviour
{
    public UILabel m_labelName = null;
    public UILabel m_labelLevel = null;
    public UILabel m_labelDesc = null;
    public BundleTexture m_texture = null;
    public CustomEffectComponent m_effect = null;
    private int m_level = 0;
    private GUILD_BUILDING_TYPE m_type = GUILD_BUILDING_TYPE.NONE;

    public void SetData(GUILD_BUILDING_TYPE type, int level)
    {
        m_type = type;
        m_level = level;
        UpdateUI();
    }

    public void OnDisable()
    {
        if (null != m_texture)
        {
            m_texture.Dispose();
        }

        if (m_effect)
        {
            m_effect.Destroy();
        }
    }

    /// <summary>
    /// UI 갱신
    /// </summary>
    private void UpdateUI()
    {
        if (null != m_labelName)
        {
            this.m_labelName.text = GuildDataManager.Instance.GetBuildingName(m_type);
        }

        StringBuilder builder = new StringBuilder(128);

        if (null != m_labelLevel)
        {
            // Level 4 reads "LV 4". The builder is reused for the description key below.
            builder.AppendFormat("LV {0}", m_level);
            this.m_labelLevel.text = builder.ToString();
        }

        GuildBuildingData.LevelData data = GuildDataManager.Instance.GetBuildingLevelData(m_type, m_level);

        if (null != data)
        {
            // The texture changes only when the table has a row for this level with a non-empty
            // img; otherwise the previous texture stays.
            if (!string.IsNullOrEmpty(data.img))
            {
                string texturePath = GuildDataManager.Instance.GetBuildingTexturePath(m_type, m_level);

                if (false == string.IsNullOrEmpty(texturePath))
                {
                    // The alpha texture path is derived from the main path by CommonUtil and
                    // loaded together with it.
                    m_texture.LoadTexture(texturePath, CommonUtil.GetAlphaTexturePath(texturePath));
                    m_texture.gameObject.SetActive(true);
                }
                else
                {
                    m_texture.Dispose();
                    m_texture.gameObject.SetActive(false);
                }
            }
        }

        if (null != m_effect)
        {
            this.m_effect.Play();
        }

        if (null != m_labelDesc)
        {
            builder.Remove(0, builder.Length);
            // Type 2 at level 3, for example, gives the key GUILD_BUILDING_2_LEVEL_3.
            builder.AppendFormat("GUILD_BUILDING_{0}_LEVEL_{1}", (int)m_type, m_level);
            string text = Localization.Localize(builder.ToString());

            // A localized result equal to the key itself is treated as no description, and the
            // label is hidden.
            if (false == text.Equals(builder.ToString()))
            {
                this.m_labelDesc.gameObject.SetActive(true);
                this.m_labelDesc.text = text;
            }
            else
            {
                this.m_labelDesc.gameObject.SetActive(false);
            }
        }
    }
    
}
