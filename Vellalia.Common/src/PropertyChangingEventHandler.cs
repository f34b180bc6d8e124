/*
 * Declares the handler signature for events raised with PropertyChangingEventArgs.
 */
namespace Vellalia.Common
{
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
