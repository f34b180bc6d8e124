/*
 * Declares the progress of one operation, disposable: a title, text, style and a value with
 * minimum and maximum. Increment overloads exist, one also taking a text. Close pairs with the
 * OnClosed event.
 */
using System;

namespace Ixvivex.Core.Runtime.Progress
{
    /// <summary>
    /// The progress of one operation; closed when disposed.
    /// </summary>
    public interface IOperationProgress : IDisposable
    {
        string OperationId { get; }

        IOperationProgressSettings Settings { get; }

        string Title { get; set; }

        string Text { get; set; }

        int Minimum { get; set; }

        int Maximum { get; set; }

        int Value { get; set; }

        ProgressStyle Style { get; set; }

        void Increment(int amount);

        void Increment(int amount, string text);

        void Close();

        event EventHandler<EventArgs> OnClosed;
    }
}
