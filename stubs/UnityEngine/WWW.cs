// Stands in for part of the Unity engine: UnityEngine.WWW, a real HTTP request (GET, or POST of a WWWForm)
// that completes in the background; a coroutine that yields it waits while keepWaiting.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient _client = new HttpClient();
		static int _inFlight;

		/// <summary>Stand-in only: requests not finished yet (the host runs frames until it is 0).</summary>
		public static int InFlight => Volatile.Read(ref _inFlight);

		readonly Task _task;
		byte[] _bytes;
		string _error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null)
				request.Content = new FormUrlEncodedContent(form.fields);
			Interlocked.Increment(ref _inFlight);
			_task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await _client.SendAsync(request))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_bytes = new byte[0];
				_error = e.Message;
			}
			finally
			{
				Interlocked.Decrement(ref _inFlight);
			}
		}

		public bool isDone => _task.IsCompleted;

		public override bool keepWaiting => !isDone;

		public string error => isDone ? _error : null;

		public byte[] bytes => isDone ? _bytes : new byte[0];

		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public void Dispose() { }
	}
}
