/*
 * Contract for a showable, hidable progress display with percentage and text.
 */
namespace Vellalia.Common
{
    public interface IProgress
    {
        string Text { get; set; }
        void Show();
        void Hide();
        void SetProgress(int progressPercentage, string text);
    }
}
