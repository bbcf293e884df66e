/*
 * Stand-in for the maker's web services, for local runs and tests only; it always refuses licences.
 * Usage: ServiceStub [log file]   (default: servicestub.log in the current folder). Ctrl+C stops it.
 */
using System;
using System.IO;
using System.Threading;

namespace Stubs
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string logFile = args.Length > 0 ? args[0] : "servicestub.log";

            ServiceStub stub = new ServiceStub(logFile);
            stub.Start();
            Console.WriteLine("Service stand-in listening on {0}, logging to {1}. Ctrl+C stops it.", ServiceStub.Prefix, Path.GetFullPath(logFile));

            Thread.Sleep(Timeout.Infinite);
        }
    }
}
