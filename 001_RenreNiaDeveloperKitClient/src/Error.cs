/*
 * Sends error details to the error-notification web service without waiting for a reply, tagged
 * with the developer and application tokens from SettingsManager and the user id from Utility. One
 * overload takes the fields as strings, and the other takes them from an exception's message,
 * source and stack trace.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using RenreNia.DeveloperKitClient.ErrorNotificationService;

namespace RenreNia.DeveloperKitClient
{
    public class Error
    {
        public static void LogApplicationError(string category, string errorMessage, string errorSource, string stackTrace, string methodName)
        {
            // Each call builds a new proxy, whose constructor reads the service URL from settings.
            ErrorNotification service = new ErrorNotification();

            // No completion handler is attached, so this method never sees the call's outcome.
            service.ApplicationErrorAsync(
                SettingsManager.Instance.DeveloperToken,
                SettingsManager.Instance.ApplicationToken,
                Utility.GetUniqueUserId(),
                category,
                errorMessage,
                errorSource,
                stackTrace,
                methodName);
        }

        /// <summary>
        /// Logs the application eror.
        /// </summary>
        /// <param name="category">The associated name.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="ex">The ex.</param>
        public static void LogApplicationError(string category, string methodName, Exception ex)
        {
            // A null exception sends nothing.
            if (ex == null)
                return;

            ErrorNotification service = new ErrorNotification();

            service.ApplicationErrorAsync(
                SettingsManager.Instance.DeveloperToken,
                SettingsManager.Instance.ApplicationToken,
                Utility.GetUniqueUserId(),
                category,
                ex.Message,
                ex.Source,
                ex.StackTrace,
                methodName);
        }
    }
}
