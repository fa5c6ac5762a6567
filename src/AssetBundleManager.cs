/*
 * Downloads zipped asset bundles over HTTP with resume and retry, unpacks them into a bundle
 * folder under persistent data, and keeps a registry of bundles for asset lookup. DownloadBundle
 * packs the caller's callbacks into an AssetBundleDownloadData and starts DownloadRoutine. That
 * routine streams the archive to disk, runs Unzip, then reports success or shows a popup whose
 * retry path re-runs it from retryData_. LoadAssetBundleFromFile registers names in
 * assetBundleInfoList_, and LoadDynamicAssetBundles later loads the dynamic entries that match a
 * level. The obsolete-member warning 618 is silenced throughout.
 */
#pragma warning disable 618

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using BestHTTP;

public class AssetBundleManager : GlobalReferencingMonoBehaviour<AssetBundleManager>
{
    /// <summary>
    /// Completion callbacks receive the bundle URL after a download or unzip; load callbacks
    /// receive an empty string on success or the WWW error text on failure.
    /// </summary>
    public delegate void DelegateOnCompleteEvent(string result);
    public delegate void DelegateOnFailedEvent(string error);
    public delegate void DelegateOnProgressEvent(float progress);

    /// <summary>
    /// Holds everything one download needs, so a failed run can be cloned into retryData_ and
    /// started again with the same URL and callbacks.
    /// </summary>
    private class AssetBundleDownloadData : ICloneable
    {
        public WWWData wwwData;
        public DelegateOnCompleteEvent OnCompleteDownloadBundle;
        public DelegateOnCompleteEvent OnCompleteUnzipBundle;
        public DelegateOnProgressEvent OnProgressDownloadBundle;
        public DelegateOnFailedEvent OnFailedDownloadBundle;

        /// <summary>
        /// Copies wwwData through its own Clone but shares the delegate references, so the retry
        /// copy still calls the same listeners.
        /// </summary>
        public object Clone()
        {
            return new AssetBundleDownloadData()
            {
                wwwData = (WWWData)wwwData.Clone(),
                OnCompleteDownloadBundle = OnCompleteDownloadBundle,
                OnCompleteUnzipBundle = OnCompleteUnzipBundle,
                OnProgressDownloadBundle = OnProgressDownloadBundle,
                OnFailedDownloadBundle = OnFailedDownloadBundle,
            };
        }
    }

    /// <summary>
    /// Clone of the last failed download; RetryDownload reads it, so a failed DownloadRoutine must
    /// have set it before a retry is triggered.
    /// </summary>
    private AssetBundleDownloadData retryData_ = null;
    /// <summary>
    /// Every bundle registered by LoadAssetBundleFromFile, in registration order; lookups return
    /// the first match, and entries are only unloaded here, never removed.
    /// </summary>
    private List<AssetBundleInfo> assetBundleInfoList_ = new List<AssetBundleInfo>();
    /// <summary>
    /// Time of the last request send or progress event; the OnProgress callback and the wait loop
    /// in DownloadRoutine share it to detect a transfer stalled for 10 seconds.
    /// </summary>
    private float timeStamp_ = 0f;

#region Method_MonoBehaviour
    void Start()
    {
        // Clears Unity's built-in bundle cache at startup; the bundles here are read from files in
        // the bundle folder instead.
        Caching.CleanCache();
    }

    void OnDestroy()
    {
        // Releases every registered bundle when this component is destroyed; the registry list
        // itself is left as is.
        UnloadAll();
    }
#endregion

#region Method
    // 번들파일 다운로드
    public void DownloadBundle(string path, DelegateOnCompleteEvent onCompleteDownload, DelegateOnCompleteEvent onCompleteUnzip, DelegateOnProgressEvent onProgressDownload, DelegateOnFailedEvent onFailedDownload)
    {
        // A fresh WWWData starts not failed and with no WWW object; the coroutine is started by
        // name with this record as its single argument.
        AssetBundleDownloadData downloadData = new AssetBundleDownloadData();
        downloadData.OnCompleteDownloadBundle = onCompleteDownload;
        downloadData.OnCompleteUnzipBundle = onCompleteUnzip;
        downloadData.OnProgressDownloadBundle = onProgressDownload;
        downloadData.OnFailedDownloadBundle = onFailedDownload;
        downloadData.wwwData = new WWWData();
        downloadData.wwwData.www = null;
        downloadData.wwwData.failed = false;
        downloadData.wwwData.url = path;
        StartCoroutine("DownloadRoutine", downloadData);
    }

    // 번들파일 로드
    public void LoadAssetBundleFromFile(string assetBundleName, DelegateOnCompleteEvent onCompleteLoadAssetBundle)
    {
        AssetBundleInfo assetBundleInfo = new AssetBundleInfo();
        assetBundleInfo.path = assetBundleName;
        // The path is assigned before IsStatic is asked. Only static bundles are opened here, from
        // the local bundle folder; dynamic ones are registered empty and filled later by
        // LoadDynamicAssetBundles_Routine.
        if(assetBundleInfo.IsStatic())
        {
            string assetBundleFileName = string.Format("{0}{1}", GetBundleLocalPath(), assetBundleName);
            AssetBundle assetBundle = AssetBundle.CreateFromFile(assetBundleFileName);
            assetBundleInfo.SetAssetBundle(assetBundle);
        }

        // Every name is added even if it is already present, so loading the same name twice leaves
        // two entries.
        assetBundleInfoList_.Add(assetBundleInfo);
        // The callback runs synchronously, before this method returns, and always receives an
        // empty string.
        onCompleteLoadAssetBundle(string.Empty);
    }

    // 번들파일에서 Asset 로드
    public T FindAndLoadAsset<T>(string path) where T : UnityEngine.Object
    {
        // Asks each bundle in registration order and returns the first non-null asset; default(T)
        // is null when no bundle has it.
        for (int i = 0; i < assetBundleInfoList_.Count; ++i)
        {
            AssetBundleInfo info = assetBundleInfoList_[i];
            T asset = info.LoadAsset<T>(path);
            if (asset != null) 
            { 
                return asset; 
            }
        }

        return default(T);
    }

    public void UnloadAll()
    {
        // Unloads each entry but keeps it in the list, so FindAssetBundle can still return it
        // afterwards.
        for (int i = 0; i < assetBundleInfoList_.Count; ++i)
        {
            AssetBundleInfo info = assetBundleInfoList_[i];
            info.Unload();
        }
    }

    // 다이나믹 번들은 날려버리고 로딩중에 쓰던 번들은 그대로 놔두는 함수
    public void UnloadAllDynamicAssetBundles()
    {
        for (int i = 0; i < assetBundleInfoList_.Count; ++i)
        {
            AssetBundleInfo info = assetBundleInfoList_[i];
            
            // Static bundles, which LoadAssetBundleFromFile opened, stay loaded.
            if(info.IsDynamic())
            {
                info.Unload();
            }
        }
    }

    /// <summary>
    /// ex) file_path = "monster/mob_accursed_wraithA/body00/mob_accursed_wraithA.unity3d"
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public AssetBundleInfo FindMonsterAssetBundle(string path)
    {
        // For the example path this looks up "monster_01" with substring matching, so any
        // registered path that contains that name matches.
        string bundleName = GetMonsterBundleName(path);
        return FindAssetBundle(bundleName);
    }

    // 번들 찾기
    public AssetBundleInfo FindAssetBundle(string bundleName, bool isCompare = false)
    {
        // With isCompare the path must equal bundleName exactly; otherwise any path containing it
        // matches, for example "scene_fire" matches "bundle/scene_fire.unity3d". The first match
        // in registration order is returned, or null when there is none.
        for(int i = 0; i < assetBundleInfoList_.Count; ++i)
        {
            AssetBundleInfo info = assetBundleInfoList_[i];
            
            // 인자 값이 동일한지 체크
            if(isCompare)
            {
                if(info.path == bundleName)
                {
                    return info;
                }
            }
            else
            {
                if(info.path.Contains(bundleName))
                {
                    return info;
                }
            }
        }
        return null;
    }

    // 마을 배경 번들 다운받기
    public void LoadDynamicAssetBundles(string levelName, DelegateOnCompleteEvent onCompleteLoadDynamicAssetBundle)
    {
        // Starts the loading coroutine and returns at once; the callback reports the result later.
        StartCoroutine(LoadDynamicAssetBundles_Routine(levelName, onCompleteLoadDynamicAssetBundle));
    }
    #endregion

#region Method_Private
    private IEnumerator LoadDynamicAssetBundles_Routine(string levelName, DelegateOnCompleteEvent onCompleteLoadDynamicAssetBundle)
    {
        // An unrecognised level name yields an empty bundle name, and the routine then logs and
        // stops without calling the callback.
        string bundleName = GetBundleNameFromLevelName(levelName);

        if (string.IsNullOrEmpty(bundleName))
        {
            Debug.LogError("[ERROR] CANNOT FIND VALID BUNDLE NAME!!!!");
            yield break;
        }

        for (int i = 0; i < assetBundleInfoList_.Count; ++i)
        {
            AssetBundleInfo info = assetBundleInfoList_[i];
            
            // Only dynamic entries whose lowercased path contains the bundle name are loaded, for
            // example every entry with "scene_hell" in its path for a level named "Hell_01".
            if(info.IsStatic())
            {
                continue;
            }
            
            if(string.IsNullOrEmpty(bundleName) == false)
            {
                string path = info.path.ToLower();
                if(path.Contains(bundleName) == false)
                {
                    continue;
                }
            }
            
            // Waits frame by frame until Unity's caching system reports ready before opening the
            // next bundle.
            while (!Caching.ready)
            {
                yield return null;
            }

            using (WWW www = new WWW("file:///" + GetBundleLocalPath() + Path.GetFileName(info.path)))
            {
                yield return www;
                if(www.isDone && string.IsNullOrEmpty(www.error))
                {
                    // A successful load stores the bundle on the entry, and the loop moves on to
                    // the next matching entry.
                    info.assetBundle = www.assetBundle;
                }
                else
                {
                    // The first failure reports the WWW error text and ends the routine, so later
                    // matching bundles are not loaded.
                    if (onCompleteLoadDynamicAssetBundle != null) {
                        onCompleteLoadDynamicAssetBundle(www.error);
                        onCompleteLoadDynamicAssetBundle = null;
                    }
                    yield break;
                }
            }
        }

        // Reached only when every matching entry has loaded, including when none matched; the
        // callback then receives an empty string.
        if (onCompleteLoadDynamicAssetBundle != null) {
            onCompleteLoadDynamicAssetBundle(string.Empty);
            onCompleteLoadDynamicAssetBundle = null;
        }
    }

    /// <summary>
    /// Called by name from the failure popup; Invoke runs RetryDownload 0.1 seconds later instead
    /// of inside the popup's own call.
    /// </summary>
    private void onRetry()
    {
        // call RetryDownload on UI event

        Invoke("RetryDownload", 0.1f);
    }

    private void RetryDownload()
    {
        // Clears the failed flag on the stored clone and reports zero progress before restarting.
        // The partial file on disk is kept, so the new run resumes from its size.
        retryData_.wwwData.failed = false;

        if (retryData_.OnProgressDownloadBundle != null) {
            retryData_.OnProgressDownloadBundle(0.0f);
        }

        StartCoroutine("DownloadRoutine", retryData_);
    }

    //2019-03-18 BestHTTP 다운로드
    private IEnumerator DownloadRoutine(AssetBundleDownloadData downloadData)
    {
        // wwwData is shared with Unzip and read after the loop; its failed flag and failedReason
        // decide the outcome.
        WWWData wwwData = downloadData.wwwData;
        // A value of 3 allows three retries after the first attempt. Each failure decrements it to
        // 2, 1, then 0 and continues; the fourth failure takes it to -1 and stops, so at most four
        // requests are made.
        int retryCount = 3;
        // The server file and the local file both use the URL's file name with a .zip extension;
        // for example, bundle/scene_fire.unity3d becomes scene_fire.zip.
        string filename = Path.ChangeExtension(Path.GetFileName(wwwData.url), "zip"); 
        string outputFilePath = GetBundleLocalPath();
        // When successMethod is set, it is inserted between the bundle folder and the file name.
        if (string.IsNullOrEmpty(wwwData.successMethod) == false)
        {
            outputFilePath += wwwData.successMethod;
        }
        outputFilePath += filename;

        while (true)
        {
            // The size of any partial file becomes the resume offset. The range header below
            // requests bytes from there, and a non-empty file makes the first write choose between
            // overwriting and appending.
            long length = GetFileSize(outputFilePath);
            bool retry = false;
            bool overwrite = length > 0;
        
            try
            {
                // A zero-length leftover is removed. GetFileSize also returns 0 for a missing
                // file, so both cases start a fresh download.
                if(length == 0 && File.Exists(outputFilePath))
                {
                    File.Delete(outputFilePath);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                // Any exception here is treated as a full disk and ends the loop without sending a
                // request.
                wwwData.failedReason = WWWData.FailedReason.DiskFull;
                break;
            }

            // The random t parameter gives every attempt a different URL, while the requested path
            // keeps the .zip extension.
            string uriString = Path.ChangeExtension(wwwData.url, "zip") + "?t=" + CommonUtil.GetRandomInt();
            Debug.Log("[CDN] " + uriString);
            HTTPRequest request = new HTTPRequest(new Uri(uriString), (req, resp) =>
                {
                    // Runs when streamed fragments arrive; an empty fragment list or an
                    // unsuccessful response writes nothing.
                    if (req != null && resp != null)
                    {
                        List<byte[]> fragments = resp.GetStreamedFragments();
                        if (fragments == null || fragments.Count == 0) return;
                        if (!resp.IsSuccess) return;
                    
                        FileStream fs = null;
                        try
                        {
                            // If a partial file existed but the server did not answer 206 Partial
                            // Content, the body is the whole file, so the file is recreated;
                            // otherwise bytes are appended. overwrite is then cleared so that
                            // later batches always append.
                            fs = new FileStream(outputFilePath, (overwrite && resp.StatusCode != 206) ? FileMode.Create : FileMode.Append);
                            overwrite = false;
                            for (int i = 0; i < fragments.Count; ++i)
                            {
                                byte[] newVal = fragments[i];
                                if (newVal != null)
                                {
                                    fs.Write(newVal, 0, newVal.Length);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e.ToString());
                            // A write failure aborts the request; a disk-full message sets
                            // failedReason, and any other error sets failed.
                            req.Abort();
                            
                            if (IsDiskFull(e))
                            {
                                wwwData.failedReason = WWWData.FailedReason.DiskFull;
                            }
                            else
                            {
                                wwwData.failed = true;
                            }
                        }
                        finally
                        {
                            if (fs != null)
                            {
                                fs.Close();
                            }
                        }
                    }
                });
            // Requests bytes from the current file size onward; with no partial file the offset is
            // 0.
            request.SetRangeHeader((int)length);
            request.ConnectTimeout = TimeSpan.FromSeconds(10);
            // Streaming hands the body over in 1 MB fragments, which the callback above writes to
            // the file.
            request.UseStreaming = true;
            request.StreamFragmentSize = 1 * 1024 * 1024; // 1 megabyte
            request.DisableCache = true; // already saving to a file, so turn off caching
            // Each progress event forwards downloaded/len (3 MB of 12 MB reports 0.25) and
            // refreshes timeStamp_, so the stall check below starts counting again.
            request.OnProgress = (req, downloaded, len) =>
            {
                if (req != null && req.State == HTTPRequestStates.Processing) {
                    float progress = (float)downloaded / (float)len;
                    
                    if (downloadData.OnProgressDownloadBundle != null) {
                        downloadData.OnProgressDownloadBundle(progress);
                    }
                }
                
                timeStamp_ = Time.time;
            };
            request.Send();
        
            timeStamp_ = Time.time;
            // Polls once per frame while the request is pending; if no progress event arrives for
            // 10 seconds, the request is aborted and left to the outcome checks below.
            while (request.State == HTTPRequestStates.Initial ||
                  request.State == HTTPRequestStates.Processing ||
                  request.State == HTTPRequestStates.Queued)
            {
                if( (Time.time - timeStamp_) < 10f )
                {
                    yield return null;
                }
                else
                {
                    request.Abort();
                    break;
                }                
            }

            // A finished, successful response counts as complete and is reported as full progress.
            if (request.State == HTTPRequestStates.Finished && request.Response != null && 
                request.Response.IsSuccess)
            {
                if (downloadData.OnProgressDownloadBundle != null)
                {
                    downloadData.OnProgressDownloadBundle(1.0f);
                }
            }
            else if(request.State == HTTPRequestStates.Error)
            {
                // An error state is retried when no partial file existed or when this attempt
                // received bytes. An error on a resume attempt that received nothing leaves retry
                // false and drops through to the exit.
                if(length == 0 || request.DownloadLength > 0)
                {
                    retry = true;
                    wwwData.failed = true;
                }
            }
            else if(request.Response == null || request.Response.StatusCode != 416)
            {
                // Any other outcome, such as an aborted or unsuccessful request, is retried. The
                // exception is a 416 answer, which a range starting at the end of a complete local
                // file receives; that case is handled as a finished download.
                retry = true;
                wwwData.failed = true;
            }

            if(retry)
            {
                // failed is cleared before each retry, so only the final attempt's result remains.
                if(--retryCount >= 0)
                {
                    wwwData.failed = false;
                    Debug.Log("[PATCH] RETRY " + retryCount);
                    continue;
                }
            }

            break;
        }

        // From here on, wwwData.failed holds the final result of the download loop.
        if (!wwwData.failed)
        {
            // Progress 100% for cover progress lag
            if (downloadData.OnProgressDownloadBundle != null) {
                downloadData.OnProgressDownloadBundle(1.0f);
            }
            // Waits one frame after reporting 100% before calling the download callback and
            // unzipping.
            yield return null;

            // Send save data.
            if (downloadData.OnCompleteDownloadBundle != null)
            {
                // After this callback, Unzip runs as a nested coroutine and can set failed or
                // failedReason on the same wwwData, which the check below reads.
                downloadData.OnCompleteDownloadBundle(wwwData.url);
            }

            // Unzip
            yield return StartCoroutine(Unzip(outputFilePath, wwwData));
        }   // if (!wwwData.failed)

        if (!wwwData.failed)
        {
            if (downloadData.OnCompleteUnzipBundle != null)
            {
                downloadData.OnCompleteUnzipBundle(wwwData.url);
            }
        }
        else
        {
            // save parameters to data_ to enable retry
            retryData_ = (AssetBundleDownloadData)downloadData.Clone();

            // retryData_ was copied while OnFailedDownloadBundle was still set, so a retried run
            // still reports failure to the same listener. A full disk offers only Quit; other
            // failures offer onRetry or LoadTitle, passed by method name along with this
            // gameObject.
            if (wwwData.failedReason == WWWData.FailedReason.DiskFull)
            {
                PopupUI.instance.ShowOk(Localization.Localize("PATCH7"), this.gameObject, "Quit");
            }
            else
            {
                PopupUI.instance.ShowOkCancel(Localization.Localize("PATCH4"), this.gameObject, "onRetry", "LoadTitle");
            }

            // notify failure to caller
            if (downloadData.OnFailedDownloadBundle != null) {
                // The failure callback receives an empty string and is then cleared on this
                // record, so it fires once per run.
                downloadData.OnFailedDownloadBundle(string.Empty);
                downloadData.OnFailedDownloadBundle = null;
            }
        }

        
    }

    public static bool IsTryAgain(Exception e)
    {
        // Only an exception whose base exception is exactly SocketException can qualify; derived
        // types fail this exact type comparison.
        if ( e.GetBaseException().GetType() != typeof(System.Net.Sockets.SocketException) ) {
            return false;
        }

        System.Net.Sockets.SocketException se = (System.Net.Sockets.SocketException)e.GetBaseException();

        Debug.Log((System.Net.Sockets.SocketError)se.ErrorCode);
        // Returns true for TryAgain, WouldBlock, IOPending or 0x2747, and false for every other
        // socket error code.
        if ( se.ErrorCode == (int)System.Net.Sockets.SocketError.TryAgain ||
             se.ErrorCode == (int)System.Net.Sockets.SocketError.WouldBlock ||
             se.ErrorCode == (int)System.Net.Sockets.SocketError.IOPending ||
             se.ErrorCode == 0x2747 /*WSAENOBUFS*/ ) {
            return true;
        }

        return false;
    }

    public static bool IsDiskFull(Exception e)
    {
        // Matches against the exception's full text, including its message and stack trace, so the
        // result depends on the runtime's wording "Disk full".
        return (e.ToString().Contains("Disk full"));
    }

    public static long GetFileSize(string filename)
    {
        // Returns 0 both for a missing file and for an empty one; DownloadRoutine treats both as
        // having no partial download.
        long length = 0;
        if(File.Exists(filename))
        {
            using(FileStream fs = File.OpenRead(filename))
            {
                length = fs.Length;
                fs.Close();
            }
        }
        return length;
    }
    
    public static string GetEffectBundleName(string path)
    {
        // For "Assets/1 Project/fire/fx.prefab" the second segment is "1 Project", so the result
        // is "effect_fire"; any other layout, or fewer than three segments, gives "effect_etc".
        string[] splits = path.Split('/');
        string bundleName = "etc";

        if (splits.Length > 2)
        {
            string split1 = splits[1];
            if (split1.Equals("1 Project"))
            {
                bundleName = splits[2];
            }
        }

        return string.Format("effect_{0}", bundleName);
    }

    /// <summary>
    /// ex) path = "monster/mob_accursed_wraithA/body00/mob_accursed_wraithA.unity3d"
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetMonsterBundleName(string path)
    {
        // remove first folder name("monster" text)
        int firstIndex = path.IndexOf('/');
        string folderAfterMonster = "";
        // Without a slash the whole path is kept and is not lowercased here, so "mob_" must
        // already be lowercase to match below.
        if(firstIndex < 0)
        {
            folderAfterMonster = path;
        }
        else
        {
            folderAfterMonster = path.Substring(firstIndex + 1).ToLower();          //  "mob_accursed_wraithA/body00/mob_accursed_wraithA.unity3d"
        }

        // 앞에 mob_ 는 잘라버린다.
        char monChar;
        if (folderAfterMonster.StartsWith("mob_"))
        {
            folderAfterMonster = folderAfterMonster.Substring(4).ToLower();
            // The second character picks the group, or the first when only one character is left;
            // in the example, "accursed_wraitha" gives 'c'.
            monChar = (folderAfterMonster.Length > 1) ? folderAfterMonster[1] : folderAfterMonster[0];      // 몬스터에 3글자 이하인건 없는 전제, 예전에는 3글자 이하인게 있었으나 손을 봤음.
            // Characters below 'a', such as digits or '_', fall into the last group.
            if(monChar < 'a')
            {
                monChar = 'z';
            }
        }
        else
        {
            // Names without the "mob_" prefix also fall into the last group.
            monChar = 'z';
        }

        // Groups letters in threes: 'c' gives 2/3+1 = 1, "monster_01", and 'z' gives 25/3+1 = 9,
        // "monster_09". The format pads the number to two digits.
        return string.Format("monster_{0:00}", (monChar - 'a') / 3 + 1);
    }

    public static string GetBundleLocalPath()
    {
        // Always ends with a slash and creates the folder on demand, so callers append a file name
        // directly.
        string localPath = Application.persistentDataPath + "/bundle/";
        if(Directory.Exists(localPath) == false)
        {
            Directory.CreateDirectory(localPath);
        }
        return localPath;
    }
    
    public static bool IsExist(string url)
    {
        // Checks only that a file with the URL's file name exists in the bundle folder, not what
        // it contains.
        string filepath = GetBundleLocalPath() + Path.GetFileName(url);
        return File.Exists(filepath);
    }

    public static bool IsExist(string url, string simple_hash, long file_size)
    {
        // Here url is a path relative to the bundle folder. Both the GetSimpleMD5 result, computed
        // with 524288 as its second argument, and the file size must match.
        string filepath = GetBundleLocalPath() + url;
        return ( simple_hash.Equals(AssetBundleInfo.GetSimpleMD5(filepath, 524288)) &&
            file_size.Equals(AssetBundleInfo.GetFileSize(filepath)) );
    }

    public static bool IsExist(string url, string hash, string simple_hash, long file_size) 
    {
        string filepath = GetBundleLocalPath() + url;

        // With a simple hash, the full hash cached in PlayerPrefs must be absent or equal to hash,
        // and then the quick hash-and-size check decides. Without a simple hash, the full MD5 of
        // the file is compared.
        if (!string.IsNullOrEmpty(simple_hash))
        {
            string cached_md5 = GetCachedMD5(url);

            return ( (string.IsNullOrEmpty(cached_md5) || cached_md5.Equals(hash)) && 
                IsExist(url, simple_hash, file_size) );
        }

        return hash == AssetBundleInfo.GetMD5(filepath);   
    }

    public static void SetCachedMD5(string url, string hash)
    {
        // Both the key, built from the file name only, and the stored hash are AES-encrypted
        // through CryptUtil. Files with the same name in different folders therefore share one
        // entry.
        string key = CryptUtil.AESEncrypt(Path.GetFileName(url));
        PlayerPrefs.SetString(key, CryptUtil.AESEncrypt(hash));
    }

    private static string GetFilenameFromPath(string path)
    {
        // Returns the text after the last '/', or the whole path when there is none; for
        // "a/b/c.zip" that is "c.zip".
        int index = path.LastIndexOf("/");
        if (index < 0)
        {
            return path;
        }
        else
        {
            string filename = path.Substring(index + 1);
            return filename;
        }
    }

    private static string GetBundleNameFromLevelName(string levelName)
    {
        // The checks run in this order and the first match wins, so "raid_fire" gives "scene_raid"
        // because raid is tested before fire.
        string levelNameLower = levelName.ToLower();
        if (levelNameLower.Contains("hell"))
            return "scene_hell";
        
        if (levelNameLower.Contains("event"))
            return "scene_event";
        
        if (levelNameLower.Contains("daily"))
            return "scene_daily";
        
        if (levelNameLower.Contains("human"))
            return "scene_human";

        if (levelNameLower.Contains("etc"))
            return "scene_etc";
        
        if (levelNameLower.Contains("tutorial"))
            return "scene_tutorial";
        
        if (levelNameLower.Contains("raid"))
            return "scene_raid";

        // A name containing "land" maps to a scene only together with one of these five region
        // names; otherwise the remaining checks continue.
        if (levelNameLower.Contains("land"))
        {
            if (levelNameLower.Contains("reclaimed"))
            {
                return "scene_reclaimed";
            }
            if (levelNameLower.Contains("marshy"))
            {
                return "scene_marshy";
            }
            if (levelNameLower.Contains("fortress"))
            {
               return "scene_fortress";
            }
            if (levelNameLower.Contains("volcano"))
            {
                return "scene_volcano";
            }
            if (levelNameLower.Contains("crystal"))
            {
                return "scene_crystal";
            }
        }
        if (levelNameLower.Contains("legend"))
            return "scene_legend";
        
        if (levelNameLower.Contains("boss"))
            return "scene_boss";

        if (levelNameLower.Contains("survivor"))
            return "scene_survivor";
        
        if (levelNameLower.Contains("pvp"))
            return "scene_pvp";
        
        if (levelNameLower.Contains("dark"))
            return "scene_dark";

        if (levelNameLower.Contains("fire"))
            return "scene_fire";

        if (levelNameLower.Contains("nature"))
            return "scene_nature";

        if (levelNameLower.Contains("star"))
            return "scene_star";

        if (levelNameLower.Contains("water"))
            return "scene_water";

        if (levelNameLower.Contains("guild"))
            return "scene_guild";
        
        if (levelNameLower.Contains("dimension"))
            return "scene_dimension";
        
        if (levelNameLower.Contains("undertemple"))
            return "scene_undertemple";

        if (levelNameLower.Contains("heaven"))
            return "scene_heaven";

        if (levelNameLower.Contains("crack"))
            return "scene_crack";
        
        if (levelNameLower.Contains("orient"))
            return "scene_orient";

        if (levelNameLower.Contains("sahyungsu"))
            return "scene_sahyungsu";
        
        if (levelNameLower.Contains("heukryung"))
            return "scene_heukryung";
        
        if (levelNameLower.Contains("ordeal"))
            return "scene_ordeal";
        
        if (levelNameLower.Contains("defense"))
            return "scene_defense";

        // When nothing matches, an empty string is returned, which LoadDynamicAssetBundles_Routine
        // treats as an error.
        return string.Empty;
    }
    
    /// <summary>
    /// Closes the writer, then the zip stream, then the underlying file, nulling each reference
    /// through ref, and finally deletes file. Passing an empty string keeps the archive on disk.
    /// </summary>
    private static void ReleaseStreamers(string file, ref FileStream fileStream, ref ZipInputStream zipStream, ref FileStream writerStream)
    {
        if (writerStream != null)
        {
            writerStream.Close();
            writerStream.Dispose();
            writerStream = null;
        }
        if (zipStream != null)
        {
            zipStream.Close();
            zipStream.Dispose();
            zipStream = null;
        }
        if (fileStream != null)
        {
            fileStream.Close();
            fileStream.Dispose();
            fileStream = null;
        }
        if (!string.IsNullOrEmpty(file) && File.Exists(file))
        {
            File.Delete(file);
        }
    }

    private static IEnumerator Unzip(string file, WWWData data_)
    {
        FileStream fileStreamReaer = null;
        FileStream fileStreamWriter = null;
        ZipInputStream zipStreamer = null;
        ZipEntry entry = null;

        Debug.Log("[UNZIP] " + file);

        try
        {
            fileStreamReaer = new FileStream(file, FileMode.Open);
            zipStreamer = new ZipInputStream(fileStreamReaer);
            entry = zipStreamer.GetNextEntry();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            // If the archive can't be opened or its first entry can't be read, the download is
            // marked failed and the archive is deleted.
            data_.failed = true;
            ReleaseStreamers(file, ref fileStreamReaer, ref zipStreamer, ref fileStreamWriter);
            yield break;
        }

        // Handles one entry per frame; GetNextEntry returns null after the last one.
        while (entry != null)
        {
            string outputFolder = GetBundleLocalPath();
            string assetBundleFileName = outputFolder + entry.Name;

            // Entries whose name contains ".mp4" go into the movie folder under the bundle folder,
            // which is created if missing.
            if(assetBundleFileName.Contains(".mp4"))
            {
                DirectoryInfo dir = new DirectoryInfo(GetBundleLocalPath() + AssetBundleLoader.assetMoviePath);
                if(dir.Exists == false)
                {
                    dir.Create();
                }
                outputFolder = GetBundleLocalPath() + AssetBundleLoader.assetMoviePath;
                assetBundleFileName = GetBundleLocalPath() + AssetBundleLoader.assetMoviePath + entry.Name;
            }

            // Rejects entries that resolve outside the target folder, such as "../x.unity3d"; the
            // whole unzip then fails and the archive is deleted.
            if (!IsInsideFolder(assetBundleFileName, outputFolder))
            {
                Debug.LogError("[UNZIP] invalid entry name: " + entry.Name);
                data_.failed = true;
                ReleaseStreamers(file, ref fileStreamReaer, ref zipStreamer, ref fileStreamWriter);
                yield break;
            }
            
            // An existing file with the same name is replaced.
            if(File.Exists(assetBundleFileName))
            {
                File.Delete(assetBundleFileName);
            }

            try
            {
                using(fileStreamWriter = File.Create(assetBundleFileName))
                {
                    // Copies the current entry in 81920-byte chunks; Read returns 0 at the end of
                    // that entry, not at the end of the archive.
                    int size = 81920;
                    byte[] data = new byte[size];

                    while (true)
                    {
                        size = zipStreamer.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fileStreamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    data = null;

                    fileStreamWriter.Flush();
                    fileStreamWriter.Close();
                }
                // The using block has already disposed the writer; nulling it keeps
                // ReleaseStreamers from closing it a second time.
                fileStreamWriter = null;

                entry = zipStreamer.GetNextEntry();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                // A full disk sets failedReason and keeps the archive by passing an empty file
                // name; any other error sets failed and deletes the archive.
                if (IsDiskFull(e))
                {
                    data_.failedReason = WWWData.FailedReason.DiskFull;
                    ReleaseStreamers(string.Empty, ref fileStreamReaer, ref zipStreamer, ref fileStreamWriter);
                }
                else
                {
                    data_.failed = true;
                    ReleaseStreamers(file, ref fileStreamReaer, ref zipStreamer, ref fileStreamWriter);
                }
                yield break;
            }
            yield return null;
        }

        // Once every entry is written, the streams are closed and the archive is deleted.
        ReleaseStreamers(file, ref fileStreamReaer, ref zipStreamer, ref fileStreamWriter);
    }

    private static bool IsInsideFolder(string filePath, string folder)
    {
        // Both paths are made absolute, and the folder gets a trailing separator so "/bundle"
        // cannot match "/bundle2/x"; the length check rejects the folder itself.
        string fullFolder = Path.GetFullPath(folder);
        if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
            !fullFolder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            fullFolder += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(fullFolder, StringComparison.Ordinal) && fullPath.Length > fullFolder.Length;
    }

    private static string GetCachedMD5(string url)
    {
        string key = CryptUtil.AESEncrypt(Path.GetFileName(url));
        // Reads the entry that SetCachedMD5 wrote under the same encrypted file-name key and
        // decrypts it.
        return CryptUtil.AESDecrypt(PlayerPrefs.GetString(key, string.Empty));
    }
#endregion
}
