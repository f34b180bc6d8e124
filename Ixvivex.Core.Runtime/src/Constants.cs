/*
 * Holds the string ids the runtime matches by value: bundles, components, extensions and extension
 * points, mostly dotted names under "ixvivex.core.runtime". The nested classes only group
 * constants and hold no state or logic. The Points ids are what the ExtensionPoint and
 * ExtensionContract attributes in this namespace receive; IAdapter, for example, is declared on
 * Points.Adapter in the API bundle. Every member is const, so C# copies its value into each
 * compiled caller, and a changed id reaches another assembly only after that assembly is rebuilt.
 */
namespace Ixvivex.Core.Runtime
{
    public static class Constants
    {
        /// <summary>
        /// Internal is API with ".internal" appended, so a prefix match on the API id also matches
        /// Internal.
        /// </summary>
        public static class Bundles
        {
            public const string API = "ixvivex.core.runtime";
            public const string Internal = "ixvivex.core.runtime.internal";
        }

        /// <summary>
        /// Not the same as Extensions.Components or the Points.Components string; refer to each by
        /// its full nested path.
        /// </summary>
        public static class Components
        {
            public const string ExtensionAccessorFactory = "ixvivex.core.runtime.extensionAccessorFactory";
            public const string AdapterManager = "ixvivex.core.runtime.adapterManager";
        }

        public static class Extensions
        {
            public static class CommandParameter
            {
                /// <summary>
                /// Unlike the other ids here, a bare word with no dotted prefix.
                /// </summary>
                public const string SyncableParameterId = "syncable";
            }

            public static class Components
            {
                public const string ParameterManager = "ixvivex.core.runtime.parameterManager";
                public const string ExtendingPropertyUndoRedoManager = "ixvivex.core.runtime.extendingPropertyUndoRedoManager";
            }

            public static class Contexts
            {
                public const string SuspensionContextId = "ixvivex.core.runtime.suspensionContextId";
            }

            public static class Factories
            {
                /// <summary>
                /// Shares the "ixvivex.core.runtime.expressions" prefix with Points.Expressions,
                /// ReferenceExpressions and PropertyTester, so a prefix search on it returns all
                /// four.
                /// </summary>
                public const string ExpressionFactory = "ixvivex.core.runtime.expressions.expressionFactory";
            }

            public static class Services
            {
                /// <summary>
                /// This id sits under "ixvivex.ui.workbench", not under "ixvivex.core.runtime"
                /// like the others, so a search on the runtime prefix misses it.
                /// </summary>
                public const string ProgressService = "ixvivex.ui.workbench.internal.progressService";
            }
        }

        /// <summary>
        /// Several ids nest under others: CommandExecutionPolicies sits under Commands, and
        /// DataLinks and DataProviders sit under a dataBindings segment that has no constant of its
        /// own.
        /// </summary>
        public static class Points
        {
            /// <summary>
            /// The only point here marked Experimental; IAdapter is declared on it.
            /// </summary>
            [CodeAnalysis.Experimental]
            public const string Adapter = "ixvivex.core.runtime.adapter";

            public const string Applications = "ixvivex.core.runtime.applications";

            public const string Services = "ixvivex.core.runtime.services";

            public const string Components = "ixvivex.core.runtime.components";

            public const string ExtendingProperties = "ixvivex.core.runtime.extendingProperties";

            public const string HierarchyDecorators = "ixvivex.core.runtime.hierarchyDecorators";

            public const string LabelDecorators = "ixvivex.core.runtime.labelDecorators";

            public const string StatusHandlers = "ixvivex.core.runtime.statusHandlers";

            public const string Contexts = "ixvivex.core.runtime.contexts";

            public const string Loggers = "ixvivex.core.runtime.loggers";

            public const string XmlSchemas = "ixvivex.core.runtime.xmlSchemas";

            public const string UriSchemas = "ixvivex.core.runtime.uriSchemas";

            public const string Commands = "ixvivex.core.runtime.commands";

            public const string Jobs = "ixvivex.core.runtime.jobs";

            public const string CommandExecutionPolicies = "ixvivex.core.runtime.commands.executionPolicies";

            public const string CommandLineArguments = "ixvivex.core.runtime.commandLineArguments";

            public const string DataLinks = "ixvivex.core.runtime.dataBindings.dataLinks";

            public const string DataProviders = "ixvivex.core.runtime.dataBindings.dataProviders";

            public const string Expressions = "ixvivex.core.runtime.expressions";

            public const string ReferenceExpressions = "ixvivex.core.runtime.expressions.definitions";

            public const string PropertyTester = "ixvivex.core.runtime.expressions.propertyTester";

            public const string ApplicationProgress = "ixvivex.core.runtime.applicationProgress";

            public const string EvaluationContextProviders = "ixvivex.core.runtime.evaluationContextProviders";

            public const string ExtensionImplementationAlias = "ixvivex.core.runtime.extensionImplementationAlias";

            public const string GlobalizationProviders = "ixvivex.core.runtime.globalizationProviders";
        }

        /// <summary>
        /// A plain key name with no prefix, unlike the ids above.
        /// </summary>
        public static class ProductPropertyNames
        {
            public const string UndoRedoEnabled = "undoRedoEnabled";
        }
    }
}
