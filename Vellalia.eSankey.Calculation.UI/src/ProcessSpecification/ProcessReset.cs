/*
 * Data-free application event whose type alone signals that a process was reset.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public class ProcessReset : ApplicationEvent
    {
    }
}
