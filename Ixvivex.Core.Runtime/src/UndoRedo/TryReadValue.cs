using System;
using System.Globalization;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Parses a setting's text in the manner of <see cref="long.TryParse(string, NumberStyles, IFormatProvider, out long)"/>.
    /// </summary>
    internal delegate bool TryReadValue<T>(string text, NumberStyles style, IFormatProvider provider, out T value);
}
