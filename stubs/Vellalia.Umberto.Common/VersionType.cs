// Stand-in for Vellalia.Umberto.Common.VersionType of the Umberto host program: the licence
// variants of a product. Only the members the parts name.
namespace Vellalia.Umberto.Common
{
    public enum VersionType
    {
        ExtensiveEducationalPlus
    }
}
