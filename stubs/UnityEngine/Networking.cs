// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking). It does real HTTP through the
// framework's HttpClient. SendWebRequest sends at once and waits for the answer, so a coroutine that
// yields it resumes on the next frame with the result in place.
using System;
using System.Net.Http;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// Unity's operation reports isDone and progress and raises a completed event, but this one is
    /// empty because the request has already finished when it is returned.
    /// </summary>
    public class UnityWebRequestAsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here gives up after ten seconds. Unity's timeout defaults to zero, which
        /// means no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly string url;
        readonly string method;
        public DownloadHandler downloadHandler;
        byte[] body;

        public string error { get; private set; }
        /// <summary>
        /// This is a private field here. Unity exposes responseCode as a public property.
        /// </summary>
        long responseCode;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) =>
            new UnityWebRequest(uri, "PUT") { body = bodyData, downloadHandler = new DownloadHandlerBuffer() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) request.Content = new ByteArrayContent(body);
                using HttpResponseMessage response = client.Send(request);
                responseCode = (long)response.StatusCode;
                using var stream = new System.IO.MemoryStream();
                response.Content.ReadAsStream().CopyTo(stream);
                if (downloadHandler != null) downloadHandler.data = stream.ToArray();
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is UriFormatException)
            {
                isNetworkError = true;
                error = e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound
                    ? "Cannot resolve destination host"
                    : e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>Lets go of the handler and the body.</summary>
        public void Dispose()
        {
            downloadHandler = null;
            body = null;
        }
    }
}
