/*
 * Login details bound to a site URL, with a rule for which request URLs they apply to. Setters
 * reject null, and SiteUrl must be a well-formed absolute URI, so a credential built through the
 * full constructors always has a parseable URL. The static lookups scan an array and return the
 * first credential whose URL matches under its own comparison type.
 */
using System;

namespace SiteDumperCore.Settings
{
    [Serializable]
    public class SiteCredentials
    {
        private string username;
        private string password;
        private string siteUrl;
        private UrlComparisonType urlComparisonType;

        public string Username
        {
            get { return this.username; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.username = value; 
            }
        }

        public string Password
        {
            get { return this.password; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.password = value; 
            }
        }

        public string SiteUrl
        {
            get { return this.siteUrl; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // A relative value such as "/photos/index.htm" fails here, which keeps
                // FindSiteCredentials able to build a Uri from every stored SiteUrl.
                if (!Uri.IsWellFormedUriString(value, UriKind.Absolute))
                {
                    throw new ArgumentException("Site url does not pass the Uri.IsWellFormedUriString test.", "value");
                }

                this.siteUrl = value; 
            }
        }

        public UrlComparisonType UrlComparisonType
        {
            get { return this.urlComparisonType; }
            set { this.urlComparisonType = value; }
        }

        /// <summary>
        /// Leaves every field unset: the strings stay null and UrlComparisonType keeps the enum's
        /// default value. Such an instance must have SiteUrl set before it is passed to
        /// FindSiteCredentials.
        /// </summary>
        public SiteCredentials()
        {
        }

        public SiteCredentials(string username, string password, string siteUrl, UrlComparisonType urlComparisonType)
        {
            this.Username = username;
            this.Password = password;
            this.SiteUrl = siteUrl;
            this.UrlComparisonType = urlComparisonType;
        }

        /// <summary>
        /// Callers that omit a comparison type get ExactDomain.
        /// </summary>
        public SiteCredentials(string username, string password, string siteUrl)
            : this(username, password, siteUrl, UrlComparisonType.ExactDomain)
        {
        }

        /// <summary>
        /// The array order sets precedence, because the first match wins. Null means no credential
        /// matched.
        /// </summary>
        public static SiteCredentials FindSiteCredentials(SiteCredentials[] credentials, Uri siteUri)
        {
            foreach (SiteCredentials credential in credentials)
            {
                // Each stored URL is parsed again on every lookup, so a null SiteUrl here makes
                // the Uri constructor throw.
                Uri credentialUri = new Uri(credential.SiteUrl, UriKind.Absolute);
                if (UrlComparisonTypeHelper.UriMatches(credentialUri, siteUri, credential.UrlComparisonType))
                {
                    return credential;
                }
            }

            return null;
        }

        public static SiteCredentials FindSiteCredentials(SiteCredentials[] credentials, string siteUrl)
        {
            // An unparseable or relative request URL gives null instead of an exception.
            if (!Uri.IsWellFormedUriString(siteUrl, UriKind.Absolute))
            {
                return null;
            }

            Uri requestUri = new Uri(siteUrl, UriKind.Absolute);
            return FindSiteCredentials(credentials, requestUri);
        }
    }
}
