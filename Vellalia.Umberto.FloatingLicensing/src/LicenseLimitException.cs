/*
 * Reports that a server's floating seat limit is reached and carries that limit. The serialization
 * constructor and GetObjectData store Limit, so the value survives serialization, as when the
 * exception crosses a remoting boundary. The parameterless constructor leaves Limit at 0.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.Umberto.FloatingLicensing
{
    [Serializable]
    public class LicenseLimitException : ApplicationException
    {
        private int _limit;

        public LicenseLimitException()
            : base("License Limit Exceeded")
        {
        }

        public LicenseLimitException(int limit)
            : this()
        {
            _limit = limit;
        }

        public int Limit
        {
            get { return _limit; }
        }

        public LicenseLimitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _limit = info.GetInt32("Limit");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Limit", _limit);
        }
    }
}
