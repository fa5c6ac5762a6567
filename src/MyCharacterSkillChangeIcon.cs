/*
 * Draws one numbered slot in a skill-change row and reports clicks on it to its parent object.
 * SetIcon chooses between the lit skill texture and an off variant loaded by name. It then shows
 * either an overlay of the skill chosen for this slot or the slot's number sprite, and enables the
 * two buttons from the plug flags. The number stored by SetIcon is what both click handlers send
 * upward, so until SetIcon has run they send 0.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/ready/MyCharacterSkillChangeIcon")]
public class MyCharacterSkillChangeIcon : MonoBehaviour 
{
	public UITexture	skilltexture;
	public UITexture	offSkillTexture;
	public UITexture	changeSkilltexture;

	public UISprite		numSprite;

	public UIButton     skillButton;
	public UIButton     indexButton;

	/// <summary>
	/// 1-based slot number from the last SetIcon call, sent with every click.
	/// </summary>
	private int         iconNumber;

	public void SelectIcon(Texture texture, bool skillPlug = true, bool indexPlug = true)
	{
	    // Redraws with the texture already on the lit widget, in the off state, with both buttons
	    // disabled and the given texture as the chosen overlay.
	    SetIcon(iconNumber, skilltexture.mainTexture, false, false, texture); 
	}


    public void SetIcon(int number, MyCharacterSkillData data, bool skillPlug = true, bool indexPlug = true, MyCharacterSkillData selectedData = null)
    {
        // Only the BASE entry's icon is used, so data must contain a BASE entry, and so must
        // selectedData when it is not null.
        SetIcon(number, data.datas[global::CHAR_SKILL_DATA_TYPE.BASE].icon, skillPlug, indexPlug, selectedData != null ? selectedData.datas[global::CHAR_SKILL_DATA_TYPE.BASE].icon : null);
    }

    public void SetIcon(int number, Texture texture, bool skillPlug = true, bool indexPlug = true, Texture selectedTexture = null)
    {
        iconNumber = number;

        System.Text.StringBuilder builder = new System.Text.StringBuilder(64);

        if(skillPlug)
        {
            offSkillTexture.gameObject.SetActive(false);
            skilltexture.gameObject.SetActive(true);

            // The alpha mask path is derived from the same ui/skillIcons path, which is built from
            // the texture's name.
            builder.AppendFormat("ui/skillIcons/{0}.png", texture.name);
            Texture alpha_texture = AssetBundleLoader.Load<Texture>(CommonUtil.GetAlphaTexturePath(builder.ToString()));
            CommonUtil.SetExtendTexture(skilltexture, texture, alpha_texture);
        }
        else
        {
            offSkillTexture.gameObject.SetActive(true);
            skilltexture.gameObject.SetActive(false);

            // String.Replace swaps every "on" in the name, so a texture named skill_on loads
            // skill_off.png. Both the off texture and its alpha come from the bundle rather than
            // from the passed texture.
            builder.AppendFormat("ui/skillIcons/{0}.png", texture.name.Replace("on", "off"));
            Texture off_texture = AssetBundleLoader.Load<Texture>(builder.ToString());
            Texture alpha_off_texture = AssetBundleLoader.Load<Texture>(CommonUtil.GetAlphaTexturePath(builder.ToString()));
            CommonUtil.SetExtendTexture(offSkillTexture, off_texture, alpha_off_texture);
        }

        if(selectedTexture != null)
        {
            numSprite.gameObject.SetActive(false);

            changeSkilltexture.gameObject.SetActive(true);

            // Empties the builder, which still holds the path appended in the branch above.
            builder.Remove(0, builder.Length);
            builder.AppendFormat("ui/skillIcons/{0}.png", selectedTexture.name);
            Texture alpha_selected_texture = AssetBundleLoader.Load<Texture>(CommonUtil.GetAlphaTexturePath(builder.ToString()));
            CommonUtil.SetExtendTexture(changeSkilltexture, selectedTexture, alpha_selected_texture);
        }
        else
        {
            numSprite.gameObject.SetActive(true);
            // With no overlay the slot shows its number; for example, number 3 selects the sprite
            // num_3.
            numSprite.spriteName = "num_" + iconNumber.ToString();
            numSprite.MakePixelPerfect();

            changeSkilltexture.gameObject.SetActive(false);
        }

        skillButton.isEnabled = skillPlug;
        indexButton.isEnabled = indexPlug;
    }
    
    public int GetIndex()
    {
        return iconNumber;
    }

	void ClickSkillSelect()
	{
		// DontRequireReceiver keeps the call silent if the parent has no handler. The parent
		// receives the world position, for placing a tooltip, and the 1-based number. The skill
		// button then stays disabled until the parent re-enables it.
		transform.parent.SendMessage("ClickSkillSelect", new KeyValuePair<Vector3, int>(transform.position, iconNumber), SendMessageOptions.DontRequireReceiver);
		skillButton.isEnabled = false;
	}

	void ClickIndexSelect()
	{
		// Sends only the slot number; the parent decides whether a skill is pending for it.
		transform.parent.SendMessage("ClickIndexSelect", iconNumber, SendMessageOptions.DontRequireReceiver);
    }
}
