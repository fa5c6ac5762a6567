/*
 * Builds a hand-assembled JSON log record in a shared StringBuilder and sends it. Ready resets the
 * buffer and opens the object, the Append calls add fields, and Send writes the final "srv" field
 * and closes the object. The editor variant only prints the result to the Unity console, while the
 * mobile variant passes it to a platform plugin together with the two log ids.
 */
using System.Text;

public abstract class CyraVanBuilder
{
	public abstract void Ready(int logId, int logDetailId);
	public abstract void Send();
    /// <summary>
    /// Every Append leaves a trailing comma, so the JSON is well formed only because Send writes
    /// the comma-less "srv" field last.
    /// </summary>
    protected StringBuilder param_ = new StringBuilder(1024);

    protected CyraVanBuilder()
    {
    }

    public void Append(string key, string val)
    {
        param_.AppendFormat("\"{0}\":\"{1}\",", key, val);
    }

    public void Append(string key, long val)
    {
        param_.AppendFormat("\"{0}\":{1},", key, val);
    }

    public void AppendArray(string key, string val)
    {
        // Unlike the string overload, val is written without quotes, so it must already be JSON
        // text such as "[1,2]".
        param_.AppendFormat("\"{0}\":{1},", key, val);
    }
}

public class CyraVanBuilderForEditor : CyraVanBuilder
{
    public CyraVanBuilderForEditor()
        : base()
    {
        
    }
   
    public override void Ready(int logId, int logDetailId)
    {
        param_.Remove(0, param_.Length);
        param_.Append("{");

        Append("I_GameCode", "monster");
        Append("I_ConnectIP", "0");
        Append("I_PCSeq", FriendManager.instance.myData.usn.ToString());
        Append("I_ChannelUserId", FriendManager.instance.myData.kakaoUserData == null
            ? "Unknown" : FriendManager.instance.myData.kakaoUserData.userid);
        Append("I_LogId", logId);
        Append("I_LogDetailId", logDetailId);
        // Opens a nested I_LogDes object, so fields appended after Ready land inside it, and
        // Send's "}}" closes both it and the root.
        param_.Append("\"I_LogDes\":{");
    }
    public override void Send()
    {
        param_.AppendFormat("\"srv\":\"{0}\"", string.IsNullOrEmpty(ServerInfo.url) ? "Unknow" : ServerInfo.url)
            .Append("}}");
        UnityEngine.Debug.Log("[CYRAVAN] : " + param_.ToString());
    }
}

public class CyraVanBuilderForMobile : CyraVanBuilder
{
	public CyraVanBuilderForMobile() : base()
	{

	}


	public override void Ready(int logId, int logDetailId)
	{
		param_.Remove(0, param_.Length);
		this.logId_ = logId;
		this.logDetailId_ = logDetailId;
		param_.Append("{");
	}
	public override void Send()
	{
		// Closes only the root, since this variant's Ready opens no nested object.
		param_.AppendFormat("\"srv\":\"{0}\"", string.IsNullOrEmpty(ServerInfo.url) ? "Unknow": ServerInfo.url).Append("}");
		PlatformPlugins.instance.SendCyraVan(this.logId_, this.logDetailId_, param_.ToString());

	}

	private int logId_;
	private int logDetailId_;
}
