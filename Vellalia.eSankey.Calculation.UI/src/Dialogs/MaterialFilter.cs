using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Decides which entries the search dialog offers. By default every concrete entry is offered;
    /// the generic entries are left out unless IncludeGenericEntries is set.
    /// </summary>
    public class MaterialFilter
    {
        public bool IncludeGenericEntries { get; set; }

        public bool ValidMaterial(IEntry entry)
        {
            return entry != null && (IncludeGenericEntries || !(entry is IGenericEntry));
        }
    }
}
