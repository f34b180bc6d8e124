/*
 * A live link is a value with a state, its source, its update method and the targets it feeds. It
 * raises property-change notifications and can write itself as XML content.
 */
using System.Collections.Generic;
using System.ComponentModel;

using System.Xml;
using Vellalia.Common.Core;

namespace Vellalia.LiveLinks
{
  public interface ILiveLink : INotifyPropertyChanged, INotifyPropertyChangedWithValues
  {
    object Value { get; }

    LiveLinkState State { get; }

    LiveLinkSource Source { get; }

    LiveLinkUpdateMethod UpdateMethod { get; }

    IEnumerable<ILiveLinkTarget> Targets { get; }

    bool UpdateAttempted { get; }

    void AddTarget(ILiveLinkTarget target);

    void RemoveTarget(ILiveLinkTarget target);

    void WriteXmlContent(XmlWriter xmlWriter);
  }
}
