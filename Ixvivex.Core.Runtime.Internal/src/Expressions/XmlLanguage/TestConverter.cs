using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="TestExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                 Constraint                 Optional
  /// 
  /// property             Non-Empty String           false
  /// value                Non-Empty String           true
  /// args                 CSV String                 true
  /// </remarks>
  [XmlExpressionAttribute
    ("test",
     typeof(TestConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class TestConverter : XmlElementConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="TestConverter"/> class.
    /// </summary>
    /// <param name="expressionEvaluationService">
    /// The expression evaluation service
    /// </param>
    public TestConverter(IExpressionEvaluationService expressionEvaluationService)
    {
      // Stored without a null check; a null service fails only when a "property" attribute is
      // applied.
      m_ExpressionEvaluationService=expressionEvaluationService;
    }

    //--------------------------------------------------------------------------------
    // IExpressionXmlElementConverter Members:

    /// <summary>
    /// Applies an attribute.
    /// </summary>
    /// <remarks>
    /// Applying an attribute whose value is invalid results in an error.
    /// </remarks>
    /// <param name="name">
    /// The name
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    public void ApplyAttribute
      (string name,
       string value)
    {
      // ArgumentException from any setter below is reported as an invalid value of the current
      // attribute.
      try
      {
        switch (name)
        {
          case "property":

            m_PropertyWithNamespace=value;

            // Whitespace-only counts as not applied, the same rule as for the other required
            // string attributes.
            m_PropertyApplied=value!=null
                              && string.Empty!=value.Trim();

            // Unlike the other converters, a blank property fails right away instead of waiting
            // for ToExpression.
            if (!m_PropertyApplied)
            {
              throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("property");
            }

            // Splits at the last dot, so the namespace may itself contain dots, e.g. "a.b.c" gives
            // namespace "a.b" and property "c".
            int index=m_PropertyWithNamespace.LastIndexOf(".");

            // A value without any dot has no namespace and is rejected; a trailing dot, e.g. "a.",
            // gives an empty property name.
            if (index==-1)
            {
              throw CreateConversionExceptionDueToMissingNamespace(m_PropertyWithNamespace);
            }

            m_Expression.Property=m_PropertyWithNamespace.Substring(index+1);

            m_Expression.Namespace=m_PropertyWithNamespace.Substring(0,
                                                                     index);

            PropertyTester propertyTester;

            // The lookup uses the full dotted name, not the split parts, so testers are registered
            // under "namespace.property".
            if (!m_ExpressionEvaluationService.TryGetPropertyTester(m_PropertyWithNamespace,
                                                                    out propertyTester))
            {
              // Not an ArgumentException, so it leaves the catch below untouched with its own
              // message.
              throw CreateConversionExceptionDueToUnknownProperty(m_PropertyWithNamespace);
            }

            m_Expression.PropertyTester=propertyTester;

            break;

          case "value":

            // Optional; no emptiness check is made here.
            m_Expression.Value=value;

            break;

          case "args":

            // An absent value leaves Arguments unchanged. Split keeps empty entries and
            // whitespace, e.g. "a,,b" gives three entries, the middle one empty.
            if (value!=null)
            {
              m_Expression.Arguments=value.Split(',');
            }

            break;

          default:

            // Unknown attribute names end up here and are reported as an invalid value rather than
            // as an unknown attribute.
            throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                          value);
        }
      }
      catch (System.ArgumentException e)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                      e);
      }
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Converts this instance.
    /// </summary>
    /// <returns>
    /// The converted <see cref="IExpression"/>.
    /// </returns>
    public IExpression ToExpression()
    {
      // Catches elements that never carried a "property" attribute, since ApplyAttribute only runs
      // for attributes present.
      if (!m_PropertyApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("property");
      }

      return m_Expression;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Applies the terms.
    /// </summary>
    /// <param name="terms">
    /// The terms.
    /// </param>
    public void ApplyTerms
      (IExpression[] terms)
    {
      // Empty arrays mean no child elements; any sub-term is an error for this leaf element.
      if (terms.Length == 0)
      {
        return;
      }

      throw XmlElementConverter.CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
    }

    //--------------------------------------------------------------------------------
    // Utility Methods:

    /// <summary>
    /// Creates the conversion exception due to unknown property.
    /// </summary>
    /// <param name="property">
    /// The property.
    /// </param>
    private static ExpressionConversionException CreateConversionExceptionDueToUnknownProperty
      (string property)
    {
      return new ExpressionConversionException(string.Format("Failed to convert expression from XML (cannot find a PropertyTester for Property {0}).",
                                                             property));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to missing namespace.
    /// </summary>
    /// <param name="propertyFull">
    /// The property full.
    /// </param>
    private static ExpressionConversionException CreateConversionExceptionDueToMissingNamespace
      (string propertyFull)
    {
      return new ExpressionConversionException(string.Format("Failed to convert expression from XML (No Namespace given for Property {0}).",
                                                             propertyFull));
    }

    //--------------------------------------------------------------------------------

    // Fields:

    private readonly IExpressionEvaluationService m_ExpressionEvaluationService;

    /// <summary>
    /// Receives the split namespace and property plus the resolved tester.
    /// </summary>
    private readonly TestExpression m_Expression = new TestExpression();

    /// <summary>
    /// Only set to true after a non-blank value; any failure later in that branch aborts conversion
    /// anyway.
    /// </summary>
    private bool m_PropertyApplied;

    /// <summary>
    /// Kept in full because the tester lookup needs the undivided dotted name.
    /// </summary>
    private string m_PropertyWithNamespace;
  }
}
