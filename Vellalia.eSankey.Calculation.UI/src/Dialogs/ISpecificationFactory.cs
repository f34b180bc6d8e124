/*
 * Exposes an IEntryCollectionWithMru and a PropertyCollection to specification code.
 */
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.UI.Entries;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface ISpecificationFactory
  {
    IEntryCollectionWithMru Entries { get; }
    PropertyCollection Properties { get; }
  }
}
