/*
 * Describes a workbench perspective: its id, name, icon and a DockPanelPageLayout. The layout is
 * built either from the layout XML in a configuration or from the current state of a
 * DockPanelPage. Areas flattens the layout's tree of areas into one list, built on first read and
 * cached. The area-name and content-type lookups scan that list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization;

using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary>
    /// Manages the layout of a workbench window page. A Perspective contains visual Areas. The hierarchy of Areas 
    /// is the layout of the perspective.
    /// </summary>
    internal class Perspective : IPerspective
    {
        ///<summary/>
        private ICollection<Area> m_Areas;

        ///<summary/>
        public Perspective(PerspectiveConfiguration cfg)
        {
            // A null configuration throws ArgumentNullException. An empty Id or Name throws
            // PlatformConfigurationException.
            if (cfg == null)
            {
                throw new System.ArgumentNullException("cfg", "The given perspective configuraturon must not be null");
            }
            if (string.IsNullOrEmpty(cfg.Id))
            {
                throw new PlatformConfigurationException("Invalid perspective configuration. Id was null or empty string.");
            }
            if (string.IsNullOrEmpty(cfg.Name))
            {
                throw new PlatformConfigurationException("Invalid perspective configuration. Name was null or empty string.");
            }
            Id = cfg.Id;
            Name = cfg.Name;
            IconId = cfg.IconId;
            // The layout is read from the configuration's XML string; a null string makes the
            // StringReader constructor throw.
            XmlReader xmlReader = XmlReader.Create(new StringReader(cfg.PageLayoutXml));
            DockPanelPageLayout = new DockPanelPageLayout(xmlReader);
        }

        ///<summary/>
        public Perspective(DockPanelPage page, string name, string id)
        {
            // This constructor reports bad input with ArgumentException types and leaves IconId
            // null.
            if (page == null)
            {
                throw new System.ArgumentNullException("page", "The given page must not be null");
            }
            if (string.IsNullOrEmpty(id))
            {
                throw new System.ArgumentException("Invalid perspective configuration. Id was null or empty string.");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentException("Invalid perspective configuration. Name was null or empty string.");
            }
            DockPanelPageLayout = new DockPanelPageLayout(page);
            Name = name;
            Id = id;
        }

        /// <summary/>
        public DockPanelPageLayout DockPanelPageLayout { get; private set; } 


        #region IPerspective Members

        /// <inheritdoc/>
        public ICollection<Area> Areas 
        {
            get
            {
                // The list is built once, so it reflects the layout as it was on first read.
                if (m_Areas == null)
                {
                    m_Areas = new List<Area>();
                    // The root comes first, then nested areas depth first. A root R holding A
                    // (which holds A1) and then B gives [R, A, A1, B].
                    m_Areas.Add(DockPanelPageLayout.DockPanelPageArea);
                    AddAllNestedAreas(DockPanelPageLayout.DockPanelPageArea);
                }
                return m_Areas;
            }
        }

        /// <inheritdoc/>
        public bool ContainesArea(string areaName, out Area containedArea)
        {
            // Names are compared with string equality, which is exact and case-sensitive. The
            // first match wins, and no match yields null and false.
            foreach (Area area in Areas)
            {
                if (area.Name == areaName)
                {
                    containedArea = area;
                    return true;
                }
            }
            containedArea = null;
            return false;
        }

        /// <inheritdoc/>
        public bool ContainesContentType(string typeId, out Area containingArea)
        {
            // Only the direct contents of each area are checked, but nested areas are in Areas
            // too, so every level is searched. The first area in list order that holds the type
            // wins.
            containingArea = null;
            foreach (Area area in Areas)
            {
                foreach (Content content in area.Contents)
                {
                    if (content is ViewContent && (content as ViewContent).PartTypeId == typeId)
                    {
                        containingArea = area;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <inheritdoc/>
        public IPageLayout PageLayout
        {
            get { return DockPanelPageLayout; }
        }

        /// <inheritdoc/>
        public string Name{ get; set;}
        
        /// <inheritdoc/>
        public string Description { get; set;}

        /// <inheritdoc/>
        public string PageLayoutProviderId { get { return "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider"; } }
        
        /// <inheritdoc/>
        public string IconId { get; set;}
        
        #endregion /* IPerspective Members */

        #region IIdentifiable<string> Members

        /// <inheritdoc/>
        public string Id { get; private set; }

        #endregion /* IIdentifiable<string> Members */

        /// <summary>
        /// Only contents that are themselves areas are followed, and the recursion goes as deep as
        /// the areas are nested.
        /// </summary>
        private void AddAllNestedAreas(Area area)
        {
            foreach (Content content in area.Contents)
            {
                if (content is Area)
                {
                    Area nestedArea = content as Area;
                    m_Areas.Add(nestedArea);
                    AddAllNestedAreas(nestedArea);
                }
            }            
        }
    }
}
