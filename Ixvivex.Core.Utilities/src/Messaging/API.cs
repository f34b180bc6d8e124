/*
 * Builds a subscription store from a set of participant objects by wrapping them in a
 * RequestRegistration and passing that to a new SubscriptionStoreBuilder.
 */
using System.Collections.Generic;
using Ixvivex.Core.Utilities.Messaging.Advanced;

namespace Ixvivex.Core.Utilities.Messaging
{
    public static class API
    {
        public static ISubscriptionStore BuildSubscriptionStore(IEnumerable<object> participants)
        {
            var builder = new SubscriptionStoreBuilder();
            var request = new RequestRegistration(participants);
            return builder.Build(request);
        }
    }
}
