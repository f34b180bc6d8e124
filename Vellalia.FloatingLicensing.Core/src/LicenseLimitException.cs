/*
 * Exception raised when a new client asks for a seat while every licensed seat is taken, carrying
 * the seat limit. The limit is written to and read back from serialization data under the key
 * Limit.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.FloatingLicensing.Core
{
    [Serializable]
    public class LicenseLimitException : ApplicationException
    {
        private readonly int m_Limit;

        /// <summary>
        /// When this constructor is used, Limit stays 0.
        /// </summary>
        public LicenseLimitException()
            : base("License Limit Exceeded")
        {
        }

        public LicenseLimitException(int limit)
            : this()
        {
            m_Limit = limit;
        }

        public int Limit
        {
            get { return m_Limit; }
        }

        public LicenseLimitException(SerializationInfo info, StreamingContext context) :
        base(info, context)
        {
            m_Limit = info.GetInt32("Limit");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Limit", m_Limit);
        }
    }

}
