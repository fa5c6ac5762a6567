using UnityEngine;
using Xunit;

namespace Pvp;

// The weekly vote on next week's banned PvP characters (the server's list: two entries already
// chosen for next week's bans, the others candidates with their votes so far).
public class BanVoteTests
{
	const string Window = "BanCharacterPvPVotePopup(Clone)/rootCamera_/";

	static BanCharacterPvPVotePopup OpenVote()
	{
		GameHost.ToLobby();
		SharedData.pvp_bancharacter_is_vote = false;
		int sent = GameHost.requests.Count;
		BanCharacterPvPVotePopup popup = BanCharacterPvPVotePopup.instance;
		popup.OnShow();
		GameHost.RunUntil(() => GameHost.requests.FindIndex(sent, r => r.StartsWith("pvpvotebandeckget ")) >= 0);
		// The reply's dates are shown (another request's reply may hide the wait overlay first).
		GameHost.RunUntil(() => !string.IsNullOrEmpty(popup._titleDateLabel.text));
		return popup;
	}

	// Candidate_no 3 and 2 are next week's bans (slots 1 and 2); every candidate gets one vote of
	// its own, and the most voted (all of them on a tie) are marked.
	[Fact]
	public void BansAndTheMostVotedCandidatesAreShown()
	{
		BanCharacterPvPVotePopup popup = OpenVote();
		Assert.Equal(CharacterDataManager.GetCharacterName(1001), popup._characterSlots[0]._name.text);
		Assert.Equal(CharacterDataManager.GetCharacterName(1004), popup._characterSlots[1]._name.text);
		Color[] shown = System.Array.ConvertAll(popup._voteCharSlots, slot => slot._percent.color);
		Assert.Equal(new[] { popup._mostVoteColor, popup._mostVoteColor, popup._defaultVoteColor }, shown[..3]);
		Assert.True(popup._voteButton.isEnabled);
		popup.DestroyPopup();
		Assert.Empty(GameHost.exceptions);
	}

	// A vote is confirmed, then sent; the server's answer gives the code's message, and only a
	// vote taken closes the voting.
	[Theory]
	[InlineData(1, 1002, "BANCHARACTER_PVP_VOTEPOPUP16", true)]
	[InlineData(2, 1003, "ERROR208", false)]
	[InlineData(3, 1004, "ERROR209", false)]
	public void VoteAnswerIsShown(int candidate, int ctype, string message, bool voted)
	{
		BanCharacterPvPVotePopup popup = OpenVote();
		if (candidate > 1)
			GameHost.Click(Window + "candidate" + candidate + "/pick");
		GameHost.Click("BanCharacterPvPVotePopup(Clone)/_voteButton");
		Assert.Equal("CHAR_" + ctype, GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Popup == message);
		GameHost.Click("PopupUI/rootCamera/okButton");

		Assert.Contains("pvpvotebandeckupdate sid=" + FriendManager.instance.myData.sid + "&vote_ctype=" + ctype, GameHost.requests);
		Assert.Equal(voted, SharedData.pvp_bancharacter_is_vote);
		Assert.Equal(!voted, popup != null && popup._voteButton.isEnabled);
		if (popup != null)
			popup.DestroyPopup();
		Assert.Empty(GameHost.exceptions);
	}
}
