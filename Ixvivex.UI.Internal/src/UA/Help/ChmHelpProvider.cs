/*
 * Adds CHM help data to a help context: PrepareContextData looks for a .chm file named after the
 * product's internal name, in the help folder under the startup path (app setting "HelpFolder",
 * default "help"). If the file exists, it adds a "ChmHelpFile" parameter and a "ChmHelpId"
 * parameter to the context's user data. The topic id comes from a dictionary built on first use
 * from a sibling ".id" mapping file. Each help reference id has its dots replaced by underscores
 * and is looked up in that dictionary, and the first reference that matches wins. The virtual
 * members let subclasses change the file location, the id normalization and the mapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Internal.UA.Help
{
    [HelpProvider("ixvivex.ui.ua.help.providers.chm",
      "ixvivex.ui.internal",
      typeof(ChmHelpProvider),
      Name = "CHM Help Provider",
      Description = "Provides help via a CHM File resource."
    )]
    [Experimental]
    public class ChmHelpProvider : IExtensionAware, IConfigurable<IExtension>, IHelpProvider, IConfigurable<HelpProviderConfigurationData>
    {
        #region Fields

        private readonly ILogProvider m_LogProvider;
        private readonly IProduct m_Product;
        private ILog m_Log;
        /// <summary>
        /// Filled once by KnownHelpIds on first access and then kept, even when it stays empty
        /// because the mapping file was missing, so later edits to the file are not seen by this
        /// instance.
        /// </summary>
        private IDictionary<string, object> m_KnownHelpIds;
        private IExtension m_Extension;

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are stored without checks; they are first used when help data is prepared
        /// or a warning is logged.
        /// </summary>
        public ChmHelpProvider(ILogProvider logProvider, IProduct product)
        {
            m_LogProvider = logProvider;
            m_Product = product;
        }

        #endregion

        #region Properties

        private ILog Log
        {
            // The logger is created on first use and cached for the instance's lifetime.
            get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
        }

        #endregion

        #region Methods

        #region IHelpProvider Implementation

        /// <summary>
        /// The context must be non-null; its data and references are checked before any user data
        /// is added.
        /// </summary>
        public void PrepareContextData(IHelpContext context)
        {
            IHelpContextData contextData = context.HelpContextData;

            if (contextData == null)
            {
                throw new InvalidOperationException("Help context data is unassigned.");
            }

            if (contextData.HelpReferences == null)
            {
                throw new InvalidOperationException("Help context data references are unassigned.");
            }

            // Get the default help file
            var helpFilePFN = string.Empty;
            if (!TryGetHelpFileFullPath(contextData.HelpReferences, out helpFilePFN))
            {
                // Without a help file, no parameters are added at all, not even the file path.
                return;
            }

            // Add help file path information
            var chmFile = new Parameter("ChmHelpFile", helpFilePFN);
            contextData.UserData.Add(chmFile);

            // Get help id based on a map of help ids
            var helpId = string.Empty;
            // The result is ignored on purpose: when no reference maps, helpId stays empty and
            // "ChmHelpId" is still added with an empty value.
            TryGetHelpId(contextData.HelpReferences, out helpId);

            // Add help topic id information
            contextData.UserData.Add(new Parameter("ChmHelpId", helpId));
        }

        #endregion

        /// <summary>
        /// Tries to get the help file full path.
        /// </summary>
        /// <param name="helpReferences"></param>
        /// <param name="path">Helpfile path</param>
        /// <returns><see langword="true"/> if a helpfile can be found; otherwise <see langword="false"/></returns>
        protected virtual bool TryGetHelpFileFullPath(IEnumerable<HelpReference> helpReferences, out string path)
        {
            // Because existingExpected is false, the missing-file branch returns false and the
            // found branch returns true.
            const bool existingExpected = false;
            var helpFolder = Path.Combine(m_Product.PlatformConfiguration.StartupPath,
                                          Utils.ReadAppSetting("HelpFolder", "help"));

            // For example, startup path "C:\App" with no setting and internal name "Foo" gives
            // "C:\App\help\Foo.chm"; path is assigned even when the file is missing.
            path = Path.Combine(helpFolder, m_Product.InternalName + ".chm");

            if (!File.Exists(path))
            {
                Log.Warn(String.Format("Help file not found: {0}", path));
                return existingExpected;
            }

            return !existingExpected;
        }

        /// <summary>
        /// Tries to resolve the help id.
        /// </summary>
        /// <param name="helpReferences">The help references to resolve the help id for.</param>
        /// <param name="helpId">The resolved help id.</param>
        /// <returns><see langword="true"/> if a help id could be mapped; otherwise <see langword="false"/>.</returns>
        protected virtual bool TryGetHelpId(IEnumerable<HelpReference> helpReferences, out string helpId)
        {
            helpId = string.Empty;

            // References are tried in their given order, so an earlier mapped reference hides any
            // later ones.
            foreach (var helpReference in helpReferences)
            {
                object knownHelpId;
                if (KnownHelpIds
                        .TryGetValue(NormalizeHelpReferenceId(helpReference.Id), out knownHelpId))
                {
                    helpId = knownHelpId.ToString();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes the help reference id, thus enabling CHM help id mapping.
        /// </summary>
        /// <param name="id">The unnormalized help reference id.</param>
        /// <returns>The normalized help reference id.</returns>
        protected internal virtual string NormalizeHelpReferenceId(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            // "ixvivex.ui.foo" becomes "ixvivex_ui_foo", so keys in the mapping file must use
            // underscores where ids use dots.
            return id.Replace('.', '_');
        }

        protected virtual IDictionary<string, object> KnownHelpIds
        {
            get
            {
                if (m_KnownHelpIds == null)
                {
                    m_KnownHelpIds = new Dictionary<string, object>();
                    // Runs once per instance, since the field is non-null afterwards even if
                    // nothing was loaded.
                    InitializeKnowHelpIds(m_KnownHelpIds);
                }
                return m_KnownHelpIds;
            }
        }

        protected virtual void InitializeKnowHelpIds(IDictionary<string, object> knownHelpIds)
        {
            var helpFolder = Path.Combine(m_Product.PlatformConfiguration.StartupPath, Utils.ReadAppSetting("HelpFolder", "help"));
            var mappingFilePath = Path.Combine(helpFolder, m_Product.InternalName + ".id");

            if (!File.Exists(mappingFilePath))
            {
                Log.Warn(string.Format("Mapping file not found: {0}", mappingFilePath));
                return;
            }

            using (var reader = new StreamReader(mappingFilePath))
            {
                while (!reader.EndOfStream)
                {
                    // Splitting on a single space means a line "A my_topic 42" gives key
                    // "my_topic" and value "42" with field 0 ignored; a line "A  42" also has
                    // three fields but an empty key, which throws.
                    var fields = reader.ReadLine().Split(' ');

                    // Lines with any other field count, such as blank lines or lines with extra
                    // words, are skipped without warning.
                    if (fields.Count() == 3)
                    {
                        var helpId = fields[1];
                        if (String.IsNullOrEmpty(helpId))
                        {
                            throw new InvalidDataException("Detected an invalid known help id (null or empty).");
                        }

                        var value = fields[2];
                        if (String.IsNullOrEmpty(value))
                        {
                            throw new InvalidDataException("Detected an invalid known help topic id (null or empty).");
                        }

                        // Dictionary.Add throws ArgumentException on a repeated key, and keys are
                        // compared case-sensitively.
                        knownHelpIds.Add(helpId, value);
                    }
                }
            }
        }

        #endregion

        #region IExtensionAware Implementation

        public IExtension Extension
        {
            get { return m_Extension; }
        }

        #endregion

        #region IConfigurable<IExtension> Implementation

        public void Configure(IExtension cfg)
        {
            m_Extension = cfg;
        }

        #endregion

        #region IConfigurable<HelpProviderConfigurationData> Implementation

        /// <summary>
        /// The help provider configuration data is accepted and not used.
        /// </summary>
        public void Configure(HelpProviderConfigurationData componentData)
        {
        }

        #endregion
    }
}
