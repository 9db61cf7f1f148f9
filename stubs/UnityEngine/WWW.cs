// Part of the stand-in for the Unity engine: WWW over file:// (read at once) and http:// (System.Net.Http on a task).
// A coroutine that yields a WWW resumes once it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable, IAsyncWait
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string path;
        byte[] data;
        string err;
        volatile bool done;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                Task.Run(async () =>
                {
                    try
                    {
                        using var resp = await http.GetAsync(url);
                        data = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                    catch (Exception e) { err = e.Message; data = new byte[0]; }
                    done = true;
                });
                return;
            }
            path = LocalPath(url ?? "");
            if (Directory.Exists(path)) data = new byte[0];
            else
            {
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { err = "Couldn't open file " + path + ": " + e.Message; data = new byte[0]; }
            }
            done = true;
        }

        static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) url = Uri.UnescapeDataString(url.Substring(7));
            if (url.Length > 2 && url[0] == '/' && url[2] == ':') url = url.Substring(1);
            return url;
        }

        public string url { get; }
        public bool isDone => done;
        bool IAsyncWait.IsDone => done;
        /// <summary>
        /// Progress only jumps from 0 to 1 here. Unity's reports the fraction downloaded so far.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => done ? AssetFiles.Decode(data) : "";

        public AssetBundle assetBundle
        {
            get
            {
                if (!done || err != null) return null;
                if (bundle == null)
                {
                    string name = Path.GetFileName((path ?? new Uri(url).AbsolutePath).TrimEnd('/', '\\'));
                    bundle = path != null && Directory.Exists(path) ? AssetBundle.FromFolder(path) : AssetBundle.FromBytes(name, data);
                }
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing here. Unity's Dispose aborts an unfinished download and frees its data.
        /// </summary>
        public void Dispose() { }

        // Like Unity: spaces become '+', other reserved and non-ASCII bytes become %xx.
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (c == ' ') sb.Append('+');
                else if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
