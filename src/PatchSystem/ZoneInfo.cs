/*
 * Holds zone, version range and server settings with built-in defaults, plus a static path to the
 * versioned folder under PatchInfo.serverURL.
 */
using System.Collections.Generic;
 

namespace PatchSystem
{
    public class ZoneInfo
    {
        public string sdkZone = "real";
        public string billingZone = "real";
		public bool isReview;

        public string appMinVersion = "9.030";
        public string appMaxVersion = "9.030";

		public string targetServerType = "QA";

		public string pushServerURL = "http://push.service.example";

		public List<ServerInfo.GameServerInfo> gameServerInfo;

        /// <summary>
        /// The same as PatchInfo.bundlePath, without the trailing bundle folder.
        /// </summary>
        public static string path
        {
            get
            {
				return string.Format( "{0}{1}{2}/", PatchInfo.serverURL, "v", PlatformPlugins.instance.GetBundleVersion() );
            }
        }
    }
}
