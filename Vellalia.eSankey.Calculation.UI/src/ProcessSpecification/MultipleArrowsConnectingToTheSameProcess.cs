/*
 * Data-free application event whose type alone signals several arrows meeting one process.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class MultipleArrowsConnectingToTheSameProcess : ApplicationEvent
    {
    }
}
