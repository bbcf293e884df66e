/*
 * Tests run a site-dumping library and its web client against in-process servers, then check the
 * files written, the events raised and the requests the server saw. The dumper tests cover a run
 * on worker threads, a stop with and without forced cleanup, and a pause followed by a resume in a
 * new Dumper. Other tests cover site-map requests, site-map XML, generator rules, album
 * thumbnails, project managers, a property comparer, host and file-name helpers, and
 * EnhancedWebClient downloads with ranges, cache, cookies, credentials and a proxy. Most tests
 * write into a fresh temporary folder. Tests that change a static folder or the thread culture
 * restore the old value in a finally block so that later tests see it unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using RenreNia.Net;
using SiteDumperCore;
using SiteDumperCore.DumpCleanupRules;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.PostDumpSteps;
using SiteDumperCore.Settings;
using SiteDumperCore.SiteMap;
using SiteDumperCore.WebAlbums;
using Xunit;
using Manager = SiteDumperCore.DownloadProjectManager;
using Target = SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget;

namespace Tests
{
    public class LibraryJobTests
    {
        /// <summary>
        /// Relative paths a complete dump of Site() is expected to leave behind. The root page is
        /// saved as index.html by the IndexPageName rule, and pic.gif is missing because the
        /// DeleteByExtension cleanup removes it after the download.
        /// </summary>
        private static readonly string[] SavedPages = { "localhost/a.htm", "localhost/b.htm", "localhost/c.htm", "localhost/index.html" };

        /// <summary>
        /// Builds a unique path under the temp folder but does not create it, so the code under
        /// test, or the caller, must create the directory.
        /// </summary>
        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Lists every file below the folder recursively, cuts off the folder prefix and its
        /// separator (the +1), turns backslashes into slashes and sorts the result. For example,
        /// folder "/tmp/x" and file "/tmp/x/localhost/a.htm" give "localhost/a.htm". It throws if
        /// the folder does not exist.
        /// </summary>
        private static string[] Files(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
        }

        /// <summary>
        /// Post-dump step that counts its runs and keeps the downloaded-page count it saw on the
        /// last run. Tests use it to prove that post steps run once, after every download.
        /// </summary>
        [Serializable]
        private class CountingStep : PostDumpStep
        {
            public int Runs, PagesDownloaded;
            public override void Execute(PageCollection pages)
            {
                Runs++;
                PagesDownloaded = pages.DownloadedPageCount;
            }
        }

        /// <summary>
        /// Five resources: a root page linking to three pages and one image. This is where the
        /// downloaded count of 5 asserted in the dumper tests comes from.
        /// </summary>
        private static LocalSite Site()
        {
            LocalSite site = new LocalSite();
            site.Add("/", "text/html", "<body><a href=\"a.htm\">a</a><a href=\"b.htm\">b</a><a href=\"c.htm\">c</a><img src=\"pic.gif\"></body>");
            foreach (string name in new[] { "a", "b", "c" }) site.Add("/" + name + ".htm", "text/html", "<body>" + name + "</body>");
            site.Add("/pic.gif", "image/gif", new byte[] { 71, 73, 70, 56 });
            return site;
        }

        /// <summary>
        /// One start page at the site root and a fresh target folder. The settings file path sits
        /// beside that folder, and the tests derive the ".pages" resume file from it with
        /// Path.ChangeExtension.
        /// </summary>
        private static ProjectSettings DumpSettings(LocalSite site)
        {
            ProjectSettings settings = new ProjectSettings();
            settings.AddStartPage(new StartPage(site.Url));
            settings.TargetFolder = NewFolder();
            settings.CurrentSettingsFile = settings.TargetFolder + ".xml";
            settings.PageRenameRules = new PageRenameRule[] { new IndexPageName("index.html") };
            settings.DumpCleanupRules = new DumpCleanupRule[] { new DeleteByExtension(".gif") };
            settings.PostDumpSteps = new PostDumpStep[] { new CountingStep() };
            return settings;
        }

        [Fact]
        public void DumpThreadedDownloadsTheSiteOnItsDownloaderThreads()
        {
            using (LocalSite site = Site())
            {
                ProjectSettings settings = DumpSettings(site);
                // Two workers. The assertions below expect their threads to be named "Downloader
                // Thread 0" and "Downloader Thread 1".
                settings.MaximumDownloaderThreads = 2;
                Dumper dumper = new Dumper(settings);
                var threads = new List<string>();
                // PageDownloadStarting can fire on both worker threads at once, so the shared list
                // is only written under a lock.
                dumper.PageDownloadStarting += (s, e) => { lock (threads) threads.Add(Thread.CurrentThread.Name); };
                dumper.DumpThreadStopped += (s, e) => threads.Add("stopped");

                // The assertions right after this call rely on DumpThreaded returning only once
                // the dump and its stop event have finished.
                dumper.DumpThreaded();

                Assert.Equal(SavedPages, Files(settings.TargetFolder));
                Assert.Equal(DumpStatus.Completed, dumper.DumpStatus);
                Assert.Equal("stopped", threads.Last());
                // All five downloads (root, three pages, image) must have started on one of the
                // two named worker threads, not on the calling thread.
                Assert.Equal(5, threads.Count(name => name == "Downloader Thread 0" || name == "Downloader Thread 1"));
                CountingStep step = (CountingStep)settings.PostDumpSteps[0];
                // The step ran once and counted 5 pages, so the image counts as downloaded even
                // though cleanup later deleted its file.
                Assert.Equal(new[] { 1, 5 }, new[] { step.Runs, step.PagesDownloaded });
                Assert.False(File.Exists(Path.ChangeExtension(settings.CurrentSettingsFile, ".pages")));
                // A thread count of zero is expected to make the dump fail with some exception.
                settings.MaximumDownloaderThreads = 0;
                Assert.ThrowsAny<Exception>(() => new Dumper(settings).DumpThreaded());
            }
        }

        [Fact]
        public void StoppedDumpSkipsCleanupAndPostStepsUnlessForced()
        {
            using (LocalSite site = Site())
            {
                // The same stopped dump runs twice: once plain, and once with ForceCleanup set.
                foreach (bool force in new[] { false, true })
                {
                    ProjectSettings settings = DumpSettings(site);
                    Dumper dumper = new Dumper(settings);
                    dumper.PageDownloadCompleted += (s, e) =>
                    {
                        // ForceCleanup is set inside the handler, before StopDump, so it is
                        // already in effect when the stop is handled.
                        dumper.ForceCleanup = force;
                        if (e.Page.Url.AbsolutePath == "/pic.gif") dumper.StopDump();
                    };

                    dumper.Dump();

                    // Downloading stops after two resources, the root and the image, because
                    // StopDump is called as soon as the image completes.
                    Assert.Equal(2, dumper.Pages.DownloadedPageCount);
                    Assert.Equal(force ? DumpStatus.Completed : DumpStatus.Stopped, dumper.DumpStatus);
                    Assert.Equal(force ? 1 : 0, ((CountingStep)settings.PostDumpSteps[0]).Runs);
                    // Without force, cleanup is skipped, so the gif is still on disk. With force,
                    // the DeleteByExtension rule removes it.
                    Assert.Equal(!force, File.Exists(Path.Combine(settings.TargetFolder, "localhost", "pic.gif")));
                    // ResumeSupported is left off here, so a stopped dump leaves no pages file.
                    Assert.False(File.Exists(Path.ChangeExtension(settings.CurrentSettingsFile, ".pages")));
                }
            }
        }

        [Fact]
        public void PausedDumpResumesFromThePagesFileAndThenRunsThePostSteps()
        {
            using (LocalSite site = Site())
            {
                ProjectSettings settings = DumpSettings(site);
                CountingStep step = (CountingStep)settings.PostDumpSteps[0];
                string pagesFile = Path.ChangeExtension(settings.CurrentSettingsFile, ".pages");
                Dumper first = new Dumper(settings) { ResumeSupported = true };
                // Every completed download pauses the dump, so the first Dumper stops right after
                // its first page.
                first.PageDownloadCompleted += (s, e) => first.PauseDump();

                first.Dump();

                Assert.Equal(DumpStatus.Paused, first.DumpStatus);
                // The pause writes the pages file, and post steps wait for completion.
                Assert.True(File.Exists(pagesFile));
                Assert.Equal(0, step.Runs);
                // Root requests made so far. After the resume this count must not grow, which
                // shows the root was not fetched again.
                int indexRequests = site.Requests.Count(r => r == "localhost/");

                // A new Dumper on the same settings finds the pages file and continues from the
                // saved state.
                Dumper second = new Dumper(settings) { ResumeSupported = true };
                second.Dump();

                Assert.Equal(DumpStatus.Completed, second.DumpStatus);
                Assert.Equal(indexRequests, site.Requests.Count(r => r == "localhost/"));
                Assert.Equal(SavedPages, Files(settings.TargetFolder));
                // One run of the step, seeing all 5 pages, means the pages downloaded before the
                // pause were carried over through the pages file.
                Assert.Equal(new[] { 1, 5 }, new[] { step.Runs, step.PagesDownloaded });
                Assert.False(File.Exists(pagesFile));
            }
        }

        /// <summary>
        /// Saves a request dated the first day of the given year with the given status. The tests
        /// use the dates to check which queued request counts as first.
        /// </summary>
        private static SiteMapRequest Queued(int year, SiteMapRequestStatus status = SiteMapRequestStatus.Queued)
        {
            SiteMapRequest request = new SiteMapRequest { SiteMapRequestDate = new DateTime(year, 1, 1), RequestStatus = status };
            request.Save();
            return request;
        }

        [Fact]
        public void SiteMapRequestsGoThroughFilesStringsAndTheQueue()
        {
            // SiteMapRequestFolder is static, so it points to a fresh folder for this test and is
            // restored in finally.
            string savedFolder = SiteMapRequest.SiteMapRequestFolder;
            SiteMapRequest.SiteMapRequestFolder = NewFolder();
            try
            {
                Assert.Null(SiteMapRequest.LoadFirstQueuedRequest());
                SiteMapRequest request = Queued(2025);
                request.StartUrl = "http://example.com/";
                request.AddAdditionalUrl("http://example.com/extra.htm");
                request.AddSiteMapGeneratorRule(Rule(new SiteMapGeneratorRule { SetPriority = 0.3, RuleName = "R\u00e8gle" }, new Target { MatchAll = true }));
                // The second Save writes the same id again, so the file now holds the added URL
                // and rule.
                request.Save();

                SiteMapRequest loaded = SiteMapRequest.Load(request.SiteMapRequestId);

                // A request file is named after its id with the ".request" extension, directly in
                // the folder.
                Assert.Equal(Path.Combine(SiteMapRequest.SiteMapRequestFolder, request.SiteMapRequestId + ".request"), loaded.RequestFilePath());
                // The string form must hold no '<', so it is not plain XML text.
                Assert.DoesNotContain("<", request.SerializeToString());
                // Loading from file and round-tripping through the string form must both keep the
                // start URL, the extra URL, the rule's priority, its non-ASCII name and its
                // MatchAll target.
                foreach (SiteMapRequest copy in new[] { loaded, SiteMapRequest.DeserializeFromString(request.SerializeToString()) })
                {
                    Assert.Equal("http://example.com/extra.htm", copy.AdditionalUrls.Single().Url);
                    Assert.True(copy.StartUrl == request.StartUrl && copy.SiteMapGeneratorRules.Single(r => r.SetPriority == 0.3 && r.RuleName == "R\u00e8gle").Targets.Single().MatchAll);
                }
                Assert.Null(SiteMapRequest.Load("missing"));

                // An older queued request whose site-map file already exists must be passed over.
                File.WriteAllText(Queued(2023).GetSiteMapFilePathFromRequestId(), "");
                // An even older request is skipped because its status is Complete, not Queued. The
                // newer queued one below also loses, so the result is the oldest queued request
                // without a site-map file.
                Queued(2022, SiteMapRequestStatus.Complete);
                Queued(2026);
                Assert.Equal(request.SiteMapRequestId, SiteMapRequest.LoadFirstQueuedRequest().SiteMapRequestId);
                // A thousand copies of the chosen request carry its id and date, so whichever
                // equally old file is picked, the id matches. The lookup must also cope with a
                // large folder.
                for (int i = 0; i < 1000; i++)
                {
                    File.Copy(request.RequestFilePath(), Path.Combine(SiteMapRequest.SiteMapRequestFolder, i + ".request"));
                }
                Assert.Equal(request.SiteMapRequestId, SiteMapRequest.LoadFirstQueuedRequest().SiteMapRequestId);
            }
            finally
            {
                SiteMapRequest.SiteMapRequestFolder = savedFolder;
            }
        }

        [Fact]
        public void SiteMapXmlKeepsItsUrlsAndOnlyTheValuesThatWereSet()
        {
            SiteMap map = new SiteMap();
            // The '&' in the query must survive XML escaping on save and load.
            SiteMapUrl full = map.AddUrl("http://example.com/a?x=1&y=2");
            full.LastModified = new DateTime(2026, 3, 4);
            full.ChangeFrequency = SiteMapChangeFrequency.Weekly;
            full.Priority = 0.8;
            map.AddUrl("http://example.com/b");
            // A URL that differs only by the case of its path counts as a duplicate and is
            // rejected.
            Assert.Throws<ArgumentException>(() => map.AddUrl("http://example.com/B"));
            string file = Path.GetTempFileName();

            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Thai culture uses the Buddhist calendar by default, so saving under it shows whether
            // dates and numbers are written independently of the current culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                map.SaveSiteMapXml(file);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            SiteMap loaded = new SiteMap();
            loaded.LoadSiteMapXml(file);

            Assert.Equal(new[] { "http://example.com/a?x=1&y=2", "http://example.com/b" }, loaded.SiteMapUrls.Select(u => u.Url));
            SiteMapUrl a = loaded.SiteMapUrls[0], b = loaded.SiteMapUrls[1];
            Assert.Equal(new object[] { new DateTime(2026, 3, 4), SiteMapChangeFrequency.Weekly, 0.8 }, new object[] { a.LastModified, a.ChangeFrequency, a.Priority });
            // The second URL had nothing set, so it must load without priority or last-modified
            // flags and with an Undefined change frequency.
            Assert.False(b.LastModifiedSet || b.PrioritySet || b.ChangeFrequency != SiteMapChangeFrequency.Undefined);
            // lastmod values carrying timezone offsets are expected to load as just the calendar
            // date written in the text, whatever the offset.
            File.WriteAllText(file, "<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"><url><loc>http://example.com/c</loc><lastmod>2026-03-04T10:20:30+02:00</lastmod></url><url><loc>http://example.com/d</loc><lastmod>2026-03-05T10:20:30-05:00</lastmod></url></urlset>");
            loaded.LoadSiteMapXml(file);
            Assert.Equal(new[] { new DateTime(2026, 3, 4), new DateTime(2026, 3, 5) }, loaded.SiteMapUrls.Select(u => u.LastModified));
        }

        /// <summary>
        /// Adds the targets and returns the same rule, so rules can be built inside one expression.
        /// </summary>
        private static SiteMapGeneratorRule Rule(SiteMapGeneratorRule rule, params Target[] targets)
        {
            rule.AddTargets(targets);
            return rule;
        }

        private static Target Url(Target.UrlMatchTypeEnum type, string text)
        {
            return new Target { UrlDefined = true, UrlMatchType = type, UrlTarget = text };
        }

        [Fact]
        public void RulesMatchEachKindOfTargetAndApplyTheirActions()
        {
            string url = "http://example.com/shop/item.htm?id=3&sid=9&flag";
            // Depth 2, a content type with a charset parameter and a referrer give every target
            // kind something to match against.
            Page page = new Page(new Uri(url)) { ContentType = "text/html; charset=utf-8", PageDepth = 2, Referrer = new Page(new Uri("http://example.com/list.htm")) };
            // Wraps one target in a fresh rule and tests the page against it.
            Func<Target, bool> matches = t => Rule(new SiteMapGeneratorRule(), t).IsMatch(page, url);
            Target all = new Target { MatchAll = true };
            // The URL part matches, since "/SHOP/" is compared without case against "/shop/".
            // Depth 2 is not lower than 2, though, so this target fails: every condition a target
            // defines must hold.
            Target shallow = Url(Target.UrlMatchTypeEnum.Contains, "/SHOP/");
            shallow.PageDepthDefined = true;
            shallow.PageDepthMatchType = Target.PageDepthMatchTypeEnum.LowerThan;
            shallow.PageDepthTarget = 2;

            // Each kind of target matches on its own. "&FLAG" and "TEXT/html" show that Ends and
            // Starts ignore case, and the content type matches even with its charset suffix.
            Assert.True(matches(Url(Target.UrlMatchTypeEnum.Ends, "&FLAG")) && matches(Url(Target.UrlMatchTypeEnum.RegularExpression, @"item\.htm\?id=\d"))
                && matches(new Target { ContentTypeDefined = true, ContentTypeMatchType = Target.ContentTypeMatchTypeEnum.Starts, ContentTypeTarget = "TEXT/html" })
                && matches(new Target { ReferrerDefined = true, ReferrerMatchType = Target.ReferrerMatchTypeEnum.Ends, ReferrerTarget = "list.htm" }));
            // A target with nothing defined matches no page.
            Assert.False(matches(shallow) || matches(new Target()));
            // A rule matches as soon as any one of its targets matches.
            Assert.True(Rule(new SiteMapGeneratorRule(), shallow, all).IsMatch(page, url));

            // Query names are given as a comma list with spaces and in another case. "SID" removes
            // sid=9, and "other", which the URL lacks, is ignored.
            SiteMapGeneratorRule set = Rule(new SiteMapGeneratorRule
            {
                SetPriorityDefined = true, SetPriority = 0.9, SetChangeFrequencyDefined = true, SetChangeFrequency = SiteMapChangeFrequency.Daily,
                SetLastModifiedDefined = true, SetLastModified = new DateTime(2026, 5, 6), RemoveQueryStringDefined = true, QueryStringsToRemove = "other, SID",
                UrlTransformationDefined = true, UrlTransformationMatch = "/shop/", UrlTransformationReplace = "/store/"
            }, all);
            // The exclude rule comes first, but its only target fails, so the page is kept and the
            // second rule's actions apply.
            SiteMapUrl result = SiteMapGeneratorRule.ApplyRules(page, new SiteMapUrl(url), new[] { Rule(new SiteMapGeneratorRule { ExcludeDefined = true }, shallow), set });
            // Trace: "/shop/" becomes "/store/" and sid=9 is dropped, while id=3 and flag stay in
            // their order.
            Assert.Equal("http://example.com/store/item.htm?id=3&flag", result.Url);
            Assert.Equal(new object[] { 0.9, SiteMapChangeFrequency.Daily, new DateTime(2026, 5, 6) }, new object[] { result.Priority, result.ChangeFrequency, result.LastModified });
        }

        [Fact]
        public void RuleValidationReportsEachFaultAndRuleLibrariesRoundTrip()
        {
            var messages = new List<string>();
            SiteMapGeneratorRule rule = new SiteMapGeneratorRule();
            rule.SiteMapGeneratorRuleValidationErrorMessage += (s, e) => messages.Add(e.ErrorMessage);
            // An empty rule fails twice, with no targets and no action, giving the first two
            // messages.
            Assert.False(rule.ValidateRule());
            rule.AddTarget(Url(Target.UrlMatchTypeEnum.Starts, null));
            // Exclude combined with another action is not allowed, and the URL target has no text.
            rule.ExcludeDefined = rule.SetPriorityDefined = true;
            Assert.False(rule.ValidateRule());
            rule.Targets[0].UrlTarget = "http://example.com/";
            rule.ExcludeDefined = false;
            // SetPriorityDefined is still true from the step above, so 1.5 is checked and
            // rejected.
            rule.SetPriority = 1.5;
            Assert.False(rule.ValidateRule());
            // Messages arrive in the order the faults were found, across all three validations.
            // This text has to match what the rule emits exactly.
            Assert.Equal(new[] { "No targets defined.", "At least one action must be defined.", "Target url parameters must be defined.",
                "The rule action is set to exclude. Other actions are not permitted.", "Priotity must be between 0 and 1." }, messages);
            // A priority of 1 passes, so the upper bound is inclusive.
            rule.SetPriority = 1;
            Assert.True(rule.ValidateRule());

            // The "library" subfolder does not exist yet, so saving is expected to create it.
            string file = Path.Combine(NewFolder(), "library", "rules.xml");
            SiteMapGeneratorRule.SaveRulesToFile(file, new[] { rule });
            SiteMapGeneratorRule loaded = SiteMapGeneratorRule.LoadRulesFromFile(file).Single();
            Assert.Equal(rule.SiteMapGeneratorRuleId, loaded.SiteMapGeneratorRuleId);
            Assert.Equal("http://example.com/", loaded.Targets.Single().UrlTarget);
            Assert.True(loaded.ValidateRule());
            // A missing rules file loads as an empty list rather than throwing.
            Assert.Empty(SiteMapGeneratorRule.LoadRulesFromFile(file + ".missing"));
        }

        [Fact]
        public void AlbumOnALocalSiteDownloadsItsThumbnailsAndTransformsThumbnailLinks()
        {
            using (LocalSite site = new LocalSite())
            {
                string album = "<body>";
                for (int i = 1; i <= 3; i++)
                {
                    // The third byte of each thumbnail is its index, so the saved files can be
                    // told apart and checked in order.
                    album += "<a href=\"photo" + i + ".htm\"><img src=\"thumbs/t" + i + ".jpg\"></a>";
                    site.Add("/thumbs/t" + i + ".jpg", "image/jpeg", new byte[] { 255, 216, (byte)i });
                }
                site.Add("/album", "text/html", album + "</body>");
                ProjectSettings settings = new ProjectSettings { SiteUrls = new[] { site.Url + "album" }, TargetFolder = NewFolder() };
                // The factory is expected to recognize this page as an album with thumbnails;
                // otherwise the cast throws.
                WebAlbumWithThumbnails webAlbum = (WebAlbumWithThumbnails)new WebAlbumFactory(settings).GetWebAlbum();

                webAlbum.DownloadThumbnails(settings.TargetFolder);

                Thumbnail[] thumbnails = webAlbum.GetThumbnails().Thumbnails;
                // Reading byte 2 of each saved file gives 1, 2, 3, which shows each thumbnail got
                // its own file in page order.
                Assert.Equal(new[] { 1, 2, 3 }, thumbnails.Select(t => (int)File.ReadAllBytes(t.LocalFilePath)[2]));
                Assert.All(thumbnails, t => Assert.True(t.Downloaded && t.LocalFilePath.StartsWith(Path.Combine(settings.TargetFolder, "thumbnails"))));
                // Thumbnail requests carry the album page as their Referer.
                Assert.Equal(site.Url + "album", site.LastHeaders["Referer"]);

                // A thumbnail URL on a recognized album host is turned into its full-image URL
                // (the "th_" prefix is dropped and the host prefix changes). A thumbnail from an
                // unknown host falls back to its TargetUrl.
                Thumbnail known = new Thumbnail { Url = "http://s12.photobucket.com/albums/a1/b2/th_pic-(1).JPG" };
                Thumbnail unknown = new Thumbnail { Url = "http://example.com/abc_th.jpg", TargetUrl = "http://example.com/page" };
                Assert.Equal(new[] { "http://i12.photobucket.com/albums/a1/b2/pic-(1).JPG", "http://example.com/page" },
                    ((WebAlbum)webAlbum).GetDownloaderProjectSettings(new[] { known, unknown }).SiteUrls);
            }
        }

        [Fact]
        public void ProjectManagersAreNumberedSavedListedAndDeleted()
        {
            // ProjectsFolder is static, so it is swapped for a fresh folder and restored in
            // finally.
            string savedFolder = Manager.ProjectsFolder;
            Manager.ProjectsFolder = NewFolder();
            try
            {
                Assert.Empty(Manager.LoadManagers());
                Manager first = Manager.NewManager();
                Manager second = Manager.NewManager();
                first.SetProjectStatus(DownloadProjectStatus.Downloading);

                // The second default name gets the suffix " (2)" because the first name is taken.
                Assert.Equal(new[] { "New Project", "New Project (2)" }, new[] { first.ProjectName, second.ProjectName });
                // A status set on one instance must be saved and seen by a fresh load.
                Manager loaded = Manager.LoadManagers().Single(m => m.ManagerId == first.ManagerId);
                Assert.Equal(DownloadProjectStatus.Downloading, loaded.ProjectStatus);
                Assert.True(Manager.IsNameTaken("New Project (2)"));

                // Deleting frees the name for reuse.
                first.Delete();

                Assert.False(Manager.IsNameTaken("New Project"));
                // A new manager must not reuse the folder of a manager that still exists.
                Assert.NotEqual(second.ProjectFolder, Manager.NewManager().ProjectFolder);
                // The remaining second manager plus the new one make two.
                Assert.Equal(2, Manager.LoadManagers().Length);
            }
            finally
            {
                Manager.ProjectsFolder = savedFolder;
            }
        }

        /// <summary>
        /// Its properties are looked up by name through TypeDescriptor to build the comparers.
        /// </summary>
        public class Item
        {
            public int Number { get; set; }
            public Uri Link { get; set; }
        }

        [Fact]
        public void PropertyComparerBaseHostAndImageFilesFollowTheirRules()
        {
            var items = new List<Item> { new Item { Number = 1, Link = new Uri("http://b/") }, new Item { Number = 3, Link = new Uri("http://c/") }, new Item { Number = 2, Link = new Uri("http://a/") } };
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Item));
            items.Sort(new PropertyComparer<Item>(properties["Number"], ListSortDirection.Descending));
            Assert.Equal(new[] { 3, 2, 1 }, items.Select(i => i.Number));
            var byLink = new PropertyComparer<Item>(properties["Link"], ListSortDirection.Ascending);
            // Uris sort ascending by their text (a, b, c hosts), giving items 2, 1, 3.
            items.Sort(byLink);
            Assert.Equal(new[] { 2, 1, 3 }, items.Select(i => i.Number));
            // Two different Uri instances with the same text compare as equal.
            Assert.Equal(0, byLink.Compare(items[0], new Item { Link = new Uri("http://a/") }));
            // An item with a null Link sorts before all others in ascending order.
            items.Add(new Item { Number = 4 });
            items.Sort(byLink);
            Assert.Equal(new[] { 4, 2, 1, 3 }, items.Select(i => i.Number));

            // Subdomains and ports are dropped, leaving the last two host labels or "localhost". A
            // string without a scheme gives "".
            Assert.Equal(new[] { "example.com", "example.com", "localhost", "" }, new[] { "http://cat1.example.com/path/page.html",
                "http://example.com/page.html", "http://localhost:8080/", "example.com/page.html" }.Select(Utility.GetBaseHost));
            // The jpg, jpeg, gif and png extensions count as images, in any case and after a
            // folder part.
            Assert.True(new[] { "a/B.JPG", "x.jpeg", "x.gif", "x.png" }.All(Helper.IsImageFile));
            // Other extensions, a bare name without a dot, an empty string and null all give
            // false.
            Assert.False(new[] { "x.bmp", "gif", "", null }.Any(Helper.IsImageFile));
        }

        [Fact]
        public void DownloadFileResumesAPartialFileOnlyWhenAskedAndTheServerAcceptsRanges()
        {
            // 3000 bytes cycling through the lowercase alphabet, so a wrong offset would show in
            // the compared text.
            byte[] content = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 3000).Select(i => (char)('a' + i % 26))));
            using (LocalSite site = new LocalSite())
            {
                site.Add("/file.bin", "application/octet-stream", content);
                string target = Path.Combine(NewFolder(), "file.bin");
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                EnhancedWebClient client = new EnhancedWebClient();

                site.AcceptRanges = true;
                // A 7-byte partial file, so a resumed request must ask from byte 7.
                File.WriteAllText(target, "PARTIAL");
                client.DownloadFile(site.Url + "file.bin", target);
                Assert.Equal("bytes=7-", site.LastHeaders["Range"]);
                // The server's 206 body is appended after the existing 7 bytes.
                Assert.Equal("PARTIAL" + Encoding.ASCII.GetString(content, 7, content.Length - 7), File.ReadAllText(target));

                File.WriteAllText(target, "PARTIAL");
                // With resume off, the partial file is replaced by the whole content.
                client.DownloadFile(site.Url + "file.bin", target, false);
                Assert.Equal(content, File.ReadAllBytes(target));

                // The file is already complete, so the resume asks from byte 3000 and gets 416.
                // The file must stay intact.
                client.DownloadFile(site.Url + "file.bin", target);
                Assert.Equal(content, File.ReadAllBytes(target));

                // Without Accept-Ranges, the partial file is replaced by a full download even
                // though resume is on.
                site.AcceptRanges = false;
                File.WriteAllText(target, "PARTIAL");
                client.DownloadFile(site.Url + "file.bin", target);
                Assert.Equal(content, File.ReadAllBytes(target));

                // With the cache on, a download without resume that is cancelled is not cached.
                var cache = (System.Configuration.SettingsBase)typeof(EnhancedWebClient).Assembly
                    .GetType("RenreNia.Net.Properties.Settings").GetProperty("Default").GetValue(null);
                // The client's cache settings live in its assembly's Settings.Default, reached
                // through reflection. CacheFolder gets a fresh folder.
                cache["CacheFolder"] = NewFolder();
                cache["CacheEnabled"] = true;
                try
                {
                    int cancelAt = 0;
                    // Cancels once the downloaded byte count reaches cancelAt. A negative cancelAt
                    // never cancels.
                    client.DownloadProgress += (sender, e) => e.CancelDownload = cancelAt >= 0 && e.BytesDownloaded >= cancelAt;
                    // cancelAt 0 cancels at the first progress report, before any data is kept.
                    client.DownloadFile(site.Url + "file.bin", Path.Combine(NewFolder(), "never.bin"), false);
                    cancelAt = 1;
                    // This download is cancelled after at least one byte, into the real target
                    // file.
                    client.DownloadFile(site.Url + "file.bin", target, false);
                    cancelAt = -1;
                    // A full download with no cancel must give the complete content, not a cut-off
                    // cached copy.
                    client.DownloadFile(site.Url + "file.bin", target, false);
                    Assert.Equal(content, File.ReadAllBytes(target));
                }
                finally
                {
                    // Only CacheEnabled is reset; CacheFolder is left pointing at the temp folder.
                    cache["CacheEnabled"] = false;
                }
            }
        }

        [Fact]
        public void OriginalCallsSendCookiesAndCredentialsAndReadTheAnswer()
        {
            using (LocalSite site = new LocalSite())
            {
                // The body starts with a byte order mark, which the string calls are expected to
                // drop.
                site.Add("/page", "text/plain", "\uFEFFhello");
                site.Add("/utf8", "text/plain", "\uFEFFh\u00e9llo \u65e5");
                site.SetCookie = "server=1";
                site.RequiredLogin = "user:secret";
                EnhancedWebClient client = new EnhancedWebClient();
                // The client string is parsed into cookies sent with later requests.
                client.SetCookiesFromClientString("a=1; b=2");
                // Without credentials, the site answers 401 and the client throws WebException.
                Assert.Throws<WebException>(() => client.DownloadDataOriginal(site.Url + "page"));
                client.Credentials = new NetworkCredential("user", "secret");

                Assert.Equal("hello", client.DownloadStringOriginal(site.Url + "page"));
                // The client's cookies reach the server, ContentType shows the answer's type, and
                // the Set-Cookie value is captured.
                Assert.Equal(new[] { "a=1; b=2", "text/plain", "1" }, new[] { site.LastCookie, client.ContentType, client.CookiesSetByServer.Single().Value });
                Assert.Equal("h\u00e9llo \u65e5", client.DownloadStringOriginal(site.Url + "utf8"));
                // EndsWith allows a leading byte order mark on the Uri overload's result.
                Assert.EndsWith("h\u00e9llo \u65e5", client.DownloadStringOriginal(new Uri(site.Url + "utf8")));
                int requests = site.Requests.Count;
                // Byte downloads return the raw body, byte order mark included.
                Assert.Equal(Encoding.UTF8.GetBytes("\uFEFFhello"), client.DownloadDataOriginal(new Uri(site.Url + "page")));
                Assert.True(site.Requests.Count > requests, "the cache is off by default, so the server is asked again");

                Assert.Equal("\uFEFFhello", Encoding.UTF8.GetString(client.UploadDataOriginal(site.Url + "page", "PUT", Encoding.ASCII.GetBytes("x=1"))));
                // The default request content type is form-urlencoded. The cookie header now also
                // carries the cookie the server set earlier, ahead of the client's own.
                Assert.Equal(new[] { "PUT", "x=1", "application/x-www-form-urlencoded", "server=1; a=1; b=2" },
                    new[] { site.LastMethod, Encoding.ASCII.GetString(site.LastBody), site.LastHeaders["Content-Type"], site.LastCookie });
                // RequestContentType replaces that default on later uploads.
                client.RequestContentType = "text/xml";
                client.UploadDataOriginal(site.Url + "page", "POST", new byte[] { 60 });
                Assert.Equal("text/xml", site.LastHeaders["Content-Type"]);
            }
        }

        [Fact]
        public void SetProxySendsTheRequestsToTheProxy()
        {
            using (LocalProxy proxy = new LocalProxy())
            {
                // A 5-second timeout keeps a stuck proxy from hanging the test.
                EnhancedWebClient client = new EnhancedWebClient { WebRequestTimeout = 5000 };
                client.SetProxy("127.0.0.1", proxy.Port);
                string target = Path.Combine(NewFolder(), "page.htm");

                // The ".test" top-level domain is reserved and does not resolve, so this page can
                // only come through the proxy.
                client.DownloadFile("http://site.test/page.htm", target);

                Assert.Equal("via proxy", File.ReadAllText(target));
                // Proxied requests carry the absolute URL in their request line. The test expects
                // exactly two identical GETs.
                Assert.Equal(new[] { "GET http://site.test/page.htm HTTP/1.1", "GET http://site.test/page.htm HTTP/1.1" }, proxy.RequestLines);
            }
        }
    }
}
