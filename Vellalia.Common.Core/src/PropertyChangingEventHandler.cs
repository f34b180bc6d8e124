/*
 * Declares an event handler delegate that takes a sender and PropertyChangingEventArgs.
 */
namespace Vellalia.Common.Core
{
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

}
