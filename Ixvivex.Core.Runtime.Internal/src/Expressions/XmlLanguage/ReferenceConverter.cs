using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="ReferenceExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                 Constraint         Optional
  /// 
  /// id                   Non-Empty String   false 
  /// </remarks>
  [XmlExpressionAttribute
    ("reference",
     typeof(ReferenceConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class ReferenceConverter : XmlElementConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="ReferenceConverter"/> class.
    /// </summary>
    /// <param name="evaluationService">
    /// The evaluation service
    /// </param>
    public ReferenceConverter(IExpressionEvaluationService evaluationService)
    {
      // Stored without a null check; a null service only fails later, when an "id" attribute is
      // applied.
      m_EvaluationService=evaluationService;
    }

    //--------------------------------------------------------------------------------
    // IExpressionXmlElementConverter Members:

    /// <summary>
    /// Applies an attribute.
    /// </summary>
    /// <remarks>
    /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
    /// applied:
    /// 
    /// Name                 Constraint         Optional
    /// 
    /// id                   Non-Empty String   false 
    /// </remarks>
    /// <param name="name">
    /// The name.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    public void ApplyAttribute
      (string name,
       string value)
    {
      // The name is checked before anything is assigned, so an unknown attribute leaves the
      // expression untouched.
      if (name != "id")
      {
        throw XmlElementConverter.CreateConversionExceptionDueToUnknownAttribute(name);
      }

      try
      {
        // The id is stored before the lookup, so the expression keeps it even when the lookup
        // below fails.
        m_Expression.DefinitionId=value;

        // Set before the lookup: if the id cannot be resolved the exception from the lookup ends
        // the conversion anyway, so this flag never lets an unresolved reference through.
        m_IdAttributeApplied=true;

        IExpression expression;

        // The referenced expression is resolved now, at conversion time, so referenced definitions
        // must already be registered with the evaluation service before this element is read.
        if (!m_EvaluationService.TryGetExpression(value,
                                                  out expression))
        {
          // This is an ExpressionConversionException, not an ArgumentException, so it passes
          // through the catch below unchanged and keeps its own message.
          throw CreateConversionExceptionDueToUnknownReferenceExpression(value);
        }

        m_Expression.Expression=expression;
      }
      catch (System.ArgumentException e)
      {
        // Only ArgumentException is rewrapped, which yields the "must not be unassigned or empty"
        // message regardless of the actual cause.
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
      // A reference element without "id" fails here, because ApplyAttribute is never called when
      // the element has no attributes.
      if (!m_IdAttributeApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("id");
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
      // Empty arrays come from the reader when there are no child elements; any child element is
      // an error.
      if (terms.Length == 0)
      {
        return;
      }

      throw XmlElementConverter.CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
    }

    //--------------------------------------------------------------------------------
    // Utility Methods:

    /// <summary>
    /// Creates the conversion exception due to unknown reference expression.
    /// </summary>
    /// <param name="id">
    /// The id.
    /// </param>
    private static ExpressionConversionException CreateConversionExceptionDueToUnknownReferenceExpression
      (string id)
    {
      // The id is inserted verbatim, so a null id yields an empty slot in the message.
      return new ExpressionConversionException(string.Format("Failed to convert expression from XML (cannot find Expression {0} in Reference Expression List).",
                                                             id));
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly IExpressionEvaluationService m_EvaluationService;

    /// <summary>
    /// Filled with both the id and the resolved expression; ToExpression returns it as is.
    /// </summary>
    private readonly ReferenceExpression m_Expression = new ReferenceExpression();

    /// <summary>
    /// Guards against a reference element that has no "id" attribute at all.
    /// </summary>
    private bool m_IdAttributeApplied;
  }
}
