/*
 * Signs XML read from one stream and writes the signature to a separate stream, and verifies XML
 * against such a detached signature.
 */
using System.IO;

namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IXmlSigningProvider
    {
        void SignXml(Stream inputXmlStream, Stream outputXmlSignatureStream);
        bool VerifyXmlSignature(Stream inputXmlStream, Stream inputSignatureStream);
    }
}
