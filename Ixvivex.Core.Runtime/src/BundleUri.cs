using System;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;


namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Immutable type used to encapsulate the location of a bundle or a resource within a bundle.
    /// </summary>
    [Serializable]
    public sealed class BundleUri : IXmlSerializable, IEquatable<BundleUri>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BundleUri"/> class.
        /// </summary>
        /// <param name="baseLocation">The base location.</param>
        /// <param name="relativeLocation">The relative location.</param>
        /// <param name="type">The type.</param>
        public BundleUri(string baseLocation, string relativeLocation, BundleUriType type)
        {
            // No argument is checked; null locations are allowed and handled by Equals and
            // GetHashCode.
            BaseLocation = baseLocation;
            RelativeLocation = relativeLocation;
            Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BundleUri"/> class.
        /// </summary>
        /// <remarks>
        /// Used when deserializing a bundle uri.
        /// </remarks>
        private BundleUri()
        {
        }

        /// <summary>
        /// Gets the full qualified Assembly name, the file location, or the type name of the containing type (set in case of 
        /// <see cref="BundleUriType.Type"/>).
        /// </summary>
        public string BaseLocation
        {
            // Private setters exist so ReadXml can fill an instance built by FromXml; outside code
            // cannot change a BundleUri after construction.
            get; private set;
        }

        /// <summary>
        /// Gets the location of a resource relative to <see cref="BaseLocation"/>
        /// </summary>
        public string RelativeLocation
        {
            get; private set;
        }

        /// <summary>
        /// See <see cref="BundleUriType"/>.
        /// </summary>
        public BundleUriType Type
        {
            get; private set;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="other"/> instance is equal to this instance.
        /// </summary>
        /// <param name="other">Instance of <see cref="BundleUri"/> to determine whether it is equal to this.</param>
        /// <returns><c>true</c> when objects are equal, otherwise <c>false</c>.</returns>
        public bool Equals(BundleUri other)
        {
            if (object.ReferenceEquals(other, null)) return false;
            if (object.ReferenceEquals(this, other)) return true;
            // object.Equals treats two nulls as equal, so null matches null, but null never
            // matches an empty string.
            return object.Equals(other.BaseLocation, BaseLocation) &&
                   object.Equals(other.RelativeLocation, RelativeLocation) &&
                   object.Equals(other.Type, Type);
        }

        public XmlSchema GetSchema()
        {
            // Returning null is the IXmlSerializable convention when no schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Positions the reader on the element so the attribute reads below see its attributes.
            reader.MoveToContent();

            BaseLocation = XmlUtils.ReadAttribute(reader, "baseLocation");
            RelativeLocation = XmlUtils.ReadAttribute(reader, "relativeLocation");
            Type = (BundleUriType)XmlUtils.ReadAttributeAsEnum(typeof(BundleUriType), reader, "type");

            // Must be captured before ReadStartElement moves past the element, after which
            // IsEmptyElement no longer describes it.
            bool isEmpty = reader.IsEmptyElement;

            // Read the type element
            reader.ReadStartElement();

            // The element may hold only whitespace or comments; ReadEndElement throws if anything
            // else comes before the end tag.
            if (!isEmpty)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes attributes only; the caller starts and ends the enclosing element, as
        /// IXmlSerializable requires.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlUtils.WriteAttribute(writer, "baseLocation", BaseLocation);
            XmlUtils.WriteAttribute(writer, "relativeLocation", RelativeLocation);
            XmlUtils.WriteAttributeAsEnum(writer, "type", Type);
        }

        /// <summary>
        /// Gets the <see cref="BundleUri"/> for an assembly resource.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns></returns>
        public static BundleUri FromAssemblyResource(Assembly assembly, string resourceName)
        {
            // BaseLocation is the assembly file path here; for an assembly loaded from bytes,
            // Location is an empty string.
            return new BundleUri(assembly.Location, resourceName, BundleUriType.AssemblyResource);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BundleUri"/> class from an xml element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>The <see cref="BundleUri"/>.</returns>
        public static BundleUri FromXml(XmlReader reader)
        {
            BundleUri bundleUri = new BundleUri();
            bundleUri.ReadXml(reader);
            return bundleUri;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>true if the specified <see cref="System.Object" /> is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(obj, null)) return false;
            if (object.ReferenceEquals(this, obj)) return true;
            // Exact type check; because the class is sealed, this gives the same result as an
            // is-test.
            if (obj.GetType() != typeof(BundleUri)) return false;
            return Equals((BundleUri)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (BaseLocation != null ? BaseLocation.GetHashCode() : 0);
                // Multiply-and-xor makes field order matter, and unchecked lets the products wrap
                // around instead of throwing on overflow.
                hashCode = (hashCode * 397) ^ (RelativeLocation != null ? RelativeLocation.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(BundleUri left, BundleUri right)
        {
            // object.Equals handles null first and then calls the overridden Equals, so two null
            // references compare equal.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(BundleUri left, BundleUri right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Returns a <see cref="BundleUri"/>
        /// </summary>
        /// <param name="type">A <see cref="Type"/></param>
        /// <returns>A <see cref="BundleUri"/></returns>
        public static BundleUri FromType(Type type)
        {
            // BaseLocation holds the assembly display name here, not a file path as in
            // FromAssemblyResource.
            return new BundleUri(type.Assembly.FullName, type.FullName, BundleUriType.Type);
        }
    }
}
