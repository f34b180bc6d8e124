/*
 * Connects the context service to expression evaluation and defines an XML-serializable expression
 * definition. The provider builds a new evaluation context on each request from the currently
 * active contexts, with one variable per context. It also relays the service's active-context
 * change as a SourceChanged event that carries only the changed context's id.
 * ExpressionConfiguration reads its id and name attributes and keeps the first child element as
 * raw outer XML. WriteXml writes that XML back unescaped, so the expression round-trips as markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime.Internal.Expressions

{
    /// <summary>
    /// Defines a provider for evaluation contexts.
    /// </summary>
    public class ContextServiceEvaluationContextProvider : IEvaluationContextProvider
    {
        /// <summary>
        /// Supplies the active contexts that become variables, and raises the change event that is
        /// relayed as SourceChanged.
        /// </summary>
        private readonly IContextService m_ContextService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextServiceEvaluationContextProvider"/> class.
        /// </summary>
        public ContextServiceEvaluationContextProvider(IContextService contextService)
        {
            m_ContextService = contextService;
            // The service's event now holds a reference to this provider, so the provider stays
            // reachable from the service while subscribed.
            m_ContextService.ActiveContextChanged += OnActiveContextChanged;
        }

        private void OnActiveContextChanged(object sender, ContextChangedEventArgs e)
        {
            // The delegate is copied to a local so a handler removed between the null check and
            // the call cannot leave a null invocation.
            var sourceChanged = SourceChanged;
            if (sourceChanged != null)
            {
                // The event carries only the changed context's id, not its activation data;
                // current values are available only through CreateContext.
                sourceChanged(this, new ContextSourceChangedArgs(e.Context.Id));
            }
        }

        /// <summary>
        /// Each call builds a new context from the contexts active at that moment: every active
        /// context becomes a variable named by its Id, whose value is its ActivationData.
        /// </summary>
        public IEvaluationContext CreateContext()
        {
            var context = new EvaluationContext();

            foreach (var ctx in m_ContextService.ActiveContexts)
            {
                context.AddVariable(ctx.Id, ctx.ActivationData);
            }

            return context;
        }

        /// <summary>
        /// Occurs when a context source changes for which the provider
        /// provides data. The provider should continously update its contexts
        /// upon changes in this data.
        /// </summary>
        public event EventHandler<ContextSourceChangedArgs> SourceChanged;

        public IEnumerable<string> CollectSources()
        {
            // ToArray fixes the ids at call time, so enumerating the result later does not query
            // ActiveContexts again.
            return m_ContextService.ActiveContexts.Select(context => context.Id).ToArray();
        }
    }

    public class EvaluationContextSourceChangedEventArgs : EventArgs
    {
        public string SourceName { get; set; }
    }

    /// <summary>
    /// The root element name and namespace given here are the same values held in the constants
    /// that ReadXml passes to ReadStartElement.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("expressionDefinition", Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    public sealed class ExpressionConfiguration : IConfigurationElement, IRuntimePart, System.Xml.Serialization.IXmlSerializable
    {
        private const string XmlElementName = "expressionDefinition";
        private const string XmlNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        /// <summary>
        /// Name of the embedded resource loaded by GetSchema from this type's assembly.
        /// </summary>
        private const string XmlSchemaResource = "Platform.Runtime.Schemas.ExpressionConfiguration.xsd";

        public string Id { get; set; }
        public string Name { get; set; }
        public IExtension DeclaringExtension { get; set; }
        /// <summary>
        /// Raw outer XML of the expression element; the private setter means only ReadXml fills it.
        /// </summary>
        public string Expression { get; private set; }

        /// <summary>
        /// Only records the extension; Id, Name and Expression come from ReadXml.
        /// </summary>
        public void Configure(IExtension declaringExtension)
        {
            DeclaringExtension = declaringExtension;
        }

        System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema()
        {
            return Ixvivex.Core.Utilities.XmlUtils.GetSchema(typeof(ExpressionConfiguration).Assembly,
                                                   XmlSchemaResource);
        }

        /// <summary>
        /// Attributes must be read while the reader still sits on the start tag, before
        /// ReadStartElement moves past it. Only one child element is captured: ReadOuterXml
        /// consumes it, and ReadEndElement then expects the closing tag.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            Id = Ixvivex.Core.Utilities.XmlUtils.ReadRequiredAttributeString(reader, "id");
            Name = Ixvivex.Core.Utilities.XmlUtils.ReadOptionalAttributeString(reader, "name");
            reader.ReadStartElement(XmlElementName, XmlNamespace);
            if (reader.IsStartElement())
            {
                Expression = reader.ReadOuterXml();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes what ReadXml reads: the attributes and the expression element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            Ixvivex.Core.Utilities.XmlUtils.WriteRequiredAttributeString(writer, "id", Id);
            Ixvivex.Core.Utilities.XmlUtils.TryWriteAttributeString(writer, "name", Name);
            if (Expression != null)
            {
                // WriteRaw emits the stored string without escaping, and nothing is written when
                // Expression is null.
                writer.WriteRaw(Expression);
            }
        }
    }
}
