/*
 * Holds the identifiers of the kinds of error the engine reports. Each static class carries one
 * Guid, and an error is matched to its kind by comparing ICalculationError.GUID with these fields,
 * as CalculationStatus.ContainsError does. At run time only the Guid identifies a kind; the class
 * names play no part in the comparison.
 */
using System;

namespace Vellalia.eSankey.Calculation.Engine.CalculationErrors
{
    // The kinds of error the engine reports for an element of the net; each is known by its Guid.

    public static class NoIncomingFlowsFoundForArrow
    {
        /// <summary>
        /// A static readonly field rather than a const, because a Guid cannot be a compile-time
        /// constant; it is parsed from the string once, when the class is first used. Changing the
        /// string changes the kind's identity for every comparison made against it.
        /// </summary>
        public static readonly Guid Guid = new Guid("7E4630E7-934C-5E5C-86D1-5A24CFBF2B34");
    }

    public static class NoOutgoingFlowsFoundForArrow
    {
        public static readonly Guid Guid = new Guid("58BCF2CE-7D81-5F39-92D7-D455100F5030");
    }

    public static class OnlyOneInputGenericEntryCanContainAssociatedFlows
    {
        public static readonly Guid Guid = new Guid("1DA8B2CA-7715-5D53-9BD3-729FDC58F4D2");
    }

    public static class OnlyOneOutputGenericEntryCanContainAssociatedFlows
    {
        public static readonly Guid Guid = new Guid("CB2A038C-A57B-51CF-9057-FB1763DBE941");
    }

    public static class OnlyOneGenericEntryAllowedOnThisSide
    {
        public static readonly Guid Guid = new Guid("24C88635-EF7A-53C0-993A-23483DBC1294");
    }

    public static class CannotMatchSpecificationAndFlows
    {
        public static readonly Guid Guid = new Guid("A7766797-17B9-58FE-A024-D04CDC8ED895");
    }

    public static class CannotCreateNewFlowForEntry
    {
        public static readonly Guid Guid = new Guid("FBDD24A8-F98D-55E7-AD83-F2F024D0C5A3");
    }

    /// <summary>
    /// The input-side and output-side variants are separate kinds with their own Guids, so a
    /// ContainsError check for one does not match the others or CannotCreateNewFlowForEntry.
    /// </summary>
    public static class CannotCreateNewFlowForEntryInputSide
    {
        public static readonly Guid Guid = new Guid("0875CE1A-3D0A-57A5-B226-EBED67FE8865");
    }

    public static class CannotCreateNewFlowForEntryOutputSide
    {
        public static readonly Guid Guid = new Guid("482F593F-4042-5199-AC33-E60081DDF86A");
    }

    public static class UnknownFlowUnitDetected
    {
        public static readonly Guid Guid = new Guid("A2CF7B52-F478-54CC-ACE7-2EE504D8899F");
    }

    public static class UnknownGenericUnitDetected
    {
        public static readonly Guid Guid = new Guid("A89A0894-29DB-5C49-899E-94B38AB5CEF0");
    }

    public static class EntriesWithDifferentUnitsAssigned
    {
        public static readonly Guid Guid = new Guid("CB8524E3-EB92-5018-B738-A8380097932C");
    }

    public static class ProcessNotSuccessfullyCalculated
    {
        /// <summary>
        /// CalculationStatus.RecalculationPossible returns false for a status that holds this Guid,
        /// so the element stays blocked until its errors are removed.
        /// </summary>
        public static readonly Guid Guid = new Guid("2908243B-4A04-5051-9A68-8E691860F67F");
    }

    public static class ExistingFlowNotSpecifiedInSpecification
    {
        public static readonly Guid Guid = new Guid("80C4D681-23A5-5174-9FED-937A62248DB2");
    }

    /// <summary>
    /// The input and output variants have distinct Guids, so code that must cover both sides has to
    /// test both of them.
    /// </summary>
    public static class InputFlowNotFoundInSpecification
    {
        public static readonly Guid Guid = new Guid("2E2C8FE3-1BA8-51BC-B65B-47883B8DA7F5");
    }

    public static class OutputFlowNotFoundInSpecification
    {
        public static readonly Guid Guid = new Guid("4BECE842-7B5F-5453-86E7-4514030043C7");
    }

    public static class InputOutputItemSpecificationInvalid
    {
        public static readonly Guid Guid = new Guid("ECBE368C-4A0A-59F5-A72D-421A4AC091A6");
    }

    public static class InvalidEntryOrNode
    {
        public static readonly Guid Guid = new Guid("B1990FF4-A8F9-5901-A4EF-FD81575FFB4F");
    }
}
