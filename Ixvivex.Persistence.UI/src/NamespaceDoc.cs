namespace Ixvivex.DomainModel.Projects
{
    // Imported by DatabaseAccessHelper; holds no types yet.
}
