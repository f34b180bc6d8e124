using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="OrExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error.
  /// </remarks>
  [XmlExpressionAttribute
    ("or",
     typeof(OrConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class OrConverter : XmlElementConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="OrConverter"/> class.
    /// </summary>
    public OrConverter ()
    { }

    //--------------------------------------------------------------------------------

    // IExpressionXmlElementConverter Members:

    /// <summary>
    /// Applies an attribute.
    /// </summary>
    /// <remarks>
    /// Applying an attribute whose value is invalid results in an error.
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
      // OR must only contain sub-expressions which we covered in ApplyTerms():

      throw XmlElementConverter.CreateConversionExceptionDueToUnknownAttribute(name);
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
      // An OR with no sub-terms is rejected at the end instead of evaluating to a default, so
      // "<or/>" fails conversion.
      if (m_Expression.TermCount == 0)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingTerms();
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
      // Unlike the leaf converters, a null array is reported as a programming error rather than a
      // conversion error.
      if (terms == null)
      {
        throw new System.ArgumentNullException("terms");
      }

      // Terms are appended, so repeated calls accumulate all terms into the one expression.
      m_Expression.AddTerms(terms);
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly OrExpression m_Expression = new OrExpression();
  }
}
