using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for selections that are adapted as a single object.
    /// <p>
    /// Currently, the Ixvivex framework's only implementation for selections is supposed
    /// to be used tree- or list-like structures. The selection can be adapted to other types
    /// that provide information about the selected item, e.g. <see cref="IIconProvider"/> 
    /// or <see cref="ILabelProvider"/> so the descendants of the tree are able to be displayed
    /// by the corresponding tree widget. This encodes the assumption that the selection represents
    /// a variable which is always bound to exactly one object. This is why a selection does neither
    /// provide a notifier for events nor indexed accessor methods nor simply the selected object.
    /// </p>
    /// <p>
    /// All instances of IObjectSelection encapsulate an local object and delegate all invocations to
    /// this encapsulated object. This way the behaviour of <see cref="IAdaptable"/> is
    /// extended while interacting with the widget. Consider the following example:
    /// The help system uses <see cref="IIconProvider"/> to show the icon, relevant for the row the 
    /// selection is referencing to. Suppose the tree icon is specified by the user
    /// to be shown in live mode, then all icons are shown in live mode wether they specify live mode or not.
    /// This is because they are adapted using <see cref="IIconProvider"/>, which means only the icon itself
    /// is available and not the live mode setting.
    /// Hence, we want an icon of type <see cref="ILiveIconCfg"/> or extending behaviour in accord with object oriented design.
    /// This is why the IObjectSelection interface provides a SelectionObject property which encapsulates the object 
    /// a node of the tree the selection is referencing to represents.
    /// It shall help understand semantics of object selection.
    /// Furthermore, it is not dependent on certain graphical widgets.
    /// </p>
    /// <p>
    /// The main idea is that the content of a selection stays accessible even after
    /// adapting it. However, the core defines the interface of all selections as
    /// the specific type of selection not as <see cref="IObjectSelection"/> which is for extension purpose only.
    /// </p>
    /// </summary>
    [Stable]
    public interface IObjectSelection : ISelection
    {
        /// <summary>
        /// In case you need to access attributes that are provided by the chosen object,
        /// only IObjectSelection allows you to obtain the object itself.
        /// <p>
        /// The SelectedElement may be an <see cref="IRuntimeConfigurationElement">element</see> as in
        /// Ixvivex's data model configuration or a <see cref="RuntimeMethodConfiguration">method</see>
        /// in a runtime behavior tree.
        /// </p>
        /// </summary>
        object SelectedElement { get; }
    }
}
