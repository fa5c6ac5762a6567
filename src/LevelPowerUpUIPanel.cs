/*
 * Slides the power-up banner's child position tweens in from off-screen and deactivates the panel
 * when a tween finishes, with no text to set.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/LevelPowerUpUIPanel")]
public class LevelPowerUpUIPanel : MonoBehaviour {

	void Start () {
	}
	
	public void Show()
    {
        TweenPosition[] arrTween = GetComponentsInChildren<TweenPosition>();
        foreach(TweenPosition tweenPos in arrTween)
        {
            tweenPos.onFinished.Add(new EventDelegate(this, "onFineshed"));

            // Keeping each endpoint's sign makes repeated calls slide the same way, and the 200
            // beyond the screen width is recomputed on every call, so a resized screen is picked
            // up.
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

    void onFineshed(UITweener tween)
    {
        gameObject.SetActive(false);
    }
}
