/*
 * Application event that carries two counts from a calculation run: the number of processes given
 * an error message and the number of flows calculated.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.Application
{
    public class Calculated : ApplicationEvent
    {
        public int CountOfProcessesWithErrorMessage { get; }

        public int CalculatedFlowCount { get; }

        public Calculated(int countOfProcessesWithErrorMessage, int calculatedFlowCount)
        {
            CountOfProcessesWithErrorMessage = countOfProcessesWithErrorMessage;
            CalculatedFlowCount = calculatedFlowCount;
        }
    }
}
