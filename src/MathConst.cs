/*
 * Holds 2π as a float, computed once in double precision and then narrowed.
 */
using System;

public static class MathConst
{
    /// <summary>
    /// 2π
    /// </summary>
    public static readonly float PI_2;

    static MathConst()
    {
        PI_2 = (float)(Math.PI * 2);
    }
}
