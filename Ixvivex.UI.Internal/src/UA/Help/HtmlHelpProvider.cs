/*
 * Maps help ids to local HTML help files or external URLs, read from a per-product id file in the
 * help folder. The id table is built lazily, on first access to KnownHelpIds, by parsing that file
 * with two line-based regular expressions. PrepareContextData takes the first of the context's
 * help references that is in the table and adds a "HtmlHelpContent" parameter to the context's
 * user data. When no reference is known, it only logs the ids at debug level.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Internal.Resources;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Internal.UA.Help
{
  [HelpProviderAttribute("ixvivex.ui.ua.help.providers.html", "ixvivex.ui.internal", typeof (HtmlHelpProvider))]
  public class HtmlHelpProvider : IHelpProvider, IConfigurable<HelpProviderConfigurationData>
  {
    private readonly ILogProvider m_LogProvider;
    private readonly IProduct m_Product;

    public HtmlHelpProvider(ILogProvider logProvider, IProduct product)
    {
      m_LogProvider = logProvider;
      m_Product = product;
    }

    /// <summary>
    /// These indicators are the first element of each table entry. Local entries hold the
    /// indicator, topic id and help file path; external ones hold the indicator and URL.
    /// </summary>
    private const string LocalHelpIndicator = "LocalHelp";
    private const string ExternalHelpIndicator = "ExteneralHelp";
    private ILog m_Log;

    private ILog Log
    {
      get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
    }

    public void PrepareContextData(IHelpContext helpContext)
    {
      // Retrieve the help reference data
      IHelpContextData helpContextData = helpContext.HelpContextData;

      // Try the pathinfo for the known help ids
      string[] localData = null;
      // Only the first known reference is used; later references are ignored.
      foreach (HelpReference helpReference in helpContextData.HelpReferences)
      {
        if (KnownHelpIds.ContainsKey(helpReference.Id))
        {
          localData = KnownHelpIds[helpReference.Id];
          break;
        }
      }

      // Check if the pathinfo has been found
      if (localData != null)
      {
        IHelpDisplayArgument parameterValue;

        if (localData[0] == LocalHelpIndicator)
        {
          // The topic id becomes the local anchor, and the full file path becomes the local
          // filename.
          parameterValue = new HelpDisplayArgument {LocalAnchor = localData[1], LocalFilename = localData[2], Location = HelpLocation.Local};
          helpContextData.UserData.Add(new Parameter("HtmlHelpContent", parameterValue));
          return;
        }

        parameterValue = new HelpDisplayArgument {ExternalUrl = localData[1], Location = HelpLocation.External};
          helpContextData.UserData.Add(new Parameter("HtmlHelpContent", parameterValue));
        return;
      }

      // We don't know this help id, so we just log the unknown help id for debugging purposes.
      string unknownHelpIds = helpContext.HelpContextData.HelpReferences.Aggregate(string.Empty,(current, helpReference) => current + (helpReference.Id + ", "));
      Log.Debug(string.Format("Unknown help id(s) {0}.", unknownHelpIds));
    }

    /// <summary>
    /// The table is created before it is filled, so if the id file is missing the table stays empty
    /// and the file is not read again.
    /// </summary>
    protected virtual IDictionary<string, string[]> KnownHelpIds
    {
      get
      {
        if (m_KnownHelpIds == null)
        {
          m_KnownHelpIds = new Dictionary<string, string[]>();
          InitializeKnowHelpIds(m_KnownHelpIds);
        }
        return m_KnownHelpIds;
      }
    }

    protected virtual void InitializeKnowHelpIds(IDictionary<string, string[]> knownHelpIds)
    {
      // read the help id configuration
      string help = Path.Combine(m_Product.PlatformConfiguration.StartupPath, Utils.ReadAppSetting("HelpFolder", "help"));
      // For a startup path S, no HelpFolder setting and an internal name N, this gives
      // S/help/N.id.
      string idFile = Path.Combine(help, m_Product.InternalName + ".id");

      if (!File.Exists(idFile))
      {
        Log.Warn(string.Format("Help id mapping file not found: {0}", idFile));
        return;
      }

      // read id configuration content
      string fileContent = File.ReadAllText(idFile);

      // check local ids
      Match match = m_RegexLocal.Match(fileContent);
      while (match.Success)
      {
        string helpId = match.Groups["helpId"].Value;
        string topicId = match.Groups["topicId"].Value;
        string filename = match.Groups["filename"].Value;

        // Id has to be unique
        if (knownHelpIds.ContainsKey(helpId))
        {
          // A duplicate id keeps its first definition, and the later line is skipped.
          Log.Warn(string.Format("The help id '{0}' already exists.", helpId));
          match = match.NextMatch();
          continue;
        }

        // the help file has to be exist
        string helpFile = Path.Combine(help, filename);
        // A local id is added only when its file exists in the help folder; otherwise it is
        // dropped with a warning.
        if (!string.IsNullOrEmpty(filename) && File.Exists(helpFile))
        {
          string[] data = {LocalHelpIndicator, topicId, helpFile};
          knownHelpIds.Add(helpId, data);
        }
        else
        {
          Log.Warn(string.Format("The help file '{0}' can't be found.", helpFile));
        }
        match = match.NextMatch();
      }

      // check external ids
      match = m_RegexExternal.Match(fileContent);
      // External lines are read after all local ones, so a local definition wins over an external
      // one with the same id.
      while (match.Success)
      {
        string helpId = match.Groups["helpId"].Value;
        string url = match.Groups["url"].Value;

        // Id has to be unique
        if (knownHelpIds.ContainsKey(helpId))
        {
          Log.Warn(string.Format("The help id '{0}' already exists.", helpId));
          match = match.NextMatch();
          continue;
        }

        string[] data = {ExternalHelpIndicator, url};
        knownHelpIds.Add(helpId, data);
        match = match.NextMatch();
      }
    }

    public void Configure(HelpProviderConfigurationData cfg)
    {
    }

    /// <summary>
    /// Matches lines such as "start, topic1, start.html;" giving helpId "start", topicId "topic1"
    /// and filename "start.html". Each field begins with a non-space; the first two end at the next
    /// comma and the filename at the first semicolon.
    /// </summary>
    private readonly Regex m_RegexLocal = new Regex(@"^(?<helpId>\S[^,]*?)[,][\s\t]*?(?<topicId>\S[^,]*?)[,][\s\t]*?(?<filename>\S[^,]*?)[;]", RegexOptions.Multiline);
    /// <summary>
    /// Matches lines that start with "ext:", followed by the help id, a comma and a URL without
    /// whitespace that ends at a semicolon.
    /// </summary>
    private readonly Regex m_RegexExternal = new Regex(@"^ext:[\s\t]*?(?<helpId>\S[^,]*?)[,][\s\t]*?(?<url>\S*?)[;]", RegexOptions.Multiline);
    private IDictionary<string, string[]> m_KnownHelpIds;
  }
}
