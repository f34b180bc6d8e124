/*
 * Keeps a table of help display ids, each mapped to a display or to null, and hands every help
 * context to each display it holds. RegisterHelpDisplay adds an id only once.
 * UnregisterHelpDisplay keeps the id but clears its display. Present later tries to fill cleared
 * or null entries again, either from the page service's open views or by showing the view.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Workbench.Internal.UA.Help
{
    [HelpPresenter(ID, Vendor, typeof(HelpDisplaysPresenter))]
    public class HelpDisplaysPresenter : IHelpPresenter, IConfigurable<HelpPresenterConfigurationData>
    {
        #region Constructors and Destructors

        public HelpDisplaysPresenter(IPageService pageService)
        {
            this.PageService = pageService;
            this.m_HelpDisplays = new Dictionary<string, IHelpDisplay>();
        }

        #endregion Constructors and Destructors

        #region Properties

        private IPageService PageService { get; set; }

        #endregion Properties
        
        #region Public Methods

        private const string ID = "ixvivex.ui.ua.help.presenters.helpDisplays";
        private readonly IDictionary<string, IHelpDisplay> m_HelpDisplays;
        private const string Vendor = "ixvivex.ui.workbench.internal";
        #region IConfigurable<HelpPresenterConfigurationData> Members

        public void Configure(HelpPresenterConfigurationData componentData)
        {
        }

        #endregion

        public void Present(IHelpContext helpContext)
        {
            // The keys are copied to an array first because the loop below assigns through the
            // indexer, and doing that while enumerating Keys would invalidate the enumerator.
            string[] keys = new string[this.m_HelpDisplays.Keys.Count];
            this.m_HelpDisplays.Keys.CopyTo(keys, 0);
            foreach (string id in keys)
            {
                // Only entries that hold null are resolved; an entry that already has a display is
                // left as it is.
                if (this.m_HelpDisplays[id] == null)
                {
                    bool found = false;
                    foreach (IViewPart view in this.PageService.AvailableViews)
                    {
                        if (view.Id.Equals(id))
                        {
                            found = true;
                            // The cast throws InvalidCastException if the matching view is not an
                            // IHelpDisplay.
                            IHelpDisplay helpDisplay = (IHelpDisplay)view.View;
                            this.m_HelpDisplays[id] = helpDisplay;

                            break;
                        }
                    }
                    // Example: "x" is registered with null, no open view has id "x", and the
                    // context's AllowAutomaticHelpDisplayPopUp contains "x". PageService.Show("x")
                    // then opens the view, and its widget is stored. Without that entry the value
                    // stays null and is skipped below.
                    if (!found && helpContext.AllowAutomaticHelpDisplayPopUp.Contains(id))
                    {
                        // Show the view, since is not shown yet
                        this.m_HelpDisplays[id] = (IHelpDisplay)this.PageService.Show(id).Widget;
                    }
                }
            }
            foreach (var helpDisplay in this.m_HelpDisplays)
            {
                if (helpDisplay.Value != null)
                {
                    helpDisplay.Value.DisplayHelp(helpContext);
                }
            }
        }
        
        /// <summary>
        /// A null display may be registered. A duplicate id is ignored, and the display already
        /// stored for it is kept.
        /// </summary>
        public void RegisterHelpDisplay(string id, IHelpDisplay helpDisplay)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            if (!this.m_HelpDisplays.ContainsKey(id))
            {
                this.m_HelpDisplays.Add(id, helpDisplay);
            }
        }

        public void UnregisterHelpDisplay(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            if (this.m_HelpDisplays.ContainsKey(id))
            {
                // The key is kept with a null value, so UsingHelpDisplay still returns true and
                // Present may fill the entry again.
                this.m_HelpDisplays[id] = null;
            }
        }
        public bool UsingHelpDisplay(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            return this.m_HelpDisplays.ContainsKey(id);
        }
    }
    #endregion Public Methods
}
