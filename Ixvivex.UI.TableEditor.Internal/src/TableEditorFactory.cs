/*
 * Creates table editors by extension id and configures them from configuration objects read from
 * the extension registry. Table and theme configurations are fetched lazily on first use and
 * cached. On that first fetch, table configurations whose theme is a reference get the referenced
 * theme object substituted in place. Each editor receives the factory's shared type resolver
 * before its configuration, and the CreateTableEditor overloads chain down to the one taking a
 * configuration object, filling in the default extension and configuration ids.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.UI.TableEditor.Internal
{
    [Component(
        typeof(ITableEditorFactory), typeof(TableEditorFactory), 
        "ixvivex.ui.tableEditor.tableFactory", "ixvivex.ui.tableEditor.internal", Name = OriginalName)]
    internal sealed class TableEditorFactory
        : ITableEditorFactory
    {
        public const string OriginalName = "TableEditor Factory";	    

        /// <summary>
        /// Write-once: the first non-null assignment sticks, and any later assignment throws
        /// WriteOnceViolatedException. Assigning null leaves the id unset and open to another
        /// assignment.
        /// </summary>
        public string ComponentId
        {
            get { return m_ComponentId; }
            set
            {
                if (m_ComponentId == null)
                {
                    m_ComponentId = value;
                }
                else
                    throw new WriteOnceViolatedException("ComponentId");
            }
        }

        #region Implementation of IIdentifiable<string>

        public string Id
        {
            get { return ComponentId; }
        }

        #endregion

        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly ILogProvider m_LogProvider;
        private IExpressionEvaluationService m_ExpressionEvaluationServce;
        private ITableEditorTypeResolver m_Resolver;

        private string m_ComponentId;
        private IDictionary<string, TableEditorThemeConfiguration> m_ThemeConfigurationsById;
        private IDictionary<string, TableEditorConfiguration> m_TableConfigurationsById;

		public TableEditorFactory(
            IObjectBuilderService builderService, 
            IExtensionRegistry extensionRegistry, 
            ILogProvider logProvider,
			IExpressionEvaluationService expressionEvaluationService)
        {
            m_ObjectBuilderService = builderService;
            m_ExtensionRegistry = extensionRegistry;
            m_LogProvider = logProvider;
	        m_ExpressionEvaluationServce = expressionEvaluationService;
        }

        /// <summary>
        /// One resolver per factory, built on first access and shared by every editor this factory
        /// creates.
        /// </summary>
        public ITableEditorTypeResolver Resolver
        {
            get { return m_Resolver ?? (m_Resolver = new TableEditorTypeResolver(m_ObjectBuilderService, m_ExtensionRegistry, m_ExpressionEvaluationServce)); }
        }

        #region Configuration

        private IDictionary<string, TableEditorThemeConfiguration> ThemeConfigurationsById
        {
            get
            {
                return m_ThemeConfigurationsById ?? 
                    (m_ThemeConfigurationsById =
                        new ConfigurationSupplier<TableEditorThemeConfiguration>(m_ExtensionRegistry).Fetch("ixvivex.ui.tableEditor.themes"));
            }
        }

        /// <summary>
        /// Built once per factory, and theme references are resolved only at that moment.
        /// </summary>
        private IDictionary<string, TableEditorConfiguration> TableConfigurationsById
        {
            get
            {
                if (m_TableConfigurationsById == null)
                {
                    m_TableConfigurationsById =
                        new ConfigurationSupplier<TableEditorConfiguration>(m_ExtensionRegistry).Fetch("ixvivex.ui.tableEditor.configurations");

                    // Resolve references to other Configuration Objects ...
                    ResolveReferencedThemes(m_TableConfigurationsById.Values);
                }

                return m_TableConfigurationsById;
            }
        }

        /// <summary>
        /// Replaces a reference theme with the full theme of the same RefId when one exists; a
        /// reference with no match is left as it is. The configuration objects are changed in
        /// place, so the substitution holds for every later editor.
        /// </summary>
        private void ResolveReferencedThemes(IEnumerable<TableEditorConfiguration> tableConfigurations)
        {
            foreach (var tableCfg in tableConfigurations)
            {
                TableEditorThemeConfiguration themeConfig;
                if (tableCfg.Theme != null &&
                    tableCfg.Theme.IsReference && 
                    ThemeConfigurationsById.TryGetValue(tableCfg.Theme.RefId, out themeConfig))
                {
                    tableCfg.Theme = themeConfig;
                }
            }
        }

        public T CreateTableEditor<T>() where T:ITableEditor
        {
            return CreateTableEditor<T>("ixvivex.ui.tableEditor.default");
        }

        public T CreateTableEditor<T>(string extensionId) where T : ITableEditor
        {
            return CreateTableEditor<T>(extensionId, "ixvivex.ui.tableEditor.configuration.default");
            
        }

        /// <summary>
        /// An unknown configurationId throws ComponentLookupException; there is no fallback to the
        /// default configuration.
        /// </summary>
        public T CreateTableEditor<T>(string extensionId, string configurationId) where T : ITableEditor
        {
            TableEditorConfiguration tableCfg;
            if(TableConfigurationsById.TryGetValue(configurationId, out tableCfg))
            {
                return CreateTableEditor<T>(extensionId, tableCfg);
            }

            throw new ComponentLookupException("ixvivex.ui.tableEditor.configuration.default");
        }

        /// <summary>
        /// The resolver is set before the configuration because Configure(cfg) resolves columns and
        /// row styles through it. The same cfg instance goes to every editor built from it, and an
        /// unknown extension id throws ComponentLookupException.
        /// </summary>
        public T CreateTableEditor<T>(string extensionId, TableEditorConfiguration cfg) where T : ITableEditor
        {
            IExtension extension;
            if(m_ExtensionRegistry.TryGetExtension(extensionId, out extension))
            {
                T tableEditor = extension.BuildTransient<T>();
                tableEditor.Configure(Resolver);
                tableEditor.Configure(cfg);
                return tableEditor;
            }

            throw new ComponentLookupException(extensionId);
        }

        #endregion
    }
}
