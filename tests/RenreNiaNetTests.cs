using System;
using System.IO;
using System.Linq;
using RenreNia.Net;
using RenreNia.Net.HtmlParserEngine;
using SiteDumperCore;
using SiteDumperCore.HtmlParserEngine;
using SiteDumperCore.PageRenameRules;
using Xunit;

namespace Tests
{
    public class RenreNiaNetTests
    {
        [Fact]
        public void DownloadFileSavesContentReportsProgressAndKeepsServerCookies()
        {
            string content = new string('x', 10000);
            using (LocalSite site = new LocalSite())
            {
                site.Add("/file.txt", "text/plain", content);
                site.SetCookie = "session=abc; path=/; expires=Wed, 21 Oct 2037 07:28:00 GMT";
                string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "file.txt");
                EnhancedWebClient client = new EnhancedWebClient();
                long lastProgress = -1;
                client.DownloadProgress += (sender, e) => lastProgress = e.BytesDownloaded;

                client.DownloadFile(site.Url + "file.txt", target);

                Assert.Equal(content, File.ReadAllText(target));
                Assert.Equal(content.Length, lastProgress);
                Assert.Equal("text/plain", client.ContentType);
                HttpCookieAssert(client, "session", "abc");
                Assert.Equal("session=abc", client.CookiesString);
            }
        }

        private static void HttpCookieAssert(EnhancedWebClient client, string name, string value)
        {
            Assert.Equal(value, client.CookiesSetByServer.Single(c => c.Name == name).Value);
        }

        [Fact]
        public void ResponseHeaderNamesAreReadInAnyCase()
        {
            using (LocalProxy server = new LocalProxy())
            {
                server.Headers = "Content-type: text/html\r\nset-cookie: a=1\r\n";
                EnhancedWebClient client = new EnhancedWebClient();

                client.DownloadDataOriginal("http://127.0.0.1:" + server.Port + "/");
                Assert.Equal("text/html", client.ContentType);
                server.Headers = "set-cookie: b=2\r\n";
                client.DownloadFile("http://127.0.0.1:" + server.Port + "/", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "f"));

                HttpCookieAssert(client, "a", "1");
                HttpCookieAssert(client, "b", "2");
            }
        }

        [Fact]
        public void ProgressHandlerThatSetsCancelDownloadStopsTheDownload()
        {
            using (LocalSite site = new LocalSite())
            {
                site.Add("/big.bin", "application/octet-stream", new byte[200000]);
                string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "big.bin");
                EnhancedWebClient client = new EnhancedWebClient();
                client.DownloadProgress += (sender, e) => e.CancelDownload = e.BytesDownloaded > 0;

                client.DownloadFile(site.Url + "big.bin", target, false);

                Assert.True(client.DownloadCancelled);
                Assert.True(new FileInfo(target).Length < 200000);
            }
        }

        [Fact]
        public void ServerCookieStringSplitsCookiesButNotTheirDates()
        {
            var cookies = Utils.ParseCookiesFromServerResponseString(
                "a=1; expires=Wed, 21 Oct 2037 07:28:00 GMT; path=/x; domain=example.com; HttpOnly,b=2; Secure");

            Assert.Equal(new[] { "a", "b" }, cookies.Select(c => c.Name).ToArray());
            Assert.Equal("1", cookies[0].Value);
            Assert.Equal(2037, cookies[0].Expires.Year);
            Assert.Equal("/x", cookies[0].Path);
            Assert.Equal("example.com", cookies[0].Domain);
            Assert.True(cookies[0].HttpOnly);
            Assert.True(cookies[1].Secure);

            var clientCookies = Utils.ParseCookiesFromClientString("a=1; b=2;");
            Assert.Equal(new[] { "a=1", "b=2" }, clientCookies.Select(c => c.Name + "=" + c.Value).ToArray());
        }

        [Fact]
        public void TokensRebuildThePageAndReadAttributesInEveryQuoting()
        {
            string html = "<p>Hi</p><!-- <a href=\"x.html\"> --><A HREF='a.html' class=b>x</a><img src=pic.jpg alt=\"1 > 0\">";
            HtmlToken[] tokens = HtmlToken.GetHtmlTokens(html);

            Assert.Equal(html, string.Concat(tokens.Select(t => t.TokenString)));
            Assert.All(tokens, t => Assert.Equal(t.TokenString, html.Substring(t.TokenStartInPage, t.TokenEndInPage - t.TokenStartInPage + 1)));
            HtmlToken anchor = tokens.Single(t => t.IsHtmlAnchor());
            Assert.Equal("a.html", anchor.Href);
            Assert.Equal("b", anchor.GetAttribute("CLASS"));
            Assert.Equal(string.Empty, anchor.GetAttribute("title"));
            Assert.Equal(string.Empty, anchor.Src);
            HtmlToken image = tokens.Single(t => t.IsImg());
            Assert.Equal("pic.jpg", image.Src);
            Assert.Equal("1 > 0", image.GetAttribute("alt"));
            Assert.True(tokens.Single(t => t.TokenString.Contains("x.html")).IsComment());
            Assert.Equal(string.Empty, tokens[1].GetAttribute("p"));
        }
    
        [Fact]
        public void ParserFindsAbsoluteLinksAndRewritesThemToTheSavedFiles()
        {
            string page = "<meta http-equiv=\"refresh\" content=\"5; url=/next.php?a=1\"><!-- <a href=\"old.htm\"> -->"
                + "<a href=\"sub/a.htm\">a</a><a href='../up/'>up</a><img src=\"http://example.com/img/x.gif\"><a href=\"http://other.com/y.htm\">y</a>";
            Uri url = new Uri("http://example.com/docs/index.htm");
            HtmlParser parser = new HtmlParser();

            Assert.Equal(new[] { "http://example.com/next.php?a=1", "http://example.com/docs/sub/a.htm", "http://example.com/up/",
                "http://example.com/img/x.gif", "http://other.com/y.htm" }, parser.ParseForLinks(page, url));

            PageRenameRuleCollection rules = new PageRenameRuleCollection(new PageRenameRule[] { new IndexPageName("index.html"), new ChangeExtension(".htm", ".html") });
            Assert.Equal("<meta http-equiv=\"refresh\" content=\"5; url=../next.php?a=1\"><!-- <a href=\"old.htm\"> -->"
                + "<a href=\"sub/a.html\">a</a><a href='../up/index.html'>up</a><img src=\"../img/x.gif\"><a href=\"http://other.com/y.htm\">y</a>",
                parser.UpdatePageLinksWithRelativeLinks(page, url, UrlComparisonType.ExactDomain, rules));
        }

        [Fact]
        public void RewrittenLinksKeepTheirFragmentAndAreDecodedFirst()
        {
            string page = "<a href=\"#s2\">s</a><a href=\"page.htm#frag\">p</a><a href=\"list.html?id=3&amp;x=y\">l</a>";
            Uri url = new Uri("http://example.com/docs/");
            HtmlParser parser = new HtmlParser();
            PageRenameRuleCollection rules = new PageRenameRuleCollection(new PageRenameRule[] { new IndexPageName("index.html"), new ChangeExtension(".htm", ".html"), new SquishQueryStringIntoName() });

            Assert.Equal("http://example.com/docs/list.html?id=3&x=y", parser.ParseForLinks(page, url)[2]);
            Assert.Equal("<a href=\"./index.html#s2\">s</a><a href=\"page.html#frag\">p</a><a href=\"list_id3_xy.html\">l</a>",
                parser.UpdatePageLinksWithRelativeLinks(page, url, UrlComparisonType.ExactDomain, rules));
        }
    }
}
