/*
 * Exception raised when a license request comes after the installed license's expiry date,
 * carrying that date. The date is written to serialization data and read back, so it survives
 * being passed across remoting.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.FloatingLicensing.Core
{
    [Serializable]
    public class LicenseExpiredException : ApplicationException
    {
        private readonly DateTime m_ExpiryDate;

        public LicenseExpiredException()
            : base("License expired")
        {
        }

        public LicenseExpiredException(DateTime expiryDate)
            : this()
        {
            m_ExpiryDate = expiryDate;
        }

        public DateTime ExpiryDate
        {
            get { return m_ExpiryDate; }
        }

        public LicenseExpiredException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // This key must match the one written in GetObjectData, or deserialization throws.
            m_ExpiryDate = info.GetDateTime("ExpiryDate");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ExpiryDate", m_ExpiryDate);
        }
    }
}
