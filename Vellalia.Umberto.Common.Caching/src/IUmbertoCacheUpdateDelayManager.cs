/*
 * Exposes whether an update or a delay is active, and a TransactionFinished event, between Start
 * and Stop.
 */
using System;

namespace Vellalia.Umberto.Common.Caching
{
    public interface IUmbertoCacheUpdateDelayManager
    {
        event EventHandler<EventArgs> TransactionFinished;

        bool TransactionActive { get; }
        bool Delaying { get; }

        void Start();
        void Stop();
    }
}
