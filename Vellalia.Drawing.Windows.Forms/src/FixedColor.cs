/*
 * A color entry that a color list can show, sort, compare and paint, holding two System.Drawing
 * colors, an optional name and optional hatch settings. GetKnownColors builds a sorted list of
 * these entries from the KnownColor enumeration. Equals and GetHashCode both derive from the ARGB
 * value of Color, so lookups through Contains and hashed collections agree with each other.
 * Property change subscriptions are accepted but discarded, and every XML member throws instead of
 * reading or writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Vellalia.Common.Core.Collections;

using Ixvivex.Core.Utilities.Serialization;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// A plain color entry. Color and BaseColor start out equal. GetBrush and ToString use
    /// BaseColor, while Equals and CompareTo use Color.
    /// </summary>
    internal class FixedColor : IBrushColor
    {
        private Color m_Color;
        private string m_Name;
        private HatchStyle? m_Style;
        private Color m_HatchColor;
        private Color m_BaseColor;

        /// <summary>
        /// Name and Style stay null and HatchColor stays Color.Empty until their setters are used.
        /// </summary>
        public FixedColor(Color color)
        {
            m_BaseColor = color;
            m_Color = color;
        }

        public Color Color
        {
            get
            {
                return m_Color;
            }
            // Assigning here changes the results of Equals, GetHashCode and CompareTo, while
            // BaseColor, and with it the brush and the display text, keeps its value.
            set
            {
                m_Color = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Colors sort by hue, then saturation, then brightness. For example, red (hue 0) comes
        /// before green (hue 120). Any object that is not an IColor sorts before this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            var colorSet = obj as IColor;

            if (colorSet == null)
            {
                return 1;
            }

            // Hue is in degrees from 0 to 360, and saturation and brightness run from 0 to 1.
            // Alpha is not read, so two colors that differ only in alpha compare as 0 even though
            // Equals returns false for them.
            float s1 = m_Color.GetSaturation();
            float s2 = colorSet.Color.GetSaturation();

            float h1 = m_Color.GetHue();
            float h2 = colorSet.Color.GetHue();

            float b1 = m_Color.GetBrightness();
            float b2 = colorSet.Color.GetBrightness();

            // Hue decides first. Gray and Red both have hue 0, so the tie falls to saturation, and
            // gray (0) sorts before red (1).
            int result = h1.CompareTo(h2);

            if (result != 0)
            {
                return result;
            }

            result = s1.CompareTo(s2);

            if (result != 0)
            {
                return result;
            }

            // Equal hue, saturation and brightness give 0.
            return b1.CompareTo(b2);
        }

        /// <summary>
        /// System colors are skipped. With allowTransparency false, any color whose alpha is below
        /// 255 is dropped as well. The result is sorted ascending.
        /// </summary>
        public static BindingList<IColor> GetKnownColors(bool allowTransparency = true)
        {
            // The enumeration also holds system colors such as ControlText, which the
            // IsSystemColor test below removes. Transparent has alpha 0, so it is among those
            // dropped when allowTransparency is false.
            var colors = (KnownColor[])Enum.GetValues(typeof(KnownColor));
            var result = new SortedBindingList<IColor>();

            foreach (KnownColor knownColor in colors)
            {
                var color = Color.FromKnownColor(knownColor);
                if ((color.IsSystemColor == false) && ((color.A == 255) || allowTransparency))
                {
                    // Known colors can share one ARGB value, as Aqua and Cyan do. Both are added,
                    // and ToString still tells them apart by name, but Equals treats them as the
                    // same color.
                    result.Add(new FixedColor(color));
                }
            }

            result.Sort(ListSortDirection.Ascending);

            return result;
        }

        /// <summary>
        /// The display text follows BaseColor, so changing Color leaves the shown name unchanged.
        /// </summary>
        public override string ToString() => BaseColor.Name; 

        /// <summary>
        /// The accessors are empty, so handlers are dropped and no PropertyChanged event ever
        /// reaches a bound list from this type.
        /// </summary>
        event PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }

        public HatchStyle? Style
        {
            get
            {
                return m_Style;
            }
            set
            {
                m_Style = value;
            }
        }

        public Color HatchColor
        {
            get
            {
                return m_HatchColor;
            }
            set
            {
                m_HatchColor = value;
            }
        }

        /// <summary>
        /// Style and HatchColor are not read, so the brush is solid even when a hatch style is set.
        /// The caller receives a new brush each call and is responsible for disposing it.
        /// </summary>
        public Brush GetBrush()
        {
            return new SolidBrush(this.BaseColor);
        }

        public Color BaseColor
        {
            get
            {
                return m_BaseColor;
            }
            set
            {
                m_BaseColor = value;
            }
        }
        public XmlSchema GetSchema()
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Equality compares only the ARGB of Color. Name, Style, HatchColor and BaseColor are
        /// ignored, and any IBrushColor with the same ARGB counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                // An IColor that does not implement IBrushColor falls through to false.
                var other = obj as IBrushColor;
                if (other != null)
                {
                    if (Color.ToArgb() == other.Color.ToArgb())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same ARGB value as Equals, so entries that are equal always share a hash code.
        /// </summary>
        public override int GetHashCode() => Color.ToArgb();

        /// <summary>
        /// Returns false for every argument, including this same instance, unlike Equals.
        /// </summary>
        public bool AreValueEqual(IColor anotherColor) => false;

        #region IXmlSerializable3

        /// <summary>
        /// Every member in this region throws NotImplementedException, so a serializer fails on its
        /// first access.
        /// </summary>
        public string TagName => throw new NotImplementedException();
        public string Schema => throw new NotImplementedException();
        public string Namespace => throw new NotImplementedException();
        public bool IsIdObject => throw new NotImplementedException();
        public System.Collections.Generic.IDictionary<string, string> TransformationForNamespace => throw new NotImplementedException();
        public System.Type InstanceType => throw new NotImplementedException();
        public void ReadXmlElements(XmlReader reader, IXmlDeserializer deserializer)
        {
            throw new NotImplementedException();
        }
        public void ReadXmlAttributes(XmlReader reader, IXmlDeserializer deserializer)
        {
            throw new NotImplementedException();
        }
        public void WriteXmlElements(XmlWriter writer, IXmlSerializer serializer)
        {
            throw new NotImplementedException();
        }
        public void WriteXmlAttributes(XmlWriter writer, IXmlSerializer serializer)
        {
            throw new NotImplementedException();
        }

        #endregion IXmlSerializable3
    }
}
