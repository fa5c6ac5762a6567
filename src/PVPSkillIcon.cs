/*
 * Displays one skill icon with a cooldown mask. SetIcon loads the texture from an asset bundle and
 * sizes the widget, UpdateCooltime drives the mask slider, and LockSkill greys the icon out.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPSkillIcon")]
public class PVPSkillIcon : MonoBehaviour
{
    public UITexture texture;
    public UISlider cooltimeMask;

    private void Start()
    {
        cooltimeMask.value = 0.0f;
    }

    public void SetIcon(int iconNumber, int textureSize, bool isExclusive)
    {
        texture.pivot = UIWidget.Pivot.TopLeft;
        Texture tex;
        // Exclusive skills load from the passive icon folder with an "E" suffix, e.g. icon 12
        // gives "ui/passiveIcons/12E.png"; other skills give "ui/skillIcons/12.png".
        if (!isExclusive)
        {
            tex = AssetBundleLoader.Load<Texture>("ui/skillIcons/" + iconNumber.ToString() + ".png");
        }
        else
        {
            tex = AssetBundleLoader.Load<Texture>("ui/passiveIcons/" + iconNumber.ToString() + "E.png" );
        }
        texture.mainTexture = tex;
        // A size of 0 keeps the texture's own size; any other value makes the icon a square of
        // that size.
        if (textureSize == 0) {
            texture.width = tex.width;
            texture.height = tex.height;
        }
        else {
            texture.width = textureSize;
            texture.height = textureSize;
        }
    }

    public void UpdateCooltime(float delta)
    {
        cooltimeMask.value = delta;
    }

    public void LockSkill(bool bLock)
    {
        if (bLock)
            texture.color = Color.gray;
        else
            texture.color = Color.white;
    }
}
