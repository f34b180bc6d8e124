/*
 * Appends to a builder held in the caller's variable, creating the builder from the first text
 * when that variable is null.
 */
using System.Text;

namespace Ixvivex.Core.Utilities
{
	public sealed class FluentStringBuilder
	{
    public static StringBuilder Append(ref StringBuilder instanceOrNull, string text)
    {
      if (instanceOrNull == null)
      {
        instanceOrNull = new StringBuilder(text);
      }
      else
      {
        instanceOrNull.Append(text);
      }
      return instanceOrNull;
    }
	}
}
