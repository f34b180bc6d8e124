using System.Collections.Generic;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Marker
{
    /// <summary>
    /// Holds markers by id; the dictionary is created on first use.
    /// </summary>
    public class MarkerSupport
    {
        private IDictionary<string, IMarker> m_MarkerDictionary;

        /// <summary>
        /// Gets the marker dictionary, keyed by marker id.
        /// </summary>
        public IDictionary<string, IMarker> MarkerDictionary
        {
            get
            {
                if (m_MarkerDictionary == null)
                {
                    m_MarkerDictionary = new Dictionary<string, IMarker>();
                }

                return m_MarkerDictionary;
            }
        }

        /// <summary>
        /// Gets the markers from <see cref="MarkerDictionary"/>
        /// </summary>
        public IEnumerable<IMarker> Markers
        {
            get { return MarkerDictionary.Values; }
        }

        /// <summary>
        /// The marker must also implement IIdentifiable&lt;string&gt;; a duplicate id throws
        /// ArgumentException.
        /// </summary>
        public virtual void AddMarker(IMarker marker)
        {
            MarkerDictionary.Add(marker.Id, marker);
        }

        /// <summary>
        /// Removing an unknown id is ignored.
        /// </summary>
        public virtual void RemoveMarker(string markerId)
        {
            MarkerDictionary.Remove(markerId);
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException, unlike RemoveMarker.
        /// </summary>
        public IMarker GetMarker(string markerId)
        {
            return MarkerDictionary[markerId];
        }

        /// <summary>
        /// Marks or un-marks all markers.
        /// </summary>
        /// <param name="isVisible">If set to <c>true</c> marks all, else un-marks all.</param>
        public void MarkAll(bool isVisible)
        {
            foreach (var marker in Markers)
            {
                marker.IsVisible = isVisible;
            }
        }
    }
}
