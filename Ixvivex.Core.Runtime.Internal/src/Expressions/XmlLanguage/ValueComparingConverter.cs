using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Defines the means to convert xml into instances of <see cref="ValueComparingExpression"/>.
  /// </summary>
  /// <remarks>
  /// The following attributes are allowed to be applied:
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
  /// </remarks>
  internal abstract class ValueComparingConverter : XmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Gets the managed expression.
    /// </summary>
    protected abstract ValueComparingExpression GetExpression ();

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
    protected abstract bool TryApplyUnmatchedAttribute(string name,
                                                       string value);

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Handles the to expression.
    /// </summary>
    protected abstract IExpression HandleToExpression ();

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Applies the terms.
    /// </summary>
    /// <param name="terms">
    /// The terms.
    /// </param>
    protected virtual void ApplyTermsCore(IExpression[] terms)
    {
      // Default for subclasses that take no sub-terms; ApplyTerms only calls this for a non-empty
      // array.
      throw XmlElementConverter.CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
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
    /// The name.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    public void ApplyAttribute
      (string name,
       string value)
    {
      // ArgumentException from any setter is reported as an invalid value of the current
      // attribute.
      try
      {
        switch (name)
        {
          case "name":

            GetExpression().Name=value;

            // Whitespace-only names count as missing, e.g. name=" " fails in ToExpression.
            m_NameApplied=value!=null
                          && string.Empty!=value.Trim();

            break;

          case "operator":

            // Matching is case-sensitive; values other than these three exact strings are
            // rejected.
            switch (value)
            {
              case "exists":

                GetExpression().Operator=PropertyComparisonOperator.Exists;
                break;

              case "undefined":

                GetExpression().Operator=PropertyComparisonOperator.Undefined;
                break;

              case "equals":

                GetExpression().Operator=PropertyComparisonOperator.AreEqual;

                // Never reset, so once "equals" is seen a value stays required even if a later
                // "operator" attribute changes it.
                m_ValueRequired=true;

                break;

              default:

                throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                              value);
            }

            break;

          case "suppressValueConversion":

            // Only the exact strings "true" and "false" are accepted; "True" or "1" are rejected.
            switch (value)
            {
              case "true":

                GetExpression().SupressValueConversion=true;
                break;

              case "false":

                GetExpression().SupressValueConversion=false;
                break;

              default:

                throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeValue(name,
                                                                                              value);
            }

            break;

          case "value":

            GetExpression().Value=value;

            // An empty string still counts as applied; only null does not.
            m_ValueApplied=value!=null;

            break;

          default:

            // Subclasses get the names not matched above; returning false means the name is
            // unknown to both.
            if (TryApplyUnmatchedAttribute(name,
                                           value))
            {
              break;
            }

            // Unknown names are reported as invalid values here, not through the unknown-attribute
            // message.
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
      // These checks run at the end because attributes arrive in document order and their
      // combinations can only be judged once all are known.
      if (!m_NameApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("name");
      }

      // Enforces the rule that "equals" needs a value to compare with.
      if (m_ValueRequired
          && !m_ValueApplied)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToMissingAttributeAssignment("value");
      }

      // "exists" with a value is contradictory and rejected; "undefined" with a value is allowed.
      if (m_ValueApplied
          && GetExpression().Operator==PropertyComparisonOperator.Exists)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeCombination("operator",
                                                                                            "value");
      }

      // Suppressing conversion only makes sense for a value, so the flag without one is rejected.
      if (!m_ValueApplied
          && GetExpression().SupressValueConversion)
      {
        throw XmlElementConverter.CreateConversionExceptionDueToInvalidAttributeCombination("suppressValueConversion",
                                                                                            "value");
      }

      // Subclasses may add their own checks in HandleToExpression, which only runs after the
      // shared rules pass.
      return HandleToExpression();
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Applies the terms.
    /// </summary>
    /// <param name="terms">
    /// The terms.
    /// </param>
    public void ApplyTerms(IExpression[] terms)
    {
      // Null is a caller error; the reader itself always passes an array.
      if (terms==null)
      {
        throw new ArgumentNullException("terms");
      }

      // The reader passes an empty array for elements without child elements, which must succeed
      // even for subclasses that reject terms.
      if (terms.Length==0)
      {
        return;
      }

      ApplyTermsCore(terms);
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

    // Fields:

    private bool m_ValueRequired;

    /// <summary>
    /// True when a non-null "value" was applied, including an empty string.
    /// </summary>
    private bool m_ValueApplied;

    /// <summary>
    /// True only when the last "name" value was non-blank.
    /// </summary>
    private bool m_NameApplied;
  }
}
