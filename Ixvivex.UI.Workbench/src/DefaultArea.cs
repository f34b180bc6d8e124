/*
 * An area with no contents. Five shared instances are named Top, Bottom, Left, Right and Center.
 */
namespace Ixvivex.UI.Workbench {
  using System.Collections.Generic;

  public sealed class DefaultArea : Area {
    static public DefaultArea Top = new DefaultArea("Top");
    static public DefaultArea Bottom = new DefaultArea("Bottom");
    static public DefaultArea Left = new DefaultArea("Left");
    static public DefaultArea Right = new DefaultArea("Right");
    static public DefaultArea Center = new DefaultArea("Center");

    public DefaultArea(string name) : base(name) {
    }

    /// <summary>
    /// Yields an empty sequence, so WriteXml writes no child elements for these areas.
    /// </summary>
    public override IEnumerable<Content> Contents {
      get {
        yield break;
      }
    }

    /// <summary>
    /// Written out as the "type" attribute by the Content base.
    /// </summary>
    public override string ContentType {
      get {
        return "DefaultArea";
      }
    }

  }
}
