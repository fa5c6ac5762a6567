using UnityEngine;
using table;

/// <summary>
/// 게임에서 사용되는 모든 상수 모음곳
/// </summary>
public static class GameDefines
{
    public enum LOGIN_CHANNEL_TYPE
    {
        /// <summary>
        /// GUEST owns 0, so a default-initialised channel reads as GUEST, not NONE.
        /// </summary>
        NONE = -1,
        GUEST = 0,
        KAKAO = 1,
        APPLE = 2,
        EDITOR = 100000,    // 개발용 로그인
    }
}
