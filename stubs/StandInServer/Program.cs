// Stand-in for the maker's web services: starts the stand-in server from the command line.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        private const string Usage = "StandInServer --catalogue <folder> [--url http://127.0.0.1:5567/] [--update-url http://127.0.0.1:5566/] [--app <name>=<version> ...] [--download-link <url>]";

        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:5567/", updateUrl = "http://127.0.0.1:5566/", catalogue = null, downloadLink = "";
            var apps = new Dictionary<string, string>();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                var value = args[i + 1];
                switch (args[i])
                {
                    case "--url": url = value; break;
                    case "--update-url": updateUrl = value; break;
                    case "--catalogue": catalogue = value; break;
                    case "--download-link": downloadLink = value; break;
                    case "--app": apps[value.Split('=')[0]] = value.Substring(value.IndexOf('=') + 1); break;
                    default: Console.Error.WriteLine(Usage); return 1;
                }
            }
            if (catalogue == null)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }
            var server = Server.Start(url, catalogue, updateUrl, apps, downloadLink);
            Console.WriteLine(server.CatalogueCount + " catalogue files; music service at " + url + ", update query at " + updateUrl + "query");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
