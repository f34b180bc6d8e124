using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Adds, replaces and imports colors in a color list, keeping value-equal colors out of it.
    /// </summary>
    internal class ColorHandlingUtils
    {
        private readonly IColorBuilder m_ColorBuilder;

        public ColorHandlingUtils(IColorBuilder colorBuilder)
        {
            m_ColorBuilder = colorBuilder;
        }

        /// <summary>
        /// Appends the color to the end of the list unless the list already holds a value-equal
        /// color; returns whether it was added.
        /// </summary>
        public bool TryAddColor(IColor color, IList colors)
        {
            if (ContainsEqualColor(colors, color, null))
            {
                return false;
            }

            colors.Add(color);
            return true;
        }

        /// <summary>
        /// Puts newColor at the position of oldColor unless another entry is already value-equal to
        /// newColor; returns whether it was replaced.
        /// </summary>
        public bool TryReplaceColor(IColor oldColor, IColor newColor, IList colors)
        {
            if (ContainsEqualColor(colors, newColor, oldColor))
            {
                return false;
            }

            colors[colors.IndexOf(oldColor)] = newColor;
            return true;
        }

        /// <summary>
        /// Builds each color the handler delivers with the color builder and appends the ones the
        /// list does not hold yet.
        /// </summary>
        public void ImportNewColors(Func<IEnumerable<IColor>> importHandler, IList colors)
        {
            foreach (IColor importedColor in importHandler())
            {
                TryAddColor((IColor)m_ColorBuilder.BuildColor(importedColor), colors);
            }
        }

        private static bool ContainsEqualColor(IList colors, IColor color, IColor ignoredColor)
        {
            foreach (IColor item in colors)
            {
                if (!ReferenceEquals(item, ignoredColor) && item.AreValueEqual(color))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
