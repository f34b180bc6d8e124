/*
 * Tracks the outcome for one element, keyed by that element's Guid: a Calculated flag, the errors
 * and the variables that stayed unknown. ResultCollection.GetStatus creates one per element and
 * context. Reset returns the status to its fresh state before a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    public class CalculationStatus : ICalculationStatus
    {
        public CalculationStatus(Guid elementGuid)
        {
            ElementGUID = elementGuid;
        }

        public Guid ElementGUID { get; }

        public bool Calculated { get; set; }

        /// <summary>
        /// All errors, whatever their level.
        /// </summary>
        public int Count => Errors.Count;

        /// <summary>
        /// Only errors at level Error or above.
        /// </summary>
        public int NumberOfErrors => Errors.Count(e => e.ErrorLevel >= ErrorLevel.Error);

        public List<ICalculationError> Errors { get; } = new List<ICalculationError>();

        public bool ContainsError(Guid errorGuid)
        {
            return Errors.Any(e => e.GUID == errorGuid);
        }

        /// <summary>
        /// An element that failed for a fatal reason is only calculated again once its
        /// specification or its flows change.
        /// </summary>
        public bool RecalculationPossible(ICalcElement element)
        {
            // Returns false for null, for an element whose Id Guid differs from ElementGUID, or
            // when ProcessNotSuccessfullyCalculated is present. Any other error, even at level
            // Error, still allows recalculation.
            return element != null && element.Id.Guid == ElementGUID &&
                   !ContainsError(CalculationErrors.ProcessNotSuccessfullyCalculated.Guid);
        }

        public void Reset()
        {
            // Reset alone clears the flag, the errors and the unknowns together; RemoveErrors
            // leaves Calculated and the unknowns untouched.
            Calculated = false;
            RemoveErrors();
            ClearUnkownVariables();
        }

        public void RemoveErrors()
        {
            Errors.Clear();
        }

        public string[] ErrorMessages => Errors.Select(e => e.Message).ToArray();

        public void ClearUnkownVariables()
        {
            UnkownVariables.Clear();
        }

        public int UnknownVariablesCount => UnkownVariables.Count;

        public void AddUnknownVariable(string value)
        {
            // Duplicates are skipped by a linear Contains, so the list keeps the order in which
            // values were first seen, and each add costs time proportional to the list length.
            if (!UnkownVariables.Contains(value))
            {
                UnkownVariables.AddLast(value);
            }
        }

        public LinkedList<string> UnkownVariables { get; } = new LinkedList<string>();
    }
}
