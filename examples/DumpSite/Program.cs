/*
 * Example: dumps a web site into a folder.
 *   DumpSite.exe -u <url> -p <folder> [-c <cookies>] [-ua <user agent>]
 */
using System;
using SiteDumperCore;
using SiteDumperCore.PageRenameRules;
using SiteDumperCore.Settings;

namespace DumpSite
{
    public class Program
    {
        public static int Main(string[] args)
        {
            CommandLineArguments arguments = CommandLineArguments.ProcessCommandLineArguments(args);
            // Bad arguments, or a missing URL or folder, print the usage and return exit code 1;
            // the normal path returns 0 after Dump returns.
            if (!arguments.Valid || arguments.TargetUrl == null || arguments.TargetPath == null)
            {
                Console.WriteLine("Usage: DumpSite.exe -u <url> -p <folder> [-c <cookies>] [-ua <user agent>]");
                return 1;
            }

            ProjectSettings settings = new ProjectSettings();
            settings.AddStartPage(new StartPage(arguments.TargetUrl));
            settings.TargetFolder = arguments.TargetPath;
            settings.PageRenameRules = new PageRenameRule[] { new IndexPageName("index.html") };
            // Cookies are switched on only when a -c value was given; otherwise Cookies stays null
            // and SetCookies is false.
            settings.SetCookies = arguments.Cookies != null;
            settings.Cookies = arguments.Cookies;
            settings.UserAgent = arguments.UserAgent;

            Dumper dumper = new Dumper(settings);
            // The handler is attached before Dump, so each page completion raised during the dump
            // prints its URL and local path.
            dumper.PageDownloadCompleted += (sender, e) => Console.WriteLine("{0} -> {1}", e.Page.Url, e.Page.LocalFilePath);
            dumper.Dump();
            return 0;
        }
    }
}
