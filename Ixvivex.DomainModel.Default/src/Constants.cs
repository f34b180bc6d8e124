/*
 * Holds the assembly-qualified type names that the Editor attribute on IDomainCollection<T> uses
 * to choose its design-time editor and that editor's base type.
 */
namespace Ixvivex.DomainModel.Default
{
    public static class Constants
    {
        public static class Editors
        {
            public const string IDomainCollectionOfTEditor = "Ixvivex.DomainModel.UI.DomainCollectionEditor, Ixvivex.DomainModel.UI";
            public const string IDomainCollectionOfTEditorBaseType = "System.Drawing.Design.UITypeEditor, System.Drawing";
        }
    }
}
