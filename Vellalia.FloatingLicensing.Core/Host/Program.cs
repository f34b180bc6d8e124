/*
 * Starts the floating licence service from two application settings and keeps the process alive
 * while remoting serves the calls. Main reads BindTo and Port and calls Start. Start registers one
 * TCP channel, then publishes ten license server instances, each under its class's ObjectUri. Main
 * then blocks forever.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Vellalia.FloatingLicensing.Core.LicenseServers;

namespace Vellalia.FloatingLicensing.Host
{
    /// <summary>
    /// Runs the floating licence service: one LicenseServer per edition, published under the
    /// edition's ObjectUri on the address and port of the BindTo and Port settings.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            // int.Parse throws if Port is missing or not a number, so the service stops before
            // anything is registered.
            Start(settings["BindTo"], int.Parse(settings["Port"]));
            Console.WriteLine("Floating license service listening on {0}:{1}.", settings["BindTo"], settings["Port"]);
            // Remoting serves calls on its own threads, so the main thread only has to keep the
            // process from exiting.
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string bindTo, int port)
        {
            // Clients hand their FloatingLicense back on release, which needs the full filter level.
            var serverSinkProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            var properties = new Hashtable { { "port", port }, { "bindTo", bindTo } };
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, serverSinkProvider), false);

            // Each server is created once here and published under its URI, so all clients of one
            // edition reach that same object.
            RemotingServices.Marshal(new ESankey4LicenseServer(), ESankey4LicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoCarbonFootprintLicenseServer(), UmbertoCarbonFootprintLicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoChemistryLicenseServer(), UmbertoChemistryLicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoEfficiencyLicenseServer(), UmbertoEfficiencyLicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoEfficiencyPlusLicenseServer(), UmbertoEfficiencyPlusLicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoLCALicenseServer(), UmbertoLCALicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoLCAPlusLicenseServer(), UmbertoLCAPlusLicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoMFCALicenseServer(), UmbertoMFCALicenseServer.ObjectUri);
            RemotingServices.Marshal(new UmbertoUniversalLicenseServer(), UmbertoUniversalLicenseServer.ObjectUri);
            RemotingServices.Marshal(new bwMFCALicenseServer(), bwMFCALicenseServer.ObjectUri);
        }
    }
}
