// Stand-in for UnityEngine: web access (WWW over HttpClient, WWWForm, AssetBundle, Caching as
// files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string err, cacheFile;
		byte[] data;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		// Without post data a GET, else a POST; done once the answer is in, with error set on a
		// failure status.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		WWW(string url, int version)
		{
			this.url = url;
			cacheFile = Caching.FileFor(url, version);
			if (File.Exists(cacheFile))
			{
				data = File.ReadAllBytes(cacheFile);
				bundle = new AssetBundle { bytes = data };
				done = true;
			}
			else
				Task.Run(() => Fetch(null, null));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
						{
							request.Content.Headers.Remove("Content-Type");
							request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
						}
						else
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				if (err == null && cacheFile != null)
				{
					Caching.Store(cacheFile, data);
					bundle = new AssetBundle { bytes = data };
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			done = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub, unlike Unity, which reports the fraction
		/// downloaded so far.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd(); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && err == null && data != null) bundle = new AssetBundle { bytes = data };
				return bundle;
			}
		}

		/// <summary>
		/// Disposing does nothing in this stub, unlike Unity, which aborts an unfinished request
		/// and frees it.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }
	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	// Holds the downloaded bytes; there are no assets to load.
	public class AssetBundle : Object
	{
		internal byte[] bytes;
		/// <summary>
		/// The flag is ignored and only the bytes are dropped in this stub; in Unity it decides
		/// whether objects loaded from the bundle are destroyed too.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { bytes = null; }
	}

	// Downloaded bundles are kept as files <persistentDataPath>/Caching/<hash of url>.<version>.
	public static class Caching
	{
		static string Folder { get { return Path.Combine(Application.persistentDataPath, "Caching"); } }

		internal static string FileFor(string url, int version)
		{
			return Path.Combine(Folder, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url))) + "." + version);
		}

		// A new version replaces the older ones of the same URL.
		internal static void Store(string file, byte[] data)
		{
			string dir = Path.GetDirectoryName(file), stem = Path.GetFileNameWithoutExtension(file);
			Directory.CreateDirectory(dir);
			foreach (string old in Directory.GetFiles(dir, stem + ".*")) File.Delete(old);
			File.WriteAllBytes(file, data);
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }

		/// <summary>
		/// This stub always returns true, whereas Unity returns false while the cache is in use.
		/// </summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}
}
