using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator;
using Ixvivex.UI.Workbench;

// The test assembly is a bundle too (it lies in the bundle path): what its embedded bundle XML
// (bundle.xml) and these attributes register stands where a product's own contributions stand.
namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// A node of the navigator's hierarchy: its children come from a hierarchy decorator, its name and
    /// description (the tooltip) from a label decorator.
    /// </summary>
    [LabelDecorator("ixvivex.ui.editors.tests.folderLabeler", "Name", "Description")]
    public class Folder
    {
        private readonly List<Folder> m_Children;

        public Folder(string name, string description, params Folder[] children)
        {
            Name = name;
            Description = description;
            m_Children = new List<Folder>(children);
        }

        public string Name { get; set; }

        public string Description { get; set; }

        [HierarchyDecorator("ixvivex.ui.editors.tests.folderChildren")]
        public IList<Folder> Children
        {
            get { return m_Children; }
        }
    }

    /// <summary>
    /// A view holding the navigator configured in the bundle XML, with a small tree of folders.
    /// </summary>
    public class NavigatorView : UserControl, IView, INavigatorAware
    {
        public static readonly Folder Root =
            new Folder("Root", "The root folder",
                new Folder("Sub A", "The first folder", new Folder("Leaf A", "A leaf")),
                new Folder("Sub B", "The second folder", new Folder("Leaf B", "Another leaf")));

        public NavigatorView(INavigatorFactory navigatorFactory)
        {
            Navigator = navigatorFactory.CreateNavigator("ixvivex.ui.editors.tests.navigator");
            Controls.Add((Control)Navigator);
        }

        public INavigator Navigator { get; private set; }

        public IViewPart OwningViewPart { get; private set; }

        public void Configure(IViewPart owningViewPart)
        {
            OwningViewPart = owningViewPart;
            Navigator.Configure(owningViewPart);
            Navigator.AddRootElement(Root);
        }

        public Control Widget
        {
            get { return this; }
        }
    }

    /// <summary>
    /// An object to edit in the property editor and to show in the table editor.
    /// </summary>
    public class Gadget
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public bool Active { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
