/*
 * Sends HTTP requests through Unity's WWW class from one persistent MonoBehaviour. Each reply goes
 * to a receiver held by weak reference: a GameObject gets the reply text by SendMessage, and any
 * other object gets the parsed packet, the text and a failed flag through reflection. Every
 * request is a WWWData built by a Get overload and run by GetRoutine, which applies a timeout,
 * retries through Retry, screens game-packet replies for session and server errors, and ends in
 * Dispatcher. Dispatcher can parse JSON into parseJsonClass, either inline or on a background
 * thread whose results ParseFinish delivers on the main thread. CachedGet adds a static,
 * time-limited text cache on top of Get.
 */
using Elements;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Monster;
using JsonPacket;
using LitJson;
using nsMail;
using nsCharacter;
using CustomDataOption;
using PaymentUtil;
using PaymentUtil.PACKAGE;

/// <summary>
/// Web Util.
/// </summary>
public sealed class WWWUtil : MonoBehaviour
{
    /// <summary>
    /// Seconds GetRoutine waits for a response, measured with Time.time, before it treats the
    /// request as failed.
    /// </summary>
    const float TIMEOUT = 15.0f;
    /// <summary>
    /// Number of automatic retries after a failure; with 2, a request is attempted up to three
    /// times before the popup or the fail callback.
    /// </summary>
    const int   MAX_RETRY = 2;

    /// <summary>
    /// One cached reply: timeStamp is Time.realtimeSinceStartup when stored, timeOut is its
    /// lifetime in seconds, and failed decides whether GetFromCacheTable hands the text to the fail
    /// method or the success method.
    /// </summary>
    class CacheData
    {
        public string       text;
        public float        timeStamp;
        public float        timeOut;
        public bool         failed;
    }

    public enum NET_ERROR
    {
        OK = 0,
    }

    private static WWWUtil mInstance;

    /// <summary>
    /// Static, so it is shared across instances, and keyed by the exact param string, so the same
    /// path with different query parameters is cached separately.
    /// </summary>
    private static Hashtable mCacheTable = new Hashtable();
    private static List<string> mCacheRemoveList = new List<string>();

    private Thread parseThread;
    /// <summary>
    /// Dispatcher fills this queue when thread parsing is on and ParseThread drains it; parsed
    /// items move to parseFinishQueues, which ParseFinish drains on the main thread.
    /// </summary>
    private Queue<WWWData> parseTaskQueues = new Queue<WWWData>();
    private Queue<WWWData> parseFinishQueues = new Queue<WWWData>();
    /// <summary>
    /// While false, Start launches no thread and Dispatcher parses inline.
    /// </summary>
    private static bool mEnableThreadParse = false;
    private static object mParseThreadLock = new object();
    #region MonoBehaviour functions
    void Start()
    {
        if (mEnableThreadParse)
        {
            parseThread = new Thread(ParseThread);
            parseThread.Start();
            StartCoroutine("ParseFinish");
        }
    }

    void OnDestroy()
    {
        // Clearing the static lets the next instance access find or create a replacement.
        mInstance = null;
        mWWWData = null;
        if (mEnableThreadParse)
        {
            if (parseThread != null)
            {
                // The worker loops forever, so it stops only through Abort here or in
                // OnApplicationQuit.
                parseThread.Abort();
                parseThread = null;
            }
        }
    }

    void OnApplicationQuit()
    {
        if (mEnableThreadParse && parseThread != null)
        {
            parseThread.Abort();
            parseThread = null;
        }
    }

    #endregion

    private void ParseThread()
    {
        while (true)
        {
            // Sleeping 1 ms per pass keeps the endless loop from spinning a core while the queue
            // is empty.
            Thread.Sleep(1);
            lock (mParseThreadLock)
            {
                while (parseTaskQueues.Count > 0)
                {
                    WWWData data = parseTaskQueues.Dequeue();

                    try
                    {
                        JsonReader jsonReader = new JsonReader(data.text);
                        data.jsonPacket = (IJsonPacket)Monster.JsonConverter.ParseJson(jsonReader, data.parseJsonClass);
                        jsonReader.Close();
                    }
                    catch (Exception)
                    {
                        // A parse failure still enqueues the item, with a null jsonPacket, so it
                        // still reaches ParseFinish.
                        data.jsonPacket = null;
                        UnityEngine.Debug.Log("invalid JsonFormat");
                    }

                    parseFinishQueues.Enqueue(data);
                }
            }
        }
    }

    /// <summary>
    /// Time of the last request, which CheckTimeStamp compares to detect the first request of a new
    /// day.
    /// </summary>
    private static DateTime mTimeStamp = DateTime.Now;

    public void Get(string param, Type parseJsonClass, WWWEventDeliveryJsonPacket eventDelivery)
    {
        // The delivery object is passed as a plain object, so the reply reaches it by reflection,
        // and success and failure call the same method. Without onResponseJsonPacketFunc the
        // method name is empty and SendMessageWithVargs drops the reply.
        Get(param, eventDelivery, parseJsonClass, eventDelivery.onResponseJsonPacketFunc != null ? WWWEventDeliveryJsonPacket.onResponseJsonPacketFuncName : string.Empty, true, false, true);
    }
    public void Get(string param, object receiver, Type parseJsonClass, string callbackMethod, bool retry = true, bool retryPopup = false, bool errorPopup = true)
    {
        // Without a target type Dispatcher would skip parsing, so the request is refused before it
        // is sent.
        if (parseJsonClass == null)
        {
            Debug.LogError("WWWUtil::Get no argument => parseJsonClass");
            return;
        }

        WWWData data = new WWWData(param);
        // Game packets get MAX_RETRY retries only when retry is true; other requests always get
        // MAX_RETRY. Example: a game packet with retry false starts at 0, so its first failure
        // goes straight to the final branch of Retry.
        data.retryCount = data.isGamePacket ? (retry ? MAX_RETRY : 0) : MAX_RETRY;
        // Held weakly so a pending request does not keep the receiver alive; Dispatcher drops the
        // reply if the receiver has been collected.
        data.receiver = new WeakReference(receiver);
        data.successMethod = callbackMethod;
        // Both outcomes go to the same method, which tells them apart by its failed argument.
        data.failMethod = callbackMethod;
        data.parseJsonClass = parseJsonClass;
        data.failed = false;
        data.retry = retry;
        data.retryPopup = retryPopup;
        data.errorPopup = errorPopup;
        StartCoroutine("GetRoutine", data);
    }
    //coroutine
    public IEnumerator GetCoroutine(string param, object receiver, Type parseJsonClass, string callbackMethod)
    {

        WWWData data = new WWWData(param);
        data.retryCount = data.isGamePacket ? MAX_RETRY : MAX_RETRY;
        data.receiver = new WeakReference(receiver);
        data.successMethod = callbackMethod;
        data.failMethod = callbackMethod;
        data.parseJsonClass = parseJsonClass;
        data.failed = false;
        data.retry = true;
        data.retryPopup = false;
        data.errorPopup = true;
        // The caller waits until this GetRoutine ends; a retry started by Retry runs as a separate
        // coroutine, so the wait ends at the first failure.
        yield return StartCoroutine("GetRoutine", data);

    }
    //coroutine
    public IEnumerator GetCoroutine(string param, object receiver, string successMethod, string failMethod = "", bool retry = true, bool retryPopup = false, bool errorPopup = true)
    {
        WWWData data = new WWWData(param);
        data.retryCount = data.isGamePacket ? (retry ? MAX_RETRY : 0) : MAX_RETRY;
        data.receiver = new WeakReference(receiver);
        data.successMethod = successMethod;
        data.failMethod = failMethod;
        data.failed = false;
        data.retry = retry;
        data.retryPopup = retryPopup;
        data.errorPopup = errorPopup;
        yield return StartCoroutine("GetRoutine", data);
    }

    public void Get(string param, WWWEventDelivery eventDelivery, bool useSnappy = false)
    {
        // Get(url, null) sends the request and leaves its reply unhandled.
        if (eventDelivery == null)
        {
            Get(param, null, string.Empty);
            return;
        }
        // The delivery's GameObject receives the text by SendMessage; if a handler is not set, its
        // method name is empty and that outcome is not delivered.
        Get(param, eventDelivery.gameObject,
            eventDelivery.onSuccessEventFunc != null ? WWWEventDelivery.OnSuccessEventName : string.Empty,
            eventDelivery.onFailedEventFunc != null ? WWWEventDelivery.OnFailedEventName : string.Empty,
            true, false, true);
    }

    public void Get(string param, object receiver, string successMethod, string failMethod = "", bool retry = true, bool retryPopup = false, bool errorPopup = true)
    {
        WWWData data = new WWWData(param);
        data.retryCount = data.isGamePacket ? (retry ? MAX_RETRY : 0) : MAX_RETRY;
        data.receiver = new WeakReference(receiver);
        data.successMethod = successMethod;
        data.failMethod = failMethod;
        data.failed = false;
        data.retry = retry;
        data.retryPopup = retryPopup;
        data.errorPopup = errorPopup;
        StartCoroutine("GetRoutine", data);
    }

    /// <summary>
    /// GetRoutineWithoutLock shows no progress UI, applies no timeout, never retries and skips the
    /// session and error checks.
    /// </summary>
    public void GetWithoutLock(string param, object receiver, string successMethod, string failMethod = "")
    {
        WWWData data = new WWWData(param);
        data.receiver = new WeakReference(receiver);
        data.successMethod = successMethod;
        data.failMethod = failMethod;
        data.failed = false;


        data.retryCount = MAX_RETRY;
        Debug.Log(data.url);

        StartCoroutine("GetRoutineWithoutLock", data);
    }

    public void CachedGet(string param, object receiver, string successMethod, string failMethod = "", float timeOut = 900.0f, bool cacheFailedPacket = false)
    {
        // Expired entries are purged first, so ContainsKey below only sees live ones.
        UpdateCacheList();

        if (mCacheTable.ContainsKey(param) == false)
        {
            // Each miss keeps its own pending request, so onSuccessCache and onFailCache store the
            // result under its own url and pass it to its own receiver.
            WWWData cachePacketData = new WWWData();
            cachePacketData.url = param;
            cachePacketData.receiver = new WeakReference(receiver);
            cachePacketData.successMethod = successMethod;
            cachePacketData.failMethod = failMethod;

            // The request is routed through a delivery to this object's own handlers so the reply is
            // stored before it reaches the caller.
            Get(param, WWWEventDelivery.CreateObject(text => onSuccessCache(cachePacketData, timeOut, text),
                error => onFailCache(cachePacketData, timeOut, cacheFailedPacket, error)));
        }
        else if (receiver != null)
        {
            string url = ServerInfo.url;
            if (ServerInfo.encode)
            {
                int pos = param.IndexOf('?');
                if (pos < 0)
                {
                    url += param;
                    Debug.Log("cached>> " + url);
                }
                else
                {

                    Debug.Log("cached>> " + url + param);
                    url += param.Substring(0, pos);
                }
            }
            // On a hit the answer comes from the table one frame later; a hit with a null receiver
            // sends nothing.
            StartCoroutine(GetFromCacheTable(param, receiver, successMethod, failMethod));
        }
        // Cache hits also count toward the daily first-request check.
        CheckTimeStamp();
    }

    private IEnumerator GetRoutineWithoutLock(WWWData data)
    {
        if (data.form == null)
        {
            data.www = new WWW(data.url);
        }
        else
        {
            data.www = new WWW(data.url, data.form);
        }

        yield return data.www;

        // A transport error or an unfinished download reports failure with empty text; game
        // packets are unescaped, and other replies are passed on as raw text.
        if (data.www == null || string.IsNullOrEmpty(data.www.error) == false || data.www.isDone == false)
        {
            Dispatcher(data, string.Empty, true);
        }
        else
        {
            if (data.isGamePacket)
            {
                string ret = WWW.UnEscapeURL(data.responseDataText);
                
                Debug.Log(ret);
                Dispatcher(data, ret, false);
            }
            else
            {
                Dispatcher(data, data.www.text, false);
            }
        }
    }

    private System.Collections.IEnumerator GetRoutine(WWWData data)
    {
        // The progress UI is hidden on every path below except the certificate and signature
        // branches, which show it again while DetectAppFalsification runs.
        ProgressUI.instance.Show();

        CheckTimeStamp();

        if (data.form == null)
        {
            data.www = new WWW(data.url);
        }
        else
        {
            data.www = new WWW(data.url, data.form);
        }

        Debug.Log("[PacketURL] " + data.url);

        float startTime = Time.time;

        while (!data.www.isDone)
        {
            // Time.time is scaled game time and advances once per frame, so the limit is checked
            // once each frame in game seconds.
            float t = Time.time - startTime;

            if (t >= TIMEOUT)
            {
                data.failed = true;
                Debug.Log("WWW Timeout!");
                break;
            }
            yield return null;
        }

        // workaround for the WWW Exception : data.www.isDone
        // 	www.size == 0 www.isDone == true www.text가 없어 exception 발생. 
        //	WWW.isDone은 서버에서 응답이 왔는지 만 리턴. 
        if (data.failed)
        {
            ProgressUI.instance.Hide();
            Retry(data);
            // yield break ends this coroutine; any retry runs as a new GetRoutine.
            yield break;
        }

        // 이제 HTTP에서도 실패하는 경우가 발생함.
        if ((data.www == null) ||
            (string.IsNullOrEmpty(data.www.error) == false) ||
            (data.www.isDone == false))
        {
            if (data.failed == false)
            {
                // Transport errors take the same Retry path as a timeout.
                Debug.Log("WWW Failed");

                data.failed = true;

                ProgressUI.instance.Hide();
                Retry(data);
            }
        }
        else
        {
            ProgressUI.instance.Hide();

            string ret = string.Empty;
            if (data.isGamePacket)
            {
                // Game-packet replies are read from responseDataText and URL-unescaped before any
                // check.
                ret = WWW.UnEscapeURL(data.responseDataText);

                // 만료된 코스튬 삭제
                ExpiredCostumeCheck(ret);

                Debug.Log(ret);
                

                if (ret.Contains("signed-out"))
                {
                    // Session loss is matched as a substring anywhere in the reply and takes
                    // priority over IsError; the popup leads to the title and the caller gets no
                    // callback.
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR18"), this.gameObject, "LoadTitle");
                }
                else if(ret.Contains("session-expired"))
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR2"), this.gameObject, "LoadTitle");
                }
                else if (IsError(ret) == true)
                {

                    // 실패했을 경우 재시도 여부 물어보기
                    if (data.failMethod == "Retry")
                    {
                        // A failMethod of "Retry" or "LoadTitle" is read as an instruction, not
                        // called: "Retry" stores the request so the popup's OK runs RetryGet, and
                        // "LoadTitle" shows the reason and returns to the title.
                        mWWWData = data;

                        PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR1"), this.gameObject, "RetryGet", "LoadTitle");
                    }
                    else if (data.failMethod == "LoadTitle")
                    {
                        string reason = GetError(ret);

                        PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), this.gameObject, "LoadTitle");
                    }
                    else
                    {
                        string reason = GetError(ret);

                        if (reason == "missing-cert" || reason == "certification-error")
                        {
                            // Certificate and signature errors never reach the receiver.
                            ProgressUI.instance.Show();
                            PlatformPlugins.instance.DetectAppFalsification();
                        }
                        else if (reason == "missing-signtype" || reason == "sign-error")
                        {
                            ProgressUI.instance.Show();
                            PlatformPlugins.instance.DetectAppFalsification();
                        }
                        else
                        {
                            // Other server errors reach the fail method with the reason as text;
                            // for example, {"err":5,"reason":"x"} delivers "x".
                            Dispatcher(data, reason, true);
                        }
                    }
                }
                else
                {
                    Dispatcher(data, ret, false);
                }
            }
            else
            {
                // Non-game replies are decoded and unescaped only when the request is marked
                // encoded, and get no error screening.
                ret = data.isEncoded ? WWW.UnEscapeURL(CryptUtil.PacketDecode(data.www.text)) : data.www.text;

                Dispatcher(data, ret, false);
            }
        }
    }

    private System.Collections.IEnumerator ParseFinish()
    {
        while (true)
        {
            // Finished parses are handed over at most every 0.1 s, so threaded replies can arrive
            // up to that much later than inline ones.
            yield return new WaitForSeconds(0.1f);

            lock (parseFinishQueues)
            {
                while (parseFinishQueues.Count > 0)
                {
                    WWWData data = parseFinishQueues.Dequeue();

                    // Items that Dispatcher switched to ErrorPacket are delivered as failures, and
                    // all others as successes.
                    if (data.parseJsonClass == typeof(ErrorPacket))
                        SendMessageWithVargs(data, true);
                    else
                        SendMessageWithVargs(data, false);
                }
            }
        }
    }

    private void Dispatcher(WWWData data, string text, bool failed = false)
    {
        // A receiver collected before the reply arrives means the reply is dropped without a call.
        // When parseJsonClass is set, a failure switches it to ErrorPacket, and the inline path
        // skips parsing, so jsonPacket stays unset.
        if (null == data.receiver || false == data.receiver.IsAlive)
        {
            return;
        }

        data.text = text;
        if (data.parseJsonClass != null)
        {
            if (failed)
            {
                data.parseJsonClass = typeof(ErrorPacket);
            }

            if (mEnableThreadParse)
            {
                lock (parseTaskQueues)
                {
                    parseTaskQueues.Enqueue(data);
                    // The threaded path returns here, and delivery happens later in ParseFinish.
                    return;
                }
            }
            else
            {
                if (!failed)
                {
                    JsonReader jsonReader = null;
                    try
                    {
                        //JSON 포맷 검사
                        jsonReader = new JsonReader(text);

                    }
                    catch (Exception)
                    {
                        // If the reader cannot be created, only a popup shows and the receiver is
                        // not called.
                        data.jsonPacket = null;
                        PopupUI.instance.ShowOk("Invalid JsonFormat", null, string.Empty);
                        UnityEngine.Debug.Log("Invalid JsonFormat");
                        return;
                    }
                    try
                    {
                        data.jsonPacket = (IJsonPacket)Monster.JsonConverter.ParseJson(jsonReader, data.parseJsonClass);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                        // A parse failure still delivers, with a null jsonPacket and the raw text.
                        data.jsonPacket = null;
                    }

                    if (jsonReader != null)
                        jsonReader.Close();
                }
            }
        }
        SendMessageWithVargs(data, failed);
    }
    private void SendMessageWithVargs(WWWData data, bool failed)
    {
        // An empty name here means that outcome was not requested.
        string methodName = failed ? data.failMethod : data.successMethod;
        CyraVan.LogFlowMoney.Setup();
        if (string.IsNullOrEmpty(methodName))
        {
            Debug.Log("WWWUtil::SendMessageWithVargs => methodName is null");
            return;
        }

        if (data.receiver.Target != null)
        {
            if(data.text == null)
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR163"), this.gameObject, "LoadTitle");
                return;
            }

            GameObject go = data.receiver.Target as GameObject;
            if (go != null)
            {
                // GameObject receivers get only the text; SendMessage searches every component on
                // the object, and a missing method is ignored.
                go.SendMessage(methodName, data.text, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // successMethod등을 long name으로 지정하여 발생하는 에러처리
                try
                {
                    // SendMessage가 public만 검색 가능하므로 BindingFlags.NonPublic도 추가
                    object target = data.receiver.Target;
                    if (target == null)
                    {
                        throw new System.Exception("WWWUtil target is null=>" + methodName);
                    }
                    // Other receivers need an instance method, public or not, that takes the
                    // parsed packet, the text and the failed flag. If no such method is found
                    // nothing happens, and exceptions from the call are logged rather than thrown.
                    MethodInfo mi = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                    if (mi != null)
                    {
                        mi.Invoke(target, new object[] { data.jsonPacket, data.text, failed });
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }


    }

    /// <summary>
    /// Holds the single request that RetryGet restarts; each Retry overwrites it, so only the
    /// latest failure is kept.
    /// </summary>
    private static WWWData mWWWData;
    private void RetryGet()
    {
        // Called by name from the retry popup; it clears the failure and grants a fresh MAX_RETRY
        // retries.
        mWWWData.failed = false;
        mWWWData.retryCount = MAX_RETRY;
        StartCoroutine("GetRoutine", mWWWData);
    }

    private void Retry(WWWData data)
    {
        mWWWData = (WWWData)data.Clone();
        if (mWWWData.retryCount-- > 0 && mWWWData.retryPopup == false)
        {
            Debug.Log("WWW Retry (" + mWWWData.retryCount + ")");
            StartCoroutine("GetRoutine", mWWWData);
        }
        else
        {
            if (mWWWData.retry)
            {
                PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR1"), this.gameObject, "RetryGet", "LoadTitle");
            }
            else
            {
                if (data.errorPopup && string.IsNullOrEmpty(data.www.error) == false)
                {
                    PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR1"), this.gameObject, "RetryGet", "LoadTitle");
                }
                else
                {
                    Dispatcher(data, data.www.error, true);
                }
            }
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static WWWUtil instance
    {
        get

        {
            // An existing component is found first; otherwise one is created on a new object that
            // survives scene loads.
            if (null == mInstance)
            {
                mInstance = FindObjectOfType(typeof(WWWUtil)) as WWWUtil;
                if (null == mInstance)
                {
                    mInstance = new GameObject("WWWUtil").AddComponent<WWWUtil>();
                    DontDestroyOnLoad(mInstance.gameObject);
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// is error.
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public static bool IsError(string result)
    {
        // Any result other than an empty string counts, including null, which GetError returns for
        // a nonzero err without a reason.
        return GetError(result) != string.Empty;
    }

    public void InvalidateCache(string name)
    {
        foreach (string key in mCacheTable.Keys)
        {
            // Only the path before '?' is matched, so keys without a query never match. Only the
            // first match is removed, and the loop must stop there, because enumerating a
            // Hashtable after removing from it throws.
            int pos = key.IndexOf('?');
            if (pos < 0)
            {
                continue;
            }

            if (key.Substring(0, pos) == name)
            {
                mCacheTable.Remove(key);
                break;
            }
        }
    }

    /// <summary>
    /// clear cache memory
    /// </summary>
    public static void ClearCache()
    {
        mCacheTable.Clear();
        mCacheRemoveList.Clear();
    }

    private IEnumerator GetFromCacheTable(string param, object receiver, string successMethod, string failMethod)
    {
        // Waiting one frame makes cache hits arrive asynchronously, like network replies.
        yield return null;

        // The entry is looked up again because it may have been cleared or invalidated during that
        // frame.
        CacheData cacheData = (CacheData)mCacheTable[param];

        if (cacheData != null)
        {
            Debug.Log("cached>> " + cacheData.text);

            // Only GameObject receivers get cached replies; other receivers get nothing.
            GameObject go = receiver as GameObject;
            if (go != null)
            {
                if (  !cacheData.failed)
                {
                    go.SendMessage(successMethod, cacheData.text, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    go.SendMessage(failMethod, cacheData.text, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    private void UpdateCacheList()
    {
        // Real time is used so the cache lifetime does not depend on the game's time scale.
        float time = Time.realtimeSinceStartup;
        mCacheRemoveList.Clear();

        // Expired keys are gathered first and removed afterwards, since removing during
        // enumeration would break the loop. Example: an entry stored at 100 s with timeOut 900 is
        // removed on the first call at or after 1000 s.
        foreach (string key in mCacheTable.Keys)
        {
            CacheData cache = (CacheData)mCacheTable[key];

            if (time - cache.timeStamp >= cache.timeOut)
            {
                mCacheRemoveList.Add(key);
            }
        }
        foreach (string key in mCacheRemoveList)
        {
            mCacheTable.Remove(key);
        }

        mCacheRemoveList.Clear();
    }

    private void onSuccessCache(WWWData cachePacketData, float cacheTimeout, string text)
    {
        // Creates or overwrites the entry, so a repeated request for the same url refreshes its
        // timestamp.
        if (!mCacheTable.ContainsKey(cachePacketData.url))
        {
            mCacheTable.Add(cachePacketData.url, new CacheData());
        }

        CacheData cache = (CacheData)mCacheTable[cachePacketData.url];

        cache.text = text;
        cache.timeStamp = Time.realtimeSinceStartup;
        cache.timeOut = cacheTimeout;
        cache.failed = false;

        // cachePacketData has no parseJsonClass, so the text goes straight to the caller's success
        // method.
        Dispatcher(cachePacketData, text);
    }

    private void onFailCache(WWWData cachePacketData, float cacheTimeout, bool cacheFailedPacket, string error)
    {
        // Without cacheFailedPacket a failure is not stored, and the next CachedGet sends a new
        // request.
        if (cacheFailedPacket)
        {
            if (!mCacheTable.ContainsKey(cachePacketData.url))
            {
                mCacheTable.Add(cachePacketData.url, new CacheData());
            }

            CacheData cache = (CacheData)mCacheTable[cachePacketData.url];

            cache.text = error;
            cache.timeStamp = Time.realtimeSinceStartup;
            cache.timeOut = cacheTimeout;
            cache.failed = true;
        }
        Dispatcher(cachePacketData, error, true);
    }

    private static void CheckTimeStamp()
    {
        // Only the day-of-month is compared; a previous call on the 5th followed by one on the 6th
        // logs DayFirst once, then the stamp moves forward.
        int previous = mTimeStamp.Day;

        if (!previous.Equals(DateTime.Now.Day))
        {
            CyraVan.Login(LoginLogType.DayFirst);
        }
        mTimeStamp = DateTime.Now;
    }

    private static string GetError(string result)
    {
        if (result.Length == 0)
        {
            // Empty text counts as an error.
            return "EmptyResponse";
        }

        try
        {
            int error = 0;
            string reason = null;

            JsonReader jsonReader = new JsonReader(result);
            // Every token is scanned, so "err" and "reason" are found at any nesting depth and the
            // last occurrence wins. A reply without "err" leaves error at 0 and counts as success.
            // Example: {"err":3,"reason":"x"} returns "x", and {"err":0} returns an empty string.
            while (jsonReader.Read())
            {
                if (JsonUtil.IsPropertyName(jsonReader, "err") == true)
                {
                    error = JsonUtil.GetValueInt(jsonReader);

                }
                else if (JsonUtil.IsPropertyName(jsonReader, "reason") == true)
                {
                    reason = JsonUtil.GetValue(jsonReader);
                }
            }
            jsonReader.Close();

            if (error == 0)
            {
                return string.Empty;
            }
            return reason;

        }
        catch (Exception)
        {
            // Text that is not valid JSON is reported as an error with this reason.
            return "Invalid Response";
        }
    }

    // 만료된 코스튬 삭제
    private static void ExpiredCostumeCheck(string data)
    {
        // This runs on every game-packet reply, error replies included, before the session and
        // error checks.
        // A reply that is not a JSON object (plain text, an array) carries no common part.
        NetworkCommonPacket _networkCommonPacket = null;
        try
        {
            _networkCommonPacket = JsonMapper.ToObject<NetworkCommonPacket>(data);
        }
        catch (JsonException)
        {
        }
        if (_networkCommonPacket != null)
        {
            _networkCommonPacket.PacketSetting();
            _networkCommonPacket = null;
        }

    }

    private string Decode(string param)
    {
        return CryptUtil.PacketDecode(param);
    }

    public static byte[] Decompress(byte[] bin, int size)
    {
        // Returns bin unchanged when Snappy throws, so input that is not Snappy data passes
        // through; size is the number of bytes of bin to read.
        Snappy.Sharp.SnappyDecompressor decompressor = new Snappy.Sharp.SnappyDecompressor();
        try
        {
            return decompressor.Decompress(bin, 0, size);
        }
        catch (System.Exception)
        {
        }
        return bin;
    }

}
