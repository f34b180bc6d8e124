/*
 * Represents one client's floating seat handed out by a LicenseServer, passed across remoting by
 * reference so client calls run on the server's object. Renew, Release and Revoke all go back to
 * the owning server's list of active seats. The remoting lease lasts 40 s and each call resets it.
 * When the lease runs out, the nested sponsor revokes the seat instead of extending it, so a
 * client that stops calling loses its seat.
 */
using System;
using System.Runtime.Remoting.Lifetime;
using Vellalia.Umberto.FloatingLicensing.LicenseServers;

namespace Vellalia.Umberto.FloatingLicensing
{
    public class FloatingLicense : MarshalByRefObject
    {
        /// <summary>
        /// Kept below LeaseInterval: a caller renewing every 30 s resets the 40 s lease with 10 s
        /// to spare.
        /// </summary>
        public const int RenewInterval = 30000;
        private const int LeaseInterval = 40000;
        private readonly int m_LicensesCount;
        private readonly LicenseServer m_Server;

        internal FloatingLicense(string client, string authenticationData, string productInfo, int serialNo,
                               int licensesCount, LicenseServer server)
        {
            m_Client = client;
            m_AuthenticationData = authenticationData;
            m_ProductInfo = productInfo;
            m_SerialNo = serialNo;
            m_LicensesCount = licensesCount;
            m_Server = server;
        }

        private readonly string m_AuthenticationData;
        public string AuthenticationData
        {
            get { return m_AuthenticationData; }
        }

        private readonly string m_ProductInfo;
        public string ProductInfo
        {
            get { return m_ProductInfo; }
        }

        private readonly int m_SerialNo;
        public int SerialNo
        {
            get { return m_SerialNo; }
        }

        public int LicensesCount
        {
            get { return m_LicensesCount; }
        }

        private readonly String m_Client;
        public String Client
        {
            get { return m_Client; }
        }

        public bool Renew()
        {
            // GetLicense returns this client's existing entry or, if it was revoked, claims a new
            // seat. It returns a license or throws, so a failed renewal surfaces as
            // LicenseLimitException or InvalidOperationException.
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
            // Lease settings can only be changed while the lease is in the Initial state, so this
            // setup runs once.
            var lease = base.InitializeLifetimeService() as ILease;
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromMilliseconds(LeaseInterval);
                lease.RenewOnCallTime = lease.InitialLeaseTime;
                lease.Register(new LeaseSponsor(this));
            }
            return lease;
        }

        #region Nested type: LeaseSponsor
        private class LeaseSponsor : ISponsor
        {
            private readonly FloatingLicense m_FloatingLicense;

            public LeaseSponsor(FloatingLicense floatingLicense)
            {
                m_FloatingLicense = floatingLicense;
            }

            #region ISponsor Members
            /// <summary>
            /// Runs when the lease expires. Revoking removes the seat from the server, and
            /// TimeSpan.Zero declines any extension.
            /// </summary>
            public TimeSpan Renewal(ILease lease)
            {
                m_FloatingLicense.Revoke();
                return TimeSpan.Zero;
            }
            #endregion
        }
        #endregion
    }
}
