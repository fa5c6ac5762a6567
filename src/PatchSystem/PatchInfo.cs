/*
 * Builds the patch server URLs from a fixed base, a target environment chosen by constant flags, a
 * platform segment and the bundle version reported by PlatformPlugins.
 */
namespace PatchSystem
{
    public class PatchInfo
    {
		public static readonly string serverBaseURL = "http://patch.cdn.example/game";

		/// <summary>
		/// Constant target switches. Only PATCH_TARGET_DIST is true, so every URL below resolves to
		/// the dist target.
		/// </summary>
		public static bool PATCH_TARGET_DEV
        {
            get
            {
                return false;
            }
        }

        public static bool PATCH_TARGET_QA
        {
            get
            {
                return false;
            }
        }

        public static bool PATCH_TARGET_DIST
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// Checks dev, then qa, then dist, and returns the first that is set, or an empty string if
		/// none is.
		/// </summary>
		public static string GetTarget()
		{
			if( PATCH_TARGET_DEV ) { return "dev"; }
			if( PATCH_TARGET_QA ) { return "qa"; }
			if( PATCH_TARGET_DIST ) { return "dist"; }
			return string.Empty;
		}

		/// <summary>
		/// Checks QA before DIST and falls back to the dev folder when neither is set.
		/// </summary>
		public static string serverTargetURL
		{
			get
			{
				if( PATCH_TARGET_QA ) { return string.Format( "{0}{1}", serverBaseURL, "/qa/" ); }
				if( PATCH_TARGET_DIST ) { return string.Format( "{0}{1}", serverBaseURL, "/dist/" ); }
				return string.Format( "{0}{1}", serverBaseURL, "/dev/" );
			}
		}

		public static string serverPlatformCommonURL 
		{
			get
			{
				return string.Format( "{0}{1}", serverBaseURL, "/platform/aos/" );
			}
		}

        public static string serverURL 
        {
            get
            {
				return string.Format( "{0}{1}", serverTargetURL, "aos/" );
            }
        }

        /// <summary>
        /// Appends a v-prefixed bundle version and the lowercase bundle folder to serverURL.
        /// </summary>
        public static string bundlePath
        {
            get
            {
				return string.Format( "{0}{1}{2}{3}", serverURL, "v",  PlatformPlugins.instance.GetBundleVersion(), "/bundle/" );
            }
        }
    }
}
