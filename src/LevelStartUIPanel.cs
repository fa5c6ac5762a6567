/*
 * Shows the level start banner in one of two ways. With an animation assigned, it picks a title
 * sprite for the game mode and plays the bundle animation. Without one, it slides the child
 * position tweens in from off-screen.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/LevelStartUIPanel")]
public class LevelStartUIPanel : MonoBehaviour
{
    public UISprite startSprite;
    public BundleAnimation _animObj;
    // Use this for initialization
    void Awake()
    {
         startSprite.gameObject.SetActive(true);    
    }

    /// <summary>
    /// Hiding the animation object on disable leaves it off until the next Show turns it back on.
    /// </summary>
    void OnDisable()
    {
        if (_animObj != null)
            _animObj.gameObject.SetActive(false);
    }

    public void Show()
    {        
        if (_animObj != null)
        {
            GameMode mode = SharedData.GetGameMode();

            // Ordeal and LiPin share tit_start_3, GUILD_RAID uses tit_end_15, and every other mode
            // uses tit_start.
            if (mode == GameMode.Ordeal || mode == GameMode.LiPin)
                CommonUtil.SetSprite(startSprite, "tit_start_3");
            else if (mode == GameMode.GUILD_RAID)
                CommonUtil.SetSprite(startSprite, "tit_end_15");  
            else
                CommonUtil.SetSprite(startSprite, "tit_start");

            _animObj.gameObject.SetActive(true);                    
            _animObj.Play();
        }
        else
        {
            // Unlike the other banners, no finish callback is added here, so the panel stays
            // active after the slide.
            TweenPosition[] arrTween = GetComponentsInChildren<TweenPosition>();
            foreach (TweenPosition tweenPos in arrTween)
            {
                if (tweenPos.from.x < 0)
                    tweenPos.from.x = -Screen.width - 200;
                else
                    tweenPos.from.x = Screen.width + 200;


                if (tweenPos.to.x < 0)
                    tweenPos.to.x = -Screen.width - 200;
                else
                    tweenPos.to.x = Screen.width + 200;


                tweenPos.ResetToBeginning();
                tweenPos.Play(true);
            }
        }
    }
}
