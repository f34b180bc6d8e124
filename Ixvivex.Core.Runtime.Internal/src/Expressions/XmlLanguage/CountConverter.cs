/*
 * Converts a "count" element's value attribute into a CountMode and, for numeric forms, a Count on
 * a CountExpression. No attribute is required: ToExpression returns the expression unchanged, and
 * without a value it keeps CountExpression's own defaults. Child terms are rejected.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Expressions.XmlLanguage;
using Ixvivex.Core.Runtime.Internal.Expressions.Operators;

namespace Ixvivex.Core.Runtime.Internal.Expressions.XmlLanguage
{
    [XmlExpression("count", typeof(CountConverter), "ixvivex.core.runtime.internal")]
    internal sealed class CountConverter : XmlElementConverter, IExpressionXmlElementConverter
    {
        private readonly CountExpression m_Expression = new CountExpression();

        public void ApplyAttribute(string name, string value)
        {
            if (name == "value")
            {
                // A null or empty value means Any, the same as "*".
                if (string.IsNullOrEmpty(value))
                {
                    m_Expression.CountMode = CountMode.Any;
                }
                else
                {
                    // The symbols are matched after trimming: "!" is Zero, "?" is ZeroOrOne, "+"
                    // is OneOrMore and "*" is Any.
                    string stringToParse = value.Trim();
                    if (stringToParse == "!")
                    {
                        m_Expression.CountMode = CountMode.Zero;
                    }
                    else if (stringToParse == "?")
                    {
                        m_Expression.CountMode = CountMode.ZeroOrOne;
                    }
                    else if (stringToParse == "+")
                    {
                        m_Expression.CountMode = CountMode.OneOrMore;
                    }
                    else if (stringToParse == "*")
                    {
                        m_Expression.CountMode = CountMode.Any;
                    }
                    else
                    {
                        // Any other value is a number with an optional suffix. A trailing "+"
                        // gives FixedOrMore and a trailing "-" gives FixedOrLess, and the suffix
                        // is removed before parsing. For example, "3+" gives FixedOrMore 3, "5-"
                        // gives FixedOrLess 5 and "7" gives Fixed 7. "-3" has no suffix, so it
                        // parses as Fixed -3. A bare "-" leaves an empty string, which fails to
                        // parse.
                        CountMode parsedType = CountMode.Fixed;
                        if (stringToParse.EndsWith("+"))
                        {
                            parsedType = CountMode.FixedOrMore;
                        }
                        else if (stringToParse.EndsWith("-"))
                        {
                            parsedType = CountMode.FixedOrLess;
                        }
                        int parsedValue;
                        if (ParseHelper.TryParseInt(parsedType == CountMode.Fixed ? stringToParse : stringToParse.Substring(0, stringToParse.Length - 1), out parsedValue))
                        {
                            // Mode and count are set only after a successful parse, so a failed
                            // value leaves any earlier settings in place.
                            m_Expression.CountMode = parsedType;
                            m_Expression.Count = parsedValue;
                        }
                        else
                        {
                            throw CreateConversionExceptionDueToInvalidAttributeValue(name, value);
                        }
                    }
                }
            }
            else
            {
                throw CreateConversionExceptionDueToUnknownAttribute(name);
            }
        }

        public IExpression ToExpression()
        {
            return m_Expression;
        }

        public void ApplyTerms(IExpression[] terms)
        {
            if (terms.Length == 0) return;
            throw CreateConversionExceptionDueToAttemptToApplyTermsWhereNoTermsAreAllowed();
        }
    }
}
