// Stand-in for the Unity engine's UnityWebRequest (a real HTTP GET with HttpClient, completed in the background), written from the game's calls.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes = new byte[0];

		public string text { get { return System.Text.Encoding.UTF8.GetString(this.bytes); } }

		public void Dispose()
		{
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress = 0,
			Success = 1,
			ConnectionError = 2,
			ProtocolError = 3
		}

		private static readonly HttpClient client = new HttpClient();
		public string url;
		public string method = "GET";
		public int timeout;
		public DownloadHandler downloadHandler = new DownloadHandler();
		private Result m_Result = Result.InProgress;
		private long m_ResponseCode;
		private Task task;

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest { url = uri };
		}

		public long responseCode { get { return this.m_ResponseCode; } }
		public bool isNetworkError { get { return this.m_Result == Result.ConnectionError; } }
		public bool isHttpError { get { return this.m_Result == Result.ProtocolError; } }

		/// <summary>Starts the GET on a worker; the operation's isDone turns true when the answer (or the failure) is in.</summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
			// A timeout of 0 falls back to 100 seconds here, whereas in Unity 0 means no timeout.
			// The operation is also marked done from a thread-pool thread, not on Unity's main
			// thread.
			this.task = Task.Run(async () =>
			{
				try
				{
					using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(this.method), this.url))
					using (System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource(this.timeout > 0 ? TimeSpan.FromSeconds(this.timeout) : TimeSpan.FromSeconds(100)))
					using (HttpResponseMessage response = await client.SendAsync(msg, cts.Token))
					{
						this.m_ResponseCode = (long)response.StatusCode;
						this.downloadHandler.bytes = await response.Content.ReadAsByteArrayAsync();
						if (response.IsSuccessStatusCode)
						{
							this.m_Result = Result.Success;
						}
						else
						{
							this.m_Result = Result.ProtocolError;
						}
					}
				}
				catch (Exception)
				{
					this.m_Result = Result.ConnectionError;
				}
				op.isDone = true;
			});
			return op;
		}

		public void Dispose()
		{
		}
	}
}
