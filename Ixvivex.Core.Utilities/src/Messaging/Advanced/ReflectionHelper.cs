using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// Provides reflection helper methods for the subscription store.
    /// </summary>
    /// <remarks>
    /// All methods are stateless and instances can shared.
    /// </remarks>
    public sealed class ReflectionHelper
    {
        /// <summary>
        /// Gets all type argument of all implemented generic interfaces.
        /// </summary>
        /// <param name="interfaceTypeToSearch">The generic interface type from which the type argument should be found (contravariant reference possible).</param>
        /// <param name="toExamine">The type that should be examined if it implements a specific subscriber type (Subscriber of T).</param>
        /// <returns>All supported subscriber types of the type to examine.</returns>
        /// <example>
        /// var helper = new ReflectionHelper();
        /// var supportedSubscribers = helper.SingleTypeArgumentsOfGenericInterfacesImplemented(
        ///                                    typeof(ISubscriberOf&lt;&gt;),
        ///                                    typeof(IAmASubscriberOf&lt;TestEvent&gt;));
        /// 
        /// Assert.Contains(typeof(TestEvent), supportedSubscribers);
        /// </example>
        public IEnumerable<Type> SingleTypeArgumentsOfGenericInterfacesImplemented(Type interfaceTypeToSearch, Type toExamine)
        {
            // Covers the case where the examined type is itself the searched interface, since
            // GetInterfaces does not return the type itself.
            if (toExamine.IsInterface && 
                toExamine.IsGenericType && 
                toExamine.GetGenericTypeDefinition() == interfaceTypeToSearch)
            {
                yield return toExamine.GetGenericArguments()[0];
            }

            foreach (Type interfaceType in toExamine.GetInterfaces())
            {
                if (interfaceType.IsGenericType)
                {
                    Type definition = interfaceType.GetGenericTypeDefinition();

                    // Compares the generic definitions by GUID rather than by identity. For
                    // example, a class implementing ISubscriberOf<A> and ISubscriberOf<B> yields A
                    // and B.
                    if (interfaceTypeToSearch.GUID == definition.GUID)
                    {
                        // Only the first type argument is returned, so it fits generic interfaces
                        // with one type parameter.
                        yield return interfaceType.GetGenericArguments()[0];
                    }
                }
            }
        }
    }
}
