/*
 * Application event type that carries no data and is created through its parameterless
 * constructor.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.Application
{
    public class CalculationStarted : ApplicationEvent
    {
        public CalculationStarted()
        {
        }
    }
}
