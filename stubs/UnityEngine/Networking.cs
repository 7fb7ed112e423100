// Stand-in for the Unity engine: WWW and WWWForm, doing real HTTP with HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder mData = new StringBuilder();
		readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>();

		public WWWForm()
		{
			mHeaders["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public Dictionary<string, string> headers { get { return mHeaders; } }

		public void AddField(string fieldName, string value)
		{
			if (mData.Length > 0)
				mData.Append('&');
			mData.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(mData.ToString()); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient sClient = new HttpClient();

		volatile bool mDone;
		string mError;
		byte[] mBytes = new byte[0];
		readonly Dictionary<string, string> mResponseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						continue;
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await sClient.SendAsync(request))
				{
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						mResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						mResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					mBytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			mDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }
		public Dictionary<string, string> responseHeaders { get { return mResponseHeaders; } }
		public override bool keepWaiting { get { return !mDone; } }

		public void Dispose() { }
	}
}
