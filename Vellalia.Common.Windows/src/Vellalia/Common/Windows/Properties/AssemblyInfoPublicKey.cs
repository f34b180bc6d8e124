namespace Vellalia.Common.Windows.Properties
{
    /// <summary>
    /// Pass the value of this constant as the <code>PublicKey</code> argument to <code>AssemblyDelaySign</code> 
    /// and <code>AssemblyKeyFile</code> when building open-source <code>e!*</code> projects.
    /// </summary>
    internal static class AssemblyInfoPublicKey
    {
        /// <summary>
        /// Use this constant as value for the arguments <code>PublicKey</code>, <code>AssemblyDelaySign</code>
        /// and <code>AssemblyKeyFile</code> for all builds which have the label "CI-Snapshot-Public". 
        /// </summary>
        /// <remarks>Do not rename or change value of this constant, for the version script will look for the global attributes which use it.</remarks> 
        public const string Global =
            ", PublicKey=002400000480000094000000060200000024000052534131000400000100010"
            + "0db3d8e21ad7bb48697e24d077b8e343e8bd13aa346d5f3a0323e06d97b40a48d9bb156078"
            + "ee94f0ceee499c23ae0ca13046bea9363edbf0bcd154696c668ae0034b42bcef7fc1e0cb2d"
            + "f667c6555801aec0afddac896016bd47a52bfaddd2b072a17cc25dae2d8d81d806641d033e88e7093d78"
            + "31f144243857fa27a1da5d3c8";
    }
}
