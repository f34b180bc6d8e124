/*
 * Holds one public key as a shared constant string.
 */
namespace Vellalia.LiveLinks.Windows.Properties
{
    internal static class AssemblyInfoPublicKey
    {
#pragma warning disable SA1700
        /// <summary>
        /// The leading comma and PublicKey= prefix let this value be appended directly after an
        /// assembly name.
        /// </summary>
        public const string Global = ", PublicKey=0024000004800000940000000602000000240000525341310004000001000100db3d8e21ad7bb48697e24d077b8e343e8bd13aa346d5f3a0323e06d97b40a48d9bb156078ee94f0ceee499c23ae0ca13046bea9363edbf0bcd154696c668ae0034b42bcef7fc1e0cb2df667c6555801aec0afddac896016bd47a52bfaddd2b072a17cc25dae2d8d81d806641d033e88e7093d7831f144243857fa27a1da5d3c8";
    }
}
