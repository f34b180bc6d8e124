/*
 * NewUUID is another name for NewGuid, so both share the value 0.
 */
namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public enum SupportActivityTypes
  {
    NewGuid,
    NewUUID = NewGuid,
    ParentGuid,
    NewDefaultText,
    UniqueVarName,
    UniqueName,
    CheckDelete,
    DateTime,
    Nothing
  }
}
