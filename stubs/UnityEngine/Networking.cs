// Stand-in for the Unity engine's UnityWebRequest: hands on to HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public class DownloadHandler
        {
            public string text { get; internal set; }
        }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage request;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(HttpRequestMessage request) { this.request = request; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(new HttpRequestMessage(HttpMethod.Get, uri));

        public void SetRequestHeader(string name, string value) => request.Headers.Add(name, value);

        /// <summary>
        /// Unlike Unity, where SendWebRequest returns an asynchronous operation to yield on, this
        /// returns a Task that completes only after the body has been read into
        /// downloadHandler.text.
        /// </summary>
        public async Task SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        public void Dispose() => request.Dispose();
    }
}
