/*
 * Reads the extensions registered at one extension point, whose id PointId gives. An extension is
 * checked for and fetched by id, and its implementation is obtained through
 * GetExtensionImplementation or CreateExtensionImplementation. Configurations come back as
 * XML-serializable types, for one extension or for all; the new() constraint lets generic code
 * create each one before it is filled.
 */
using System.Collections.Generic;

using Ixvivex.Core.Utilities;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime
{
    public interface IExtensionAccessor
    {
        string PointId { get; }

        Ixvivex.Core.Utilities.IReadOnlyCollection<IExtension> RegisteredExtensions { get; }

        bool HasExtension(string extensionId);

        IExtension GetExtension(string extensionId);

        TInstance GetExtensionImplementation<TInstance>(string extensionId);

        TInstance CreateExtensionImplementation<TInstance>(string extensionId);

        IEnumerable<TImplementation> GetExtensionImplementations<TImplementation>();

        IEnumerable<TConfiguration> GetExtensionConfigurations<TConfiguration>(string extensionId) where TConfiguration : IXmlSerializable, new();

        IEnumerable<TConfiguration> GetExtensionConfigurations<TConfiguration>() where TConfiguration : IXmlSerializable, new();
    }
}
