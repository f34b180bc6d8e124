using System.Diagnostics.CodeAnalysis;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Marker of a special configuration that an IConfigurable class is tied to.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    internal interface IConfiguration
    {
    }
}
