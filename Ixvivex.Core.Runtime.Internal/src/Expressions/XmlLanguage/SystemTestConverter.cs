using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="SystemTestExpression"/>.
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
  /// value                      Non-Empty String           false if 'operator' is 'equals', true otherwise
  /// suppressValueConversion    'true'                     true
  ///                            'false'
  /// </remarks>
  [XmlExpressionAttribute
    ("systemTest",
     typeof(SystemTestConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class SystemTestConverter : ValueComparingConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="SystemTestConverter"/> class.
    /// </summary>
    /// <param name="systemInformation">
    /// The system information
    /// </param>
    public SystemTestConverter (ISystemInformation systemInformation)
    {
      // Checked eagerly because the expression is built right here and needs the information;
      // failing later would hide the cause.
      if (systemInformation==null)
      {
        throw new System.ArgumentNullException("systemInformation",
                                               "Cannot instantiate system test converter (system information must be assigned).");
      }

      // Created per converter instance, so each converted element gets its own expression bound to
      // the given system information.
      m_Expression=new SystemTestExpression(systemInformation);
    }

    //--------------------------------------------------------------------------------
    // ValueComparingConverter Members:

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
      // No attributes beyond those of the base class; every other name is rejected there as an
      // invalid value.
      return false;
    }

    //--------------------------------------------------------------------------------
  
    /// <summary>
    /// Gets the managed expression.
    /// </summary>
    protected override ValueComparingExpression GetExpression()
    {
      // The base class applies attributes to this instance, so it must be the same object each
      // call.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
  
    /// <summary>
    /// Handles the to expression.
    /// </summary>
    protected override IExpression HandleToExpression ()
    {
      // Returns the configured instance after the base class checks have passed.
      return m_Expression;
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly SystemTestExpression m_Expression;
  }
}
