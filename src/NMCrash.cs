using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Every call is passed straight to NMCrashAndroid, which ignores everything until Init has
/// succeeded on Android.
/// </summary>
public static class NMCrash
{
    /// <summary>
    /// Initializes NMCrash with a gameCode.
    /// </summary>
    /// <param name="gameCode">Code that identifies the game.</param>
    public static void Init(string gameCode)
    {
        NMCrashAndroid.Init(gameCode);
    }

    /// <summary>
    /// Initializes NMCrash with the specified gameCode and config.
    /// </summary>
    /// <param name="gameCode">Code that identifies the game.</param>
    /// <param name="config">NMCrash config.</param>
    public static void Init(string gameCode, NMCrashConfig config)
    {
        NMCrashAndroid.Init(gameCode, config);
    }

    /// <summary>
    /// Sets the unique key associated with an App user.
    /// </summary>
    /// <param name="userKey">An identifier. Your app's user id, nickname, or email address will all work, whatever your app uses to
    /// uniquely identify users.</param>
    public static void SetUserKey(string userKey)
    {
        NMCrashAndroid.SetUserKey(userKey);
    }

    /// <summary>
    /// Logs a handled exception. Use this after you catch exception so you can sent it
    /// to the crash report server for tracking.
    /// </summary>
    /// <param name="e">The exception to log.</param>
    public static void LogHandledException(Exception e)
    {
        NMCrashAndroid.LogHandledException(e);
    }

    /// <summary>
    /// Adds a breadcrumb to the next crash report.
    /// </summary>
    /// <param name="breadcrumb">The breadcrumb that will be associated with the next crash report.</param>
    public static void LeaveBreadcrumb(string breadcrumb)
    {
        NMCrashAndroid.LeaveBreadcrumb(breadcrumb);
    }

    /// <summary>
    /// Sends a custom log to be recorded.
    /// </summary>
    /// <param name="logName">Name of the log.</param>
    /// <param name="logDescription">String that you would like recorded.</param>
    public static void ReportCustomLog(string logName, string logDescription)
    {
        NMCrashAndroid.ReportCustomLog(logName, logDescription);
    }   
}
 
/// <summary>
/// Options for Init. The logcat flag defaults to false and is read only during Init, so changing it
/// afterwards has no effect.
/// </summary>
public class NMCrashConfig
{
    private bool useLogcatReporting;

    public NMCrashConfig()
    {
    }

    /// <summary>
    /// Sets a flag to enable error log reporting from LogCat.
    /// </summary>
    /// <param name="isReporting">Log reporting if true.</param>
    public void SetLogCatLogReporting(bool isReporting)
    {
        useLogcatReporting = isReporting;
    }

    /// <summary>
    /// Returns a flag whether the log reporting from LogCat is enabled or not.
    /// </summary>
    /// <returns>True if log reporting from LogCat is enabled.</returns>
    public bool GetLogCatLogReporting() { return useLogcatReporting; }
}

public static class NMCrashAndroid
{
    private static AndroidJavaClass mNMCrashPlugin;
    /// <summary>
    /// These strings must match the class names in the native library, or the native calls will
    /// fail to resolve them.
    /// </summary>
    private static readonly string NMCRASH_JAVA_CLASS = "net.netmarble.crash.impl.CrashReportUnityPlugin";
    private static readonly string NMCRASH_CONFIG_JAVA_CLASS = "net.netmarble.crash.CrashReportConfig";

    private static bool isInitialized = false;

    public static void Init(string gameCode)
    {
        Init(gameCode, null);
    }

    public static void Init(string gameCode, NMCrashConfig config)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Console.Write("NMCrashAndroid only supports the Android platform. NMCrash will not be enabled");
            return; 
        }
        
        if (isInitialized)
        {
            Console.Write("NMCrash is already initialized.");
            return;
        }

        UnityEngine.Debug.Log("Initializing NMCrash with gameCode = " + gameCode);

        // The current Unity activity is handed to the native initialize call.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        mNMCrashPlugin = new AndroidJavaClass(NMCRASH_JAVA_CLASS);
        if (mNMCrashPlugin == null)
        {
            Console.Write("NMCrash failed to initialize.  Unable to find class " + NMCRASH_JAVA_CLASS);
            return;
        }

        // The logcat flag is set only when a config is given. Otherwise the native config keeps
        // its own default.
        AndroidJavaObject jniConfig = new AndroidJavaObject(NMCRASH_CONFIG_JAVA_CLASS);
        if (config != null)
        {
            jniConfig.Call("setLogcatLogReporting", config.GetLogCatLogReporting());
        }
        jniConfig.Call("setUnityScriptingBackend", "mono");
        jniConfig.Call("setUnityVersion", Application.unityVersion);

        // Initialize the native plugin with our JNI config
        mNMCrashPlugin.CallStatic("initialize", jActivity, gameCode, jniConfig);

        //register for the unhandled exception event
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(_OnUnresolvedExceptionHandler);

        //register for log events
        Application.RegisterLogCallback(_OnDebugLogCallbackHandler);

        // The flag is set only after everything above succeeds, so any early return leaves every
        // public call a no-op. Events raised between the two registrations and this line are
        // dropped.
        isInitialized = true;
    }

    /// <summary>
    /// Sends each stack frame as four parallel arrays, where index i of every array describes the
    /// same frame. A trace with no frames falls back to a single text form of the exception
    /// instead.
    /// </summary>
    private static void reportExceptionToAndroid(string method, Exception e)
    {
        StackTrace stackTrace = new StackTrace(e, true);

        int numStackFrames = stackTrace.FrameCount;

        if (numStackFrames == 0)
        {
            reportExceptionToAndroidWithString(method, e);
            return;
        }

        string[] cs = new string[numStackFrames];
        string[] method_names = new string[numStackFrames];
        string[] file_names = new string[numStackFrames];
        int[] line_numbers = new int[numStackFrames];

        /* Marshall the exception back to java */
        for (int i = 0; i< numStackFrames; ++i)
        {
            StackFrame stackFrame = stackTrace.GetFrame(i);

            cs[i] = stackFrame.GetMethod().DeclaringType.Name;
            method_names[i] = stackFrame.GetMethod().Name;
            file_names[i] = stackFrame.GetFileName();
            line_numbers[i] = stackFrame.GetFileLineNumber();
        }
        
        mNMCrashPlugin.CallStatic(method, e.GetType().Name, e.Message, cs, method_names, file_names, line_numbers);
    }

    private static void reportExceptionToAndroidWithString(string method, Exception e)
    {
        /* Marshall the exception back to java */
        string exceptionName = e.GetType().Name;
        string exceptionMessage = e.Message;
        string stacktrace = makeStacktrace(e);

        mNMCrashPlugin.CallStatic(method, exceptionName, exceptionMessage, stacktrace);
    }

    private static string makeStacktrace(Exception e)
    {
        string strace = e.StackTrace;
        List<Exception> exceptionList = new List<Exception>();
        exceptionList.Add(e);

        if (strace != null)
        {
            strace = e.GetType().FullName + " : " + e.Message + "\r\n" + strace;

            Exception inner = e.InnerException;
            // The IndexOf check ends the walk if an exception already in the chain shows up again,
            // so a cyclic chain cannot loop forever.
            while (inner != null && exceptionList.IndexOf(inner) < 0)
            {
                exceptionList.Add(inner);
                strace = inner.GetType().FullName + " : " + inner.Message + "\r\n" + inner.StackTrace + "\r\n" + strace;
                inner = inner.InnerException;
            }
        }
        else
        {
            strace = string.Empty;
        }

        return strace;
    }

    /// <summary>
    /// Sets the unique key associated with an App user.
    /// </summary>
    /// <param name="userKey">An identifier. Your app's user id, nickname, or email address will all work, whatever your app uses to
    /// uniquely identify users.</param>
    public static void SetUserKey(string userKey)
    {
        if (!isInitialized)
        {
            return;
        }

        mNMCrashPlugin.CallStatic("setUserKey", userKey);
    }

    /// <summary>
    /// Crashes go through the same native method that the log callback uses for Unity exceptions.
    /// </summary>
    private static void logCrash(Exception e)
    {
        reportExceptionToAndroid("_logCrashException", e);
    }

    /// <summary>
    /// Logs a handled exception. Use this after you catch exception so you can sent it
    /// to the crash report server for tracking.
    /// </summary>
    /// <param name="e">The exception to log.</param>
    public static void LogHandledException(Exception e)
    {   
        if (!isInitialized)
        {
            return;
        }

        reportExceptionToAndroid("_logHandledException", e);
    }

    /// <summary>
    /// Adds a breadcrumb to the next crash report.
    /// </summary>
    /// <param name="breadcrumb">The breadcrumb that will be associated with the next crash report.</param>
    public static void LeaveBreadcrumb(string breadcrumb)
    {
        if(!isInitialized)
        {
            return;
        }
        mNMCrashPlugin.CallStatic("leaveBreadcrumb", breadcrumb);
    }


    /// <summary>
    /// Sends a custom log to be recorded.
    /// </summary>
    /// <param name="logName">Name of the log.</param>
    /// <param name="logDescription">String that you would like recorded.</param>
    public static void ReportCustomLog(string logName, string logDescription)
    {
        if (!isInitialized)
        {
            return;
        }
        mNMCrashPlugin.CallStatic("reportCustomLog", logName, logDescription);
    }
    
    // Handle callback from .NET layer
    private static void _OnUnresolvedExceptionHandler(object sender, UnhandledExceptionEventArgs args)
    {
        Console.Write("NMCrashAndroid._OnUnresolvedExceptionHandler");

        // ExceptionObject is not always an Exception, and anything that is not one is ignored
        // here.
        if (!isInitialized || args == null || args.ExceptionObject == null)
            return;

        if (!(args.ExceptionObject is Exception))
        {
            return;
        }

        logCrash((Exception)args.ExceptionObject);
    }

    // Handle callback from Unity engine
    private static void _OnDebugLogCallbackHandler (string name, string stack, LogType type)
    {
        Console.Write("NMCrashAndroid._OnDebugLogCallbackHandler");
 
        // Only assertions and exceptions are forwarded. Errors, warnings and plain logs stop here
        // before any native call.
        if (type != LogType.Assert && type != LogType.Exception)
        {
            return;
        }

        if (!isInitialized)
        {
            return;
        }

        // Any failure in the native call is written to the console and not thrown back out of the
        // log callback.
        try
        {
            // With no Unity stack text there is nothing to build a throwable from, so the log
            // message is sent as both the name and the message.
            if (stack.Length == 0)
            {
                mNMCrashPlugin.CallStatic("_logCrashException", name, name, stack);
			}
            else
            {
                // A native throwable is built from Unity's message and stack text, so the report
                // carries the Unity trace rather than a managed StackTrace.
                AndroidJavaClass jc_throwableUnity = new AndroidJavaClass("net.netmarble.crash.impl.ThrowableUnity");
                AndroidJavaObject jo_throwable = jc_throwableUnity.CallStatic<AndroidJavaObject>("createUnityException", name, stack);

                mNMCrashPlugin.CallStatic("_logCrashException", jo_throwable);
            }
        }
        catch (Exception ex)
        {
            Console.Write("Unable to log a crash exception to NMCrash to to an unexpected error: " + ex.ToString());
        }
    }



}
