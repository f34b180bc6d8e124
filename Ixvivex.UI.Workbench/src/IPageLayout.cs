/*
 * XML-serializable page layout whose top-level contents are exposed under the hierarchy decorator
 * named toplevelContents2PageLayout.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench
{
    public interface IPageLayout : IXmlSerializable
    {
        #region hierarchy decorators
        
        [HierarchyDecorator("toplevelContents2PageLayout")]
        ICollection<Content> TopLevelContents { get; }

        #endregion
    }
}
