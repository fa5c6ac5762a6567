// Stand-in for the Unity engine: WWW and WWWForm as real HTTP requests (System.Net.Http).
// Host.httpHostOverride sends every http(s) request to another host (e.g. "127.0.0.1:8080").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Http
	{
		static readonly HttpClient client = new HttpClient();

		internal static string Target(string url)
		{
			string over = Host.httpHostOverride;
			if (string.IsNullOrEmpty(over) || !(url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
				return url;
			int start = url.IndexOf("://") + 3, slash = url.IndexOf('/', start);
			return (over.Contains("://") ? over.TrimEnd('/') : "http://" + over) + (slash < 0 ? "/" : url.Substring(slash));
		}

		internal class Result
		{
			public byte[] data = new byte[0];
			public string error;
			public long status;
			public Dictionary<string, string> headers = new Dictionary<string, string>();
		}

		internal static async Task<Result> Send(string url, byte[] body, Dictionary<string, string> headers)
		{
			var r = new Result();
			try
			{
				url = Target(url);
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					r.data = File.ReadAllBytes(new Uri(url).LocalPath);
					r.status = 200;
					return r;
				}
				using (var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (body != null)
					{
						request.Content = new ByteArrayContent(body);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (var h in headers)
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							{
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
					using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
					{
						r.data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						r.status = (long)response.StatusCode;
						r.headers["STATUS"] = "HTTP/" + response.Version + " " + r.status + " " + response.ReasonPhrase;
						foreach (var h in response.Headers.Concat(response.Content.Headers))
							r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						if (r.status >= 400) r.error = r.status + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { r.error = e.InnerException?.Message ?? e.Message; }
			return r;
		}
	}

	public class WWWForm
	{
		class Field { public string name, fileName, mime; public byte[] data; }
		readonly List<Field> fields = new List<Field>();
		readonly string boundary = "standin" + Guid.NewGuid().ToString("N");
		bool Multipart { get { return fields.Any(f => f.fileName != null); } }

		public void AddField(string fieldName, string value) { fields.Add(new Field { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? "") }); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fields.Add(new Field { name = fieldName, data = contents, fileName = fileName ?? fieldName + ".dat", mime = mimeType ?? "application/octet-stream" });
		}
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get
			{
				if (!Multipart)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data)))));
				var body = new MemoryStream();
				void Write(string text) { byte[] b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); }
				foreach (Field f in fields)
				{
					Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
					Write(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n" : "\r\n\r\n");
					body.Write(f.data, 0, f.data.Length);
					Write("\r\n");
				}
				Write("--" + boundary + "--\r\n");
				return body.ToArray();
			}
		}
	}

	public class WWW : IDisposable
	{
		readonly Task<Http.Result> task;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Http.Send(url, postData, headers);
		}

		Http.Result Result { get { return task.IsCompleted ? task.Result : null; } }
		public string url { get; private set; }
		// As in the engine, a request finishes at a frame after the one that made it.
		readonly int frame = Time.frameCount;
		public bool isDone { get { return task.IsCompleted && Time.frameCount > frame; } }
		public string error { get { return Result?.error; } }
		public byte[] bytes { get { return Result?.data ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return Result?.headers ?? new Dictionary<string, string>(); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle { get { return null; } }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where disposing a WWW aborts a request
		/// still in progress and frees its resources; here the request keeps running.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if (c == ' ') sb.Append('+');
				else if (char.IsAsciiLetterOrDigit(c) || "-_.*".IndexOf(c) >= 0) sb.Append(c);
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			var bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '+') bytes.Add((byte)' ');
				else if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
				else bytes.AddRange(e.GetBytes(s[i].ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}
}

// src imports UnityEngine.Networking (LevelBalanceTableComparer.cs) and uses none of its types.
namespace UnityEngine.Networking
{
	internal static class NamespaceAnchor
	{
	}
}
