/*
 * Darkens the island of a cleared round: every listed sprite gets one fixed value on red, green
 * and blue, and every listed effect is flagged for destruction with a destroyTime of 0.1.
 * OrdealMain calls it on the island it spawns for the cleared round.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ordeal/OrdealPassIslandTint")]
public class OrdealPassIslandTint : MonoBehaviour {
    
    public UISprite[] spriteObj;
    public CustomEffectComponent[] effectObj;

    public void SetTintAndDestroyEffect()
    {
        for (int i = 0; i < spriteObj.Length; i++ )
        {
            spriteObj[i].color = new Color(0.5019608f,0.5019608f,0.5019608f);
        }
        for (int i = 0; i < effectObj.Length; i++)
        {
            effectObj[i].destroy = true;
            effectObj[i].destroyTime = 0.1f;
        }
    }
}
