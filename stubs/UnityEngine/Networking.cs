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
    public partial class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public partial class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public void Dispose()
        {
        }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>
    /// An HTTP request over HttpClient (5 s timeout). The host waits for requests in flight before
    /// each frame and only then marks them done, so a script sees the same results each run.
    /// </summary>
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private static readonly List<UnityWebRequest> InFlight = new List<UnityWebRequest>();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private Task<(long code, byte[] body, Result result, string error)> _task;
        private UnityWebRequestAsyncOperation _operation;

        public UnityWebRequest() : this(null, "GET")
        {
        }

        public UnityWebRequest(string url) : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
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
            _operation = new UnityWebRequestAsyncOperation { webRequest = this };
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
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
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
                request.isDone = request._operation.isDone = true;
                request._operation.progress = 1f;
            }
            InFlight.Clear();
        }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}

namespace UnityEngine
{
    /// <summary>The old download class; only reads local files, at once.</summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public partial class WWW : IDisposable
    {
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
                bytes = File.ReadAllBytes(path);
            else
                error = "Couldn't open file " + path;
        }

        public bool isDone => true;
        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error { get; }

        public void Dispose()
        {
        }
    }
}
