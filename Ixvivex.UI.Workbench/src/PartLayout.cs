/*
 * Mutable layout settings for a part: an alignment, a direction and a proportion. The properties
 * store whatever they are given, with no validation.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench {
  using System.Xml.Serialization;

  [Experimental]
  public class PartLayout : IPartLayout {
    private Alignment m_Alignment;
    private Direction m_Direction;
    /// <summary>
    /// Starts at 0.5, and the setter accepts any double without a range check. Alignment and
    /// Direction start at their enums' zero values.
    /// </summary>
    private double m_Proportion = 0.5;

    public Alignment Alignment {
      get {
        return m_Alignment;
      }
      set {
        m_Alignment = value;
      }
    }

    public Direction Direction {
      get {
        return m_Direction;
      }
      set {
        m_Direction = value;
      }
    }

    public double Proportion {
      get {
        return m_Proportion;
      }
      set {
        m_Proportion = value;
      }
    }
  }
}
