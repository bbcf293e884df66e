/*
 * Each test builds the main form on a separate STA thread through RunUi, sets its controls by name
 * through Get and Menu, and reads its private request object by reflection. A click that opens a
 * modal window blocks inside PerformClick until that window closes. So every test queues a When
 * timer before the click, and the timer ticks inside the modal loop, finds the window by its type
 * name and acts on it. ChooseFile and CancelFileDialog are such timers for the file dialog.
 * Assertions failing inside the UI body reach the test thread because RunUi rethrows what its
 * thread caught.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using SiteDumperCore.SiteMap;
using SitemapGenerator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the sitemap generator's main form through its controls and menus, on a UI thread of its own.
    /// A timer answers the modal windows the form opens, as a user would. The forms are disposed, not
    /// closed: closing would ask to save and show the unlicensed feedback window.
    /// In the "ServiceStub" collection so that no other test makes windows at the same time: Mono's X11
    /// driver and fontconfig crash the test host when two threads make windows at once.
    /// </summary>
    [Collection("ServiceStub")]
    public class SitemapGeneratorTests
    {
        /// <summary>
        /// The rule names a new form lists, in order; most tests compare the list against this
        /// array, so a change to the library rules changes what they expect.
        /// </summary>
        private static readonly string[] LibraryRules = { "Exclude binaries", "Remove session ID from URLs" };

        [Fact]
        public void RequestSavedAndOpenedAgainKeepsItsFieldsAndRules()
        {
            // A fresh temp folder per test keeps request and sitemap files of different runs
            // apart.
            string folder = NewFolder();
            string file = Path.Combine(folder, "site.request");
            string sitemap = Path.Combine(folder, "sitemap.xml");
            // Both forms are made on the same UI thread, one after the other, so the second reads
            // what the first wrote.
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // A new form already holds the library rules before anything is edited.
                    Assert.Equal(LibraryRules, Rules(form));
                    // Two start URLs separated by "\n"; the reopened form must give back exactly
                    // this text.
                    Get<TextBox>(form, "startUrls").Text = "http://localhost/\nhttp://localhost/more.htm";
                    Get<TextBox>(form, "targetUrl").Text = "http://localhost/";
                    Get<TextBox>(form, "sitemapPath").Text = sitemap;
                    Get<CheckBox>(form, "setDefaultChangeFrequency").Checked = true;
                    Get<ComboBox>(form, "changeFrequency").SelectedItem = SiteMapChangeFrequency.Weekly;
                    Get<CheckBox>(form, "setDefaultPriority").Checked = true;
                    Get<NumericUpDown>(form, "priority").Value = 0.8m;
                    Get<CheckBox>(form, "createCompressedSitemap").Checked = true;
                    // The path the save dialog would give.
                    Request(form).SetRequestFilePath(file);
                    // No file dialog is answered here, so Save must write straight to the path set
                    // above; the title then shows that file's name without an asterisk.
                    Menu(form, "fileToolStripMenuItem", "saveToolStripMenuItem").PerformClick();
                    Assert.Equal("Sitemap generator - site.request", form.Text);
                }

                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // Open stands in for File > Open past its dialog, so no dialog timer is
                    // needed.
                    Open(form, file);
                    Assert.Equal("Sitemap generator - site.request", form.Text);
                    Assert.Equal("http://localhost/\nhttp://localhost/more.htm", Get<TextBox>(form, "startUrls").Text);
                    Assert.Equal("http://localhost/", Get<TextBox>(form, "targetUrl").Text);
                    Assert.Equal(sitemap, Get<TextBox>(form, "sitemapPath").Text);
                    Assert.True(Get<CheckBox>(form, "setDefaultChangeFrequency").Checked);
                    Assert.Equal(SiteMapChangeFrequency.Weekly, Get<ComboBox>(form, "changeFrequency").SelectedItem);
                    Assert.True(Get<CheckBox>(form, "setDefaultPriority").Checked);
                    Assert.Equal(0.8m, Get<NumericUpDown>(form, "priority").Value);
                    // This box was never checked on the first form, so it must come back
                    // unchecked.
                    Assert.False(Get<CheckBox>(form, "setDefaultLastModifiedDate").Checked);
                    Assert.True(Get<CheckBox>(form, "createCompressedSitemap").Checked);
                    // The rules saved with the request come back as the same list, with no
                    // duplicates of the library rules.
                    Assert.Equal(LibraryRules, Rules(form));
                }
            });
        }

        [Fact]
        public void RuleAddedThroughTheRuleEditorAppearsInTheList()
        {
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // Queued before the click on the next lines because that click blocks until
                    // the editor closes; the timer acts inside the editor's modal loop.
                    When("RuleEditor", f => true, editor =>
                    {
                        FillTarget(editor, "Skip the shop");
                        Get<CheckBox>(editor, "setExclude").Checked = true;
                        // Saving closes the editor, which lets the add button's PerformClick
                        // return.
                        Get<Button>(editor, "saveChanges").PerformClick();
                    });
                    Get<Button>(form, "addMaintenanceRule").PerformClick();

                    Assert.Equal(LibraryRules.Concat(new[] { "Skip the shop" }), Rules(form));
                    // The exclude box in the editor is stored as ExcludeDefined on the new last
                    // rule.
                    Assert.True(Request(form).SiteMapGeneratorRules.Last().ExcludeDefined);
                }
            });
        }

        [Fact]
        public void RuleEditorRefusesARuleWithNoAction()
        {
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    bool warned = false;
                    bool stayedOpen = false;
                    When("RuleEditor", f => true, editor =>
                    {
                        FillTarget(editor, "No action");
                        // Queued inside the editor's action, so it is armed only while the editor
                        // is open and can act on a box shown during the save click.
                        When("MessageBoxForm", f => true, box =>
                        {
                            warned = true;
                            box.Close();
                        });
                        Get<Button>(editor, "saveChanges").PerformClick();
                        // Read after the warning box has been closed: the refused rule must leave
                        // the editor visible and without a dialog result.
                        stayedOpen = editor.Visible && editor.DialogResult == DialogResult.None;
                        // Cancel closes the editor so the add button's click can return; nothing
                        // is added.
                        Get<Button>(editor, "cancel").PerformClick();
                    });
                    Get<Button>(form, "addMaintenanceRule").PerformClick();

                    Assert.True(warned);
                    Assert.True(stayedOpen);
                    Assert.Equal(LibraryRules, Rules(form));
                }
            });
        }

        [Fact]
        public void GenerateWritesTheSitemapOfASmallLocalSite()
        {
            // The root page links to a page whose query holds a session ID and to a binary; the
            // two library rules are expected to strip the query and exclude the binary, as the
            // final assertions check.
            using (LocalSite site = new LocalSite())
            {
                site.Add("/", "text/html", "<a href=\"a.htm?PHPSESSID=7\">a</a> <a href=\"setup.exe\">setup</a>");
                site.Add("/a.htm?PHPSESSID=7", "text/html", "<p>a</p>");
                site.Add("/setup.exe", "application/octet-stream", "MZ");
                string folder = NewFolder();
                string sitemap = Path.Combine(folder, "sitemap.xml");
                RunUi(() =>
                {
                    using (MainForm form = new MainForm())
                    {
                        form.Show();
                        Get<TextBox>(form, "startUrls").Text = site.Url;
                        Get<TextBox>(form, "targetUrl").Text = site.Url;
                        Get<TextBox>(form, "sitemapPath").Text = sitemap;
                        // Set only if a message box shows; the box timer stays armed for the rest
                        // of the body.
                        string said = null;
                        When("MessageBoxForm", f => true, box =>
                        {
                            said = BoxText(box);
                            box.Close();
                        });
                        // With no request file path yet, the first generate click must open a file
                        // dialog, which is cancelled, and show no message box.
                        CancelFileDialog();
                        Get<Button>(form, "generateSitemap").PerformClick();
                        Assert.Null(said);
                        // Once the request has a path, the second click goes on to generation
                        // without a file dialog.
                        Request(form).SetRequestFilePath(Path.Combine(folder, "site.request"));
                        // The progress window is closed only after its close button is enabled,
                        // which the test takes as the end of the run.
                        When("GeneratorProgress", f => Get<Button>(f, "close").Enabled, progress => Get<Button>(progress, "close").PerformClick());
                        Get<Button>(form, "generateSitemap").PerformClick();
                    }
                });

                // Read after RunUi returns, when the UI thread and the generation it ran are done.
                string xml = File.ReadAllText(sitemap);
                Assert.Contains("<loc>" + site.Url + "</loc>", xml);
                // The page appears without its session ID query, under the site's own URL.
                Assert.Contains("<loc>" + site.Url + "a.htm</loc>", xml);
                Assert.DoesNotContain("setup.exe", xml);
            }
        }

        [Fact]
        public void EditingFillsTheTargetUrlAndMarksTheTitleUntilSaved()
        {
            string file = Path.Combine(NewFolder(), "site.request");
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // Moving ActiveControl away from the start URLs box is what is expected to
                    // fill the target URL from the first start URL line.
                    form.ActiveControl = Get<TextBox>(form, "startUrls");
                    Get<TextBox>(form, "startUrls").Text = "http://localhost/a/\nhttp://localhost/b/";
                    form.ActiveControl = Get<TextBox>(form, "sitemapPath");
                    Assert.Equal("http://localhost/a/", Get<TextBox>(form, "targetUrl").Text);
                    // "New" plus an asterisk marks an unsaved, untitled request.
                    Assert.Equal("Sitemap generator - New*", form.Text);

                    Request(form).SetRequestFilePath(file);
                    Menu(form, "fileToolStripMenuItem", "saveToolStripMenuItem").PerformClick();
                    Assert.Equal("Sitemap generator - site.request", form.Text);
                }
            });
        }

        [Fact]
        public void OpeningABrokenRequestFileSaysItCannotBeLoaded()
        {
            string file = Path.Combine(NewFolder(), "broken.request");
            // Deliberately cut-off XML, so loading the request fails.
            File.WriteAllText(file, "<SiteMapRequest><StartUrl>");
            string said = null;
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // Both timers are queued before the menu click; the dialog answer comes first,
                    // then the error box appears while the click is still running.
                    ChooseFile(file);
                    When("MessageBoxForm", f => true, box =>
                    {
                        said = BoxText(box);
                        box.Close();
                    });
                    Menu(form, "fileToolStripMenuItem", "openToolStripMenuItem").PerformClick();
                    // A failed open leaves the untitled request, its title and its rules as they
                    // were.
                    Assert.Equal("Sitemap generator - New", form.Text);
                    Assert.Equal(LibraryRules, Rules(form));
                }
            });
            // Checked after the thread ends, since the box text is captured inside the UI body.
            Assert.Equal("Unable to load the site map request file.", said);
        }

        [Fact]
        public void NewAndCloseAskToSaveUnsavedChangesFirst()
        {
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Get<TextBox>(form, "startUrls").Text = "http://localhost/";
                    // Cancel on the save question must leave the edits and the asterisk in place.
                    When("MessageBoxForm", f => true, box => Answer(box, "Cancel"));
                    Menu(form, "fileToolStripMenuItem", "newToolStripMenuItem").PerformClick();
                    Assert.Equal("http://localhost/", Get<TextBox>(form, "startUrls").Text);
                    Assert.Equal("Sitemap generator - New*", form.Text);

                    // "Yes" leads to saving; with no file path a save dialog opens, and cancelling
                    // it must stop New as well, keeping the text.
                    CancelFileDialog();
                    When("MessageBoxForm", f => true, box => Answer(box, "Yes"));
                    Menu(form, "fileToolStripMenuItem", "newToolStripMenuItem").PerformClick();
                    Assert.Equal("http://localhost/", Get<TextBox>(form, "startUrls").Text);

                    // "No" discards the edits, and Close then resets to a blank untitled request
                    // without an asterisk.
                    When("MessageBoxForm", f => true, box => Answer(box, "No"));
                    Menu(form, "fileToolStripMenuItem", "closeToolStripMenuItem").PerformClick();
                    Assert.Equal("", Get<TextBox>(form, "startUrls").Text);
                    Assert.Equal("Sitemap generator - New", form.Text);
                }
            });
        }

        [Fact]
        public void MaintenanceRulesAreEditedAndRemoved()
        {
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    ListBox list = Get<ListBox>(form, "maintenanceRules");
                    // The edit button works on the selected rule, so the first rule is selected
                    // before it is pressed.
                    list.SelectedIndex = 0;
                    When("RuleEditor", f => true, editor =>
                    {
                        Get<TextBox>(editor, "ruleName").Text = "Exclude programs";
                        Get<Button>(editor, "saveChanges").PerformClick();
                    });
                    Get<Button>(form, "editMaintenanceRule").PerformClick();
                    // Only the name of the first rule changes; its position and the second rule
                    // stay.
                    Assert.Equal(new[] { "Exclude programs", LibraryRules[1] }, Rules(form));

                    list.SelectedIndex = 1;
                    When("RuleEditor", f => true, editor =>
                    {
                        Get<TextBox>(editor, "queryStringToRemove").Text = "sid";
                        Get<Button>(editor, "saveChanges").PerformClick();
                    });
                    // OnDoubleClick is protected, so it is invoked by reflection; double-clicking
                    // the list is expected to open the editor on the selected rule just as the
                    // edit button does.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                    // The query string typed in the editor is stored on the second rule of the
                    // live request.
                    Assert.Equal("sid", Request(form).SiteMapGeneratorRules[1].QueryStringsToRemove);

                    list.SelectedIndex = 0;
                    // Deleting the selected first rule leaves only the second and marks the
                    // request unsaved.
                    Get<Button>(form, "deleteMaintenanceRule").PerformClick();
                    Assert.Equal(new[] { LibraryRules[1] }, Rules(form));
                    Assert.EndsWith("*", form.Text);
                }
            });
        }

        [Fact]
        public void RuleEditorLoadsALibraryRuleAndTakesMoreTargets()
        {
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    When("RuleEditor", f => true, editor =>
                    {
                        // Armed only once the editor is open, so it answers the library window
                        // opened from the editor.
                        When("LoadFromRuleLibrary", f => true, library =>
                        {
                            Get<ListBox>(library, "rules").SelectedIndex = 0;
                            Get<Button>(library, "ok").PerformClick();
                        });
                        Get<Button>(editor, "loadFromLibrary").PerformClick();
                        // Loading from the library copies the chosen rule's name and exclude
                        // setting into the editor.
                        Assert.Equal("Exclude binaries", Get<TextBox>(editor, "ruleName").Text);
                        Assert.True(Get<CheckBox>(editor, "setExclude").Checked);

                        // The extra targets window adds a second target row, whose controls carry
                        // the suffix 2.
                        When("AdvancedRuleTargetting", f => true, targets =>
                        {
                            Get<Button>(targets, "addTarget").PerformClick();
                            Get<CheckBox>(targets, "urlDefined2").Checked = true;
                            Get<ComboBox>(targets, "urlMatchType2").SelectedIndex = 2;
                            Get<TextBox>(targets, "urlTarget2").Text = "/print/";
                            Get<Button>(targets, "saveChanges").PerformClick();
                        });
                        Get<Button>(editor, "moreTargets").PerformClick();
                        // Back in the editor, the label reports the count of targets the window
                        // saved.
                        Assert.Equal("This rule has 2 targets.", Get<Label>(editor, "moreTargetsLabel").Text);
                        Get<TextBox>(editor, "ruleName").Text = "Exclude binaries and prints";
                        Get<Button>(editor, "saveChanges").PerformClick();
                    });
                    Get<Button>(form, "addMaintenanceRule").PerformClick();

                    Assert.Equal(LibraryRules.Concat(new[] { "Exclude binaries and prints" }), Rules(form));
                    SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget[] added = Request(form).SiteMapGeneratorRules.Last().Targets;
                    Assert.Equal(2, added.Length);
                    // The first target comes from the library rule and starts with "(?i)", the
                    // .NET inline option for case-insensitive matching.
                    Assert.StartsWith("(?i)", added[0].UrlTarget);
                    Assert.Equal("/print/", added[1].UrlTarget);
                }
            });
        }

        [Fact]
        public void ExitWithUnsavedChangesAsksOnceAndShowsFeedbackOnTheWayOut()
        {
            // Counted and set inside the UI body and checked after the thread ends.
            int prompts = 0;
            bool quittingFeedback = false;
            bool closed = false;
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Get<TextBox>(form, "startUrls").Text = "http://localhost/";
                    // The exit button asks through SaveChangesPrompt; cancelling it must leave the
                    // form shown and not disposed.
                    When("SaveChangesPrompt", f => true, prompt =>
                    {
                        prompts++;
                        Get<Button>(prompt, "cancel").PerformClick();
                    });
                    Get<Button>(form, "exit").PerformClick();
                    Assert.True(form.Visible && !form.IsDisposed);

                    // Three windows can add to prompts, yet two are expected: with the cancelled
                    // prompt already counted, the message box must show and the nested prompt must
                    // not.
                    When("MessageBoxForm", f => true, box =>
                    {
                        prompts++;
                        When("SaveChangesPrompt", f => true, prompt =>
                        {
                            prompts++;
                            Get<Button>(prompt, "no").PerformClick();
                        });
                        Answer(box, "No");
                    });
                    // Only a modal feedback window counts here, selected by f.Modal.
                    When("FeedbackForm", f => f.Modal, feedback =>
                    {
                        quittingFeedback = ((RenreNia.DeveloperKitClient.FeedbackForm)feedback).Quitting;
                        feedback.Close();
                    });
                    Menu(form, "fileToolStripMenuItem", "exitToolStripMenuItem").PerformClick();
                    // Exiting disposes the form before the using block ends.
                    closed = form.IsDisposed;
                }
            });
            Assert.Equal(2, prompts);
            Assert.True(quittingFeedback);
            Assert.True(closed);
        }

        [Fact]
        public void AboutOpensFromTheHelpMenu()
        {
            bool shown = false;
            RunUi(() =>
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    When("About", f => true, about =>
                    {
                        // The about window must be visible when the timer finds it.
                        shown = about.Visible;
                        Get<Button>(about, "ok").PerformClick();
                    });
                    Menu(form, "helpToolStripMenuItem", "aboutToolStripMenuItem").PerformClick();
                }
            });
            Assert.True(shown);
        }

        /// <summary>Answers the next file dialog with the given file, as a user typing its path would.</summary>
        private static void ChooseFile(string file)
        {
            When("DialogForm", f => f.Visible, form =>
            {
                // The dialog window's private owner field holds the FileDialog; its private name
                // box and open/save button are then set and clicked by reflection, so these field
                // names must match the runtime's.
                object dialog = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
            });
        }

        /// <summary>Cancels the next file dialog, as a user closing it would.</summary>
        private static void CancelFileDialog()
        {
            // Closing the dialog window without choosing a file acts as cancel.
            When("DialogForm", f => f.Visible, form => form.Close());
        }

        /// <summary>The text of a message box (Mono draws it instead of using a label).</summary>
        private static string BoxText(Form box)
        {
            // Reads the private msgbox_text field of the box.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>
        /// Clicks the box button whose text, without the "&amp;" mnemonic marker, equals the given
        /// word; Single throws if none or several match, and RunUi then rethrows that error.
        /// </summary>
        private static void Answer(Form box, string button)
        {
            box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        /// <summary>
        /// Fills the rule name and the first URL target, with the first match type, leaving every
        /// action unset.
        /// </summary>
        private static void FillTarget(Form editor, string name)
        {
            Get<TextBox>(editor, "ruleName").Text = name;
            Get<CheckBox>(editor, "urlDefined").Checked = true;
            Get<ComboBox>(editor, "urlMatchType").SelectedIndex = 0;
            Get<TextBox>(editor, "urlTarget").Text = "http://localhost/shop/";
        }

        private static string NewFolder()
        {
            // A GUID name keeps folders from clashing; the folder is not removed afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static T Get<T>(Control parent, string name) where T : Control
        {
            // Find searches all nested controls; Single throws unless exactly one control has the
            // name, and the cast throws if it is of another type.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static ToolStripItem Menu(Form form, string menu, string item)
        {
            // Looks up the top menu and then its drop-down item by name.
            return ((ToolStripMenuItem)form.MainMenuStrip.Items[menu]).DropDownItems[item];
        }

        private static string[] Rules(Form form)
        {
            // Gives the list's items as the text each shows, through ToString.
            return Get<ListBox>(form, "maintenanceRules").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        private static SiteMapRequest Request(MainForm form)
        {
            // Returns the form's live private request, so changes made through the form are
            // visible in it.
            return (SiteMapRequest)typeof(MainForm).GetField("siteMapRequest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>What File > Open does once its dialog returns the file.</summary>
        private static void Open(MainForm form, string file)
        {
            // The request is loaded and given its path, then stored in the form's field; the
            // parameterless LoadRequest is invoked only after that, so it fills the controls from
            // the new request.
            SiteMapRequest request = SiteMapRequest.LoadRequestFromFile(file);
            request.SetRequestFilePath(file);
            typeof(MainForm).GetField("siteMapRequest", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, request);
            typeof(MainForm).GetMethod("LoadRequest", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        }

        /// <summary>Once an open window of the given type is ready, runs the action on it.</summary>
        private static void When(string formType, Func<Form, bool> ready, Action<Form> action)
        {
            // A Windows Forms timer ticks on the thread that made it, and only while a message
            // loop runs there; with no Application.Run, that loop is the one of a modal window, so
            // the timer must be queued before the click that opens it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // Polls every 50 ms; if the window never appears, the timer keeps ticking until the
            // thread ends.
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                // Matches the first open form by its type's short name only.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType);
                // The ready check lets an action wait, for instance until a dialog is visible or a
                // button is enabled.
                if (form != null && ready(form))
                {
                    // Disposed before the action runs, so it acts once even if the action opens a
                    // modal window that keeps the loop ticking.
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        private static void RunUi(Action body)
        {
            // Set on the UI thread and read only after Join, once that thread has stopped.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread keeps a window that never closes from keeping the test host
            // alive.
            thread.IsBackground = true;
            thread.Start();
            // Fails if the body has not finished within 60 s, for instance when a When never found
            // its window.
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "The windows were still open after 60 s.");
            if (error != null)
            {
                // Rethrows with the original stack trace, so a failed assertion inside the body
                // reports where it failed.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
