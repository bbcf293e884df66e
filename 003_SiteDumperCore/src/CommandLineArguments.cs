/*
 * Parses a string array of command-line options into one CommandLineArguments object. Its
 * properties carry the target URL, output path, cookies, user agent, starter application and page
 * file. ProcessCommandLineArguments walks the array once and pairs each recognised dash option
 * with the element after it as its value. It clears Valid whenever an option is unknown or has no
 * value, but keeps parsing, so later options are still read.
 */
using System;

namespace SiteDumperCore
{
	public class CommandLineArguments
	{
		private string targetUrl;
		private string targetPath;
		private string cookies;
		private bool valid;
		private string userAgent;
		private string starterApplication;
        private string pageFile;

		public string Cookies
		{
			get
			{
				return cookies;
			}

			set
			{
				cookies = value;
			}
		}

		public string TargetPath
		{
			get
			{
				return targetPath;
			}

			set
			{
				targetPath = value;
			}
		}

		public string TargetUrl
		{
			get
			{
				return targetUrl;
			}

			set
			{
				targetUrl = value;
			}
		}

		public bool Valid
		{
			get
			{
				return valid;
			}

			set
			{
				valid = value;
			}
		}

		public string UserAgent
		{
			get
			{
				return userAgent;
			}

			set
			{
				userAgent = value;
			}
		} // UserAgent

		public string StarterApplication
		{
			get
			{
				return starterApplication;
			}

			set
			{
				starterApplication = value;
			}
		} // StarterApplication

        /// <summary>
        /// Gets or sets the page file.
        /// </summary>
        /// <value>The page file.</value>
        public string PageFile
        {
            get 
            {
                return pageFile;
            }
            set 
            { 
                pageFile = value; 
            }
        } // PageFile

		public static CommandLineArguments ProcessCommandLineArguments(string[] args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}
			CommandLineArguments ret = new CommandLineArguments();
			ret.Valid = true;

			for (int i = 0; i < args.Length; i++)
			{
				string current = args[i];

				// Matching is exact and case-sensitive, so "-U" or "--u" goes to the default case.
				if (current.StartsWith("-"))
				{
					switch (current)
					{
						case "-u":
							// A value exists only when the option is not the last element. The i++
							// skips the consumed value so it is not parsed as an option. A value
							// that itself starts with "-" is still taken as the value.
							if (i < args.Length - 1)
							{
								ret.TargetUrl = args[i + 1];
								i++;
							}
							else
							{
								ret.Valid = false;
							}
							break;

						case "-p":
							if (i < args.Length - 1)
							{
								ret.TargetPath = args[i + 1];
								i++;
							}
							else
							{
								ret.Valid = false;
							}
							break;

						case "-c":
							if (i < args.Length - 1)
							{
								ret.Cookies = args[i + 1];
								i++;
							}
							else
							{
								ret.Valid = false;
							}
							break;

						case "-ua":
							if (i < args.Length - 1)
							{
								ret.UserAgent = args[i + 1];
								i++;
							}
							else
							{
								ret.Valid = false;
							}
							break;

						case "-sa":
							if (i < args.Length - 1)
							{
								ret.StarterApplication = args[i + 1];
								i++;
							}
							else
							{
								ret.Valid = false;
							}
							break;

                        case "-pf":
                            if (i < args.Length - 1)
                            {
                                ret.PageFile = args[i + 1];
                                i++;
                            }
                            else
                            {
                                ret.Valid = false;
                            }
                            break;

						// An unknown option does not consume the element after it. That element is
						// then skipped as a non-dash entry, or checked as an option if it starts
						// with "-".
						default:
							ret.Valid = false;
							break;  
					}
				}
			}


			return ret;
		}
	}
}
