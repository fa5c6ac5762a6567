/*
 * Fetches the update list from the patch server, works out which asset bundles are missing
 * locally, asks the player to confirm the download size, and then hands the work to
 * PatchFileDownloader instances. StartPatch clears both file lists and requests the list. The
 * success callback parses it in a coroutine and then either shows the size prompt or calls
 * StartDownload directly. Each downloader fetches its missing files one by one, waits for them to
 * unzip, then loads every listed bundle. It reports back through private handlers that sum counts
 * across downloaders and forward them to the delegates the caller assigned; once every downloader
 * is Finished, leftover zip files are deleted.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace PatchSystem
{
	public class PatchDownloadManager : GlobalReferencingMonoBehaviour_Destroyable<PatchDownloadManager>
	{
		/// <summary>
		/// Callback shapes shared by the caller-facing events and the nested downloader: the int
		/// carries a file count, the float a download progress and the string a failure reason.
		/// </summary>
		public delegate void DelegateOnEvent (int value);

		public delegate void DelegateOnEventFailed (string value);

		public delegate void DelegateOnEventProgress (float value);

		public static readonly string PatchServerBaseURL = "http://patch.cdn.example/game";
		public static readonly string PatchServerURL     = PatchServerBaseURL + "/Android/";

		public static readonly string UpdateListFileName = "updatelist.txt";

		private static string _customBundlePath = string.Empty;
		/// <summary>
		/// Caller-supplied handlers, settable only through the write-only properties below. The
		/// private handlers further down invoke them without a null check, so they must be assigned
		/// before StartPatch.
		/// </summary>
		private DelegateOnEvent       _onEventPatchStart;
		private DelegateOnEvent       _onEventPatchEnd;
		private DelegateOnEvent       _onEventDownloadStart;
		private DelegateOnEvent       _onEventDownloadEnd;
		private DelegateOnEvent 	  _onEventOpenToonViewer;
		private DelegateOnEventProgress _onEventDownloadProgress;
		private DelegateOnEventFailed _onEventFailedDownload;

		/// <summary>
		/// Created by StartDownload and null until then, so IsFinishedAll and the summing handlers
		/// assume StartDownload has already run.
		/// </summary>
		private PatchFileDownloader[] _patchfileDownloader;

		/// <summary>
		/// Every entry read from the update list, in list order.
		/// </summary>
		private List<PatchFileInfo> _allFileList      = new List<PatchFileInfo>();
		/// <summary>
		/// The entries of _allFileList whose bundle was not found locally; these are the files to
		/// fetch.
		/// </summary>
		private List<PatchFileInfo> _downloadFileList = new List<PatchFileInfo>();

		public DelegateOnEvent OnEventPatchStart
		{
			set { _onEventPatchStart = value; }
		}

		public DelegateOnEvent OnEventPatchEnd
		{
			set { _onEventPatchEnd = value; }
		}

		public DelegateOnEvent OnEventDownloadStart
		{
			set { _onEventDownloadStart = value; }
		}

		public DelegateOnEvent OnEventDownloadEnd
		{
			set { _onEventDownloadEnd = value; }
		}

		public DelegateOnEvent OnEventOpenToonViewer
		{
			set { _onEventOpenToonViewer = value; }
		}

		public DelegateOnEventProgress OnEventDownloadProgress
		{
			set { _onEventDownloadProgress = value; }
		}

		public DelegateOnEventFailed OnEventFailedDownload
		{
			set { _onEventFailedDownload = value; }
		}

		public static string CustomBundlePath
		{
			get { return _customBundlePath; }
			set { _customBundlePath = value; }
		}

		/// <summary>
		/// Root URL the bundles live under. A non-empty CustomBundlePath replaces the default
		/// server, and the platform and versioned folder are appended either way; for example, a
		/// custom path "root" with bundle version 3 in a normal build gives
		/// root/Android/v3/Bundle/.
		/// </summary>
		public static string BundlePath
		{
			get
			{
				if ( string.IsNullOrEmpty( CustomBundlePath ) )
				{
					return PatchServerURL + DetailBundlePath;
				}

				return CustomBundlePath + "/Android/" + DetailBundlePath;
			}
		}

		/// <summary>
		/// Picks the versioned bundle folder. In the dev zone, Bundle_QA is used only when the
		/// QA_BUNDLE_ROUTE key is stored in PlayerPrefs; in other zones, only when IsHotfixBuild is
		/// true; every other case uses Bundle.
		/// </summary>
		static string DetailBundlePath
		{
			get
			{
				string retVal = string.Empty;
				if( PlatformPlugins.instance.isDevZone ) {
					if(PlayerPrefs.HasKey(CommonConst.QA_BUNDLE_ROUTE)) {
						retVal = "v" + PlatformPlugins.instance.GetBundleVersion() + "/Bundle_QA/";
					}
					else {
						retVal = "v" + PlatformPlugins.instance.GetBundleVersion() + "/Bundle/";
					}
				}
				else {	//	distZone
					if( PlatformPlugins.instance.IsHotfixBuild() ) {
                        //실기 QA버전은 Bundle_QA
                        retVal = "v" + PlatformPlugins.instance.GetBundleVersion() + "/Bundle_QA/";
                    }
					else {
						retVal = "v" + PlatformPlugins.instance.GetBundleVersion() + "/Bundle/";
					}
				}

				return retVal;
			}
		}

		/// <summary>
		/// Entry point. It clears the results of any earlier run so a repeated call does not add
		/// entries twice, then fetches the update list asynchronously.
		/// </summary>
		public void StartPatch()
		{
			_allFileList.Clear();
			_downloadFileList.Clear();

			GetPatchList();
		}

		/// <summary>
		/// True only when every downloader has reached State.Finished; with the single downloader
		/// created today, this is just that downloader's state.
		/// </summary>
		public bool IsFinishedAll()
		{
			for ( int i = 0; i < _patchfileDownloader.Length; i++ )
			{
				if ( _patchfileDownloader[i].currentState != PatchFileDownloader.State.Finished )
				{
					return false;
				}
			}

			return true;
		}

		private void GetPatchList()
		{
			// Uses PatchInfo.bundlePath, not BundlePath. The random query value makes every
			// request URL differ, so a cached copy of the list is not reused.
			string url = PatchInfo.bundlePath + UpdateListFileName + "?p=" + CommonUtil.GetRandomInt();

			// Results come back by method name, so onSuccessGetPatchList and onFailedGetPatchList
			// must keep these exact names.
			WWWUtil.instance.Get( url , gameObject, "onSuccessGetPatchList", "onFailedGetPatchList", true, false, true );
		}

		void onSuccessGetPatchList( string text )
		{
			StartCoroutine( ParsePatchListRoutine( text ) );
		}

		void onFailedGetPatchList( string text )
		{
			// Passes GetPatchList and LoadTitle by name as the popup's two choices, so those
			// method names must stay as they are.
			PopupUI.instance.ShowOkCancel( Localization.Localize( "ERROR1" ), gameObject, "GetPatchList", "LoadTitle"); 
		}

		/// <summary>
		/// Reads the list as a stream of JSON tokens. An object start begins a fresh PatchFileInfo,
		/// the named properties fill its fields, and the object end checks whether that bundle
		/// already exists locally and records it. A frame is yielded after each entry so a long
		/// list does not stall the game, which is why this runs as a coroutine.
		/// </summary>
		IEnumerator ParsePatchListRoutine( string text )
		{
			ProgressUI.instance.Show();

			yield return null;

			long total_zip_size = 0;
			var patchFileInfo = new PatchFileInfo();
			{
				JsonReader reader = new JsonReader( text );
				while ( reader.Read() )
				{
					if ( JsonUtil.IsObjectStartToken( reader ) )
					{
						patchFileInfo = new PatchFileInfo();
					}
					else if ( JsonUtil.IsObjectEndToken( reader ) )
					{
						// An entry is added to _downloadFileList only when
						// AssetBundleManager.IsExist rejects it, and only those entries count
						// towards the compressed size shown to the player.
						patchFileInfo.isExist = AssetBundleManager.IsExist( patchFileInfo.file, patchFileInfo.hash, patchFileInfo.simple_hash, patchFileInfo.file_size );
						_allFileList.Add( patchFileInfo );
						
						if ( !patchFileInfo.isExist )
						{
							_downloadFileList.Add( patchFileInfo );
							total_zip_size += patchFileInfo.zip_size;
						}
						yield return null;
					}
					else if ( JsonUtil.IsPropertyName( reader, "file" ) )
					{
						patchFileInfo.file = JsonUtil.GetValue( reader );
					}
					else if ( JsonUtil.IsPropertyName( reader, "hash" ) )
					{
						patchFileInfo.hash = JsonUtil.GetValue( reader );
					}
					else if ( JsonUtil.IsPropertyName( reader, "simple_hash" ) )
					{
						patchFileInfo.simple_hash = JsonUtil.GetValue( reader );
					}
					else if ( JsonUtil.IsPropertyName( reader, "file_size" ) )
					{
						patchFileInfo.file_size = JsonUtil.GetValueLong( reader );
					}
					else if ( JsonUtil.IsPropertyName( reader, "zip_size" ) )
					{
						patchFileInfo.zip_size = JsonUtil.GetValueLong( reader );
					}
				}
			}

			ProgressUI.instance.Hide();

			if ( _downloadFileList.Count > 0 )
			{
				int showLoadingMovieIndex = 0;
				// Fired only when something must be downloaded, and always with index 0.
				_onEventOpenToonViewer.Invoke( showLoadingMovieIndex );

				// Formats the byte total in KB and switches to MB at 1024 KB; for example,
				// 3,145,728 bytes gives 3072 KB, which becomes 3 MB.
				string memUnit = "KB";
				float cdnSize = total_zip_size / 1024f;
				if ( cdnSize >= 1024f )
				{
					memUnit = "MB";
					cdnSize = cdnSize / 1024f;
				}
				// StartDownload and Quit are passed by name as the popup's two choices.
				PopupUI.instance.ShowOkCancel( string.Format( Localization.Localize( "COMMON168" ), cdnSize, memUnit), gameObject, "StartDownload" , "Quit" ); 
			}
			else
			{
				// With nothing to download the prompt is skipped, but a downloader still starts so
				// every bundle gets loaded.
				StartDownload();
			}
		}

		private void StartDownload()
		{
			// Only one downloader is created, so divideList puts every file into list 0, and the
			// sums taken across downloaders equal that downloader's own counts.
			int downloadThreadCount = 1;

			var allFileListArray      = new List<PatchFileInfo>[downloadThreadCount];
			var downloadFileListArray = new List<PatchFileInfo>[downloadThreadCount];
			for ( int i = 0; i < downloadThreadCount; i++ )
			{
				allFileListArray[i] = new List<PatchFileInfo>();
				downloadFileListArray[i] = new List<PatchFileInfo>();
			}

			divideList( downloadThreadCount, _allFileList, allFileListArray );
			divideList( downloadThreadCount, _downloadFileList, downloadFileListArray );

			_patchfileDownloader = new PatchFileDownloader[downloadThreadCount];
			for ( int i = 0; i < _patchfileDownloader.Length; i++ )
			{
				_patchfileDownloader[i] = new PatchFileDownloader( i );

				// Handlers are wired before any Start call because Start can raise OnPatchStart,
				// or even reach OnPatchEnd when the list is empty, synchronously.
				_patchfileDownloader[i].OnPatchStart      = OnPatchStart;
				_patchfileDownloader[i].OnPatchEnd 		  = OnPatchEnd;
				_patchfileDownloader[i].OnDownloadStart   = OnDownloadStart;
				_patchfileDownloader[i].OnDownloadProgress   = OnDownloadProgress;
				_patchfileDownloader[i].OnDownloadEnd     = OnDownloadEnd;
				_patchfileDownloader[i].OnFailedDownload  = OnFailedDownload;
			}

			for ( int i = 0; i < _patchfileDownloader.Length; i++ )
			{
				_patchfileDownloader[i].Start( allFileListArray[i], downloadFileListArray[i] );
			}
		}

		/// <summary>
		/// Deals items out round-robin. With count 2, items 0, 2 and 4 go to target[0] and items 1
		/// and 3 to target[1]; count must be at least 1.
		/// </summary>
		private void divideList( int count, IList source, IList[] target )
		{
			for ( int j = 0; j < source.Count; ++j )
				target[j % count].Add( source[j] );
		}

		/// <summary>
		/// Removes downloaded archives from the local bundle folder. A file that cannot be deleted
		/// is skipped, so the rest are still removed.
		/// </summary>
		private void DeleteAllZipFiles()
		{
			var directory = new DirectoryInfo( AssetBundleManager.GetBundleLocalPath() );
			var fileInfos = directory.GetFiles( "*.zip" );
			foreach ( FileInfo fi in fileInfos )
			{
				try
				{
					fi.Delete();
				}
				catch ( System.Exception )
				{
				}
			}
		}

		/// <summary>
		/// Ignores its argument and reports the sum of every downloader's totalCount instead.
		/// </summary>
		private void OnPatchStart( int totalFileCount )
		{
			int total = 0;
			for ( int i = 0; i < _patchfileDownloader.Length; i++ )
			{
				total += _patchfileDownloader[i].totalCount;
			}
			_onEventPatchStart( total );
		}

		/// <summary>
		/// Zip files are removed only after the last downloader finishes; the event is forwarded
		/// either way.
		/// </summary>
		private void OnPatchEnd( int value )
		{
			if ( IsFinishedAll() )
			{
				DeleteAllZipFiles();
			}
			_onEventPatchEnd( value );
		}

		private void OnDownloadStart( int value )
		{
			_onEventDownloadStart( value );
		}

		private void OnDownloadProgress( float value )
		{
			_onEventDownloadProgress( value );
		}

		/// <summary>
		/// Reports the overall number of files started so far across all downloaders, rather than
		/// the per-downloader value passed in.
		/// </summary>
		private void OnDownloadEnd( int curFileCount )
		{
			int curCount = 0;
			for ( int i = 0; i < _patchfileDownloader.Length; i++ )
			{
				curCount += _patchfileDownloader[i].curCount;
			}
			_onEventDownloadEnd( curCount );
		}

		private void OnFailedDownload( string reason )
		{
			_onEventFailedDownload( reason );
		}

		/// <summary>
		/// Works through one share of the file lists in two phases. It first downloads the missing
		/// files one at a time in ascending size, then loads every file in its share as a bundle,
		/// moving through the State values until Finished.
		/// </summary>
		private class PatchFileDownloader
		{
			public enum State
			{
				Downloading,
				Unzipping,
				BundleLoading,
				Finished
			}

			private DelegateOnEvent       _onPatchStart;
			private DelegateOnEvent       _onPatchEnd;
			private DelegateOnEvent       _onDownloadStart;
			private DelegateOnEvent       _onDownloadEnd;
			private DelegateOnEventProgress _onDownloadProgress;
			private DelegateOnEventFailed _onFailedDownload;

			private List<PatchFileInfo> _allFileList;
			private List<PatchFileInfo> _downloadFileList;

			private State _currentState;

			private int _downloaderID;
			private int _totalCount;
			private int _curCount;
			private float _progress;

			/// <summary>
			/// Position in _downloadFileList. It runs one past the last index once every download
			/// has completed, which is what OnBundleUnziped checks.
			/// </summary>
			private int _currentDownloadFileListIndex = 0;

			public PatchFileDownloader( int ID )
			{
				_downloaderID = ID;
			}

			public DelegateOnEvent OnPatchStart
			{
				set { _onPatchStart = value; }
			}

			public DelegateOnEvent OnPatchEnd
			{
				set { _onPatchEnd = value; }
			}

			public DelegateOnEvent OnDownloadStart
			{
				set { _onDownloadStart = value; }
			}

			public DelegateOnEvent OnDownloadEnd
			{
				set { _onDownloadEnd = value; }
			}

			public DelegateOnEventProgress OnDownloadProgress
			{
				set { _onDownloadProgress = value; }
			}

			public DelegateOnEventFailed OnFailedDownload
			{
				set { _onFailedDownload = value; }
			}

			public State currentState
			{
				get { return _currentState; }
			}

			public int downloaderID
			{
				get { return _downloaderID; }
			}

			public int totalCount
			{
				get { return _totalCount; }
			}

			public int curCount
			{
				get { return _curCount; }
			}

			public float progress
			{
				get { return _progress; }
			}

			/// <summary>
			/// Sorts the caller's list in place so smaller files download first. With nothing to
			/// download, it goes straight to bundle loading and never raises OnPatchStart.
			/// </summary>
			public void Start( List<PatchFileInfo> allFileList, List<PatchFileInfo> downloadFileList )
			{
				_currentState         = State.Downloading;
				_allFileList          = allFileList;
				_downloadFileList     = downloadFileList;

				_totalCount = _downloadFileList.Count;
				if ( _totalCount > 0 )
				{
					if ( _onPatchStart != null ) _onPatchStart( _totalCount );
					_downloadFileList.Sort( ( PatchFileInfo v1, PatchFileInfo v2 ) => { return v1.file_size.CompareTo( v2.file_size ); } );
					_currentDownloadFileListIndex = 0;
					DownloadNextFile( _downloadFileList[_currentDownloadFileListIndex].hash );
				}
				else
				{
					LoadBundle();
				}
			}

			private void DownloadNextFile( string hash )
			{
				string url = PatchInfo.bundlePath + hash + ".zip";

				// One-based count of the file now being fetched, so index 0 reports 1.
				_curCount = _currentDownloadFileListIndex + 1;

				if ( _onDownloadStart != null ) _onDownloadStart( _curCount );
				// Download and unzip completion arrive as separate callbacks: the next download
				// begins on download, while unzip completion drives the move to loading.
				GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.DownloadBundle( url, OnBundleDownloaded, OnBundleUnziped, OnPatchDownloadProgress, OnPatchDownloadNetworkFailed );
			}
			
			private void OnBundleDownloaded( string url )
			{
				if ( _onDownloadEnd != null ) _onDownloadEnd( _curCount );

				// The index is advanced before the comparison; after the last file it equals the
				// list length, and no further download starts.
				if ( _downloadFileList.Count > ++_currentDownloadFileListIndex )
				{
					DownloadNextFile( _downloadFileList[_currentDownloadFileListIndex].hash );
				}
			}
			
			private void OnBundleUnziped( string url )
			{
				_currentState = State.Unzipping;

				// Recovers the hash from the last path segment of the url by dropping the
				// extension, so .../abc.zip gives abc. It then refreshes that entry's isExist flag
				// and writes it back into both lists, matching entries by hash.
				string hash = url.Substring( url.LastIndexOf( "/" ) + 1 );
				hash = hash.Substring( 0, hash.LastIndexOf( "." ) ); // hash.zip to hash
				int index = _downloadFileList.FindIndex( ( PatchFileInfo arg ) => { return arg.hash == hash; } );
				if ( index != -1 )
				{
					PatchFileInfo info = _downloadFileList[index];
					info.isExist = AssetBundleManager.IsExist( info.file, info.hash, info.simple_hash, info.file_size );

					_downloadFileList[index] = info;
					index = _allFileList.FindIndex( ( PatchFileInfo arg ) => { return arg.hash == info.hash; } );
					if ( index != -1 )
						_allFileList[index] = info;
				}

				Debug.Log( "[UNZIPED] " + url );

				// Bundle loading starts only from an unzip callback that arrives after the final
				// download has completed.
				if ( _currentDownloadFileListIndex >= _downloadFileList.Count )
				{
					LoadBundle();
				}
			}

			private void OnPatchDownloadProgress( float progress )
			{
				_progress = progress;

				if ( _onDownloadProgress != null ) _onDownloadProgress( progress );
			}

			private void OnPatchDownloadNetworkFailed( string reason )
			{
				if ( _onFailedDownload != null ) _onFailedDownload( reason );
			}

			/// <summary>
			/// Switches the counters from download counts to load counts over the whole share, so
			/// from here on curCount and totalCount count loaded files.
			/// </summary>
			private void LoadBundle()
			{
				_currentState = State.BundleLoading;
				
				ProgressUI.instance.Show();
				_curCount = 0;
				_totalCount = _allFileList.Count;
				LoadBundleNextFile();
			}

			/// <summary>
			/// Walks _allFileList from the front, one file per callback, emptying the list as it
			/// goes. When the list is empty the downloader is Finished and OnPatchEnd fires with 0.
			/// </summary>
			private void LoadBundleNextFile()
			{
				if ( _allFileList.Count == 0 )
				{
					_currentState = State.Finished;
					if ( _onPatchEnd != null ) _onPatchEnd( 0 );
				}
				else
				{
					string fileName = _allFileList[0].file;
					// Files whose name contains .mp4 are not loaded as bundles; they are counted
					// and removed at once.
					if(fileName.Contains(".mp4")) {
						onAssetBundleLoaded( string.Empty );
					}
					else {
						GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundleFromFile( _allFileList[0].file, onAssetBundleLoaded );
					}
				}
			}

			/// <summary>
			/// Called once per file, either by AssetBundleManager or directly for video files; the
			/// result string is not used.
			/// </summary>
			private void onAssetBundleLoaded( string result )
			{
				_curCount++;
				_allFileList.RemoveAt( 0 );
				LoadBundleNextFile();
			}
		}
	}
}
