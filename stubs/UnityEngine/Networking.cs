// Stand-in for the game engine: networking (UnityWebRequest over HttpClient, the old WWW).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public partial class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public partial class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>
    /// An HTTP request over HttpClient (5 s timeout). The host waits for requests in flight before
    /// each frame and only then marks them done, so a script sees the same results each run.
    /// </summary>
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            Success,
            ConnectionError,
            ProtocolError
        }

        /// <summary>
        /// Every request gives up after 5 seconds, whereas the engine's default timeout of 0 means
        /// it waits without limit.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private static readonly List<UnityWebRequest> InFlight = new List<UnityWebRequest>();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private Task<(long code, byte[] body, Result result, string error)> _task;
        private UnityWebRequestAsyncOperation _operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        [Obsolete("UnityWebRequest.isNetworkError is deprecated. Use (UnityWebRequest.result == UnityWebRequest.Result.ConnectionError) instead.")]
        public bool isNetworkError => result == Result.ConnectionError;

        [Obsolete("UnityWebRequest.isHttpError is deprecated. Use (UnityWebRequest.result == UnityWebRequest.Result.ProtocolError) instead.")]
        public bool isHttpError => result == Result.ProtocolError;

        public void SetRequestHeader(string name, string value) => _headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _operation = new UnityWebRequestAsyncOperation();
            _task = Send();
            InFlight.Add(this);
            return _operation;
        }

        private async Task<(long, byte[], Result, string)> Send()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                }
                foreach (var header in _headers)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                using var response = await Client.SendAsync(message).ConfigureAwait(false);
                var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                long code = (long)response.StatusCode;
                return code >= 400
                    ? (code, body, Result.ProtocolError, $"HTTP/1.1 {code} {response.ReasonPhrase}")
                    : (code, body, Result.Success, null);
            }
            catch (TaskCanceledException)
            {
                return (0, null, Result.ConnectionError, "Request timeout");
            }
            catch (HttpRequestException)
            {
                return (0, null, Result.ConnectionError, "Cannot connect to destination host");
            }
            catch (Exception ex) when (ex is UriFormatException || ex is InvalidOperationException || ex is ArgumentException)
            {
                return (0, null, Result.ConnectionError, "Cannot resolve destination host");
            }
        }

        /// <summary>Waits for every request in flight and delivers its result (the host calls this before each frame).</summary>
        internal static void CompleteAll()
        {
            foreach (var request in InFlight.ToList())
            {
                var (code, body, result, error) = request._task.GetAwaiter().GetResult();
                request.responseCode = code;
                request.result = result;
                request.error = error;
                if (request.downloadHandler != null)
                    request.downloadHandler.data = body ?? new byte[0];
                request._operation.isDone = true;
            }
            InFlight.Clear();
        }

        /// <summary>
        /// Does nothing here; the engine's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine
{
    /// <summary>The old download class; only reads local files, at once (no bytes when the file is missing).</summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public partial class WWW
    {
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
                bytes = File.ReadAllBytes(path);
        }

        public bool isDone => true;
        public byte[] bytes { get; } = new byte[0];
    }
}
