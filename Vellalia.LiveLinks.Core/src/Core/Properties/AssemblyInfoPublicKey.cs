/*
 * Builds one compile-time constant string, Global, by joining a fixed prefix and five hex chunks.
 */
namespace Vellalia.LiveLinks.Core.Properties
{
  internal static class AssemblyInfoPublicKey
  {
    /// <summary>
    /// Const fields may be used before they are declared, so the parts can follow Global. The
    /// result is ", PublicKey=" followed by Part1 through Part5 in that order.
    /// </summary>
    public const string Global = AssemblyInfoPublicKey.Prelude +
                                 AssemblyInfoPublicKey.Part1 + AssemblyInfoPublicKey.Part2 + AssemblyInfoPublicKey.Part3 + AssemblyInfoPublicKey.Part4 +
                                 AssemblyInfoPublicKey.Part5;

    /// <summary>
    /// The leading comma and space let Global be appended directly after other text.
    /// </summary>
    private const string Prelude = ", PublicKey=";
    private const string Part1 = "0024000004800000940000000602000000240000525341310004000001000100";
    private const string Part2 = "db3d8e21ad7bb48697e24d077b8e343e8bd13aa346d5f3a0323e06d97b40a48d";
    private const string Part3 = "9bb156078ee94f0ceee499c23ae0ca13046bea9363edbf0bcd154696c668ae00";
    private const string Part4 = "34b42bcef7fc1e0cb2df667c6555801aec0afddac896016bd47a52bfaddd2b07";
    private const string Part5 = "2a17cc25dae2d8d81d806641d033e88e7093d7831f144243857fa27a1da5d3c8";
  }
}
