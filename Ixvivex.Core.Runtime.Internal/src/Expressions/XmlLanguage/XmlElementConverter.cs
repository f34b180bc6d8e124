using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
  //----------------------------------------------------------------------------------

  /// <summary>
  /// Forms base class for all element converters.
  /// </summary>
  internal class XmlElementConverter
  {
    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to unknown attribute.
    /// </summary>
    /// <param name="attributeName">
    /// Name of the attribute.
    /// </param>
    protected static ExpressionConversionException CreateConversionExceptionDueToUnknownAttribute
      (string attributeName)
    {
      // Message for attribute names a converter does not know.
      return new ExpressionConversionException
        (string.Format("Failed to convert expression from XML (cannot apply unknown attribute {0} to expression).",
                       attributeName));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to attempt to apply terms where no terms are allowed.
    /// </summary>
    protected static ExpressionConversionException
      CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed()
    {
      // Used when a leaf element is given child elements.
      return new ExpressionConversionException("Failed to convert expression from XML (cannot add sub-terms to an expression that does not support sub-terms.");
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to missing terms.
    /// </summary>
    protected static ExpressionConversionException CreateConversionExceptionDueToMissingTerms()
    {
      // Used when an element that combines sub-terms has none.
      return new ExpressionConversionException("Failed to convert expression from XML (expression requires sub-terms to be defined).");
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to missing term.
    /// </summary>
    protected static ExpressionConversionException CreateConversionExceptionDueToMissingTerm()
    {
      return new ExpressionConversionException("Failed to convert expression from XML (expression requires a single sub-term to be defined).");
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to value.
    /// </summary>
    /// <param name="name">
    /// The name.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    protected static ExpressionConversionException
      CreateConversionExceptionDueToInvalidAttributeValue
      (string name,
       string value)
    {
      // The value is inserted verbatim; null leaves an empty slot in the message.
      return new ExpressionConversionException
        (string.Format("Failed to convert expression from XML ({0} is an invalid value for attribute {1}).",
                       value,
                       name));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to value.
    /// </summary>
    /// <param name="name">
    /// The name.
    /// </param>
    /// <param name="inner">
    /// The inner.
    /// </param>
    protected static ExpressionConversionException
      CreateConversionExceptionDueToInvalidAttributeValue
      (string name,
       System.ArgumentException inner)
    {
      // The inner exception keeps the setter's own message while the outer one always says the
      // value was unassigned or empty.
      return new ExpressionConversionException
        (string.Format
           ("Failed to convert expression from XML (attribute {0} must not be unassigned or empty).",
            name),
         inner);
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to missing attribute assignment.
    /// </summary>
    /// <param name="attributeName">
    /// Name of the attribute.
    /// </param>
    protected static ExpressionConversionException CreateConversionExceptionDueToMissingAttributeAssignment
      (string attributeName)
    {
      // Raised from ToExpression when a required attribute was never applied or was blank.
      return new ExpressionConversionException(string.Format
                                                 (
                                                   "Failed to convert expression from XML (missing non-optional attribute {0}).",
                                                   attributeName));
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates the conversion exception due to attempt to apply terms where on single term is allowed.
    /// </summary>
    protected static ExpressionConversionException CreateConversionExceptionDueToAttemptToApplyTermsWhereOnySingleTermIsAllowed()
    {
      return new ExpressionConversionException("Failed to convert expression from XML (expression requires a single sub-term).");
    }

    //--------------------------------------------------------------------------------

    /// <summary>
    /// Creates an invalid attribute combination exception using the specified attribute names.
    /// </summary>
    /// <param name="attributeName1">
    /// The first attribute name.
    /// </param>
    /// <param name="attributeName2">
    /// The second attribute name.
    /// </param>
    /// <returns>
    /// The created exception.
    /// </returns>
    protected static ExpressionConversionException CreateConversionExceptionDueToInvalidAttributeCombination(string attributeName1,
                                                                                                             string attributeName2)
    {
      // Used when each attribute is valid alone but their values conflict, e.g. operator "exists"
      // together with a value.
      return new ExpressionConversionException(string.Format("Failed to convert expression from XML (attribute {0} and {1} have contradicting value combinations).",
                                                             attributeName1,
                                                             attributeName2));
    }
  }
}
