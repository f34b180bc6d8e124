using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Vellalia.Updater
{
    /// <summary>
    /// Describes the installed product, its licence and its extensions. Every value the update URLs
    /// send comes from here.
    /// </summary>
    public class VersionInfo : IVersionInfo
    {
        private readonly IList<ProductExtension> m_ProductExtensions = new List<ProductExtension>();
        private readonly IList<ProductExtension> m_MissingProductExtensions = new List<ProductExtension>();

        /// <summary>
        /// Leaves VersionNumber, ProductName and UpdateSupportExpireDate unset. A derived class
        /// must set VersionNumber before any URL is built, because formatting it throws while it is
        /// null.
        /// </summary>
        protected VersionInfo(string licensedTo, bool isTrial, string licenseNumber, bool isLimited)
        {
            LicenseNumber = licenseNumber;
            IsLimited = isLimited;
            LicensedTo = licensedTo;
            IsTrial = isTrial;
        }

        [Obsolete("Don't rely on WinForms here. Will be removed after 2013-05-01.")]
        public VersionInfo()
            : this(Application.ProductName, Properties.Resources.NotLicensed, true, string.Empty, true)
        {
        }

        [Obsolete("Don't rely on WinForms here. Will be removed after 2013-05-01.")]
        public VersionInfo(string productName, string licensedTo, bool isTrial, string licenseNumber, bool isLimited)
            : this(productName, Application.ProductVersion, licensedTo, isTrial, licenseNumber, false, isLimited)
        {
        }

        public VersionInfo(string productName, string productVersion, string licensedTo, bool isTrial, string licenseNumber, bool isLimited)
            : this(productName, productVersion, licensedTo, isTrial, licenseNumber, false, isLimited)
        {
        }

        public VersionInfo(string productName, string productVersion, string licensedTo, bool isTrial, string licenseNumber, bool isAuthenticatedLicense, bool isLimited)
            : this(productName, productVersion, licensedTo, isTrial, licenseNumber, isAuthenticatedLicense, isLimited, null)
        {
        }
        
        public VersionInfo(string productName, string productVersion, string licensedTo, bool isTrial, string licenseNumber, bool isAuthenticatedLicense, bool isLimited, DateTime? updateSupportExpireDate)
        {
            
            LicenseNumber = licenseNumber;
            LicensedTo = licensedTo;
            IsTrial = isTrial;

            VersionNumber = new Version(productVersion);

            ProductName = productName;
            IsAuthenticatedLicense = isAuthenticatedLicense;
            IsLimited = isLimited;
            UpdateSupportExpireDate = updateSupportExpireDate;
        }


        /// <summary>
        /// Gets or Sets the version number...
        /// </summary>
        public Version VersionNumber { get; protected set; }

        /// <summary>
        /// Gets or Sets wether this copy of the program
        /// is in trail mode or not...
        /// </summary>
        public bool IsTrial { get; set; }

        /// <summary>
        /// Does this version is limited in functionality or scope, eg. count cells, etc.?
        /// </summary>
        public bool IsLimited { get; set; }

        /// <summary>
        /// True for a trial whose licensee is neither empty nor the NotLicensed text. The
        /// comparison uses the current culture and the resource for the current UI culture, so the
        /// result can change with the UI language. The parameterless constructor sets LicensedTo to
        /// that text, so it starts false.
        /// </summary>
        public bool IsExtendedTrial { get { return IsTrial && !String.IsNullOrEmpty(LicensedTo) && String.Compare(LicensedTo, Properties.Resources.NotLicensed, System.StringComparison.CurrentCultureIgnoreCase) != 0; } }

        /// <summary>
        /// Indicates whether the license has already been authenticated.
        /// </summary>
        public bool IsAuthenticatedLicense { get; set; }

        /// <summary>
        /// Null means the version parameter carries no "-yyyyMMdd" suffix.
        /// </summary>
        public virtual DateTime? UpdateSupportExpireDate { get; private set; }

        /// <summary>
        /// Gets or Sets the name of the person or company the software
        /// is licensed to...
        /// </summary>
        public string LicensedTo { get; set; }

        /// <summary>
        /// Gets the license number...
        /// </summary>
        public string LicenseNumber { get; private set; }

        /// <summary>
        /// Gets the product name...
        /// </summary>
        public string ProductName { get; protected set; }

        /// <summary>
        /// Gets or Sets the code used for this release...
        /// </summary>
        public virtual string Code { get; set; }

        /// <summary>
        /// Returns a copy, so callers iterating it, such as the background check, are unaffected by
        /// later AddProductExtension or ClearProductExtensions calls.
        /// </summary>
        public IEnumerable<ProductExtension> ProductExtensions { get { lock (m_ProductExtensions) return new ReadOnlyCollection<ProductExtension>(m_ProductExtensions.ToList()); } }

        public void AddProductExtension(ProductExtension productExtension)
        {
            m_ProductExtensions.Add(productExtension);
        }

        public void ClearProductExtensions()
        {
            m_ProductExtensions.Clear();
        }

        /// <summary>
        /// Also returns a copy. GetProductExtensionDownloadSite looks up the version to send in
        /// this list.
        /// </summary>
        public virtual IEnumerable<ProductExtension> MissingProductExtensions { get { lock (m_ProductExtensions) return new ReadOnlyCollection<ProductExtension>(m_MissingProductExtensions.ToList()); } }

        public void AddMissingProductExtension(ProductExtension productExtension)
        {
            m_MissingProductExtensions.Add(productExtension);
        }
    }
}
