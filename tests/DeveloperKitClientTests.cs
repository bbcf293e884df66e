using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RenreNia.DeveloperKitClient;
using RenreNia.DeveloperKitClient.ActivityTrackerService;
using RenreNia.DeveloperKitClient.Properties;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the services stand-in on the URLs of the kit's default settings, once for the tests of the
    /// "ServiceStub" collection (one listener on the port at a time).
    /// </summary>
    public class ServiceStubFixture : IDisposable
    {
        public ServiceStubFixture()
        {
            // GetTempFileName creates an empty file, so the log exists before the first call; the
            // stub appends one line per received call.
            LogFile = Path.GetTempFileName();
            Stub = new ServiceStub(LogFile);
            // Start binds the fixed port in ServiceStub.Prefix, so only one stub can listen at a
            // time; this is why every test using it shares a single collection fixture.
            Stub.Start();
        }

        public ServiceStub Stub { get; private set; }

        public string LogFile { get; private set; }

        public void Dispose()
        {
            // Stop closes the listener and joins the listening thread, which also waits out any
            // answer in progress, so no log write follows the delete.
            Stub.Stop();
            File.Delete(LogFile);
        }
    }

    /// <summary>
    /// xUnit builds one ServiceStubFixture for all classes in this collection, disposes it after
    /// the last test, and runs the collection's tests one after another.
    /// </summary>
    [CollectionDefinition("ServiceStub")]
    public class ServiceStubCollection : ICollectionFixture<ServiceStubFixture>
    {
    }

    [Collection("ServiceStub")]
    public class DeveloperKitClientTests
    {
        private readonly ServiceStubFixture fixture;

        public DeveloperKitClientTests(ServiceStubFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ErrorReportReachesStubWithItsFields()
        {
            // The exception is thrown and caught rather than just constructed, so it carries a
            // stack trace naming this method and a Source, both checked below.
            Exception ex;
            try
            {
                throw new InvalidOperationException("Help file missing");
            }
            catch (Exception caught)
            {
                ex = caught;
            }

            Error.LogApplicationError("MainForm", "Opening help", ex);

            // Matching on the message tells this report apart from any earlier ApplicationError
            // the shared stub has kept.
            ReceivedCall call = WaitFor("ApplicationError", "errorMessage", "Help file missing");
            Assert.Equal(SettingsManager.Instance.DeveloperToken, call.Fields["developerToken"]);
            Assert.Equal(SettingsManager.Instance.ApplicationToken, call.Fields["applicationToken"]);
            Assert.Equal(Utility.GetUniqueUserId(), call.Fields["uniqueMachineID"]);
            Assert.Equal("MainForm", call.Fields["category"]);
            Assert.Equal(ex.Source, call.Fields["errorSource"]);
            Assert.Contains("ErrorReportReachesStubWithItsFields", call.Fields["stackTrace"]);
            Assert.Equal("Opening help", call.Fields["methodName"]);
            // The log check shows that Record wrote to the file as well as to the in-memory list.
            Assert.Contains("ApplicationError", File.ReadAllText(fixture.LogFile));
        }

        [Fact]
        public void TrackStartsReachesStub()
        {
            new ActivityTracker().TrackStartsAsync(
                SettingsManager.Instance.DeveloperToken,
                SettingsManager.Instance.ApplicationToken,
                Utility.GetUniqueUserId());

            ReceivedCall call = WaitFor("TrackStarts", "uniqueMachineID", Utility.GetUniqueUserId());
            Assert.Equal(SettingsManager.Instance.ApplicationToken, call.Fields["applicationToken"]);
        }

        [Fact]
        public void FeedbackFormSendReachesStub()
        {
            List<string> shown = new List<string>();
            using (FeedbackForm form = new FeedbackForm())
            {
                // Replacing showMessage with shown.Add collects the texts the form would show, so
                // the test can assert on them.
                form.showMessage = shown.Add;
                form.Quitting = true;
                form.Show();
                form.messageTextBox.Text = "Works well";
                form.emailTextBox.Text = "user@example.org";
                form.sendButton.PerformClick();
            }

            ReceivedCall call = WaitFor("RegisterFeedback", "message", "Works well");
            Assert.Equal("user@example.org", call.Fields["emailAddress"]);
            // Exactly one message is expected: the thanks after a successful send.
            Assert.Equal(new[] { "Thank you for your feedback." }, shown);
        }

        [Fact]
        public void FeedbackFormRefusesEmptyMessage()
        {
            // The count before and after the click must match, proving the blank message never
            // reached the stub.
            int sent = fixture.Stub.Received.Count(c => c.Operation == "RegisterFeedback");
            List<string> shown = new List<string>();
            using (FeedbackForm form = new FeedbackForm())
            {
                form.showMessage = shown.Add;
                form.Show();
                form.messageTextBox.Text = "  ";
                form.sendButton.PerformClick();
                // A refused send leaves the form open.
                Assert.True(form.Visible);
            }

            Assert.Equal(new[] { "Please enter a message." }, shown);
            Assert.Equal(sent, fixture.Stub.Received.Count(c => c.Operation == "RegisterFeedback"));
        }

        [Fact]
        public void LicenseKeyValidIsFalseWithNoKeyAndWithRejectedKey()
        {
            // The stored key is restored in finally, so a failed assertion does not leave later
            // tests with a changed key.
            string stored = Settings.Default.LicenseKey;
            try
            {
                Settings.Default.LicenseKey = "";
                // Both keys must give false.
                Assert.False(LicenseManager.LicenseKeyValid());

                Settings.Default.LicenseKey = "NOT-A-KEY";
                Assert.False(LicenseManager.LicenseKeyValid());
            }
            finally
            {
                Settings.Default.LicenseKey = stored;
            }
        }

        [Fact]
        public void DecodeKeyRejectsNullShortAndForeignCharacterKeys()
        {
            Assert.Null(ShiftyLicenseGenerator.DecodeKey(null));
            Assert.Null(ShiftyLicenseGenerator.DecodeKey("ABCD-EFGH"));
            // Each of these must give null rather than throw.
            Assert.Null(ShiftyLicenseGenerator.DecodeKey("0000-1111-IIII-OOOO-abcd-efgh-!?*#"));
        }

        [Fact]
        public void RegisterRefusesAKeyThatDoesNotDecode()
        {
            string stored = Settings.Default.LicenseKey;
            // Counting Validate and Register calls before and after shows the key was refused
            // before any service was asked.
            int calls = fixture.Stub.Received.Count(c => c.Operation == "Validate" || c.Operation == "Register");
            List<string> shown = new List<string>();
            using (Register form = new Register())
            {
                form.showMessage = shown.Add;
                form.Show();
                form.licenseKeyTextBox.Text = "NOT-A-KEY";
                form.registerButton.PerformClick();
                Assert.True(form.Visible);
            }

            Assert.Equal(new[] { "This is not a valid license key." }, shown);
            Assert.Equal(calls, fixture.Stub.Received.Count(c => c.Operation == "Validate" || c.Operation == "Register"));
            // A refused key must not replace the stored one.
            Assert.Equal(stored, Settings.Default.LicenseKey);
        }

        private ReceivedCall WaitFor(string operation, string field, string value)
        {
            // Polls up to 100 times with 100 ms pauses, about 10 seconds in all. Received hands
            // back a copy taken under the stub's lock, so each scan is consistent while the
            // listener thread adds calls. The first match is returned; a timeout throws and fails
            // the test.
            for (int i = 0; i < 100; i++)
            {
                ReceivedCall call = fixture.Stub.Received.FirstOrDefault(
                    c => c.Operation == operation && c.Fields.ContainsKey(field) && c.Fields[field] == value);
                if (call != null)
                    return call;

                Thread.Sleep(100);
            }

            throw new TimeoutException(operation + " did not reach the stand-in.");
        }
    }
}
