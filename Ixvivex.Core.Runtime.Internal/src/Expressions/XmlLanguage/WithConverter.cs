using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="WithExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                     Constraint           Optional
  /// 
  /// optional                 'true'               true
  ///                          'false'
  /// variable                 Non-Empty String     false
  /// </remarks>
  [XmlExpressionAttribute
    ("with",
     typeof(WithConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class WithConverter : MultiArityWithOperatorXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="WithConverter"/> class.
    /// </summary>
    public WithConverter ()
    { }
  
    //--------------------------------------------------------------------------------
   
    // MultiArityWithOperatorXmlElementConverter Members:

    /// <summary>
    /// Gets the multi arity expression with operator.
    /// </summary>
    protected override MultiArityWithOperatorExpression GetMultiArityWithOperatorExpression ()
    {
      // The base class applies the shared operator attributes to this instance, so the same object
      // must be returned each time.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Applies an unmatched attribute to the underlying expression.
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
    protected override bool TryApplyUnmatchedAttribute
      (string name,
       string value)
    {
      // The base class gets the first chance, so a name it handles can never reach the "variable"
      // branch below.
      if (base.TryApplyUnmatchedAttribute(name,
                                          value))
      {
        return true;
      }

      // Assigned unchecked; a blank value is caught later by ValidateExpression.
      if (name=="variable")
      {
        m_Expression.Variable=value;

        return true;
      }

      return false;
    }

    //--------------------------------------------------------------------------------
    
    /// <summary>
    /// Validates the expression.
    /// </summary>
    protected override void ValidateExpression ()
    {
      // Null or empty fails; a whitespace-only variable passes this check.
      if (string.IsNullOrEmpty(m_Expression.Variable))
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("variable");
      }
    }

    //--------------------------------------------------------------------------------
  
    /// <summary>
    /// Gets the multi arity expression.
    /// </summary>
    protected override MultiArityExpression GetMultiArityExpression ()
    {
      // Must return the same object as GetMultiArityWithOperatorExpression so terms and attributes
      // end up on one expression.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
  
    // Fields:
   
    private readonly WithExpression m_Expression = new WithExpression();
  }
}
