/*
 * Polls the voice controller's connection state every few seconds from FixedUpdate. It uses that
 * state to show one of three indicator objects, set a localized label, and enable or disable the
 * button. A click opens the member list popup once the controller reports Joined; in any other
 * state it shows a retry popup whose confirm action calls JoinRoom again. The label strings are
 * loaded once in Start and picked by index in each state branch.
 */
using Monster;
using UnityEngine;

namespace VoiceTalk.GuildOccupy.UI
{
    [AddComponentMenu("Script/VoiceTalk/GuildOccupyBattle/UI/GuildOccupyVoiceTalkButton")]
    public class GuildOccupyVoiceTalkButton : MonoBehaviour
    {
        public GameObject _gameObjConnecting;
        public GameObject _gameObjConnected;
        public GameObject _gameObjFail;
        public UILabel _label;
        /// <summary>
        /// Seconds between state checks. With zero or less, every fixed step refreshes, because the
        /// elapsed time is never below it.
        /// </summary>
        public float _checkDeltaTime;

        private UIButton _button;
        private float _elapsedCheckTime = 0f;

        /// <summary>
        /// Index 0 is shown while joining, 1 when joined, 2 on failure and 3 for any other state.
        /// </summary>
        private string[] _labelText = new string[4];

        private void Awake()
        {
            _button = GetComponent<UIButton>();
        }

        private void Start()
        {
            _labelText[0] = Localization.instance.Get("GUILD_VOICETALK01");
            _labelText[1] = Localization.instance.Get("GUILD_VOICETALK02");
            _labelText[2] = Localization.instance.Get("GUILD_VOICETALK03");
            _labelText[3] = Localization.instance.Get("GUILD_VOICETALK04");
        }

        private void FixedUpdate()
        {
            // Accumulates fixed-step time. For example, with _checkDeltaTime 0.5 and
            // fixedDeltaTime 0.02, the refresh runs about every 25th step.
            _elapsedCheckTime += Time.fixedDeltaTime;
            if (_elapsedCheckTime < _checkDeltaTime)
            {
                return;
            }
            // Resets to zero rather than subtracting the interval, so time beyond the interval is
            // dropped.
            _elapsedCheckTime = 0f;

            switch (GuildOccupyVoiceTalkController.instance.State)
            {
                case GuildOccupyVoiceTalkConnectionState.Joining:
                    {
                        _gameObjConnecting.SetActive(true);
                        _gameObjConnected.SetActive(false);
                        _gameObjFail.SetActive(false);
                        // Clicks are blocked while a join is in progress.
                        _button.isEnabled = false;
                        _label.text = _labelText[0];
                    }
                    break;
                case GuildOccupyVoiceTalkConnectionState.Joined:
                    {
                        _gameObjConnecting.SetActive(false);
                        _gameObjConnected.SetActive(true);
                        _gameObjFail.SetActive(false);
                        _button.isEnabled = true;
                        _label.text = _labelText[1];
                    }
                    break;
                case GuildOccupyVoiceTalkConnectionState.Fail:
                    {
                        _gameObjConnecting.SetActive(false);
                        _gameObjConnected.SetActive(false);
                        _gameObjFail.SetActive(true);
                        // A failed state keeps the button clickable so the user reaches the retry
                        // popup.
                        _button.isEnabled = true;
                        _label.text = _labelText[2];
                    }
                    break;
                // Covers Initial, Leaving, Leaved and any other state: the fail indicator is
                // shown, but the button is disabled.
                default:
                    {
                        _gameObjConnecting.SetActive(false);
                        _gameObjConnected.SetActive(false);
                        _gameObjFail.SetActive(true);
                        _button.isEnabled = false;
                        _label.text = _labelText[3];
                    }
                    break;
            }
        }

        [NGUIEventHandler]
        private void OnClickVoiceTalk()
        {
            if (GuildOccupyVoiceTalkController.instance.State == GuildOccupyVoiceTalkConnectionState.Joined)
            {
                GuildOccupyVoiceTalkController.instance.OpenUI();
            }
            else
            {
                // JoinRoom returns without doing anything when EnableVoiceTalk is false, so
                // confirming the retry can be a no-op.
                PopupUI.instance.ShowRetryPopup(Localization.instance.Get("GUILD_VOICETALK_POPUP_RETRY01"), () =>
                {
                    GuildOccupyVoiceTalkController.instance.JoinRoom();
                }, null);
            }
        }
    }
}
