/*
 * Delegate for a callback that returns an RSA instance when it is invoked.
 */
using System.Security.Cryptography;

namespace Ixvivex.Core.Utilities.Serialization
{
    public delegate RSA GetPrivateKeyDelegate();
}
