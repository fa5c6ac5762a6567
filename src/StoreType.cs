/// <summary>The store a build sells through; PlatformPlugins.GetStoreName gives its name for the billing requests.</summary>
public enum StoreType
{
	None = 0,
	GooglePlay,
	AppStore,
	KakaoMarket,
	/// <summary>No device store (the desktop build).</summary>
	Editor,
}
