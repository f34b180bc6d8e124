/*
 * Fixed Guid identifiers for parameter resolvers, parsed once from string constants when the class
 * is first used.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public static class ActionParameterResolverIds
    {
        private const string NoneGuid = "6579C6A9-22E1-4C69-BB76-BDE584B0E8B4";
        private const string DocumentGuid = "43876148-2C04-40C9-BE05-EFE5FB192B36";
        private const string ContextRelatedProcessIdAndDocumentIdGuid = "196DC322-35DC-46DA-848F-DCD1B2E16343";
        private const string PrimaryProcessIdFromSelectionAndDocumentIdGuid = "61DE471D-903A-44B3-95A0-96F7C1B8F1B4";

        /// <summary>
        /// These are static readonly fields rather than constants, so they cannot appear in switch
        /// case labels or attribute arguments; matching goes by Guid value.
        /// </summary>
        public static readonly Guid None = new Guid(NoneGuid);
        public static readonly Guid DocumentId = new Guid(DocumentGuid);
        public static readonly Guid ContextRelatedProcessIdAndDocumentId = new Guid(ContextRelatedProcessIdAndDocumentIdGuid);
        public static readonly Guid PrimaryProcessIdFromSelectionAndDocumentId = new Guid(PrimaryProcessIdFromSelectionAndDocumentIdGuid);
    }
}
