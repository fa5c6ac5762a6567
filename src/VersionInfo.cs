/// <summary>
/// One entry of the version list: the highest app version it covers, the server route it sends that
/// version to, and whether the title shows the web notice and web view. currentVersionInfo is the
/// entry chosen for this app.
/// </summary>
public class VersionInfo
{
	public static VersionInfo currentVersionInfo = new VersionInfo();

	public float max_ver;
	public string route = string.Empty;
	public bool visiableWebNotice = true;
	public bool visiableWebView;
}
