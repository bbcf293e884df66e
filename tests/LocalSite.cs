/*
 * In-process HTTP endpoints for the tests, each on a free loopback port with a background serving
 * thread. LocalSite answers the pages registered with Add from an HttpListener. It records every
 * request's host, path, method, headers, cookie and body for later assertions, and can require
 * Basic credentials, send a cookie and serve open-ended byte ranges. LocalProxy reads raw request
 * lines from TCP connections and answers each with one fixed 200 response. Dispose closes the
 * listener, which makes the blocking accept call throw and ends the serving loop.
 */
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
        /// <summary>
        /// Maps the exact path and query to the content type and body. The lock guards it because
        /// Add runs on the test thread while Serve reads it on its own thread.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> pages = new Dictionary<string, KeyValuePair<string, byte[]>>();
        /// <summary>
        /// Entries are host plus path and query, for example "localhost/a.htm".
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public readonly int Port;
        /// <summary>When set, every answer carries this Set-Cookie header.</summary>
        public string SetCookie;
        /// <summary>When set ("user:password"), requests without these Basic credentials get 401.</summary>
        public string RequiredLogin;
        /// <summary>The Cookie header of the last request.</summary>
        public string LastCookie;
        /// <summary>The method, headers and body of the last request.</summary>
        public string LastMethod;
        public System.Collections.Specialized.NameValueCollection LastHeaders;
        public byte[] LastBody;
        /// <summary>When set, answers carry Accept-Ranges: bytes and "Range: bytes=N-" gets the page from byte N (206), or 416 from its end on.</summary>
        public bool AcceptRanges;

        /// <summary>
        /// A listener on port 0 obtains a free port from the OS. It is stopped right away so the
        /// HttpListener can bind that port.
        /// </summary>
        public LocalSite()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Both prefixes serve the same dictionary, so either host name reaches the same pages.
            listener.Prefixes.Add("http://localhost:" + Port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            // A background thread does not keep the process alive after the tests end.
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
            // Adding a path again replaces its earlier entry. Returning this allows chained calls.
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
                    // GetContext throws once Dispose has closed the listener, and that ends the
                    // thread.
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
                    // Requests are recorded before the login check, so rejected requests also
                    // appear here.
                    Requests.Add(context.Request.Url.Host + context.Request.Url.PathAndQuery);
                    // The lookup uses the exact path and query, so "/a.htm?x=1" does not find
                    // "/a.htm".
                    found = pages.TryGetValue(context.Request.Url.PathAndQuery, out page);
                    LastCookie = context.Request.Headers["Cookie"];
                    LastMethod = context.Request.HttpMethod;
                    LastHeaders = context.Request.Headers;
                    var body = new System.IO.MemoryStream();
                    // The whole request body is read before any answer is written.
                    context.Request.InputStream.CopyTo(body);
                    LastBody = body.ToArray();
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
                        // The cookie header is only sent with pages that were found.
                        if (SetCookie != null) context.Response.Headers.Add("Set-Cookie", SetCookie);
                        byte[] content = page.Value;
                        string range = context.Request.Headers["Range"];
                        if (AcceptRanges)
                        {
                            context.Response.AddHeader("Accept-Ranges", "bytes");
                            // Only the open-ended "bytes=N-" form is served as a range. Any other
                            // Range header gets the full body with status 200.
                            if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
                            {
                                // For "bytes=7-", the length is 8, so Substring(6, 1) gives "7".
                                int from = int.Parse(range.Substring(6, range.Length - 7));
                                // A start at or past the end, such as 3000 for a 3000-byte page,
                                // gets 416 with no body.
                                if (from >= page.Value.Length)
                                {
                                    context.Response.StatusCode = 416;
                                    context.Response.Close();
                                    continue;
                                }
                                // From 7 of 3000 bytes, 2993 bytes are sent with "bytes
                                // 7-2999/3000".
                                content = new byte[page.Value.Length - from];
                                Array.Copy(page.Value, from, content, 0, content.Length);
                                context.Response.StatusCode = 206;
                                context.Response.AddHeader("Content-Range", "bytes " + from + "-" + (page.Value.Length - 1) + "/" + page.Value.Length);
                            }
                        }
                        context.Response.ContentLength64 = content.Length;
                        // A HEAD request gets the headers and length but no body.
                        if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(content, 0, content.Length);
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

        /// <summary>
        /// Closing the listener makes the pending GetContext throw, which ends Serve.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// A proxy stand-in on a free loopback port: it forwards nothing, records the request line of each
    /// request (e.g. "GET http://host/page HTTP/1.1") and answers every one with Body.
    /// </summary>
    public class LocalProxy : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port when Start is called.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> RequestLines = new List<string>();
        public readonly int Port;
        public string Body = "via proxy";
        /// <summary>Header lines, each ending "\r\n", added to every answer.</summary>
        public string Headers = string.Empty;

        public LocalProxy()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Throws once Dispose stops the listener, which ends the accept loop through
                    // the catch.
                    TcpClient connection = listener.AcceptTcpClient();
                    // Each connection gets its own thread so that kept-alive connections do not
                    // block new ones.
                    new Thread(() => Answer(connection)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Answers each request of one kept-alive connection until the client closes it.</summary>
        private void Answer(TcpClient connection)
        {
            try
            {
                using (connection)
                {
                    System.IO.StreamReader reader = new System.IO.StreamReader(connection.GetStream());
                    string requestLine;
                    // The first line of each request is its request line. ReadLine returns null
                    // when the client closes the connection.
                    while ((requestLine = reader.ReadLine()) != null)
                    {
                        lock (RequestLines) RequestLines.Add(requestLine);
                        // Header lines are skipped up to the blank line that ends them.
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        // Content-Length lets the client find the end of the answer and send its
                        // next request on the same connection.
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n" + Headers + "Content-Length: " + Encoding.ASCII.GetByteCount(Body) + "\r\n\r\n" + Body);
                        connection.GetStream().Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, which ends Serve.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
        }
    }
}
