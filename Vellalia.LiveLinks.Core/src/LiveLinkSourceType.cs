/*
 * Identifies a kind of live link source by an Id string. Equality and hashing depend only on that
 * Id, compared as an ordinal, case-sensitive string. So new LiveLinkSourceType("xls") equals Xls,
 * while "XLS" does not. A null Id hashes to 0 and equals only another null Id.
 */
namespace Vellalia.LiveLinks
{
    public sealed class LiveLinkSourceType : System.IEquatable<LiveLinkSourceType>
    {
        public static readonly LiveLinkSourceType Xls = new LiveLinkSourceType("xls");
        public static readonly LiveLinkSourceType None = new LiveLinkSourceType("none");
        private readonly string m_Id;

        public LiveLinkSourceType(string id)
        {
            m_Id = id;
        }

        public string Id
        {
            get { return m_Id; }
        }

        public bool Equals(LiveLinkSourceType other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.m_Id, m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type check; because the class is sealed, this only rejects objects of other
            // types.
            if (obj.GetType() != typeof(LiveLinkSourceType))
                return false;
            return Equals((LiveLinkSourceType) obj);
        }

        public override int GetHashCode()
        {
            return m_Id?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Static object.Equals handles null on either side before calling the override, so two
        /// nulls compare equal.
        /// </summary>
        public static bool operator ==(LiveLinkSourceType left, LiveLinkSourceType right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LiveLinkSourceType left, LiveLinkSourceType right)
        {
            return !Equals(left, right);
        }
    }
}
