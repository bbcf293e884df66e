using System;
using System.Collections.Generic;
using System.Web;

namespace RenreNia.Net
{
    public class Utils
    {
        /// <summary>
        /// Parses a Set-Cookie header value: one or several cookies joined by commas, each with its
        /// attributes (path, domain, expires, secure, httponly). The comma inside an expires date
        /// does not start a new cookie, since the text after it holds no '=' before its first ';'.
        /// </summary>
        public static HttpCookie[] ParseCookiesFromServerResponseString(string cookiesString)
        {
            List<string> cookieStrings = new List<string>();
            foreach (string piece in cookiesString.Split(','))
            {
                if (cookieStrings.Count > 0 && piece.Split(';')[0].IndexOf('=') < 0)
                {
                    cookieStrings[cookieStrings.Count - 1] += "," + piece;
                }
                else
                {
                    cookieStrings.Add(piece);
                }
            }

            List<HttpCookie> cookies = new List<HttpCookie>();
            foreach (string cookieString in cookieStrings)
            {
                string[] parts = cookieString.Split(';');
                HttpCookie cookie = ParseNameValue(parts[0]);
                if (cookie == null) continue;
                for (int i = 1; i < parts.Length; i++)
                {
                    HttpCookie attribute = ParseNameValue(parts[i]);
                    if (attribute == null) continue;
                    switch (attribute.Name.ToLower())
                    {
                        case "path":
                            cookie.Path = attribute.Value;
                            break;
                        case "domain":
                            cookie.Domain = attribute.Value;
                            break;
                        case "expires":
                            DateTime expires;
                            if (DateTime.TryParse(attribute.Value, out expires)) cookie.Expires = expires;
                            break;
                        case "secure":
                            cookie.Secure = true;
                            break;
                        case "httponly":
                            cookie.HttpOnly = true;
                            break;
                    }
                }
                cookies.Add(cookie);
            }
            return cookies.ToArray();
        }

        /// <summary>
        /// Parses a client cookie string in the form "a=1; b=2".
        /// </summary>
        public static HttpCookie[] ParseCookiesFromClientString(string cookiesString)
        {
            List<HttpCookie> cookies = new List<HttpCookie>();
            foreach (string part in cookiesString.Split(';'))
            {
                HttpCookie cookie = ParseNameValue(part);
                if (cookie != null) cookies.Add(cookie);
            }
            return cookies.ToArray();
        }

        private static HttpCookie ParseNameValue(string nameValue)
        {
            int index = nameValue.IndexOf('=');
            string name = (index < 0 ? nameValue : nameValue.Substring(0, index)).Trim();
            if (name.Length == 0) return null;
            return new HttpCookie(name, index < 0 ? string.Empty : nameValue.Substring(index + 1).Trim());
        }
    }
}
