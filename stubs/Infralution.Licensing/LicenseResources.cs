// Stands in for Infralution.Licensing.Forms.LicenseResources (third-party licensing library, not
// served): the message texts its callers show.
namespace Infralution.Licensing.Forms
{
    public static class LicenseResources
    {
        public const string ReadErrorTitle = "License Read Error";

        /// <summary>
        /// {0} is the reason the licence could not be read.
        /// </summary>
        public const string ReadXmlErrorMsg = "The license could not be read: {0}";
    }
}
