/// <summary>A platform (Kakao) friend as the game knows them: ids, name, picture and flags.</summary>
public class KakaoUserData
{
	public string userid = string.Empty;
	public string playerID = string.Empty;
	public string name = string.Empty;
	public string profile_image_url = string.Empty;
	/// <summary>True once the player invited this friend to the game.</summary>
	public bool invited;
	/// <summary>True when this friend blocks game messages.</summary>
	public bool message_blocked;
}
