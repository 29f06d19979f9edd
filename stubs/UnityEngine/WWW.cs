// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient, file:// from disk.
// HostMap sends a host's requests to another "host:port" (the game server's stand-in); with
// Engine.Online off, HTTP requests fail as with no network. A request is done when first asked
// (isDone waits for its answer), so frames that run faster than real time still see it answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		readonly string m_Url;
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Task = Fetch(postData, headers);
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					m_Bytes = await File.ReadAllBytesAsync(new Uri(m_Url).LocalPath).ConfigureAwait(false);
					return;
				}
				if (!Engine.Online)
				{
					m_Error = "Network is unreachable";
					return;
				}
				Uri uri = new Uri(m_Url);
				string mapped;
				if (HostMap.TryGetValue(uri.Host, out mapped))
					uri = new Uri(uri.Scheme + "://" + mapped + uri.PathAndQuery);
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string url { get { return m_Url; } }
		/// <summary>
		/// Unity's isDone returns at once and is false while loading, but this blocks for up to 30
		/// seconds, and if the request is still running after that it gives false, so error, bytes
		/// and text give null, empty and empty.
		/// </summary>
		public bool isDone { get { return m_Task.Wait(30000); } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		/// <summary>
		/// The downloaded bytes are ignored and each call gives a new blank 2×2 texture, while
		/// Unity decodes the image data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { m_Name = m_Url }; } }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly StringBuilder m_Data = new StringBuilder();
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Data.ToString()); } }
		public void AddField(string fieldName, string value)
		{
			if (m_Data.Length > 0) m_Data.Append('&');
			m_Data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}
}
