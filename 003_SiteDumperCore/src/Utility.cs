using System;

namespace SiteDumperCore
{
	public class Utility
	{
		public static string UrlDecode( string encoded )
		{
			return System.Web.HttpUtility.UrlDecode(encoded);
		}

		/// <summary>
		/// Return the base host for a given link. Example.com/path/page.html results in example.com, same for cat1.example.com/path/page.html.
		/// </summary>
		public static String GetBaseHost(String link)
		{
			if ( !Uri.IsWellFormedUriString(link, UriKind.Absolute) ) {
				return String.Empty;
			}
			Uri url = new Uri(link);
			String host = url.Host;
			int temp = host.LastIndexOf(".");
			if (temp > 0)
			{
				temp = host.LastIndexOf(".", temp-1);
				if (temp > 0)
				{
					return host.Substring(temp + 1);
				}
			}
			return host;
		}
	}
}
