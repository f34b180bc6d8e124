/*
 * Declares two application events raised by the calculation UI. One carries a caption and message
 * when creating a calculated flow fails. The other carries the combined messages of a calculation
 * that ended with unhandled errors. Both only hold the values passed to their constructors.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.ResultService;
using Vellalia.eSankey.Calculation.Engine.Translation;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.Engine.CalculationErrors;
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    public class CalculatedFlowCreationFailed : ApplicationEvent
    {
        public CalculatedFlowCreationFailed(string failureType, string message)
        {
            // The failure type is exposed as Caption rather than under its own name.
            Caption = failureType;
            Message = message;
        }

        public string Message { get; }

        public string Caption { get; }
    }

    class CalculatedWithUnhandledErrors : ApplicationEvent
    {
        public CalculatedWithUnhandledErrors(string messages)
        {
            Messages = messages;
        }


        public string Messages { get; }
    }
}
