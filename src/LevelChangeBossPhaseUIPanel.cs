/*
 * Shows a message banner by sliding each child position tween in from off-screen, then clears the
 * text and hides the panel when a tween finishes.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/LevelChangeBossPhaseUIPanel")]
public class LevelChangeBossPhaseUIPanel : MonoBehaviour
{
    public UILabel _messageLabel;

    public void Show(string message)
    {
        _messageLabel.text = message;
        TweenPosition[] arrTween = GetComponentsInChildren<TweenPosition>();
        foreach (TweenPosition tweenPos in arrTween)
        {
            tweenPos.onFinished.Add(new EventDelegate(this, "onFineshed"));

            // Endpoints move past the screen edge on the side their sign points to: with a
            // 1280-pixel screen, -50 becomes -1480 and 30 becomes 1480, and zero counts as the
            // right side.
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
        _messageLabel.text = string.Empty;
        gameObject.SetActive(false);
    }
}
