// Stand-in for Unity's WWWForm and UnityEngine.Networking: real HTTP through one HttpClient on a
// background task; the coroutine scheduler polls isDone on the loop's thread, so callers read the
// result there. The environment variable UNITY_HOST_MAP ("host=http://base;host2=http://base2")
// sends a request for a listed host to that base address (scheme, host and port replaced; path and
// query kept); it is read on each request. A network failure sets isNetworkError and error; while
// Application.internetReachability is NotReachable a request ends at once that way, as on a phone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here times out after ten seconds, unlike Unity, whose UnityWebRequest has
        /// no timeout until its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        WWWForm form;
        volatile bool done;

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer(), form = formData };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
                done = true;
            }
            else Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal bool IsDone => done;

        /// <summary>Lets go of the request and its download handler, as Unity's does.</summary>
        public void Dispose() => downloadHandler = null;

        async Task Send()
        {
            try
            {
                using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = await client.SendAsync(request);
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                downloadHandler?.SetData(body);
                responseCode = (long)response.StatusCode;
                if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host: " + e.Message;
            }
            done = true;
        }

        static Uri MapHost(string url)
        {
            var uri = new Uri(url);
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=', 2);
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    var target = new Uri(pair[1].Trim());
                    return new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
                }
            }
            return uri;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }

        public override bool isDone => request.IsDone;
    }

    public class DownloadHandler
    {
        byte[] bytes;

        internal void SetData(byte[] data) => bytes = data;

        public virtual byte[] data => bytes;

        public virtual string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        /// <summary>
        /// The readable flag is ignored in this stub; in Unity it decides whether the downloaded
        /// texture keeps its pixel data readable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture
        {
            get
            {
                if (decoded == null && data != null)
                {
                    decoded = new Texture2D(2, 2);
                    decoded.LoadImage(data);
                }
                return decoded;
            }
        }
    }
}
