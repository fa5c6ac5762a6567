/// <summary>Results of CommonUtil.CheckValidNickname by what was wrong with the name (see ERROR_CODE).</summary>
public enum ErrorCheckNickname
{
	FILTER_ERROR = ERROR_CODE.USER_SLANG_ERROR,
	VALUE_ERROR = ERROR_CODE.FAIL_USE_WORD,
	LENGTH_ERROR = ERROR_CODE.INVALID_STRING_LENGTH,
}
