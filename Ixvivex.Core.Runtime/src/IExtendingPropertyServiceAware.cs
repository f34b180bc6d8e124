/*
 * Lets an object be given its extending property service through a settable property.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IExtendingPropertyServiceAware
    {
        IExtendingPropertyService ExtendingPropertyService { get; set; }
    }
}
