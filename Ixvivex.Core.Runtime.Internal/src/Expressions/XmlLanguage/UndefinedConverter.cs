using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="UndefinedExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error.
  /// </remarks>
  [XmlExpressionAttribute
    ("undefined",
     typeof(UndefinedConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class UndefinedConverter : NullaryXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="UndefinedConverter"/> class.
    /// </summary>
    public UndefinedConverter ()
    { }
  
    //--------------------------------------------------------------------------------
   
    // NullaryXmlElementConverter Members:
   
    /// <summary>
    /// Handles the to expression.
    /// </summary>
    protected override IExpression HandleToExpression ()
    {
      // Returns the same instance on every call; the base class handles attribute and term rules
      // for this element.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
  
    // Fields:
   
    private readonly UndefinedExpression m_Expression = new UndefinedExpression();
  }
}
