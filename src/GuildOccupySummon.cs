/*
 * Steps a summon display through three states, one per Summon call. WAIT shows the summon objects
 * and plays both effects; SUMMON hides them, shows the single summon image and destroys the
 * effects; END only masks that image. Init returns the display to WAIT, a sound plays on every
 * call, and a static instance is set in Awake.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildOccupySummon")]
public class GuildOccupySummon : MonoBehaviour
{
    public PlayerImage[] _summonObject;
    public PlayerImage _summonImage;

    public CustomEffectComponent[] _effectComponent;

    private E_HUD_STATE _hudState;
    public static GuildOccupySummon instance = null;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clears masks and shows every summon object again; the summon image and the effects are left
    /// as they are.
    /// </summary>
    public void Init()
    {
        _hudState = E_HUD_STATE.eHS_WAIT;
         for (int i = 0; i < _summonObject.Length; i++)
         {
           _summonObject[i].ShowMask(false);
           _summonObject[i].gameObject.SetActive(true);
         }
    }

    public void Summon()
    {
        switch (_hudState)
        {
            // 소환 준비(소환)
            case E_HUD_STATE.eHS_WAIT:
                for (int i = 0; i < _summonObject.Length; i++)
                {
                    _summonObject[i].gameObject.SetActive(true);
                }
                _summonImage.gameObject.SetActive(false);
                _hudState = E_HUD_STATE.eHS_SUMMON;
                // Uses exactly the first two effects, so the array needs at least two entries.
                _effectComponent[0].Play();
                _effectComponent[1].Play();
                break;
            // 소환 상태(종료)
            case E_HUD_STATE.eHS_SUMMON:
                for (int i = 0; i < _summonObject.Length; i++)
                {
                    _summonObject[i].gameObject.SetActive(false);
                }
                _summonImage.gameObject.SetActive(true);
                _hudState = E_HUD_STATE.eHS_END;
                _effectComponent[0].Destroy();
                _effectComponent[1].Destroy();
                break;
            case E_HUD_STATE.eHS_END:
                _summonImage.ShowMask(true);
                break;
        }
        AudioManager.PlaySFX("ui_pvp_teamchange");
    }
}
