/*
 * A configuration element tied to an extension: Configure receives the declaring extension and
 * DeclaringExtension exposes one, which property grids can expand through
 * ExpandableObjectConverter. Being IXmlSerializable, it is read and written by XmlSerializer
 * through ReadXml and WriteXml.
 */
using System.ComponentModel;

using Ixvivex.Core.Runtime.CodeAnalysis;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    [ExtensionContract]
    public interface IConfigurationElement : IRuntimePart, IIdentifiable<string>, IXmlSerializable
    {
        [TypeConverter(typeof(ExpandableObjectConverter))]
        IExtension DeclaringExtension { get; }

        [Experimental("Should get substituted by an implementation of IConfigurable<IExtension>")]
        void Configure(IExtension declaringExtension);
    }
}
