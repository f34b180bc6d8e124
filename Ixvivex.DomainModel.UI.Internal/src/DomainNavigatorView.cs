/*
 * A user control that hosts a searchable navigator and fills it with domain model data. The
 * three-argument constructor builds the navigator through the factory and adds it as a child
 * control. Configure then binds the navigator to the owning view part. Based on the part's
 * configuration bag, it adds either all domain model stores or the entities of one domain type as
 * root elements. Configure must be called once, after construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.DomainModel;
using Ixvivex.UI.Navigator;
using Ixvivex.UI.Workbench;

namespace Ixvivex.DomainModel.UI.Internal
{
  internal partial class DomainNavigatorView : UserControl, IDomainNavigatorView, IView, INavigatorAware
  {
    /// <summary>
    /// Values of the "content" configuration entry, matched by name without regard to case.
    /// </summary>
    public enum DomainContent
    {
      Stores,
      Entities,
    }

    private readonly INavigatorFactory m_NavigatorFactory;
    private readonly INavigator m_Navigator;
    private readonly IDomainModelService m_DomainModelService;
    private readonly ILogProvider m_LogProvider;
    private ILog m_Log;

    /// <summary>
    /// This constructor creates no navigator; only the three-argument constructor does.
    /// </summary>
    public DomainNavigatorView(ILogProvider logProvider)
    {
      m_LogProvider = logProvider;
      InitializeComponent();
    }

    public DomainNavigatorView(INavigatorFactory navigatorFactory, IDomainModelService domainModelService, ILogProvider logProvider)
      : this(logProvider)
    {
      m_NavigatorFactory = navigatorFactory;
      m_DomainModelService = domainModelService;
      m_Navigator = CreateNavigator();
      // The next line casts the navigator and adds it to Controls, so it must be a WinForms
      // control.
      Trace.Assert(m_Navigator is Control, "Navigator is not a System.Windows.Forms.Control");
      Controls.Add((Control)m_Navigator);
    }

    private INavigator CreateNavigator()
    {
      var decorators = new DecoratorSet();
      decorators.PositiveIncludeByDefault = true;

      var descriptors = m_NavigatorFactory.CreateNavigator(
        new NavigatorConfiguration(
          Constants.DefaultExplorerConfigurationId,
          "ixvivex.ui.navigator.internal.searchableNavigator",
          decorators,
          true
          ));
      return descriptors;
    }

    #region IViewPart Members

    public IViewPart OwningViewPart { get; private set; }

    public void Configure(IViewPart owningPart)
    {
      // Requires a non-null part and that no part was set before, so a second call trips the
      // assertion.
      Trace.Assert(owningPart != null && OwningViewPart == null);

      OwningViewPart = owningPart;

      // The navigator is configured before any root elements are added to it.
      m_Navigator.Configure(owningPart);

      AddContent(owningPart);
    }

    private void AddContent(IViewPart owningPart)
    {
      var configuration = owningPart.ConfigurationBag;
      // Without a "content" entry the view shows the stores.
      if (!configuration.ContainsKey("content"))
      {
        AddStores(configuration);
        return;
      }

      var content = configuration["content"];
      // Parsing ignores case, so "entities" selects Entities. An unknown name makes Enum.Parse
      // throw. A numeric string such as "5" parses to an undefined value and reaches the default
      // branch.
      var domainContent = (DomainContent)Enum.Parse(typeof(DomainContent), content, true);
      switch (domainContent)
      {
        case DomainContent.Stores:
          AddStores(configuration);
          break;

        case DomainContent.Entities:
          AddEntities(configuration);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private void AddStores(IDictionary<string, string> configuration)
    {
      m_Navigator.AddRootElements(m_DomainModelService.GetStores());
    }

    private void AddEntities(IDictionary<string, string> configuration)
    {
      var store = GetStore(configuration);
      var items = GetEntities(store, configuration);
      m_Navigator.AddRootElements(items);
    }

    private static IList<object> GetEntities(IDomainModelStore store, IDictionary<string, string> configuration)
    {
      // Requires a "domainTypeName" entry. For "Customer" the query text becomes "from Customer".
      var domainTypeName = configuration["domainTypeName"];
      // The read-only conversation is requested under the view's type name, "DomainNavigatorView".
      var conversation = store.BeginOrReuseReadOnlyConversation(typeof(DomainNavigatorView).Name);
      return conversation.Query("from " + domainTypeName);
    }

    private static IDomainTypeConfiguration GetTypeConfiguration(IDomainModelStore store, IDictionary<string, string> configuration)
    {
      var domainTypeId = configuration["domainTypeId"];
      foreach (var domainType in store.Activator.DomainTypes)
      {
        if (domainType.Id == domainTypeId)
        {
          return domainType;
        }
      }

      return null;
    }

    private IDomainModelStore GetStore(IDictionary<string, string> configuration)
    {
      var stores = m_DomainModelService.GetStores();
      // for the time being just return the first store...
      return stores[0];
    }

    #endregion

    #region IDomainNavigatorView Members

    public Control Widget
    {
      get { return this; }
    }

    protected ILog Log
    {
      get
      {
        // Created on first use with the runtime type, so a subclass logs under its own type.
        if (m_Log == null)
        {
          m_Log = m_LogProvider.GetLogger(GetType());
        }

        return m_Log;
      }
    }

    public INavigator Navigator
    {
      get { return m_Navigator; }
    }

    #endregion
  }
}
