namespace Ixvivex.Core.Utilities.Serialization.Extensions
{
    // Imported by the serialization code; holds no types yet.
}
