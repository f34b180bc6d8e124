/*
 * A bookmark whose LineNumber the goto commands compare with the caret line.
 */
namespace Vellalia.SyntaxEditor
{
    public interface IBookmark
    {
        #region Public Properties

        int Id { get; }
        int LineNumber { get; }

        bool Enabled { get; set; }

        #endregion Public Properties
    }
}
