/*
 * Interface for turning an extension into objects: a transient instance of T, or one or an array
 * of configuration objects that must be XML-serializable and default-constructible, as the generic
 * constraints require. It is marked experimental, and the CA1004 suppressions cover type
 * parameters that appear only in return types.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime.Internal
{




    [Experimental("Only used internally. Needs review.")]
    public interface IExtensionBuilder
    {
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "By Design")]
        T BuildTransient<T>(IExtension extension);

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "By Design")]
        T BuildConfigurationFromXml<T>(IExtension extension) where T : IXmlSerializable, new();

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "By Design")]
        T[] BuildConfigurationsFromXml<T>(IExtension extension) where T : IXmlSerializable, new();
    }
}
