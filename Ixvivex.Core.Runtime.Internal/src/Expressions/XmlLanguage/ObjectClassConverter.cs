using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="ObjectClassExpression"/>.
  /// </summary>
  /// <remarks>
  /// Applying an attribute whose value is invalid results in an error. The following attributes are allowed to be
  /// applied:
  /// 
  /// Name                 Constraint         Optional
  /// 
  /// value                Non-Empty String   false
  /// classType            Non-Empty String   true
  /// 
  /// </remarks>
  [XmlExpressionAttribute
    ("object",
     typeof(ObjectClassConverter),
     "ixvivex.core.runtime.internal")]
  internal sealed class ObjectClassConverter : XmlElementConverter, IExpressionXmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectClassConverter"/> class.
    /// </summary>
    public ObjectClassConverter ()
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
    /// Name                 Constraint         Optional
    /// 
    /// value                Non-Empty String   false
    /// classType            Non-Empty String   true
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
      // Only "value" sets the expression's type name; "classType" is accepted but has no effect,
      // as the expression has no place for it.
      if (name == "value")
      {
        // Invalid values surface as ArgumentException from the expression's setter; they are
        // rewrapped below so callers only ever see conversion exceptions.
        try
        {
          m_Expression.Value = value;
          // Set only after the assignment succeeds, so a rejected value leaves the element counted
          // as missing its required attribute.
          m_ValueAttributeApplied = true;
        }
        catch (System.ArgumentException e)
        {
          throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                        e);
        }
      }
      else if (name == "classType")
      {
      }
      else
      {
        // Any other attribute name, including a misspelled one, fails the whole conversion rather
        // than being ignored.
        throw XmlElementConverter.CreateConversionExceptionDueToUnknownAttribute(name);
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
      // Checked here rather than in ApplyAttribute because attributes arrive one by one and a
      // missing one can only be detected once all have been applied.
      if (!m_ValueAttributeApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("value");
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
      // The reader passes an empty array when an element has no child elements, so an empty array
      // is accepted while any real sub-term is rejected.
      if (terms.Length == 0)
      {
        return;
      }

      throw XmlElementConverter.CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private readonly ObjectClassExpression m_Expression = new ObjectClassExpression();

    /// <summary>
    /// Tracks whether the "value" attribute has been applied; it is never reset, so a converter
    /// instance serves exactly one element.
    /// </summary>
    private bool m_ValueAttributeApplied;
  }
}
