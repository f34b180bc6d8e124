/*
 * Wraps a sequence of objects as one message; RequestRegistration and RequestUnregistration carry
 * the same data and differ only by type, which tells a receiver which request it got.
 */
namespace Ixvivex.Core.Utilities.Messaging
{
    using System.Collections.Generic;

    public class MultiEvent<T>
    {
        /// <summary>
        /// The constructor is protected, so only subclasses create instances.
        /// </summary>
        protected MultiEvent(IEnumerable<T> items)
        {
            this.Items = items;
        }

        public IEnumerable<T> Items { get; }
    }

    public class RequestRegistration : MultiEvent<object>
    {
        public RequestRegistration(IEnumerable<object> items) : base(items)
        { }
    }

    public class RequestUnregistration : MultiEvent<object>
    {
        public RequestUnregistration(IEnumerable<object> items) : base(items)
        { }
    }
}
