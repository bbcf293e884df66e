/*
 * Starts the sitemap generator. It reports the start to the activity tracker, then runs the main
 * form on an STA thread with visual styles.
 */
using System;
using System.Windows.Forms;
using RenreNia.DeveloperKitClient;
using RenreNia.DeveloperKitClient.ActivityTrackerService;

namespace SitemapGenerator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ActivityTracker tracker = new ActivityTracker();
            tracker.TrackStartsAsync(SettingsManager.Instance.DeveloperToken, SettingsManager.Instance.ApplicationToken, Utility.GetUniqueUserId());

            // Both settings must be applied before the first window is created, so they come
            // before Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
