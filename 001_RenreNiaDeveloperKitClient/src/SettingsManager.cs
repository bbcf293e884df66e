using RenreNia.DeveloperKitClient.Properties;

namespace RenreNia.DeveloperKitClient
{
    public class SettingsManager
    {
        private static SettingsManager instance = new SettingsManager();

        public static SettingsManager Instance
        {
            get { return instance; }
        }

        public string DeveloperToken
        {
            get { return Settings.Default.DeveloperToken; }
        }

        public string ApplicationToken
        {
            get { return Settings.Default.ApplicationToken; }
        }
    }
}
