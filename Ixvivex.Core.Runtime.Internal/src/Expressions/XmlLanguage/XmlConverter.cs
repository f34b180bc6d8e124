using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Converters;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert an XML string into an expression.
  /// </summary>
  internal sealed class XmlConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlConverter"/> class.
    /// </summary>
    /// <param name="objectBuilder">
    /// An instance of <see cref="IObjectBuilderService"/> to create element converters.
    /// </param>
    public XmlConverter(IObjectBuilderService objectBuilder)
    {
      // Required because every element converter is created through the object builder.
      if (objectBuilder==null)
      {
        throw new ArgumentNullException("objectBuilder",
                                        "Cannot create xml converter (object builder must be assigned).");
      }

      m_ObjectBuilder=objectBuilder;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Adds the element converter configuration.
    /// </summary>
    /// <param name="configuration">
    /// The configuration to add.
    /// </param>
    public void AddElementConverterConfiguration(ElementConverterConfiguration configuration)
    {
      if (configuration==null)
      {
        throw new ArgumentNullException("configuration",
                                        "Cannot add element converter configuration");
      }

      // Operator names must be unique because elements are looked up by their local name; a second
      // converter for the same name is a configuration error, not an override.
      if (m_ConverterCfgByOperator.ContainsKey(configuration.Operator))
      {
        throw new PlatformConfigurationException(string.Format("Cannot add element converter configuration with id {0} (Operator {1} is already defined by element converter configuration with id {2}).",
                                                               configuration.Id,
                                                               configuration.Operator,
                                                               m_ConverterCfgByOperator[configuration.Operator]
                                                                 .Id));
      }

      // Checked after the operator, so a configuration clashing on both reports the operator
      // clash.
      if (m_ConverterCfgById.ContainsKey(configuration.Id))
      {
        throw new PlatformConfigurationException(string.Format("Cannot add element converter configuration with operator {0} and converter {1} (Id {2} is also defined by element converter configuration with operator {3} and converter {4}).",
                                                               configuration.Operator,
                                                               configuration.Converter,
                                                               configuration.Id,
                                                               m_ConverterCfgById[configuration.Id]
                                                                 .Operator,
                                                               m_ConverterCfgById[configuration.Id]
                                                                 .Converter));
      }

      // Both maps are only written after both checks pass, so a rejected configuration leaves
      // neither map changed.
      m_ConverterCfgByOperator.Add(configuration.Operator,
                                   configuration);

      m_ConverterCfgById.Add(configuration.Id,
                             configuration);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Adds the element converter configuration.
    /// </summary>
    /// <param name="operatorName">
    /// The operator.
    /// </param>
    /// <param name="converter">
    /// The converter.
    /// </param>
    public void AddElementConverterConfiguration(string operatorName,
                                                 string converter)
    {
      // Builds a default id from both names, e.g. "and" and "X" give "{and => X}"; when either is
      // null the id is null and the overload below rejects it.
      string id = (operatorName != null
                   && converter != null)
                    ? "{" + operatorName + " => " + converter + "}"
                    : null;

      AddElementConverterConfiguration(operatorName,
                                       converter,
                                       id);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Adds the element converter configuration.
    /// </summary>
    /// <param name="operatorName">
    /// The operator.
    /// </param>
    /// <param name="converter">
    /// The converter.
    /// </param>
    /// <param name="id">
    /// The id.
    /// </param>
    public void AddElementConverterConfiguration(string operatorName,
                                                 string converter,
                                                 string id)
    {
      // Each argument is checked in turn, so the first empty one determines the reported
      // parameter.
      if (string.IsNullOrEmpty(operatorName))
      {
        throw new ArgumentException("Cannot add element converter configuration (operator must be a non-empty string).",
                                    "operatorName");

      }
      if (string.IsNullOrEmpty(converter))
      {
        throw new ArgumentException("Cannot add element converter configuration (converter must be a non-empty string).",
                                    "converter");
      }
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentException("Cannot add element converter configuration (id must be a non-empty string).",
                                    "id");
      }

      AddElementConverterConfiguration(new ElementConverterConfiguration(id,
                                                                         operatorName,
                                                                         converter));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Converts the given <paramref name="value"/> to an instance of <see cref="IExpression"/>.
    /// </summary>
    /// <param name="value">
    /// The string to convert to an expression.
    /// </param>
    /// <returns>
    /// The converted expression.
    /// </returns>
    public IExpression ConvertExpression(string value)
    {
      // Rejected before parsing so empty input fails with an argument error instead of an XML
      // error.
      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentException("Can't convert unassigned or empty string to an expression.",
                                    "value");
      }

      try
      {
        // The reader settings come from a shared helper; conversion depends on how that helper
        // configures fragment reading.
        using (StringReader stringReader=new StringReader(value))
        {
          XmlReaderSettings settings=XmlUtils.CreateFragmentReaderSettings();

          using (XmlReader reader=XmlReader.Create(stringReader,
                                                    settings))
          {
            // Both readers are disposed on every path, including when conversion throws.
            return ConvertExpression(reader);
          }
        }
      }
      catch (XmlException e)
      {
        // Only XML syntax errors are wrapped here; conversion and configuration exceptions from
        // the converters pass through unchanged.
        throw new ExpressionConversionException(string.Format(Messages.ConvertExpressionFailedFMT,
                                                              e.Message),
                                                e);
      }
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Converts the given terms.
    /// </summary>
    /// <param name="reader">
    /// The reader.
    /// </param>
    private IExpression[] ConvertTerms(XmlReader reader)
    {
      // Skips whitespace, comments and processing instructions so the checks below see the next
      // real node.
      reader.MoveToContent();

      // End of input yields an empty array, which converters treat as "no sub-terms".
      if (reader.EOF)
      {
        // User may want to add the terms via the expression element converter's ApplyTerms() method itself, signal by
        // returning an empty array:

        return new IExpression[0];
      }

      // Text content or an end tag where a child element is expected fails the conversion.
      if (!reader.IsStartElement())
      {
        throw new ExpressionConversionException("Cannot convert expression (expression seems not to begin with an XML start element).");
      }

      List<IExpression> terms = new List<IExpression>();

      // Each ConvertTerm call consumes one whole child element, leaving the reader on the next
      // sibling or the parent's end tag, which ends the loop.
      do
      {
        IExpression expression = ConvertTerm(reader);

        terms.Add(expression);
      }
      while (reader.IsStartElement());

      return terms.ToArray();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Converts the given expression.
    /// </summary>
    /// <param name="reader">
    /// The reader.
    /// </param>
    private IExpression ConvertExpression(XmlReader reader)
    {
      // Reads exactly one root element; anything left afterwards is rejected below.
      IExpression expression=ConvertTerm(reader);

      // A second root element or trailing content leaves the reader before EOF and fails, e.g.
      // "<true/><true/>".
      if (!reader.EOF)
      {
        throw new ExpressionConversionException("Cannot convert expression (failed to fully convert the given value to an expression, it seems not to contain a single XML root element).");
      }

      return expression;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Converts the given term.
    /// </summary>
    /// <param name="reader">
    /// The reader.
    /// </param>
    private IExpression ConvertTerm(XmlReader reader)
    {
      // Skips non-content nodes so the start-element check sees the element itself.
      reader.MoveToContent();

      if (!reader.IsStartElement())
      {
        throw new ExpressionConversionException("Cannot convert expression (expression seems not to begin with an XML start element).");
      }

      IExpressionXmlElementConverter converter;

      // Element names are matched by local name only, so namespace prefixes have no effect on
      // which converter is chosen.
      if (TryCreateConverter(reader.LocalName,
                             out converter))
      {
        // Elements without attributes never call ApplyAttribute, which is why converters check
        // required attributes in ToExpression.
        if (reader.HasAttributes)
        {
          for (int index=0; index < reader.AttributeCount; index++)
          {
            // Attributes are applied in document order, so when a converter lets one attribute
            // overwrite another, the later one wins.
            reader.MoveToAttribute(index);

            // In case the system.data.expression namespace was copied from a .Net Fx data expression (a typed data set
            // which contains expressions, defined in .Net Fx schema as 
            // <xs:attribute name="Expression" type="xs:string" use="optional"
            //              xmlns:q3="urn:schemas-microsoft-com:xml-msdata" q3:DbType="Object"/>, also see data.xsd in
            // Examples/Framework/Expressions/ExpressionDemo/Dataset, which, when reading the xml, includes the following
            // attribute xmlns="urn:schemas-microsoft-com:xml-msdata", which will cause problems when converting: it is
            // filtered right here:

            if (reader.Name!="xmlns")
            {
              // Any other namespace declaration, such as "xmlns:x", is passed on and rejected as
              // an unknown attribute by most converters.
              converter.ApplyAttribute(reader.Name,
                                       reader.Value);
            }
          }

          // Move back to element:

          reader.MoveToElement();
        }

        // Depth and emptiness must be captured before ReadStartElement moves the reader past this
        // element's start tag.
        int depth =reader.Depth;

        bool isEmptyElement=reader.IsEmptyElement;

        // For an empty element this consumes the whole element, so no end tag may be read
        // afterwards.
        reader.ReadStartElement();

        // The depth check ensures only children are converted; a sibling start element following
        // an empty-content element is not taken as a child.
        if (!isEmptyElement
            && reader.IsStartElement()
            && reader.Depth>depth)
        {
          IExpression[] terms=ConvertTerms(reader);

          // ApplyTerms is only called when child elements exist, so converters never see an empty
          // array from here.
          converter.ApplyTerms(terms);
        }

        // Reading the end tag fails with an XmlException if text or other content is left before
        // it, which ConvertExpression then wraps.
        if (!isEmptyElement)
        {
          reader.ReadEndElement();
        }

        // Called after attributes and terms so each converter can check its complete set of
        // inputs.
        return converter.ToExpression();
      }

      // Thrown for unregistered element names; this type is not wrapped by ConvertExpression.
      throw new PlatformConfigurationException(string.Format("Cannot convert expression (no conversion handler for operator '{0}' defined).",
                                                             reader.LocalName));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Tries to create converter.
    /// </summary>
    /// <param name="operatorName">
    /// Name of the operator.
    /// </param>
    /// <param name="converter">
    /// The converter.
    /// </param>
    private bool TryCreateConverter(string operatorName,
                                    out IExpressionXmlElementConverter converter)
    {
      ElementConverterConfiguration configuration;

      if (m_ConverterCfgByOperator.TryGetValue(operatorName,
                                               out configuration))
      {
        // A new converter is built per element because converters keep per-element state.
        converter=m_ObjectBuilder.BuildTransient<IExpressionXmlElementConverter>(configuration.Converter);

        return true;
      }

      converter=null;

      return false;
    }

    //--------------------------------------------------------------------------------

    // Fields:

    private readonly IObjectBuilderService m_ObjectBuilder;

    /// <summary>
    /// Keyed by element local name; matching uses the dictionary's default, case-sensitive string
    /// comparison.
    /// </summary>
    private readonly IDictionary<string,ElementConverterConfiguration> m_ConverterCfgByOperator=new Dictionary<string,ElementConverterConfiguration>();

    /// <summary>
    /// Exists only to detect duplicate ids when configurations are added.
    /// </summary>
    private readonly IDictionary<string,ElementConverterConfiguration> m_ConverterCfgById=new Dictionary<string,ElementConverterConfiguration>();
  }
}
