/*
 * Wraps crash-report calls to NMCrash behind a lazily created object; Plugins.thirdparty always
 * builds the Android subclass, and Init does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class PluginsThirdParty
{
	public virtual void Init()
	{
	}

	public void InitNMCrash () {

		NMCrash.Init("YOUR_APP_ID");
	}

	public void CrashReportSetUsername(string playerId)
	{
		// Logs the id locally before passing it to NMCrash as the user key.
		Debug.Log("[CRASHREPORT] " + playerId);
		NMCrash.SetUserKey(playerId);
	}

	public void CrashReportLeaveBreadcrumb( string breadcrumb )
	{
		NMCrash.LeaveBreadcrumb( breadcrumb );
	}

	public void CrashReportHandledException( System.Exception e )
	{
		NMCrash.LogHandledException( e );
	}
}

public static class Plugins
{
	private static PluginsThirdParty thirdparty_ = null;

	public static PluginsThirdParty thirdparty
	{
		get
		{
			if( thirdparty_ == null )
			{
				thirdparty_ = new PluginsThirdPartyForAndroid();
			}
			return thirdparty_;
		}
	}
}

public class PluginsThirdPartyForAndroid : PluginsThirdParty
{
	public PluginsThirdPartyForAndroid()
	{
	}
}
