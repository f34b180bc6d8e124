/*
 * Declares Storage with only an empty parameterless constructor and no members.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Storages
{
    public class Storage
    {
        public Storage()
        {
        }
    }
}
