/*
 * Represents one client's floating seat as a remotable object handed out by a license server. It
 * carries the license details copied when the seat was granted and sends Renew, Release and Revoke
 * back to that server. Its remoting lease lasts 60 seconds and each remote call extends it. If no
 * call arrives in time, the registered sponsor revokes the seat on the server and declines
 * renewal, so a client that stops calling loses its seat.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace Vellalia.FloatingLicensing.Core
{
    public class FloatingLicense : MarshalByRefObject
    {
        private readonly string m_AuthenticationData;
        private readonly string m_ProductInfo;
        private readonly int m_SerialNo;
        private readonly int m_LicensesCount;
        private readonly LicenseServers.LicenseServer m_Server;
        private readonly string m_Client;

        /// <summary>
        /// This is half the 60-second lease, so calls at this rate reset the lease well before it
        /// runs out.
        /// </summary>
        public const int RenewInterval = 30000;

        private const int LeaseInterval = 60000;

        internal FloatingLicense(string client, string authenticationData, string productInfo, int serialNo, int licensesCount,
            LicenseServers.LicenseServer server)
        {
            m_Client = client;
            m_AuthenticationData = authenticationData;
            m_ProductInfo = productInfo;
            m_SerialNo = serialNo;
            m_LicensesCount = licensesCount;
            m_Server = server;
        }

        public string AuthenticationData
        {
            get { return m_AuthenticationData; }
        }

        public string ProductInfo
        {
            get { return m_ProductInfo; }
        }

        public int SerialNo
        {
            get { return m_SerialNo; }
        }

        public int LicensesCount
        {
            get { return m_LicensesCount; }
        }

        public string Client
        {
            get { return m_Client; }
        }

        /// <summary>
        /// Asks the server for this client's license again, and the call itself resets the remoting
        /// lease. As shown, the server either returns a license or throws, so refusals such as an
        /// expired or invalid installed license reach the caller as exceptions.
        /// </summary>
        public bool Renew()
        {
            return m_Server.GetLicense(Client) != null;
        }

        public void Release()
        {
            m_Server.ReleaseLicense(this);
        }

        public void Revoke()
        {
            m_Server.RevokeLicense(this);
        }

        public override object InitializeLifetimeService()
        {
            var lease = base.InitializeLifetimeService() as ILease;
            // Lease times may only be changed while the lease is still in its initial state, so
            // setup is skipped once the lease is active.
            if (lease != null && lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromMilliseconds(LeaseInterval);
                lease.RenewOnCallTime = lease.InitialLeaseTime;
                lease.Register(new LeaseSponsor(this));
            }

            return lease;
        }

        private class LeaseSponsor : ISponsor
        {
            private readonly FloatingLicense m_FloatingLicense;

            public LeaseSponsor(FloatingLicense floatingLicense)
            {
                m_FloatingLicense = floatingLicense;
            }

            public TimeSpan Renewal(ILease lease)
            {
                // Called when the lease runs out without a renewing call. The seat is freed on the
                // server, and TimeSpan.Zero tells the lease not to extend, which ends the object's
                // lifetime.
                m_FloatingLicense.Revoke();
                return TimeSpan.Zero;
            }
        }
    }
}
