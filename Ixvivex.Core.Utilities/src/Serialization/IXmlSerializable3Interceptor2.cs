/*
 * Hooks an object can implement to run code just before and just after its XML elements are read.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using Ixvivex.Core.Utilities.Serialization;

    public interface IXmlSerializable3Interceptor2
    {
        void BeforeReadXmlElements(IXmlDeserializer deserializer);
        void AfterReadXmlElements(IXmlDeserializer deserializer);
    }
}
