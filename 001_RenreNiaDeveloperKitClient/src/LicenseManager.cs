using System;
using RenreNia.DeveloperKitClient.LicensingService;
using RenreNia.DeveloperKitClient.Properties;

namespace RenreNia.DeveloperKitClient
{
    public class LicenseManager
    {
        /// <summary>
        /// Tells whether the stored license key decodes, has not expired and is validated by the licensing service.
        /// </summary>
        public static bool LicenseKeyValid()
        {
            string licenseKey = Settings.Default.LicenseKey;

            return KeyDecodes(licenseKey) && KeyValidated(licenseKey);
        }

        internal static bool KeyDecodes(string licenseKey)
        {
            ShiftyLicenseGenerator license;
            try
            {
                license = ShiftyLicenseGenerator.DecodeKey(licenseKey);
            }
            catch (ArgumentException)
            {
                // the decoded expiration date or product code is out of range
                return false;
            }

            return license != null && license.ExpirationDate >= DateTime.Today;
        }

        internal static bool KeyValidated(string licenseKey)
        {
            Licensing service = new Licensing();
            try
            {
                return service.Validate(
                    SettingsManager.Instance.DeveloperToken,
                    SettingsManager.Instance.ApplicationToken,
                    Utility.GetUniqueUserId(),
                    licenseKey);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
