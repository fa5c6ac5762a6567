/// <summary>
/// Result code of the raid server's login answer (game room protocol, marshalled as an int by
/// grmar). ErrorCode_Ok and Success are both 0.
/// </summary>
public enum eErrorCode
{
	ErrorCode_Ok = 0,
	Success = ErrorCode_Ok,
}
