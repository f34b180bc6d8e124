using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="PropertyExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                       Constraint                 Optional
  /// 
  /// name                       Non-Empty String           false
  /// operator                   'exists'                   false
  ///                            'undefined'
  ///                            'equals'
  /// value                      Non-Empty String or null   false if 'operator' is 'equals', true otherwise
  /// suppressValueConversion    'true'                     true
  ///                            'false'
  ///                      
  /// type                       Non-Empty String           true
  /// 
  /// </remarks>
  [XmlExpressionAttribute
    ("property",
     typeof(PropertyConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class PropertyConverter : ValueComparingConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyConverter"/> class.
    /// </summary>
    public PropertyConverter ()
    { }
   
    //--------------------------------------------------------------------------------
   
    // ValueComparingConverter Implementation:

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
      // "type" is the only attribute this converter adds on top of those handled by the base
      // class; returning false lets the base class report the name as invalid.
      if (name == "type")
      {
        // No emptiness check here; an ArgumentException from the setter is still turned into a
        // conversion error by the base class.
        m_Expression.Type = value;

        return true;
      }

      return false;
    }

    //--------------------------------------------------------------------------------
  
    /// <summary>
    /// Gets the managed expression.
    /// </summary>
    protected override ValueComparingExpression GetExpression ()
    {
      // The base class applies the shared attributes to this instance, so the same object must be
      // returned on every call.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
  
    /// <summary>
    /// Handles the to expression.
    /// </summary>
    protected override IExpression HandleToExpression ()
    {
      // Returns the same instance configured through GetExpression, after the base class has
      // finished its attribute checks.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly PropertyExpression m_Expression = new PropertyExpression();
  }
}
