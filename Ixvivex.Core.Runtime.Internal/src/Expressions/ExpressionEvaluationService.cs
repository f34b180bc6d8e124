/*
 * Converts expression XML into expression objects and evaluates them, setting itself up lazily
 * from the extension registry. The first call to Evaluate, EvaluateToReference, Xml2Expression or
 * Xml2Reference runs Initialize. Initialize builds the context providers, subscribes to their
 * SourceChanged events, and registers converter types with the XmlConverter. EvaluateToReference
 * records a weak reference under each source name the expression reads, and OnSourceChanged calls
 * ContextChanged on the live ones. Reference expressions and property testers are loaded on first
 * access through their own lazy properties. StopCore clears the watches and providers and resets
 * the flag, so the next initializing call runs Initialize again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Internal.Expressions.Converters;
using Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage;

namespace Ixvivex.Core.Runtime.Internal.Expressions
{
    [LabelDecorator("expressionEvaluationServiceLabeler", IconId = "defaulticons.service.png")]
    [Service(typeof(IExpressionEvaluationService), typeof(ExpressionEvaluationService),
        "ixvivex.core.runtime.expressionEvaluationService", "ixvivex.core.runtime.internal", Name = OriginalName)]
    internal class ExpressionEvaluationService : Service, IExpressionEvaluationService
    {
        public const string OriginalName = "Expression Evaluation Service";

        /// <summary>
        /// Filled by Initialize in the order the extension registry returns the extensions;
        /// EnrichEvaluationContext walks the providers in that order.
        /// </summary>
        private readonly List<IEvaluationContextProvider> m_EvaluationContextProviders = new List<IEvaluationContextProvider>();
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        /// <summary>
        /// Maps a source name to weak references of the evaluation references that read it. A
        /// WeakReference does not keep its target alive, so a reference the caller drops can be
        /// collected. Dead entries are pruned whenever the list is registered into again or its
        /// source changes.
        /// </summary>
        private readonly Dictionary<string, List<WeakReference>> m_SourcesWatchedByExpressions = new Dictionary<string, List<WeakReference>>();
        private readonly XmlConverter m_XmlConverter;
        private readonly ILogProvider m_LogProvider;
        /// <summary>
        /// Set at the end of Initialize and cleared by StopCore.
        /// </summary>
        private bool m_Initialized;
        /// <summary>
        /// Null until ReferenceExpressions is first read; StopCore does not reset it, so
        /// definitions loaded once are kept across a stop.
        /// </summary>
        private Dictionary<string, IExpression> m_LazyReferenceExpressions;
        /// <summary>
        /// Null until PropTester is first read; StopCore does not reset it either.
        /// </summary>
        private IDictionary<string, PropertyTester> m_LazyPropertyTester;

        public ExpressionEvaluationService(IExtensionRegistry extensionRegistry,
            IObjectBuilderService objectBuilderService, ILogProvider logProvider)
        {
            if (extensionRegistry == null) throw new ArgumentNullException("extensionRegistry");
            if (objectBuilderService == null) throw new ArgumentNullException("objectBuilderService");

            m_ObjectBuilderService = objectBuilderService;
            m_ExtensionRegistry = extensionRegistry;
            m_LogProvider = logProvider;

            // The converter starts empty; Initialize registers the element converters later.
            m_XmlConverter = new XmlConverter(m_ObjectBuilderService);
        }

        private void Initialize()
        {
            //register context providers
            const string environmentContextProviderEPN = "ixvivex.core.runtime.evaluationContextProviders";
            var environmentContextProviders = m_ExtensionRegistry.GetExtensions(environmentContextProviderEPN);
            foreach (var environmentContextProvider in environmentContextProviders)
            {
                // The extension's Implementation is built as a new transient provider, one per
                // extension.
                var evaluationContext = m_ObjectBuilderService.
                    BuildTransient<IEvaluationContextProvider>(environmentContextProvider.Implementation);
                m_EvaluationContextProviders.Add(evaluationContext);
                // The subscription routes this provider's change events to OnSourceChanged.
                evaluationContext.SourceChanged += OnSourceChanged;
            }

            //register XML element converters
            const string expressionXmlReaderEpn = "ixvivex.core.runtime.expressions";
            var expressionXmlReaders = m_ExtensionRegistry.GetExtensions(expressionXmlReaderEpn);
            foreach (var expressionXmlReader in expressionXmlReaders)
            {
                Type converterType;
                // An extension whose Implementation type cannot be resolved is skipped without any
                // error. A resolved type is registered by its assembly-qualified name, together
                // with the extension's configuration.
                if (m_ObjectBuilderService.TryResolveType(expressionXmlReader.Implementation,out converterType))
                {
                    m_XmlConverter.AddElementConverterConfiguration(expressionXmlReader.Configuration,converterType.AssemblyQualifiedName);
                }
            }

            // The flag is set only after both loops finish, so an exception in either loop leaves
            // it false.
            m_Initialized = true;
        }

        protected override void StopCore()
        {
            base.StopCore();
            m_SourcesWatchedByExpressions.Clear();
            m_EvaluationContextProviders.Clear();
            m_Initialized = false;
        }

        private IDictionary<string, IExpression> ReferenceExpressions
        {
            get
            {
                if (m_LazyReferenceExpressions == null)
                {
                    // The dictionary is built once, on first access. Each definition's XML goes
                    // through Xml2Expression, which runs Initialize first if needed, so the
                    // converters exist before any definition is parsed.
                    m_LazyReferenceExpressions = new Dictionary<string, IExpression>();

                    var configurationSupplier =
                        new ConfigurationSupplier<ExpressionConfiguration>(m_ExtensionRegistry);

                    IDictionary<string, ExpressionConfiguration> referenceDefinitions =
                        configurationSupplier.Fetch("ixvivex.core.runtime.expressions.definitions");

                    foreach (KeyValuePair<string, ExpressionConfiguration> pair in referenceDefinitions)
                    {
                        m_LazyReferenceExpressions.Add(pair.Key, Xml2Expression(pair.Value.Expression));
                    }
                }
                return m_LazyReferenceExpressions;
            }
        }

        public bool TryGetExpression(string id, out IExpression expression)
        {
            // An unknown id returns false and sets expression to null.
            return ReferenceExpressions.TryGetValue(id, out expression);
        }

        private IDictionary<string, PropertyTester> PropTester
        {
            get
            {
                if (m_LazyPropertyTester == null)
                {
                    // Each tester is built once and stored under several keys, each formed as
                    // Namespace + "." + one comma-separated property. For example, Namespace "ns"
                    // with Properties "a,b" gives the keys "ns.a" and "ns.b", both mapping to the
                    // same instance. Split does not trim, so "a, b" yields "ns. b". When a key
                    // already exists, an error is logged and the first tester is kept.
                    m_LazyPropertyTester = new Dictionary<string, PropertyTester>();

                    var configurationSupplier =
                        new ConfigurationSupplier<PropertyTesterConfiguration>(m_ExtensionRegistry);

                    var testers = configurationSupplier.Fetch("ixvivex.core.runtime.expressions.propertyTester");

                    foreach (var pair in testers)
                    {
                        PropertyTester tester = m_ObjectBuilderService.BuildTransient<PropertyTester>(pair.Value.Implementation);
                        tester.Properties = pair.Value.Properties;
                        tester.Implementation = pair.Value.Implementation;
                        tester.Namespace = pair.Value.Namespace;
                        tester.Types = pair.Value.Types;

                        string[] properties = pair.Value.Properties.Split(',');
                        var keys = Enumerable.Select(properties, property => pair.Value.Namespace + "." + property);
                        foreach (var key in keys)
                        {
                            if (m_LazyPropertyTester.ContainsKey(key))
                            {
                                string message = string.Format("Duplicate property tester with id \'{0}\'.", key);
                                m_LogProvider.GetLogger(GetType()).Error(message);
                            }
                            else
                            {
                                m_LazyPropertyTester.Add(key, tester);
                            }
                        }
                    }
                }
                return m_LazyPropertyTester;
            }
        }

        public bool TryGetPropertyTester(string property, out PropertyTester propertyTester)
        {
            // The property must be the full key, "namespace.property", as built in PropTester.
            return PropTester.TryGetValue(property, out propertyTester);
        }

        public IEvaluationContext EnrichEvaluationContext(IEvaluationContext evaluationContext)
        {
            // The context is cloned so the caller's context is not changed. This method does not
            // run Initialize, so before the first initializing call the provider list is empty and
            // the result is a plain clone. For each provider, a fresh context is created, and only
            // the sources the provider lists that its context also resolves are copied.
            IEvaluationContext result = evaluationContext.Clone();
            foreach (IEvaluationContextProvider provider in m_EvaluationContextProviders)
            {
                IEvaluationContext providedContext = provider.CreateContext();
                foreach (string source in provider.CollectSources())
                {
                    object value;
                    if (providedContext.TryGetVariable(source, out value))
                    {
                        result.AddVariable(source, value);
                    }
                }    
            }
            return result;
        }

        // Observing EnvironmentContextProvider for changes ...

        private void OnSourceChanged(object sender, ContextSourceChangedArgs args)
        {
            string sourceName = args.SourceName;

            // A source that no expression watches is ignored.
            if (m_SourcesWatchedByExpressions.ContainsKey(sourceName))
            {
                // Dead entries are removed before the remaining references are notified.
                m_SourcesWatchedByExpressions[sourceName].RemoveAll(w => !w.IsAlive);
                foreach (WeakReference weakReference in m_SourcesWatchedByExpressions[sourceName])
                {
                    var evaluationReference = weakReference.Target as IEvaluationReference;
                    // IsAlive is checked again because a target can be collected between RemoveAll
                    // and the loop; the null check covers a target read after collection.
                    if (weakReference.IsAlive && evaluationReference != null)
                    {
                        evaluationReference.ContextChanged();   
                    }
                }
            }
        }

        public IEvaluationReference EvaluateToReference(IExpression expression)
        {
            EnsureInitialized();
            
            // Each call makes a new reference, so two calls with the same expression are watched
            // separately.
            IEvaluationReference reference = ComputeEvaluationReference(expression);

            var weakReference = new WeakReference(reference);

            // The same weak reference is added under every source name the expression reads. An
            // expression that reads no sources is never notified. The caller must keep the
            // returned reference alive to keep receiving ContextChanged calls.
            IEnumerable<string> accessedSourceNames = reference.Expression.ComputeExpressionInfo().AccessedSourceNames();
            foreach (var accessedSourceName in accessedSourceNames)
            {
                if (!m_SourcesWatchedByExpressions.ContainsKey(accessedSourceName))
                {
                    m_SourcesWatchedByExpressions.Add(accessedSourceName,new List<WeakReference>());
                }
                m_SourcesWatchedByExpressions[accessedSourceName].RemoveAll(w => !w.IsAlive);
                m_SourcesWatchedByExpressions[accessedSourceName].Add(weakReference);
            }

            return reference;
        }

        private void EnsureInitialized()
        {
            if (!m_Initialized)
                Initialize(); //lazy initialization
        }    

        public IEvaluationResult Evaluate(IExpression expression, IEvaluationContext context)
        {
            EnsureInitialized();

            // The reference built here is a one-off and is not entered in the watch map, so it
            // receives no change notifications.
            IEvaluationReference reference = ComputeEvaluationReference(expression);
            reference.Evaluate(context);

            return reference.Result;
        }

        private IEvaluationReference ComputeEvaluationReference(IExpression expression)
        {
            return new EvaluationReference(expression,this);
        }

        public IExpression Xml2Expression(string expressionXml)
        {
            EnsureInitialized();
            // Initialization must come first so the element converters are registered before
            // parsing.
            return m_XmlConverter.ConvertExpression(expressionXml);
        }

        public IEvaluationReference Xml2Reference(string expressionXml)
        {
            EnsureInitialized();
            return EvaluateToReference(Xml2Expression(expressionXml));
        }
    }
}
