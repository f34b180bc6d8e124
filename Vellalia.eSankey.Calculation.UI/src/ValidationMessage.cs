/*
 * Validation finding shaped as an ICalculationError, so it can be handled alongside calculation
 * errors. Only ID, Message and ErrorLevel carry data. GUID, scenario, scenario type, period and
 * line always return fixed values: Guid.Empty, null, ScenarioType.None, null and -1. Instances
 * come from the two New factories, and the one without a level defaults to Error.
 */
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using System;

namespace Vellalia.eSankey.Calculation.UI
{
    public class ValidationMessage : ICalculationError
    {
        public Guid GUID
        {
            get
            {
                return Guid.Empty;
            }
        }
        public ScenarioId ScenarioId
        {
            get
            {
                return null;
            }
        }
        public ScenarioType ScenarioType
        {
            get
            {
                return ScenarioType.None;
            }
        }
        public PeriodId PeriodId
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The factories store the id upper-cased with the current culture, so lookups by ID must
        /// compare against the upper-case form.
        /// </summary>
        public string ID { get; private set; }
        public ErrorLevel ErrorLevel { get; set; }
        public int Line
        {
            get
            {
                return -1;
            }
        }

        public string Message { get; private set; }

        /// <summary>
        /// A null id throws in ToUpper. An empty id, as used for specification-wide messages, stays
        /// empty.
        /// </summary>
        public static ValidationMessage New(string id, string message)
        {
            return new ValidationMessage()
            {
                ID = id.ToUpper(),
                Message = message,
                ErrorLevel = ErrorLevel.Error
            };
        }
        public static ValidationMessage New(string id, ErrorLevel level, string message)
        {
            return new ValidationMessage()
            {
                ID = id.ToUpper(),
                Message = message,
                ErrorLevel = level
            };
        }
    }
}
