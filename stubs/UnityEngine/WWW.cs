// Stands in for UnityEngine.WWW and WWWForm: real HTTP with HttpClient (GET, or POST when there is a body),
// and file:// (and Android jar:file://a!/b) reads. There is no outside network: WWW.HostMap sends the hosts the
// game names to a local stand-in server; a request to any other host that is not loopback fails at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        // Host name -> base URL, e.g. "graph.facebook.com" -> "http://127.0.0.1:5000".
        public static Dictionary<string, string> HostMap { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(20) };

        volatile bool done;
        readonly int startFrame = Time.frameCount;
        byte[] data = new byte[0];
        string failure;
        Texture2D textureCache;
        AssetBundle bundleCache;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file://") || url.StartsWith("jar:file://"))
            {
                ReadFile(url);
                return;
            }
            var target = Rewrite(url);
            if (target == null)
            {
                Finish(null, "Cannot resolve destination host: " + url);
                return;
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            foreach (var h in headers ?? new Dictionary<string, string>())
            {
                if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.Content.Headers.Remove("Content-Type");
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            Player.BeginBackground();
            Task.Run(() => Send(request));
        }

        public string url { get; }
        // As in Unity, a request is never done within the frame that made it.
        public bool isDone => done && Time.frameCount > startFrame;
        /// <summary>
        /// Progress here jumps straight from 0 to 1, whereas Unity's WWW reports fractional
        /// progress while downloading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                if (textureCache == null)
                {
                    textureCache = new Texture2D(2, 2) { name = Path.GetFileName(url) };
                    textureCache.LoadImage(bytes);
                }
                return textureCache;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundleCache == null && done && failure == null)
                {
                    // The bundle is a new empty AssetBundle that only carries a name taken from
                    // the URL, while Unity builds the bundle from the downloaded bytes.
                    bundleCache = new AssetBundle { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]) };
                }
                return bundleCache;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's aborts a running request and frees
        /// its resources.
        /// </summary>
        public void Dispose()
        {
        }

        // The URL to send to: a mapped host's base URL, or a loopback URL as it is; null for other hosts.
        static string Rewrite(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return null;
            }
            if (HostMap.TryGetValue(uri.Host, out var baseUrl))
            {
                return baseUrl.TrimEnd('/') + uri.PathAndQuery;
            }
            return uri.IsLoopback ? url : null;
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
            finally
            {
                Player.EndBackground();
            }
        }

        void ReadFile(string url)
        {
            // Android's jar:file://<dataPath>!/assets/ is the StreamingAssets folder.
            string path = url.StartsWith("jar:") ? url.Substring(4).Replace("!/assets/", "/StreamingAssets/") : url;
            path = "/" + path.Substring("file://".Length).TrimStart('/').Replace("!/", "/");
            if (Path.DirectorySeparatorChar == '\\')
            {
                path = path.TrimStart('/');
            }
            try
            {
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e)
            {
                Finish(null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        void Finish(byte[] body, string error)
        {
            data = body ?? new byte[0];
            failure = error;
            done = true;
        }
    }

    public sealed class WWWForm
    {
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }
}
