namespace Ixvivex.Core.Runtime.Diagnostics
{
    // Imported by ConfigurationElement; holds no types yet.
}
