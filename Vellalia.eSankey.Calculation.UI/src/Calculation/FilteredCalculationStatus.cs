/*
 * Wraps a calculation status so that every read and write goes to the wrapped object. Only the
 * filtered error message is added on top. Because nothing is copied, calling Reset, RemoveErrors
 * or the Calculated setter through this wrapper changes the status that other holders of the
 * wrapped object see. The node type and flag are fixed when the wrapper is built, but the errors
 * are read again on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    /// <summary>
    /// Decorator that forwards every status member to the wrapped status and adds only
    /// GetFilteredErrorMessage, which uses the node type and the flag captured at construction.
    /// </summary>
    internal class FilteredCalculationStatus : IFilteredCalculationStatus
    {
        private readonly ICalculationStatus m_CalculationStatus;
        private readonly NodeType m_NodeType;
        private readonly IProcessOperationErrorMessageFilter m_Filter;
        /// <summary>
        /// Set once in the constructor and passed unchanged to the filter on every
        /// GetFilteredErrorMessage call.
        /// </summary>
        private readonly bool m_FailedToCalculateAllFlowsEventOccured;

        public FilteredCalculationStatus(
            IProcessOperationErrorMessageFilter filter, ICalculationStatus calculationStatus, NodeType nodeType,
            bool failedToCalculateAllFlowsEventOccured)
        {
            // Only the two references are checked; nodeType and the flag are stored as given.
            if (calculationStatus == null)
                throw new ArgumentNullException(nameof(calculationStatus));
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            m_CalculationStatus = calculationStatus;
            m_NodeType = nodeType;
            m_Filter = filter;
            m_FailedToCalculateAllFlowsEventOccured = failedToCalculateAllFlowsEventOccured;
        }

        public Guid ElementGUID => m_CalculationStatus.ElementGUID;

        public bool Calculated { get => m_CalculationStatus.Calculated;
            // Writes through to the wrapped status; this wrapper keeps no copy of the flag.
            set => m_CalculationStatus.Calculated = value;
        }

        public int Count => m_CalculationStatus.Count;

        public int NumberOfErrors => m_CalculationStatus.NumberOfErrors;

        /// <summary>
        /// Read from the wrapped status on each access, so GetFilteredErrorMessage filters whatever
        /// errors it holds when called, not those present at construction.
        /// </summary>
        public List<ICalculationError> Errors => m_CalculationStatus.Errors;

        public bool ContainsError(Guid errorGuid)
            => m_CalculationStatus.ContainsError(errorGuid);

        public bool RecalculationPossible(ICalcElement element)
            => m_CalculationStatus.RecalculationPossible(element);

        /// <summary>
        /// Acts on the wrapped status, so the reset also affects any other reference to it.
        /// </summary>
        public void Reset()
            => m_CalculationStatus.Reset();

        public void RemoveErrors()
            => m_CalculationStatus.RemoveErrors();

        public string[] ErrorMessages => m_CalculationStatus.ErrorMessages;

        public void ClearUnkownVariables()
            => m_CalculationStatus.ClearUnkownVariables();

        public int UnknownVariablesCount => m_CalculationStatus.UnknownVariablesCount;

        public void AddUnknownVariable(string value)
            => m_CalculationStatus.AddUnknownVariable(value);

        public LinkedList<string> UnkownVariables => m_CalculationStatus.UnkownVariables;

        /// <summary>
        /// Passes only errors at ErrorLevel.Error to the filter; warnings and other levels are left
        /// out of the message.
        /// </summary>
        public string GetFilteredErrorMessage()
            => m_Filter.Filter(
                m_FailedToCalculateAllFlowsEventOccured,
                m_NodeType,
                Errors.Where(e => e.ErrorLevel == ErrorLevel.Error).ToList());
    }
}
