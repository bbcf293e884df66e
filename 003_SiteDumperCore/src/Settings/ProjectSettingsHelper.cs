/*
 * Reads one URL per line from free text and keeps only lines that are well-formed absolute URIs.
 * Each URL is stored in the project settings with its user info removed. A URL carrying
 * user:password also produces credentials for that exact domain. Both arrays on the settings are
 * replaced, not merged.
 */
using System;
using System.Collections.Generic;

namespace SiteDumperCore.Settings
{
	/// <summary>
	/// Helper functions for ProjectSettings
	/// </summary>
	public class ProjectSettingsHelper
	{
		/// <summary>
		/// Parses the urls and site credentials from input.
		/// </summary>
		/// <param name="inputText">The input text.</param>
		public static void ParseUrlsAndSiteCredentialsFromInput(ProjectSettings projectSettings, string inputText)
		{
			List<string> urls = new List<string>();
			List<SiteCredentials> credentialsList = new List<SiteCredentials>();

			// Splitting on '\n' and stripping '\r' handles both Unix and Windows line endings.
			// Blank or invalid lines are silently skipped.
			string[] lines = inputText.Split('\n');
			foreach (string line in lines)
			{
				string trimmedLine = line.Replace("\r", "").Trim();
				if (Uri.IsWellFormedUriString(trimmedLine, UriKind.Absolute))
				{
					Uri parsedUri = new Uri(trimmedLine);
					string urlNoUserInfo = string.Format("{0}://{1}{2}{3}",
						parsedUri.Scheme, parsedUri.Authority,
						parsedUri.PathAndQuery, parsedUri.Fragment);

					string[] userNamePassword = null;
					if (parsedUri.UserInfo != string.Empty)
					{
						// A limit of 2 splits only at the first colon, so "bob:a:b" gives user
						// "bob" and password "a:b". User info without a colon yields one element
						// and no credentials. Escapes such as %40 in either part are undone
						// afterwards.
						userNamePassword = parsedUri.UserInfo.Split(new char[] { ':' }, 2);
					}

					if (userNamePassword != null
						&& userNamePassword.Length == 2)
					{
						SiteCredentials tmpCredentials =
							new SiteCredentials(
							Uri.UnescapeDataString(userNamePassword[0]),
							Uri.UnescapeDataString(userNamePassword[1]),
							urlNoUserInfo,
							UrlComparisonType.ExactDomain);
						credentialsList.Add(tmpCredentials);
					}

					urls.Add(urlNoUserInfo);
				}
			}

			projectSettings.SiteUrls = urls.ToArray();
			projectSettings.Credentials = credentialsList.ToArray();
		}
	}
}
