/*
 * Open shows the popup, registers for the back key and copies the controller's online members into
 * a table keyed by usn. After that the controller calls AddProfile, RemoveProfile and
 * UpdateProfile, and each one redraws the label. Refresh writes one line per member with a talking
 * mark.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace VoiceTalk.GuildOccupy.UI
{
	/// <summary>
	/// The guild war's voice talk member list: the members in the voice room with whether each is
	/// talking (GuildOccupyVoiceTalkController keeps it up to date).
	/// </summary>
	[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildVoiceTalkMemberListPopup")]
	public class GuildVoiceTalkMemberListPopup : AbstractPopupUI<GuildVoiceTalkMemberListPopup>, GuildOccupyVoiceTalkController.IGuildBattleVoiceTalkControlUI, IEscapeListener
	{
		public UILabel labelMembers_;

		/// <summary>
		/// Keyed by usn, so adding a member already listed replaces that entry.
		/// </summary>
		readonly Dictionary<long, VoiceTalkProfile> profiles_ = new Dictionary<long, VoiceTalkProfile>();

		public void Open()
		{
			OnShow();
			LobbySceneBase.AddEscapeUI(this);
			profiles_.Clear();
			foreach (VoiceTalkProfile profile in GuildOccupyVoiceTalkController.instance.VoiceTalkOnlineMemberTable.Values)
			{
				profiles_[profile.usn] = profile;
			}
			Refresh();
		}

		public void Close()
		{
			// Closing only when shown keeps OnClose, and with it the back-key release, from
			// running twice.
			if (IsShow())
			{
				OnClose();
			}
		}

		protected override void OnClose()
		{
			LobbySceneBase.RemoveEscapeUI(this);
			base.OnClose();
		}

		public bool IsOpened()
		{
			return IsShow();
		}

		public void AddProfile(VoiceTalkProfile profile)
		{
			profiles_[profile.usn] = profile;
			Refresh();
		}

		public void RemoveProfile(long usn)
		{
			profiles_.Remove(usn);
			Refresh();
		}

		public void UpdateProfile(long usn)
		{
			// Only redraws the list; the usn is not used.
			Refresh();
		}

		public bool OnEscapeMessage()
		{
			Close();
			return true;
		}

		void Refresh()
		{
			if (labelMembers_ == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (VoiceTalkProfile profile in profiles_.Values)
			{
				sb.Append(profile.nickName);
				// Any state other than Passive counts as talking.
				if (profile.talkState != VoiceTalkProfile.TalkState.Passive)
				{
					sb.Append(" (talking)");
				}
				sb.AppendLine();
			}
			labelMembers_.text = sb.ToString();
		}
	}
}
