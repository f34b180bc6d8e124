namespace Ixvivex.Core.Utilities.Reflection
{
    // Imported by the serialization code; holds no types yet.
}
