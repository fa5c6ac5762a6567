/// <summary>One entry of the note address list: a friend's or guild member's nickname and usn, and
/// the Kakao name of a Kakao friend ("" otherwise).</summary>
public struct stAddressData
{
	public string _nickName;
	public string _kakaoNickName;
	public long _usn;
}
