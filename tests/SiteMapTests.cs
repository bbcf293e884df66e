/*
 * Exercises sitemap generation end to end. Each test gets a request from Request, runs
 * SiteMapRequestPreparator.FulfillRequest against a LocalSite, and then checks the request status
 * and the files on disk. UrlRule makes prefix-matching rules, and the caller then sets their
 * exclude or query-string action.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.SiteMap;
using Xunit;

namespace Tests
{
    public class SiteMapTests
    {
        /// <summary>
        /// The rule has one target that matches by URL prefix; its action flags stay unset so each
        /// caller picks one.
        /// </summary>
        private static SiteMapGeneratorRule UrlRule(string urlStart)
        {
            SiteMapGeneratorRule rule = new SiteMapGeneratorRule();
            SiteMapGeneratorRuleTarget target = new SiteMapGeneratorRuleTarget();
            target.UrlDefined = true;
            target.UrlMatchType = SiteMapGeneratorRuleTarget.UrlMatchTypeEnum.Starts;
            target.UrlTarget = urlStart;
            rule.AddTarget(target);
            return rule;
        }

        private static SiteMapRequest Request(string startUrl, string targetUrl)
        {
            // A new GUID folder per request keeps the request and sitemap files of separate tests
            // apart; the folder is not removed afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            SiteMapRequest request = new SiteMapRequest();
            request.SetRequestFilePath(Path.Combine(folder, "site.request"));
            request.StartUrl = startUrl;
            request.TargetRootUrl = targetUrl;
            request.SiteMapFilePath = Path.Combine(folder, "sitemap.xml");
            return request;
        }

        [Fact]
        public void FulfilledRequestWritesSitemapWithDefaultsAndRules()
        {
            using (LocalSite site = new LocalSite())
            {
                string shop = site.Url + "shop/";
                // The root page links to a page with a session query, a page under the excluded
                // prefix and a page outside the shop root, so one crawl exercises both rules and
                // the root limit.
                site.Add("/shop/", "text/html", "<a href=\"a.htm?sid=5&x=1\">a</a><a href=\"private/p.htm\">p</a><a href=\"/about.htm\">about</a>");
                site.Add("/shop/a.htm?sid=5&x=1", "text/html", "<p>a</p>");
                site.Add("/shop/private/p.htm", "text/html", "<p>p</p>");
                site.Add("/about.htm", "text/html", "<p>about</p>");
                SiteMapRequest request = Request(shop, shop);
                request.ChangeFrequency = SiteMapChangeFrequency.Always;
                request.ChangeFrequencySet = true;
                request.Priority = 0.7;
                request.PrioritySet = true;
                request.LastModified = new DateTime(2026, 12, 1);
                request.LastModifiedSet = true;
                request.CreateCompressedSitemap = true;
                // The prefix shop + "private" covers shop/private/p.htm.
                SiteMapGeneratorRule exclude = UrlRule(shop + "private");
                exclude.ExcludeDefined = true;
                exclude.Exclude = true;
                request.AddSiteMapGeneratorRule(exclude);
                // Matching the whole shop prefix applies the removal to every shop URL, so
                // "a.htm?sid=5&x=1" becomes "a.htm?x=1".
                SiteMapGeneratorRule removeSession = UrlRule(shop);
                removeSession.RemoveQueryStringDefined = true;
                removeSession.QueryStringsToRemove = "sid";
                request.AddSiteMapGeneratorRule(removeSession);

                new SiteMapRequestPreparator(request).FulfillRequest();

                Assert.Equal(SiteMapRequestStatus.Complete, request.RequestStatus);
                XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";
                XElement[] urls = XDocument.Load(request.SiteMapFilePath).Root.Elements(ns + "url").ToArray();
                // Only two shop URLs remain, because the private page is excluded and about.htm
                // lies outside the target root; sorting makes the check independent of crawl
                // order.
                Assert.Equal(new[] { shop, shop + "a.htm?x=1" }, urls.Select(u => u.Element(ns + "loc").Value).OrderBy(u => u).ToArray());
                Assert.All(urls, u => Assert.Equal("always", u.Element(ns + "changefreq").Value));
                Assert.All(urls, u => Assert.Equal("0.7", u.Element(ns + "priority").Value));
                Assert.All(urls, u => Assert.Equal("2026-12-01", u.Element(ns + "lastmod").Value));
                // The excluded page must never be fetched, not merely left out of the sitemap.
                Assert.DoesNotContain(site.Requests.ToArray(), r => r.Contains("private"));
                using (var gz = new GZipStream(File.OpenRead(request.SiteMapFilePath + ".gz"), CompressionMode.Decompress))
                {
                    // The .gz copy must decompress to exactly the sitemap's text.
                    Assert.Equal(File.ReadAllText(request.SiteMapFilePath), new StreamReader(gz).ReadToEnd());
                }
            }
        }

        [Fact]
        public void RequestForAnotherHostFailsWithoutSitemap()
        {
            using (LocalSite site = new LocalSite())
            {
                // The start URL is on a different host from the target root, so the request must
                // be rejected without writing a sitemap.
                SiteMapRequest request = Request(site.OtherHostUrl, site.Url);
                // A bare file name puts the log in the working directory; it is deleted at the
                // end.
                request.LogFilePath = Guid.NewGuid() + ".log";

                using (SiteMapRequestPreparator preparator = new SiteMapRequestPreparator(request))
                {
                    preparator.FulfillRequest();
                }

                Assert.Equal(SiteMapRequestStatus.Failed, request.RequestStatus);
                Assert.False(File.Exists(request.SiteMapFilePath));
                Assert.Contains("Invalid request.", File.ReadAllText(request.LogFilePath));
                File.Delete(request.LogFilePath);
            }
        }
    }
}
