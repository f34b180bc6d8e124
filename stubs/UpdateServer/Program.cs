// Runs the stand-in for the vendor's update and news services (see Server).
using System;
using System.Threading;

namespace UpdateServer
{
    public static class Program
    {
        /// <summary>
        /// UpdateServer.exe [data folder [port]]; the data folder defaults to "data" in the current
        /// folder (this stand-in's sample data when run from its project folder), the port to 8090.
        /// </summary>
        public static void Main(string[] args)
        {
            string dataDirectory = args.Length > 0 ? args[0] : "data";
            int port = args.Length > 1 ? int.Parse(args[1]) : 8090;
            var server = new Server(dataDirectory);
            server.Start(port);
            Console.WriteLine("Update server listening; set UpdateServerHost to {0} and NewsServiceUri to {1}.", server.BaseUri, server.NewsServiceUri);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
