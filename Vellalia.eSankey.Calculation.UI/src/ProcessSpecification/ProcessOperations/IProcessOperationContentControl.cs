/*
 * A control that reports data errors and offers CanSaveChanges alongside SaveChanges.
 */
using System.ComponentModel;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
  public interface IProcessOperationContentControl : INotifyDataErrorInfo
  {
    bool CanSaveChanges();
    void SaveChanges();
  }
}
