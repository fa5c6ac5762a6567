/// <summary>
/// USE_URL = 0, USE_CHARACTER = 1, ACCOUNT_OUT = 3; 2 has no member.
/// </summary>
public enum PROFILE_BLOCK_INFO
{
    USE_URL = 0,
    USE_CHARACTER,
    ACCOUNT_OUT = 3,
}  
