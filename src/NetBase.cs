/*
 * Builds GET requests for server packets and routes their replies through overridable success and
 * failure handlers. Each concrete packet derives from GenericPacket<T>, which keeps one lazily
 * created instance per packet type. SendPacket stores the callbacks, asks the subclass's
 * MakePacketData for the request string, and calls Request, which hands ResponseSuccess and
 * ResponseFail to WWWUtil as delivery delegates. The base handlers call Destroy, which clears the
 * static instance so the next SendPacket starts from a fresh object. On failure, ProcessErrorLog
 * looks the response text up in an error table and shows a popup whose OK action may load the
 * title level or switch to the lobby.
 */
using Monster;
using System.Text;
using UnityEngine;

public interface INetBase
{

}

public abstract class NetBase : INetBase
{
    /// <summary>
    /// Set by GenericPacket.SendPacket before each request and read by subclass response handlers;
    /// either may be null, so handlers test before invoking.
    /// </summary>
    protected CallbackPacket mScucessCallbackFunc;
    protected CallbackPacket mFailedCallbackFunc;
    /// <summary>The success callback under the name some packets use.</summary>
    protected CallbackPacket mSuccessCallbackFunc { get { return mScucessCallbackFunc; } }
    /// <summary>
    /// Path prefix of every request; MakePacketData puts it first, before the query string.
    /// </summary>
    protected abstract string mPacketName { get; }

    /// <summary>
    /// The full request string that Request sends; when it is empty, Request logs an error and
    /// sends nothing.
    /// </summary>
    protected string mPacketData = string.Empty;

    /// <summary>
    /// Produces "&lt;name&gt;?sid=&lt;sid&gt;", and overrides append "&amp;key=value" pairs, e.g.
    /// GuildRank with type 1 gives "GuildRaid/GuildRank?sid=&lt;sid&gt;&amp;type=1".
    /// FriendManager.instance.myData must be set before any packet is built.
    /// </summary>
    protected virtual StringBuilder MakePacketData(params object[] p)
    {
        StringBuilder packetData = new StringBuilder(256);
        packetData.Append(mPacketName)
            .Append("?sid=")
            .Append(FriendManager.instance.myData.sid);

        return packetData;
    }

    protected virtual void Request()
    {
        // This early return skips Destroy, so the singleton stays alive with the callbacks it was
        // given.
        if (string.IsNullOrEmpty(mPacketData))
        {
            Debug.LogError("Packet Data is Empty");
            return;
        }

        WWWEventDelivery deliveryVisitor =
            WWWEventDelivery.CreateObject(new WWWEventDelivery.WWWUtilEventDelegateFunc(ResponseSuccess),
                                          new WWWEventDelivery.WWWUtilEventDelegateFunc(ResponseFail));
        WWWUtil.instance.Get(mPacketData, deliveryVisitor, false);
    }

    /// <summary>
    /// No-op hook; GenericPacket overrides it to drop the static instance once a reply has been
    /// handled.
    /// </summary>
    protected virtual void Destroy()
    {
    }

    /// <summary>
    /// Subclasses call this first, so the static instance is already cleared while they parse; they
    /// keep using the fields of this same object.
    /// </summary>
    protected virtual void ResponseSuccess(string text)
    {
        Destroy();
    }

    protected virtual void ResponseFail(string text)
    {
        // The error popup is raised before Destroy and before any subclass failure callback runs.
        ProcessErrorLog(text);
        Destroy();
    }

    class ResError
    {
        public long now;
        public int err = 0;
        public string reason = string.Empty;
    }

    /// <summary>
    /// Looks up the error table entry by the raw response text. A missing entry gives a developer
    /// popup, and a found entry gives a localized popup whose OK action acts on its level and
    /// destination.
    /// </summary>
    static void ProcessErrorLog(string text)
    {
        NetErrorData.NetError netError = Monster.GenericData<NetErrorData>.instance.GetNetErrorData(text);

        if (netError == null)
        {
            // In distribution builds an error missing from the table is dropped silently;
            // otherwise the raw text is shown with a note.
            if (PatchSystem.PatchInfo.PATCH_TARGET_DIST == true)
            {
                return;
            }

            PopupUI.instance.ShowOk(text + "는 지정되지 않은 에러 입니다. \n (에러 처리 데이터 테이블에 추가해주세요.)", null);
        }
        else
        {
            // In distribution builds only IGNORE-level errors are suppressed; in other builds an
            // IGNORE error still shows its popup, and OK loads the title level.
            if (PatchSystem.PatchInfo.PATCH_TARGET_DIST == true && netError.levelType == NetErrorData.LEVEL.IGNORE)
            {
                return;
            }

            PopupUI.instance.ShowOk(Localization.Localize(netError.text)
                                  , () =>
                                  {
                                      switch (netError.levelType)
                                      {
                                          case NetErrorData.LEVEL.IGNORE:
                                              {
                                                  LevelLoaderUtil.LoadTitleLevel();
                                              }
                                              break;
                                          default:
                                              {
                                                  // Any destination other than RESTART or LOBBY just
                                                  // closes the popup without changing scene.
                                                  switch (netError.destination)
                                                  {
                                                      case NetErrorData.DESTINATION.RESTART:
                                                          {
                                                              // 죽임
                                                              LevelLoaderUtil.LoadTitleLevel();
                                                          }
                                                          break;
                                                      case NetErrorData.DESTINATION.LOBBY:
                                                          {
                                                              // 로비로 보냄
                                                              LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false);
                                                          }
                                                          break;
                                                  }
                                              }
                                              break;
                                      }
                                  });
        }
    }

}

/// <summary>
/// The self-referencing constraint with new() lets the base class create and hold an instance of
/// the concrete packet type.
/// </summary>
public abstract class GenericPacket<T> : NetBase where T : GenericPacket<T>, new()
{
    /// <summary>
    /// A static field of a generic type exists once per closed type, so each packet class has its
    /// own instance.
    /// </summary>
    static T mInstance = null;

    static T instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new T();
            return mInstance;
        }
    }

    /// <summary>
    /// Because one instance serves each packet type, calling SendPacket again before the reply
    /// arrives replaces the pending callbacks and request string on the same object.
    /// </summary>
    protected override void Destroy()
    {
        mInstance = null;
    }

    public static void SendPacket(CallbackPacket successCallback, CallbackPacket failedCallback, params object[] p)
    {
        // The getter creates an instance on demand, so this check passes on every call.
        if (instance != null)
        {
            instance.mScucessCallbackFunc = successCallback;
            instance.mFailedCallbackFunc = failedCallback;

            StringBuilder packet = instance.MakePacketData(p);
            // A null result leaves mPacketData unchanged; on a fresh instance that is empty, so
            // Request logs and sends nothing.
            if (packet != null)
            {
                instance.mPacketData = packet.ToString();
            }

            instance.Request();
        }
    }

    /// <summary>
    /// Convenience overload with no failure callback.
    /// </summary>
    public static void SendPacket(CallbackPacket callback, params object[] p)
    {
        SendPacket(callback, null, p);
    }
}
