/*
 * Declares a progress display with text, show and hide calls, and a percentage update.
 */
namespace Vellalia.Common.Core
{
    public interface IProgress
    {
        string Text { get; set; }

        void Show();
        void Hide();
        void SetProgress(int progressPercentage, string text);
    }
}
