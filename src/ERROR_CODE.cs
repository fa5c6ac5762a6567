/// <summary>
/// Name check results of CommonUtil.CheckValidNickname (0 is valid). The values are the ones the
/// callers test: -7 slang, -8 a character of a kind not allowed, -9 wrong length, -11 a letter
/// outside the allowed script.
/// </summary>
public enum ERROR_CODE
{
	USER_SLANG_ERROR = -7,
	FAIL_USE_WORD = -8,
	INVALID_STRING_LENGTH = -9,
	USER_ONLY_CAN_USE_KOREAN = -11,
}
