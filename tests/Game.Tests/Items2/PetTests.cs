using Xunit;

namespace Items2;

// The management screen's pets: a touched pet's info puts it in the team and takes it out again.
public class PetTests
{
	const string Buttons = "PetInfoManage(Clone)/_bottomRightButtonRoot";

	static void OpenPetInfo()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myPetList/_grid/PetSlot"));
		GameHost.Click("ManageMain/myPetList/_grid/PetSlot");
		Assert.True(GameHost.Active("PetInfoManage(Clone)"));
	}

	[Fact]
	public void PetJoinsTheTeamAndLeavesIt()
	{
		OpenPetInfo();
		GameHost.Click(Buttons + "/_selectBtn");
		GameHost.RunUntil(() => FriendManager.instance.myData.slotPetcsn == 101);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("pet_no=101"));
		Assert.False(GameHost.Active("PetInfoManage(Clone)"));

		OpenPetInfo();
		GameHost.Click(Buttons + "/_unselectBtn");
		GameHost.RunUntil(() => FriendManager.instance.myData.slotPetcsn == 0);
		Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("pet_no=0&"));
		Assert.Empty(GameHost.exceptions);
	}
}
