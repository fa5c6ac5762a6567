/*
 * A row in the guild voice member list that holds one member's usn, name and grade. It shows a
 * grade icon, a lock on the guild master's own row, and a checkbox that only a guild master viewer
 * outside battle can see. SetData stores the data and rewires the toggle's onChange; both the
 * caller's callback and the slot's own background handler are attached only when the viewer is
 * guild master. It then rebuilds the visuals in UpdateUI, and the background sprite follows the
 * checkbox value.
 */
using Monster;
using UnityEngine;

namespace VoiceTalk.GuildOccupy.UI
{
    [AddComponentMenu("Script/VoiceTalk/GuildOccupyBattle/UI/GuildOccupyVoiceTalkMemberRoleSlot")]
    public class GuildOccupyVoiceTalkMemberRoleSlot : MonoBehaviour
    {
        public UISprite _spriteGrade;
        public UILabel _labelName;
        public UISprite _spriteLock;
        public UIToggle _toggleCheck;
        public UISprite _spriteBG;

        /// <summary>
        /// Kept so the next SetData can detach it before attaching a new one; without this,
        /// callbacks would pile up on a reused slot.
        /// </summary>
        private EventDelegate.Callback _onChangeValue = null;

        public long USN { get; private set; }
        public string MemberName { get; private set; }
        public GuildMemberGrade MemberGrade { get; private set; }

        public bool IsChecked
        {
            get { return _toggleCheck.value; }
            set { _toggleCheck.value = value; }
        }

        private void Awake()
        {
            // Starts with the optional visuals hidden; UpdateUI turns them on as the data
            // requires.
            _spriteGrade.gameObject.SetActive(false);
            _spriteLock.gameObject.SetActive(false);
            _spriteBG.gameObject.SetActive(false);
            _toggleCheck.gameObject.SetActive(FriendManager.instance.myData.guildData.isGuildMaster());
        }

        public void SetData(GuildOccupyVoiceTalkMemberRoleSlot slot)
        {
            // Also copies the other slot's callback, so both toggles report to the same handler.
            SetData(slot.USN, slot.MemberName, slot.MemberGrade, slot._onChangeValue);
        }

        public void SetData(long usn, string name, GuildMemberGrade grade, EventDelegate.Callback onChangeValue)
        {
            this.gameObject.name = name;

            USN = usn;
            MemberGrade = grade;
            MemberName = name;
            // Detaches the old callback and the slot's own handler so rebinding never attaches
            // either twice.
            if (_onChangeValue != null)
            {
                EventDelegate.Remove(_toggleCheck.onChange, _onChangeValue);
            }
            EventDelegate.Remove(_toggleCheck.onChange, OnChangeValue);
            _onChangeValue = onChangeValue;

            // For non-masters no handler is attached, so toggle changes fire nothing here.
            if (FriendManager.instance.myData.guildData.isGuildMaster())
            {
                EventDelegate.Add(_toggleCheck.onChange, onChangeValue);
                EventDelegate.Add(_toggleCheck.onChange, OnChangeValue);
            }

            UpdateUI();
        }

        private void UpdateUI()
        {
            GuildData myGuildData = FriendManager.instance.myData.guildData;

            // The checkbox is offered only to the guild master, and only while the field is not in
            // battle.
            if (myGuildData.isGuildMaster() && GuildBattleFieldDataManager.NowState != BATTLEFIELD_STATE_TYPE.TYPE_BATTLE)
            {
                _toggleCheck.gameObject.SetActive(true);
            }
            else
            {
                _toggleCheck.gameObject.SetActive(false);
            }

            // On the master's own row this overrides the line above: the lock shows and the
            // checkbox hides.
            if (myGuildData.isGuildMaster(USN))
            {
                _spriteLock.gameObject.SetActive(true);
                _toggleCheck.gameObject.SetActive(false);
            }

            // Any grade other than Normal, None, SubMaster or Master shows the icon with whatever
            // sprite it last had.
            if (MemberGrade == GuildMemberGrade.Normal || MemberGrade == GuildMemberGrade.None)
            {
                _spriteGrade.gameObject.SetActive(false);
            }
            else
            {
                _spriteGrade.gameObject.SetActive(true);

                if (MemberGrade == GuildMemberGrade.SubMaster)
                {
                    _spriteGrade.spriteName = "ico_guildmaster2";
                }
                else if (MemberGrade == GuildMemberGrade.Master)
                {
                    _spriteGrade.spriteName = "ico_guildmaster1";
                }
                _spriteGrade.MakePixelPerfect();
            }
            _labelName.text = MemberName;
            if (myGuildData.isGuildMaster(USN))
            {
                _labelName.color = new Color32(18, 234, 255, 255);
            }
            else
            {
                _labelName.color = Color.white;
            }
        }

        private void OnChangeValue()
        {
            // UIToggle.current is the toggle raising the event, so the background mirrors its
            // checked state.
            _spriteBG.gameObject.SetActive(UIToggle.current.value);
        }
    }
}
