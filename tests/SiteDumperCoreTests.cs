using System;
using System.IO;
using System.Linq;
using System.Text;
using SiteDumperCore;
using SiteDumperCore.DumpCleanupRules;
using SiteDumperCore.PageCleanupRules;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.Settings;
using SiteDumperCore.WebAlbums;
using Xunit;

namespace Tests
{
    public class SiteDumperCoreTests
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        private static LocalSite SmallSite()
        {
            LocalSite site = new LocalSite();
            site.Add("/", "text/html; charset=iso-8859-1", Latin1.GetBytes("<html><body>café<!-- <a href=\"/hidden.htm\">x</a> --><a href=\"a/page.htm\">A</a>"
                + "<img src=\"/img/pic.gif\"><a href=\"" + site.OtherHostUrl + "other.htm\">other</a></body></html>"));
            site.Add("/a/page.htm", "text/html", Latin1.GetBytes("<html><head><meta charset=\"iso-8859-1\"></head><body>crème<a href=\"../\">home</a><a href=\"deep.htm\">deeper</a></body></html>"));
            site.Add("/a/deep.htm", "text/html", "<html><body>deep</body></html>");
            site.Add("/img/pic.gif", "image/gif", new byte[] { 71, 73, 70, 56 });
            site.Add("/hidden.htm", "text/html", "<html><body>hidden</body></html>");
            return site;
        }

        private static ProjectSettings Settings(LocalSite site, string folder)
        {
            ProjectSettings settings = new ProjectSettings();
            settings.AddStartPage(new StartPage(site.Url));
            settings.TargetFolder = folder;
            settings.MaximumDepth = 1;
            settings.PageRenameRules = new PageRenameRule[] { new IndexPageName("index.html"), new ChangeExtension(".htm", ".html") };
            settings.PageCleanupRules = new PageCleanupRule[] { new RemoveComments() };
            settings.DumpCleanupRules = new DumpCleanupRule[] { new DeleteByExtension(".gif") };
            return settings;
        }

        [Fact]
        public void DumpSavesRenamedPagesWithRewrittenLinks()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (LocalSite site = SmallSite())
            {
                ProjectSettings settings = Settings(site, folder);
                settings.DumpCleanupRules = new DumpCleanupRule[] { new DeleteAllFilesAndFolders { ExtensionToKeep = ".html" } };
                new Dumper(settings).Dump();

                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { "localhost/a/page.html", "localhost/index.html" }, files);
                string index = File.ReadAllText(Path.Combine(folder, "localhost", "index.html"));
                Assert.Contains("href=\"a/page.html\"", index);
                Assert.Contains("src=\"img/pic.gif\"", index);
                Assert.Contains("href=\"" + site.OtherHostUrl + "other.htm\"", index);
                Assert.DoesNotContain("hidden", index);
                Assert.Contains("href=\"../index.html\"", File.ReadAllText(Path.Combine(folder, "localhost", "a", "page.html")));
                Assert.Contains("café", File.ReadAllText(Path.Combine(folder, "localhost", "index.html"), Latin1));
                Assert.Contains("crème", File.ReadAllText(Path.Combine(folder, "localhost", "a", "page.html"), Latin1));
                Assert.DoesNotContain(site.Requests.ToArray(), r => r.EndsWith("deep.htm") || r.StartsWith("127.0.0.1"));
            }
        }
    
        [Fact]
        public void ScanOnlyFindsTheSamePagesAndSavesNone()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            using (LocalSite site = SmallSite())
            {
                ProjectSettings settings = Settings(site, folder);
                settings.ScanOnly = true;
                Dumper dumper = new Dumper(settings);
                var found = new System.Collections.Generic.List<string>();
                dumper.PageDownloadCompleted += (sender, e) => found.Add(e.Page.Url.AbsolutePath);

                dumper.Dump();

                Assert.Equal(new[] { "/", "/a/page.htm", "/img/pic.gif" }, found.OrderBy(p => p).ToArray());
                Assert.Empty(Directory.GetFileSystemEntries(folder));
            }
        }

        [Fact]
        public void ProjectSettingsKeepEveryKindOfRuleThroughXml()
        {
            ProjectSettings settings = new ProjectSettings();
            settings.ProjectName = "p";
            settings.AddStartPage(new StartPage("http://example.com/"));
            settings.PageRenameRules = new PageRenameRule[] { new IndexPageName("index.html"), new ChangeExtension(".php", ".html") };
            settings.PageCleanupRules = new PageCleanupRule[] { new RemoveComments(), new RemoveWhiteSpaces() };
            settings.DumpCleanupRules = new DumpCleanupRule[] { new DeleteByExtension(".tmp") };
            SiteMapGenerator generator = new SiteMapGenerator();
            generator.TargetRootUrl = "http://example.com/";
            settings.PostDumpSteps = new PostDumpStep[] { generator };
            string file = Path.GetTempFileName();

            settings.Serialize(file);
            ProjectSettings loaded = ProjectSettings.Deserialize(file);

            Assert.Equal("http://example.com/", loaded.StartPages.Single().Url);
            Assert.Equal("index.html", ((IndexPageName)loaded.PageRenameRules[0]).IndexPage);
            Assert.Equal(".html", ((ChangeExtension)loaded.PageRenameRules[1]).NewExtension);
            Assert.IsType<RemoveWhiteSpaces>(loaded.PageCleanupRules[1]);
            Assert.Equal(".tmp", ((DeleteByExtension)loaded.DumpCleanupRules.Single()).ExtensionToDelete);
            Assert.Equal("http://example.com/", ((SiteMapGenerator)loaded.PostDumpSteps.Single()).TargetRootUrl);
            Assert.Equal("a b c", loaded.PageCleanupRules[1].PageCleanup("a \n\t b   c"));
        }

        [Fact]
        public void ProjectSettingsKeepTheirIntervalsThroughXml()
        {
            ProjectSettings settings = new ProjectSettings();
            settings.MinimumSleepBetweenRetries = TimeSpan.FromMilliseconds(250);
            settings.MinimumTimeBetweenAutoSaves = TimeSpan.FromSeconds(42);
            string file = Path.GetTempFileName();

            settings.Serialize(file);
            ProjectSettings loaded = ProjectSettings.Deserialize(file);

            Assert.Equal(TimeSpan.FromMilliseconds(250), loaded.MinimumSleepBetweenRetries);
            Assert.Equal(TimeSpan.FromSeconds(42), loaded.MinimumTimeBetweenAutoSaves);
        }

        [Fact]
        public void PageWhoseFileNameIsTakenGetsANumberedNameInItsOwnFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "localhost"));
            File.WriteAllText(Path.Combine(folder, "localhost", "index.html"), string.Empty);

            Page page = new Page(new Uri("http://localhost/index.html"), new PageRenameRuleCollection(), null, folder);

            Assert.Equal(Path.Combine(folder, "localhost", "index1.html"), page.LocalFilePath);
            Page longPage = new Page(new Uri("http://localhost/" + new string('a', 120) + ".html"), new PageRenameRuleCollection(), null, folder);
            Assert.Equal(Path.Combine(folder, longPage.LocalFileName), longPage.LocalFilePath);
        }

        [Fact]
        public void PageDownloaderReportsAFailedPageAndStopsWorkingWhateverTheOutcome()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "localhost"));
            File.WriteAllText(Path.Combine(folder, "localhost", "docs"), string.Empty);
            using (LocalSite site = SmallSite())
            {
                // a web error, a skipped page whose folder is a file, a folder that cannot be made
                foreach (string path in new[] { "missing.htm", "docs/page.htm", "docs/x/page.htm" })
                {
                    Page page = new Page(new Uri(site.Url + path), new PageRenameRuleCollection(), new PageCleanupRuleCollection(), folder);
                    PageDownloader downloader = new PageDownloader(page, Settings(site, folder));
                    int errors = 0;
                    downloader.PageDownloaderExceptionRaised += (sender, e) => errors++;

                    downloader.DownloadPage();

                    Assert.False(downloader.Working);
                    Assert.Equal(path == "docs/page.htm", page.Downloaded);
                    Assert.Equal(path == "docs/page.htm" ? 0 : 1, errors);
                }
            }
        }

        private static WebAlbum AlbumFor(LocalSite site, string page)
        {
            site.Add("/album", "text/html", page);
            ProjectSettings settings = new ProjectSettings();
            settings.SiteUrls = new[] { site.Url + "album" };
            return new WebAlbumFactory(settings).GetWebAlbum();
        }

        [Fact]
        public void WebAlbumFactoryPicksTheAlbumTypeOfThePage()
        {
            using (LocalSite site = new LocalSite())
            {
                WebAlbum embedded = AlbumFor(site, "<body><img src=\"1.jpg\"><img src=\"/2.jpg\"><img src=\"3.jpg\"><a href=\"x.htm\"><img src=\"4.jpg\"></a></body>");
                Assert.Equal(WebAlbumType.GenericEmbededImages, embedded.GetWebAlbumType());
                Assert.Equal(new[] { site.Url + "1.jpg", site.Url + "2.jpg", site.Url + "3.jpg" }, embedded.GetDownloaderProjectSettings().SiteUrls);

                site.Add("/feed.xml", "application/rss+xml", "<rss xmlns:media=\"http://search.yahoo.com/mrss/\"><channel><item>"
                    + "<media:group><media:thumbnail url=\"" + site.Url + "t1.jpg\"/><media:content url=\"" + site.Url + "big1.jpg\"/></media:group>"
                    + "</item></channel></rss>");
                WebAlbum rss = AlbumFor(site, "<head><link rel=\"alternate\" type=\"application/rss+xml\" href=\"feed.xml\"></head>");
                Assert.Equal(WebAlbumType.AlbumWithRssAlternateWebAlbum, rss.GetWebAlbumType());
                Assert.Equal(new[] { site.Url + "big1.jpg" }, rss.GetDownloaderProjectSettings().SiteUrls);

                Assert.Equal(WebAlbumType.Generic, AlbumFor(site, "<body><p>plain</p></body>").GetWebAlbumType());
            }
        }
    
        [Fact]
        public void DumpSendsTheProjectCookiesAndTheCredentialsOfTheUrl()
        {
            using (LocalSite site = SmallSite())
            {
                site.RequiredLogin = "user:secret";
                ProjectSettings settings = Settings(site, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
                settings.StartPages = new StartPage[0];
                ProjectSettingsHelper.ParseUrlsAndSiteCredentialsFromInput(settings, "http://user:secret@localhost:" + site.Port + "/\r\nnot a url");
                settings.SetCookies = true;
                settings.Cookies = "a=1; b=2";
                settings.ScanOnly = true;

                new Dumper(settings).Dump();

                Assert.Equal(new[] { site.Url }, settings.SiteUrls);
                Assert.Contains(site.Requests.ToArray(), r => r.EndsWith("/a/page.htm"));
                Assert.Equal("a=1; b=2", site.LastCookie);
                ProjectSettingsHelper.ParseUrlsAndSiteCredentialsFromInput(settings, "http://us%40er:se%2Fcret@localhost/");
                Assert.Equal("us@er se/cret", settings.Credentials[0].Username + " " + settings.Credentials[0].Password);
            }
        }

        [Fact]
        public void CommandLineArgumentsReadValuesAndRefuseMissingOnes()
        {
            CommandLineArguments arguments = CommandLineArguments.ProcessCommandLineArguments(new[] { "-u", "http://example.com/", "-p", "out", "-c", "a=1", "-ua", "agent" });
            Assert.True(arguments.Valid);
            Assert.Equal(new[] { "http://example.com/", "out", "a=1", "agent" }, new[] { arguments.TargetUrl, arguments.TargetPath, arguments.Cookies, arguments.UserAgent });

            Assert.False(CommandLineArguments.ProcessCommandLineArguments(new[] { "-u" }).Valid);
            Assert.False(CommandLineArguments.ProcessCommandLineArguments(new[] { "-x", "1" }).Valid);
        }
    }
}
