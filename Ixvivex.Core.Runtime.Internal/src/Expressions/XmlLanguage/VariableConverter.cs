using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="VariableExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                 Constraint         Optional
  /// 
  /// name                 Non-Empty String   false
  /// </remarks>
  [XmlExpressionAttribute
    ("variable",
     typeof(VariableConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class VariableConverter : NullaryXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="VariableConverter"/> class.
    /// </summary>
    public VariableConverter ()
    { }

    //--------------------------------------------------------------------------------

    // NullaryXmlElementConverter Members:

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
      // "name" is the only attribute this converter accepts itself; false hands other names back
      // to the base class.
      if (name == "name")
      {
        m_Expression.Name = value;

        return true;
      }

      return false;
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Handles the to expression.
    /// </summary>
    protected override IExpression HandleToExpression()
    {
      // Unlike the other converters, only null or empty fail here; a whitespace-only name is
      // accepted.
      if (string.IsNullOrEmpty(m_Expression.Name))
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("name");
      }

      return m_Expression;
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly VariableExpression m_Expression = new VariableExpression();
  }
}
