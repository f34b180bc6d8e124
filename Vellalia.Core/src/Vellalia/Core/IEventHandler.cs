/*
 * Declares a contract for handlers that are handed an observable event source.
 */
using System;

namespace Vellalia.Core
{

    /// <summary>
    /// Contravariant, so a handler for a base type can serve derived types.
    /// </summary>
    public interface IEventHandler<in T>
    {

        void SetSubscription(IObservable<T> observable);

    }

}
