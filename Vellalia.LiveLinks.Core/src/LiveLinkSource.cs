using System;
using System.Xml;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// Identity of a source is its type, name and scope only. The URLs do not take part, so two
    /// sources with different URLs but equal name and scope count as the same. This identity is the
    /// key for the service's link cache.
    /// </summary>
    public abstract class LiveLinkSource : IEquatable<LiveLinkSource>
    {
        /// <summary>
        /// One shared instance typed None with an empty name and scope, so every empty source
        /// compares equal.
        /// </summary>
        private static readonly LiveLinkSource m_Empty = new EmptyLiveLinkSource();

        private readonly LiveLinkSourceType m_SourceType;
        private readonly string m_Name = string.Empty;
        private readonly string m_Scope = string.Empty;

        public abstract string Url { get; }

        /// <summary>
        ///     Gets the URL of the (existing) resource to display.
        /// </summary>
        /// <value>The URL of the resource to display.</value>
        public abstract string ResourceUrl { get; }

        /// <summary>
        ///     Gets the URL of the value to highlight within <see cref="ResourceUrl" />.
        /// </summary>
        /// <value>The URL of the value to highlight. Can be empty if no special value should be emphasized</value>
        public abstract string ValueUrl { get; }

        /// <summary>
        ///     Gets the empty live link source.
        /// </summary>
        public static LiveLinkSource Empty
        {
            get { return m_Empty; }
        }

        protected LiveLinkSource(LiveLinkSourceType sourceType) : this(sourceType, string.Empty, string.Empty)
        {
        }

        protected LiveLinkSource(LiveLinkSourceType sourceType, string name, string scope)
        {
            m_SourceType = sourceType;
            // Null name or scope is normalized to an empty string, so null and empty count as the
            // same for equality and for IsNamed and HasGlobalScope.
            m_Name = name ?? string.Empty;
            m_Scope = scope ?? string.Empty;
        }

        /// <summary>
        ///     Gets the type of the source.
        /// </summary>
        public LiveLinkSourceType SourceType
        {
            get { return m_SourceType; }
        }

        /// <summary>
        ///     Gets a value indicating whether this source is valid.
        /// </summary>
        /// <returns>True if the sources url is valid; otherwise false.</returns>
        public virtual bool Valid
        {
            // Not valid by default. Concrete sources must override this to report validity.
            get { return false; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Scope
        {
            get { return m_Scope; }
        }

        /// <summary>
        ///     Gets a value indicating whether a name is configured.
        /// </summary>
        public bool IsNamed
        {
            get { return !string.IsNullOrEmpty(m_Name); }
        }

        /// <summary>
        ///     Gets a value indicating whether a scope is configured.
        /// </summary>
        public bool HasGlobalScope
        {
            get { return string.IsNullOrEmpty(m_Scope); }
        }

        /// <summary>
        ///     Write the xml representation of the source into the specified <see cref="XmlWriter" />.
        /// </summary>
        public abstract void WriteXmlSourceElement(XmlWriter xmlWriter);

        public bool Equals(LiveLinkSource other)
        {
            // Routes through the object overload so both paths share one comparison.
            return Equals((object) other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Derived type is not compared, so two different subclasses with equal type, name and
            // scope are equal.
            return obj is LiveLinkSource source && Equals(source.m_SourceType, m_SourceType) &&
                   Equals(source.m_Name, m_Name) && Equals(source.m_Scope, m_Scope);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = m_SourceType != null ? m_SourceType.GetHashCode() : 0;
                // Multiplier mix over the same three fields used by Equals, so equal sources hash
                // equally. Overflow wraps inside the unchecked block.
                result = result * 397 ^ (m_Name != null ? m_Name.GetHashCode() : 0);
                result = result * 397 ^ (m_Scope != null ? m_Scope.GetHashCode() : 0);
                return result;
            }
        }

        public static bool operator ==(LiveLinkSource left, LiveLinkSource right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LiveLinkSource left, LiveLinkSource right)
        {
            return !Equals(left, right);
        }

        private sealed class EmptyLiveLinkSource : LiveLinkSource
        {
            public EmptyLiveLinkSource() : base(LiveLinkSourceType.None)
            {
            }

            public override string Url
            {
                get { return string.Empty; }
            }

            public override string ResourceUrl
            {
                get { return string.Empty; }
            }

            public override string ValueUrl
            {
                get { return string.Empty; }
            }

            public override void WriteXmlSourceElement(XmlWriter xmlWriter)
            {
                xmlWriter.WriteElementString("source", string.Empty);
            }
        }

        /// <summary>
        /// Keeps the raw XML of a source whose type has no handler, so it can be written back
        /// unchanged.
        /// </summary>
        internal sealed class UnknownLiveLinkSource : LiveLinkSource
        {
            private readonly string m_XmlContent;

            public UnknownLiveLinkSource(LiveLinkSourceType sourceType, string xmlContent) : base(sourceType)
            {
                m_XmlContent = xmlContent;
            }

            public override string Url
            {
                get { return string.Empty; }
            }

            public override string ResourceUrl
            {
                get { return string.Empty; }
            }

            public override string ValueUrl
            {
                get { return string.Empty; }
            }

            public string XmlContent
            {
                get { return m_XmlContent; }
            }

            public override void WriteXmlSourceElement(XmlWriter xmlWriter)
            {
                // Written raw without escaping, so the stored content must already be well-formed
                // XML.
                xmlWriter.WriteRaw(m_XmlContent);
            }
        }
    }
}
