/*
 * Each error kind the solver reports gets a fixed Guid, held in its own static class. Callers can
 * then compare a reported error against that identifier rather than against text.
 */
using System;

namespace Vellalia.eSankey.Calculation.Solver.API.CalculationErrors
{
    // The kinds of error the equation solver reports for the sections (elements) it could not solve.

    public static class InconsistentResults
    {
        /// <summary>
        /// Being static readonly, the Guid is created once per class and cannot be reassigned
        /// afterwards.
        /// </summary>
        public static readonly Guid Guid = new Guid("B3C53C98-806F-5596-9AA1-5573C201CD64");
    }

    public static class NotAllSectionsCalculatedSuccessfully
    {
        public static readonly Guid Guid = new Guid("B2B35880-BB4B-5363-AB6C-7CAF5E5C5F87");
    }

    public static class SectionFinishedWithErrors
    {
        public static readonly Guid Guid = new Guid("D8A733BE-FD55-532C-BDA6-9F5EEAD39F09");
    }

    public static class NoValidEquationsSpecified
    {
        public static readonly Guid Guid = new Guid("B6706740-E3F7-52C4-B237-3E32288F1B3E");
    }

    public static class SectionSolverWarning
    {
        public static readonly Guid Guid = new Guid("71D26F14-7708-5D9A-86FE-5AED246A9B55");
    }
}
