// Stands in for the BestHTTP client: a GET request that streams the body in fragments, built on
// System.Net.Http, sent to UnityEngine.Host.httpHostOverride as WWW's requests are. Only the members
// that src (AssetBundleManager.cs) uses.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

	public enum HTTPRequestStates
	{
		Initial,
		Queued,
		Processing,
		Finished,
		Error,
		Aborted,
	}

	/// <summary>
	/// Send runs the request on a worker thread. The callback runs there too: with UseStreaming
	/// once for each full fragment and once at the end, otherwise once at the end; every call
	/// comes before State leaves Processing. A failure to connect or read gives State Error, Abort
	/// gives Aborted; an answer of any HTTP status gives Finished.
	/// </summary>
	public class HTTPRequest
	{
		readonly OnRequestFinishedDelegate callback;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		long rangeStart = -1;
		volatile HTTPRequestStates state = HTTPRequestStates.Initial;

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			this.callback = callback;
		}

		public Uri Uri { get; private set; }
		public TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
		public bool UseStreaming;
		public int StreamFragmentSize = 4 * 1024;
		// This client keeps no cache, so there is nothing to turn off.
		public bool DisableCache;
		public OnDownloadProgressDelegate OnProgress;

		public HTTPRequestStates State { get { return state; } }
		public HTTPResponse Response { get; private set; }
		// The body length the server announced, 0 until it answers.
		public long DownloadLength { get; private set; }

		// Asks for the body from byte firstBytePos to its end.
		public void SetRangeHeader(int firstBytePos)
		{
			rangeStart = firstBytePos;
		}

		public HTTPRequest Send()
		{
			state = HTTPRequestStates.Queued;
			Task.Run(Run);
			return this;
		}

		public void Abort()
		{
			if (state == HTTPRequestStates.Initial || state == HTTPRequestStates.Queued || state == HTTPRequestStates.Processing)
			{
				state = HTTPRequestStates.Aborted;
				cancel.Cancel();
			}
		}

		async Task Run()
		{
			if (cancel.IsCancellationRequested)
				return;
			state = HTTPRequestStates.Processing;
			try
			{
				using (var handler = new SocketsHttpHandler { ConnectTimeout = ConnectTimeout })
				using (var client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan })
				using (var message = new HttpRequestMessage(HttpMethod.Get, UnityEngine.Http.Target(Uri.AbsoluteUri)))
				{
					if (rangeStart >= 0)
						message.Headers.Range = new RangeHeaderValue(rangeStart, null);
					using (var answer = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
					{
						var response = new HTTPResponse((int)answer.StatusCode);
						Response = response;
						DownloadLength = answer.Content.Headers.ContentLength ?? 0;
						await ReadBody(answer, response);
					}
				}
				if (!cancel.IsCancellationRequested)
					state = HTTPRequestStates.Finished;
			}
			catch (Exception)
			{
				if (!cancel.IsCancellationRequested)
					state = HTTPRequestStates.Error;
			}
		}

		async Task ReadBody(HttpResponseMessage answer, HTTPResponse response)
		{
			int size = Math.Max(1, StreamFragmentSize);
			byte[] fragment = new byte[size];
			int filled = 0;
			long downloaded = 0;
			using (Stream body = await answer.Content.ReadAsStreamAsync(cancel.Token))
			{
				int read;
				while ((read = await body.ReadAsync(fragment, filled, size - filled, cancel.Token)) > 0)
				{
					filled += read;
					downloaded += read;
					if (filled == size)
					{
						response.AddFragment(fragment, filled);
						filled = 0;
						if (UseStreaming && callback != null)
							callback(this, response);
					}
					OnProgress?.Invoke(this, downloaded, DownloadLength);
				}
			}
			if (filled > 0)
				response.AddFragment(fragment, filled);
			if (callback != null)
				callback(this, response);
		}
	}

	public class HTTPResponse
	{
		readonly List<byte[]> fragments = new List<byte[]>();

		internal HTTPResponse(int statusCode)
		{
			StatusCode = statusCode;
		}

		public int StatusCode { get; private set; }

		public bool IsSuccess
		{
			get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
		}

		internal void AddFragment(byte[] buffer, int count)
		{
			byte[] copy = new byte[count];
			Buffer.BlockCopy(buffer, 0, copy, 0, count);
			lock (fragments)
				fragments.Add(copy);
		}

		// The fragments received since the last call, or null if there are none.
		public List<byte[]> GetStreamedFragments()
		{
			lock (fragments)
			{
				if (fragments.Count == 0)
					return null;
				var taken = new List<byte[]>(fragments);
				fragments.Clear();
				return taken;
			}
		}
	}
}
