using System;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// Calculation state of one element of the net: whether it was calculated, its errors and the
    /// variables that stayed unknown.
    /// </summary>
    public interface ICalculationStatus
    {
        Guid ElementGUID { get; }
        bool Calculated { get; set; }
        int Count { get; }
        int NumberOfErrors { get; }
        List<ICalculationError> Errors { get; }
        bool ContainsError(Guid errorGuid);
        bool RecalculationPossible(ICalcElement element);
        void Reset();
        void RemoveErrors();
        string[] ErrorMessages { get; }
        void ClearUnkownVariables();
        int UnknownVariablesCount { get; }
        void AddUnknownVariable(string value);
        LinkedList<string> UnkownVariables { get; }
    }
}
