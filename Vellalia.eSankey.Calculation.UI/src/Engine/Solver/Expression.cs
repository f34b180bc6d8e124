/*
 * Parses formula text into a tree of expression nodes and evaluates that tree against variable
 * values supplied by a callback. Parse strips one leading '=', runs a recursive-descent Parser
 * over the rest and rejects any trailing text. The parser's m_Position is the one cursor that
 * every read advances. Nodes hold only readonly fields: Substitute builds a new tree,
 * CollectVariables adds variable keys to a caller's set, and Evaluate asks valueOf for each key on
 * every call, so one tree can be evaluated at many points, as the solver's numeric slopes need.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vellalia.eSankey.Calculation.Engine.Solver
{
    /// <summary>
    /// Raised for text that is no valid expression or names an unknown variable.
    /// </summary>
    internal class ExpressionException : Exception
    {
        public ExpressionException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An arithmetic expression over named variables: numbers (invariant culture), variables,
    /// + - * / ^, parentheses and the functions abs, sqrt, exp, ln, log10, min and max.
    /// </summary>
    internal abstract class Expression
    {
        /// <summary>
        /// Each variable is looked up through valueOf on every call; the tree holds no values of
        /// its own.
        /// </summary>
        public abstract double Evaluate(Func<string, double> valueOf);

        /// <summary>
        /// Adds the key of every variable node reached; a key that appears twice adds nothing the
        /// second time, since the target is a set.
        /// </summary>
        public abstract void CollectVariables(ISet<string> variables);

        /// <summary>
        /// A copy in which every variable is replaced by what replace returns for its key (null
        /// keeps the variable).
        /// </summary>
        public abstract Expression Substitute(Func<string, Expression> replace);

        public static Expression Constant(double value)
        {
            return new ConstantExpression(value);
        }

        public static Expression Variable(string key)
        {
            return new VariableExpression(key);
        }

        /// <summary>
        /// The sum of the terms; zero for none.
        /// </summary>
        public static Expression Sum(IEnumerable<Expression> terms)
        {
            // The terms are materialised once, so the count check and the fold do not enumerate a
            // lazy sequence twice.
            var list = terms.ToList();
            // Aggregate folds from the left: terms a, b, c become (a + b) + c, and a single term
            // is returned as is with no '+' node.
            return list.Count == 0 ? Constant(0) : list.Aggregate((a, b) => new BinaryExpression('+', a, b));
        }

        public static Expression Product(Expression left, Expression right)
        {
            return new BinaryExpression('*', left, right);
        }

        /// <summary>
        /// Parses text, after the "=" the formula bar puts in front of it; resolve maps each
        /// identifier to its variable key and returns null for an unknown identifier.
        /// </summary>
        public static Expression Parse(string text, Func<string, string> resolve)
        {
            // Null text becomes empty, and empty text fails later in ParsePrimary with an
            // incomplete-expression error.
            var trimmed = (text ?? string.Empty).TrimStart();
            // Only one '=' is removed, after leading blanks: for "  =2*a" the parser sees "2*a".
            var parser = new Parser(trimmed.StartsWith("=") ? trimmed.Substring(1) : trimmed, resolve);
            var expression = parser.ParseExpression();
            // Without this check "2 3" would parse as 2 and drop the rest; here the leftover '3'
            // throws.
            parser.ExpectEnd();
            return expression;
        }

        private class ConstantExpression : Expression
        {
            private readonly double m_Value;

            public ConstantExpression(double value)
            {
                m_Value = value;
            }

            public override double Evaluate(Func<string, double> valueOf) => m_Value;

            public override void CollectVariables(ISet<string> variables)
            {
            }

            /// <summary>
            /// Returns itself, as a constant has nothing to replace and its value cannot change.
            /// </summary>
            public override Expression Substitute(Func<string, Expression> replace) => this;
        }

        private class VariableExpression : Expression
        {
            private readonly string m_Key;

            public VariableExpression(string key)
            {
                m_Key = key;
            }

            public override double Evaluate(Func<string, double> valueOf) => valueOf(m_Key);

            public override void CollectVariables(ISet<string> variables)
            {
                variables.Add(m_Key);
            }

            /// <summary>
            /// A null from replace keeps this node. Any other result is used as given, so the
            /// replacement is not itself substituted again.
            /// </summary>
            public override Expression Substitute(Func<string, Expression> replace) => replace(m_Key) ?? this;
        }

        private class NegateExpression : Expression
        {
            private readonly Expression m_Operand;

            public NegateExpression(Expression operand)
            {
                m_Operand = operand;
            }

            public override double Evaluate(Func<string, double> valueOf) => -m_Operand.Evaluate(valueOf);

            public override void CollectVariables(ISet<string> variables)
            {
                m_Operand.CollectVariables(variables);
            }

            public override Expression Substitute(Func<string, Expression> replace) => new NegateExpression(m_Operand.Substitute(replace));
        }

        private class BinaryExpression : Expression
        {
            private readonly char m_Operator;
            private readonly Expression m_Left;
            private readonly Expression m_Right;

            public BinaryExpression(char op, Expression left, Expression right)
            {
                m_Operator = op;
                m_Left = left;
                m_Right = right;
            }

            public override double Evaluate(Func<string, double> valueOf)
            {
                // Both sides are evaluated before the operator is applied, so a NaN or infinity on
                // either side carries into the result.
                var left = m_Left.Evaluate(valueOf);
                var right = m_Right.Evaluate(valueOf);
                switch (m_Operator)
                {
                    case '+':
                        return left + right;
                    case '-':
                        return left - right;
                    case '*':
                        return left * right;
                    case '/':
                        // Division follows floating-point rules: dividing by zero yields infinity
                        // or NaN instead of throwing, and the solver rejects those values.
                        return left / right;
                    // Every character other than the four above is taken as '^'; the parser, Sum
                    // and Product only create nodes with + - * / and ^.
                    default:
                        return Math.Pow(left, right);
                }
            }

            public override void CollectVariables(ISet<string> variables)
            {
                m_Left.CollectVariables(variables);
                m_Right.CollectVariables(variables);
            }

            public override Expression Substitute(Func<string, Expression> replace) =>
                new BinaryExpression(m_Operator, m_Left.Substitute(replace), m_Right.Substitute(replace));
        }

        private class CallExpression : Expression
        {
            private readonly string m_Name;
            private readonly Expression[] m_Arguments;

            public CallExpression(string name, Expression[] arguments)
            {
                m_Name = name;
                m_Arguments = arguments;
            }

            public override double Evaluate(Func<string, double> valueOf)
            {
                // All arguments are evaluated first; m_Name is the upper-case name the parser
                // stored.
                var values = m_Arguments.Select(a => a.Evaluate(valueOf)).ToArray();
                switch (m_Name)
                {
                    case "ABS":
                        return Math.Abs(values[0]);
                    case "SQRT":
                        return Math.Sqrt(values[0]);
                    case "EXP":
                        return Math.Exp(values[0]);
                    case "LN":
                        // A zero argument gives negative infinity and a negative one gives NaN.
                        return Math.Log(values[0]);
                    case "LOG10":
                        return Math.Log10(values[0]);
                    // MIN and MAX take any number of arguments. The parser always supplies at
                    // least one, so Min and Max never see an empty array. Every name not matched
                    // above falls through to Max.
                    case "MIN":
                        return values.Min();
                    default:
                        return values.Max();
                }
            }

            public override void CollectVariables(ISet<string> variables)
            {
                foreach (var argument in m_Arguments)
                {
                    argument.CollectVariables(variables);
                }
            }

            public override Expression Substitute(Func<string, Expression> replace) =>
                new CallExpression(m_Name, m_Arguments.Select(a => a.Substitute(replace)).ToArray());
        }

        /// <summary>
        /// Recursive descent with one method per precedence level: ParseExpression for + and -,
        /// ParseTerm for * and /, ParseUnary for signs and ^, and ParsePrimary for numbers, names,
        /// calls and parentheses. Each level calls the next tighter one, so "1+2*3" becomes 1 + (2
        /// * 3).
        /// </summary>
        private class Parser
        {
            /// <summary>
            /// Maps each function name in upper case to its argument count; -1 marks MIN and MAX as
            /// taking one or more.
            /// </summary>
            private static readonly Dictionary<string, int> s_Functions = new Dictionary<string, int>
            {
                { "ABS", 1 }, { "SQRT", 1 }, { "EXP", 1 }, { "LN", 1 }, { "LOG10", 1 }, { "MIN", -1 }, { "MAX", -1 }
            };

            private readonly string m_Text;
            private readonly Func<string, string> m_Resolve;
            /// <summary>
            /// Index of the next unread character. It only moves forward, except where a dangling
            /// exponent mark is given back.
            /// </summary>
            private int m_Position;

            public Parser(string text, Func<string, string> resolve)
            {
                m_Text = text;
                m_Resolve = resolve;
            }

            public void ExpectEnd()
            {
                // Trailing blanks are allowed; anything else left over is an error.
                SkipBlanks();
                if (m_Position < m_Text.Length)
                {
                    throw new ExpressionException($"Unexpected '{m_Text[m_Position]}' in '{m_Text}'");
                }
            }

            public Expression ParseExpression()
            {
                var result = ParseTerm();
                // Left-associative: "8-3-2" becomes (8 - 3) - 2 = 3, because each new term is
                // joined to the result so far.
                while (TryRead('+', '-', out var op))
                {
                    result = new BinaryExpression(op, result, ParseTerm());
                }
                return result;
            }

            private Expression ParseTerm()
            {
                var result = ParseUnary();
                // Same left fold as for + and -: "8/4/2" is (8 / 4) / 2 = 1.
                while (TryRead('*', '/', out var op))
                {
                    result = new BinaryExpression(op, result, ParseUnary());
                }
                return result;
            }

            private Expression ParseUnary()
            {
                // Signs nest, so "--2" is -(-2), and a '+' sign just returns its operand. The sign
                // covers the whole ParseUnary result, so "-2^2" is -(2^2) = -4.
                if (TryRead('-', '+', out var sign))
                {
                    var operand = ParseUnary();
                    return sign == '-' ? new NegateExpression(operand) : operand;
                }
                var result = ParsePrimary();
                // The right side of '^' is parsed by ParseUnary again, which makes '^'
                // right-associative and binding tighter than * and /. For example, "2^3^2" is
                // 2^(3^2) = 512, and "2^-1" gives 0.5. The same character is passed twice because
                // TryRead matches one of two.
                if (TryRead('^', '^', out _))
                {
                    result = new BinaryExpression('^', result, ParseUnary());
                }
                return result;
            }

            private Expression ParsePrimary()
            {
                SkipBlanks();
                if (m_Position >= m_Text.Length)
                {
                    throw new ExpressionException($"Incomplete expression '{m_Text}'");
                }
                var c = m_Text[m_Position];
                if (c == '(')
                {
                    // The inner text is a full expression, so parentheses restart precedence; a
                    // missing ')' throws from Expect.
                    m_Position++;
                    var inner = ParseExpression();
                    Expect(')');
                    return inner;
                }
                // Digits and dots are collected greedily, so "1.2.3" is gathered whole and then
                // rejected by TryParse below. A number may start with '.', as in ".5".
                if (char.IsDigit(c) || c == '.')
                {
                    var start = m_Position;
                    while (m_Position < m_Text.Length && (char.IsDigit(m_Text[m_Position]) || m_Text[m_Position] == '.'))
                    {
                        m_Position++;
                    }
                    // An exponent such as 1e-10 belongs to the number.
                    if (m_Position < m_Text.Length && char.ToUpperInvariant(m_Text[m_Position]) == 'E')
                    {
                        // The position of the 'e' is kept so it can be given back when no digits
                        // follow it.
                        var mark = m_Position++;
                        if (m_Position < m_Text.Length && (m_Text[m_Position] == '+' || m_Text[m_Position] == '-'))
                        {
                            m_Position++;
                        }
                        if (m_Position < m_Text.Length && char.IsDigit(m_Text[m_Position]))
                        {
                            while (m_Position < m_Text.Length && char.IsDigit(m_Text[m_Position]))
                            {
                                m_Position++;
                            }
                        }
                        else
                        {
                            // No digits follow the 'e' or its sign, so the mark and sign are given
                            // back. In "2e" the number is 2, and the leftover 'e' is then rejected
                            // as unexpected text.
                            m_Position = mark;
                        }
                    }
                    var number = m_Text.Substring(start, m_Position - start);
                    // NumberStyles.Float with the invariant culture accepts the exponent form
                    // collected above and always reads '.' as the decimal point, whatever the
                    // user's locale.
                    if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    {
                        throw new ExpressionException($"Invalid number '{number}'");
                    }
                    return new ConstantExpression(value);
                }
                // Names start with a letter or '_' and go on with letters, digits or '_'.
                if (char.IsLetter(c) || c == '_')
                {
                    var start = m_Position;
                    while (m_Position < m_Text.Length && (char.IsLetterOrDigit(m_Text[m_Position]) || m_Text[m_Position] == '_'))
                    {
                        m_Position++;
                    }
                    var name = m_Text.Substring(start, m_Position - start);
                    // Blanks between a name and '(' are allowed. A name is a call only when '('
                    // follows and the name, in any case, is in s_Functions. A bare "sqrt" is
                    // passed to resolve as a variable.
                    SkipBlanks();
                    if (m_Position < m_Text.Length && m_Text[m_Position] == '(' && s_Functions.TryGetValue(name.ToUpperInvariant(), out var arity))
                    {
                        m_Position++;
                        // At least one argument is required: "max()" throws when ParsePrimary
                        // meets the ')'. Arguments are separated by commas.
                        var arguments = new List<Expression> { ParseExpression() };
                        while (TryRead(',', ',', out _))
                        {
                            arguments.Add(ParseExpression());
                        }
                        Expect(')');
                        // The count is checked after the closing ')', so "sqrt(1, 2)" fails with
                        // an argument-count error. MIN and MAX, marked -1, skip the check.
                        if (arity > 0 && arguments.Count != arity)
                        {
                            throw new ExpressionException($"'{name}' takes {arity} argument(s)");
                        }
                        return new CallExpression(name.ToUpperInvariant(), arguments.ToArray());
                    }
                    // Every other name must be mapped to a key by the caller's callback; null
                    // means unknown and throws. The node keeps the resolved key, not the text as
                    // typed.
                    var key = m_Resolve(name);
                    if (key == null)
                    {
                        throw new ExpressionException($"Unknown variable '{name}'");
                    }
                    return new VariableExpression(key);
                }
                throw new ExpressionException($"Unexpected '{c}' in '{m_Text}'");
            }

            private void Expect(char c)
            {
                if (!TryRead(c, c, out _))
                {
                    throw new ExpressionException($"'{c}' expected in '{m_Text}'");
                }
            }

            /// <summary>
            /// Skips blanks, then consumes the next character if it equals either of the two given;
            /// on no match the position stays after the blanks and read is '\0'.
            /// </summary>
            private bool TryRead(char first, char second, out char read)
            {
                SkipBlanks();
                read = '\0';
                if (m_Position < m_Text.Length && (m_Text[m_Position] == first || m_Text[m_Position] == second))
                {
                    read = m_Text[m_Position++];
                    return true;
                }
                return false;
            }

            private void SkipBlanks()
            {
                while (m_Position < m_Text.Length && char.IsWhiteSpace(m_Text[m_Position]))
                {
                    m_Position++;
                }
            }
        }
    }
}
