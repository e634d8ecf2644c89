// Stand-in for Unity's WWW: file:// and http(s):// URLs read for real on a background task; yielded, it waits until done.
// Errors read as Unity's: the status code and reason ("404 Not Found"), "Cannot connect to destination host",
// "Couldn't open file <path>", "<url> is not a valid URL" (a plain path or another scheme).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        readonly Task m_Task;
        byte[] m_Bytes;
        string m_Error;
        long m_Received;
        long m_Length = -1;
        AssetBundle m_Bundle;
        bool m_BundleRead;
        readonly int m_Frame = Time.frameCount;

        public WWW(string url)
        {
            this.url = url;
            string u = url ?? "";
            if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                m_Task = Task.Run(() => ReadFile(Uri.UnescapeDataString(u.Substring(7))));
            else if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                m_Task = Task.Run(() => Download(u));
            else
            {
                m_Error = u + " is not a valid URL";
                m_Task = Task.CompletedTask;
            }
        }

        // No download cache here: the same as new WWW(url).
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        void ReadFile(string path)
        {
            try
            {
                byte[] data = File.ReadAllBytes(path);
                m_Received = m_Length = data.Length;
                m_Bytes = data;
            }
            catch (Exception)
            {
                m_Error = "Couldn't open file " + path;
            }
        }

        async Task Download(string u)
        {
            try
            {
                using (HttpResponseMessage res = await s_Http.GetAsync(u, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                {
                    m_Length = res.Content.Headers.ContentLength ?? -1;
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = await res.Content.ReadAsStreamAsync(m_Cancel.Token))
                    {
                        byte[] buf = new byte[81920];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length, m_Cancel.Token)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                    }
                    m_Bytes = ms.ToArray();
                    if (!res.IsSuccessStatusCode)
                        m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (HttpRequestException e) when (e.InnerException is SocketException)
            {
                m_Error = "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                m_Error = e is OperationCanceledException ? "Aborted" : e.Message;
            }
        }

        public string url { get; private set; }
        // As in Unity, never done in the frame that made it, however fast the read.
        public bool isDone { get { return m_Task.IsCompleted && Time.frameCount > m_Frame; } }
        public override bool keepWaiting { get { return !isDone; } }

        // Null while running or on success.
        public string error { get { return isDone ? m_Error : null; } }

        public float progress
        {
            get
            {
                if (isDone)
                    return 1f;
                long length = Interlocked.Read(ref m_Length), received = Interlocked.Read(ref m_Received);
                return length > 0 ? Math.Min(0.99f, (float)received / length) : 0f;
            }
        }

        byte[] Data
        {
            get
            {
                if (!isDone)
                    throw new UnityException("WWW is not ready downloading yet");
                return m_Bytes ?? new byte[0];
            }
        }

        public byte[] bytes { get { return Data; } }
        public string text { get { return AssetKinds.Text(Data); } }

        // A new texture at each call; data that is no PNG/JPG gives Unity's 8x8 stand-in texture.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (!tex.LoadImage(Data))
                    tex.Resize(8, 8, TextureFormat.RGB24, false);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_BundleRead)
                {
                    m_BundleRead = true;
                    m_Bundle = AssetBundle.Open(Data, Path.GetFileName(url), url);
                }
                return m_Bundle;
            }
        }

        public void Dispose()
        {
            if (!isDone)
                m_Cancel.Cancel();
        }
    }
}
