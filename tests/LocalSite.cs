using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A small web site served by an HttpListener on a free loopback port, under both
    /// http://localhost:port/ and http://127.0.0.1:port/ (two hosts for one site).
    /// Pages are added with Add(path, contentType, body); other paths answer 404.
    /// </summary>
    public class LocalSite : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> pages = new Dictionary<string, KeyValuePair<string, byte[]>>();
        public readonly List<string> Requests = new List<string>();
        public readonly int Port;
        /// <summary>When set, every answer carries this Set-Cookie header.</summary>
        public string SetCookie;
        /// <summary>When set ("user:password"), requests without these Basic credentials get 401.</summary>
        public string RequiredLogin;
        /// <summary>The Cookie header of the last request.</summary>
        public string LastCookie;

        public LocalSite()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://localhost:" + Port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url
        {
            get { return "http://localhost:" + Port + "/"; }
        }

        /// <summary>The same site under its other host name.</summary>
        public string OtherHostUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public LocalSite Add(string pathAndQuery, string contentType, string body)
        {
            return Add(pathAndQuery, contentType, Encoding.UTF8.GetBytes(body));
        }

        public LocalSite Add(string pathAndQuery, string contentType, byte[] body)
        {
            lock (pages) pages[pathAndQuery] = new KeyValuePair<string, byte[]>(contentType, body);
            return this;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                KeyValuePair<string, byte[]> page;
                bool found;
                lock (pages)
                {
                    Requests.Add(context.Request.Url.Host + context.Request.Url.PathAndQuery);
                    found = pages.TryGetValue(context.Request.Url.PathAndQuery, out page);
                    LastCookie = context.Request.Headers["Cookie"];
                }
                if (RequiredLogin != null && context.Request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(RequiredLogin)))
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"site\"");
                    context.Response.Close();
                    continue;
                }
                try
                {
                    if (found)
                    {
                        context.Response.ContentType = page.Key;
                        if (SetCookie != null) context.Response.Headers.Add("Set-Cookie", SetCookie);
                        if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(page.Value, 0, page.Value.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
