/*
 * Times code sections in wall-clock seconds. Init resets the clock, and Log reports the lap since
 * the previous Init or Log plus the running total, both tagged with the calling method's name.
 * Calls to either are left out of the build unless the __USE_TIMESTAMP__ symbol is defined.
 */
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// 시간을 측정해보깅
/// </summary>
[AddComponentMenu("Script/Util/TimeStampLog")]
public class TimeStampLog : MonoBehaviour
{
    private const string DEBUG = "__USE_TIMESTAMP__";

    /// <summary>
    /// 시간을 측정해보깅
    /// </summary>
    private static float checkTime = Time.realtimeSinceStartup;

    /// <summary>
    /// 시간을 측정해보깅
    /// </summary>
    private static float elapsedTime = 0;

    /// <summary>
    /// 시간을 측정해보깅
    /// </summary>
    [Conditional(DEBUG)]
    public static void Init()
    {
        // get call method
        var stack = new StackFrame(1, true);
        // Frame 1 is the method that called Init, not Init itself.
        var stackMethodName = stack.GetMethod().Name;

        checkTime = Time.realtimeSinceStartup;
        elapsedTime = 0f;

        Debug.Log(
            "__TIMESTAMP__[Init timestamp <= {0}]"
                .Fmt(stackMethodName)
            );
    }
    
    /// <summary>
    /// 시간을 측정해보깅
    /// </summary>
    [Conditional(DEBUG)]
    public static void Log(string arg1 = "", string arg2 = "")
    {
        // get call method
        var stack = new StackFrame(1, true);
        var stackMethodName = stack.GetMethod().Name;

        var lapTime = Time.realtimeSinceStartup - checkTime;
        // With Init at 2.0 s and Log at 2.5 s and then 3.0 s, the laps are 0.5 and 0.5 and
        // elapsedTime goes 0.5 then 1.0.
        elapsedTime = elapsedTime + lapTime;

        Debug.Log(
            "__TIMESTAMP__[<{0}({1}), lapTime={2} elapsedTime={3}>, desc = {4}]"
                .Fmt(stackMethodName, arg1, lapTime, elapsedTime, arg2)
            );

        checkTime = Time.realtimeSinceStartup;
    }
}
