/*
 * Holds per-operation options for live link dialogs and operations: three flags, a help handler
 * and per-source-type resource search paths. The copy constructor produces an independent copy of
 * the path lists, so adding paths to a clone leaves the original unchanged. Readers always get an
 * array copy of the stored paths, never the stored list.
 */
using System.Collections.Generic;

namespace Vellalia.LiveLinks
{
    public sealed class LiveLinksOperationConfiguration
    {
        /// <summary>
        /// One shared empty array is returned for every source type that has no paths.
        /// </summary>
        private static readonly string[] m_EmptySearchPath = new string[0];

        private readonly Dictionary<LiveLinkSourceType, List<string>> m_ResourceSearchPaths =
            new Dictionary<LiveLinkSourceType, List<string>>();

        private bool m_AutoCorrectResourceUrl = true;
        private bool m_ShowOperationFeedback = true;

        /// <summary>
        /// ShowOperationFeedback already defaults to true through its field initializer; this sets
        /// the other two flags.
        /// </summary>
        public LiveLinksOperationConfiguration()
        {
            AutoCorrectResourceUrl = true;
            ShowLiveLinkUpdateMethodInDialog = true;
        }
        
        /// <summary>
        /// Clones from.
        /// </summary>
        /// <param name="cloneFrom">The configuration to clone.</param>
        public LiveLinksOperationConfiguration(LiveLinksOperationConfiguration cloneFrom)
        {
            ShowOperationFeedback = cloneFrom.ShowOperationFeedback;
            AutoCorrectResourceUrl = cloneFrom.AutoCorrectResourceUrl;
            ShowLiveLinkUpdateMethodInDialog = cloneFrom.ShowLiveLinkUpdateMethodInDialog;
            // The help handler is copied as a reference, so clone and original invoke the same
            // delegate.
            HelpRequested = cloneFrom.HelpRequested;

            foreach (KeyValuePair<LiveLinkSourceType, List<string>> pathKeyValue in cloneFrom.m_ResourceSearchPaths)
            {
                // Each list is copied, while the source-type keys are shared.
                m_ResourceSearchPaths.Add(pathKeyValue.Key, new List<string>(pathKeyValue.Value));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether to show the <see cref="LiveLinkUpdateMethod" /> in the edit dialog.
        ///     Default is true.
        /// </summary>
        /// <remarks>
        ///     Not all environments can deal with the <see cref="LiveLinkUpdateMethod.Manual" /> so you may want to disable
        ///     this.
        /// </remarks>
        public bool ShowLiveLinkUpdateMethodInDialog { get; set; }

        public bool ShowOperationFeedback
        {
            get { return m_ShowOperationFeedback; }
            set { m_ShowOperationFeedback = value; }
        }

        public bool AutoCorrectResourceUrl
        {
            get { return m_AutoCorrectResourceUrl; }
            set { m_AutoCorrectResourceUrl = value; }
        }

        /// <summary>
        /// Returns a copy of the list, so callers cannot change the stored paths. An unknown source
        /// type yields the shared empty array.
        /// </summary>
        public IEnumerable<string> GetResourceSearchPaths(LiveLinkSourceType sourceType)
        {
            return m_ResourceSearchPaths.TryGetValue(sourceType, out List<string> searchPaths)
                ? searchPaths.ToArray()
                : m_EmptySearchPath;
        }

        public LiveLinkEditorHelpRequested HelpRequested { get; set; }

        /// <summary>
        /// Creates the list on the first add for a source type. Paths keep insertion order and
        /// duplicates are kept: adding "a" and then "b" for Xls yields ["a", "b"].
        /// </summary>
        public void AddToResourceSearchPath(LiveLinkSourceType sourceType, string resourcePath)
        {
            if (!m_ResourceSearchPaths.TryGetValue(sourceType, out List<string> searchPaths))
            {
                searchPaths = new List<string>();
                m_ResourceSearchPaths.Add(sourceType, searchPaths);
            }

            searchPaths.Add(resourcePath);
        }
    }
}
