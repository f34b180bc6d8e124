/*
 * Open only the resource or go to the value; Bookmark is an alias of Value.
 */
namespace Vellalia.LiveLinks
{
  public enum NavigateTo
  {
	ResourceOnly,
	Value,
	Bookmark = Value
  }
}
