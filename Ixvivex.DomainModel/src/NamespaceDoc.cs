namespace Ixvivex.Core.Utilities.Validation
{
    // Imported by DomainTypeConfiguration, DomainInstanceFactoryConfiguration and
    // DomainInstanceBuilderConfiguration; holds no types yet.
}
