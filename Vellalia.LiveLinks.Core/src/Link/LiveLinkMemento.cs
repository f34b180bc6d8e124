using System;
using Vellalia.Common.Core.Memento;

namespace Vellalia.LiveLinks.Link
{
    /// <summary>
    /// The editable state of a link, taken so that an edit can be undone.
    /// </summary>
    internal class LiveLinkMemento : MementoBase
    {
        public LiveLinkMemento(LiveLinkSource source, object value, LiveLinkUpdateMethod updateMethod, LiveLinkState state)
        {
            Source = source;
            Value = value;
            UpdateMethod = updateMethod;
            State = state;
        }

        public override Type SavedType
        {
            get { return typeof(LiveLink); }
        }

        public LiveLinkSource Source { get; private set; }

        public object Value { get; private set; }

        public LiveLinkUpdateMethod UpdateMethod { get; private set; }

        public LiveLinkState State { get; private set; }
    }
}
