using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="ResolveExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                 Constraint                 Optional
  /// 
  /// variable             Non-Empty String           false
  /// operator             'and'                      false
  ///                      'or'
  /// </remarks>
  [XmlExpressionAttribute
    ("resolve",
     typeof(ResolveConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class ResolveConverter : XmlElementConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="ResolveConverter"/> class.
    /// </summary>
    public ResolveConverter ()
    { }

    //--------------------------------------------------------------------------------

    // IExpressionXmlElementConverter Members:

    /// <summary>
    /// Applies an attribute.
    /// </summary>
    /// <remarks>
    /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
    /// applied:
    /// 
    /// Name                 Constraint                 Optional
    /// 
    /// variable             Non-Empty String           false
    /// operator             'and'                      false
    ///                      'or'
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
      // The catch turns ArgumentException from either setter into a conversion error for the
      // attribute that caused it.
      try
      {
        switch (name)
        {
          case "variable":

            // The value is assigned before it is judged, so a blank value is stored but still
            // counts as missing.
            m_Expression.Variable=value;

            // Whitespace-only counts as not applied, e.g. variable="  " fails in ToExpression with
            // a missing-attribute error.
            m_VariableApplied=value!=null
                              && string.Empty!=value.Trim();

            break;

          case "operator":

            // Matching is case-sensitive: "AND" or "Or" are rejected as invalid values.
            switch (value)
            {
              case "and":

                m_Expression.Operator=MultiArityOperator.And;
                break;

              case "or":

                m_Expression.Operator=MultiArityOperator.Or;
                break;

              default:

                // Thrown from inside the try but not an ArgumentException, so it reaches the
                // caller with this message intact.
                throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                              value);
            }

            break;

          default:

            // Unknown attribute names fail immediately instead of being skipped.
            throw XmlElementConverter.CreateConversionExceptionDueToUnknownAttribute(name);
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
      // Terms are checked before the variable, so an element missing both reports the missing
      // terms first.
      if (m_Expression.TermCount==0)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingTerms();
      }

      // A missing "operator" is not checked here; the expression keeps whatever operator it has by
      // default.
      if (!m_VariableApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("variable");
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
      // Null is a caller error; an empty array is passed on and leaves the term count at zero,
      // which ToExpression then rejects.
      if (terms==null)
      {
        throw new ArgumentNullException("terms");
      }

      // Repeated calls append, so the final term count is the total of all calls.
      m_Expression.AddTerms(terms);
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly ResolveExpression m_Expression = new ResolveExpression();

    /// <summary>
    /// True only when the last "variable" value was non-blank.
    /// </summary>
    private bool m_VariableApplied;
  }
}
