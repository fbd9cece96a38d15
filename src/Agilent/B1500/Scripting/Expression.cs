/*
 * Parses a script once, when the object is built, into a tree of nodes, and evaluates that tree on
 * demand against the stored ScriptContext. The nested Parser is a recursive-descent parser with
 * one method per precedence level (sum, product, unary, power, primary); all of them move a shared
 * position through the text and raise ScriptException with that position on any error. To
 * evaluate, the code walks the tree: ValueNode returns a literal, NameNode looks a name up in the
 * context, and UnaryNode and BinaryNode pass their operand values to Apply. Apply chooses
 * number-number, number-vector or vector-vector arithmetic. Rank and GetTypedEvaluationType each
 * evaluate the whole tree again on every call.
 */
using System;
using System.Globalization;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A parsed script bound to its context. The grammar: numbers (2, 2.5, 1e-3), double-quoted
    /// strings ("AUTO", a doubled quote inside stands for one quote), names of the context,
    /// parentheses, unary + and -, and the binary operators + - * / and ^ (power, right
    /// associative and tighter than unary minus: -2^2 is -4). Arithmetic takes numbers and
    /// vectors (element by element, a number spreads over a vector); a result is invalid when
    /// any operand is.
    /// </summary>
    public class Expression
    {
        private readonly string text;
        private readonly Node root;
        private readonly ScriptContext context;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// Throws ScriptException on a syntax error.
        /// </summary>
        internal Expression(string text, ScriptContext context)
        {
            Throw.ForNull(text);
            this.text = text;
            // Names are not checked here; NameNode looks them up only during evaluation, so an
            // unknown name parses without error and fails later, in Evaluate.
            this.context = context;
            // Parsing happens at once, so a syntax error is thrown from the constructor rather
            // than from Evaluate.
            root = new Parser(text).ParseAll();
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// 0 for a number, string or descriptor, 1 for a vector; UnknownRankException when the
        /// expression cannot be evaluated (e.g. an unknown name).
        /// </summary>
        public int Rank
        {
            get
            {
                object value;
                try
                {
                    value = Evaluate();
                }
                catch (ScriptException e)
                {
                    // Only a ScriptException is wrapped; any other exception raised during
                    // evaluation passes through unchanged.
                    throw new UnknownRankException(text, e);
                }
                // A string or a descriptor counts as rank 0, the same as a number; only a
                // VectorDataType gives rank 1.
                return value is VectorDataType ? 1 : 0;
            }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The value: a NumericType, a VectorDataType, a string or an IDescriptor; ScriptException
        /// when it cannot be evaluated.
        /// </summary>
        public object Evaluate()
        {
            // The result is not cached: each call walks the tree again and looks up every name in
            // the context afresh.
            return root.Evaluate(context);
        }

        /// <summary>
        /// typeof(NumericType), typeof(VectorDataType), typeof(string) or typeof(IDescriptor);
        /// ScriptException when the expression cannot be evaluated.
        /// </summary>
        public Type GetTypedEvaluationType()
        {
            object value = Evaluate();
            // A descriptor is reported as typeof(IDescriptor) whatever its concrete class, so
            // callers can compare against that one type.
            if (value is IDescriptor)
            {
                return typeof(IDescriptor);
            }
            return value.GetType();
        }

        /// <summary>
        /// The script text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }

        // --- PRIVATE TYPES ---

        private abstract class Node
        {
            internal abstract object Evaluate(ScriptContext context);
        }

        private class ValueNode : Node
        {
            private readonly object value;

            internal ValueNode(object value)
            {
                this.value = value;
            }

            internal override object Evaluate(ScriptContext context)
            {
                // The literal made by the parser is returned as it is, so every evaluation returns
                // the same instance.
                return value;
            }
        }

        private class NameNode : Node
        {
            private readonly string name;

            internal NameNode(string name)
            {
                this.name = name;
            }

            internal override object Evaluate(ScriptContext context)
            {
                return context.GetValue(name);
            }
        }

        private class UnaryNode : Node
        {
            private readonly Node operand;

            internal UnaryNode(Node operand)
            {
                this.operand = operand;
            }

            internal override object Evaluate(ScriptContext context)
            {
                // Negation is computed as 0 - operand, so it follows the same number and vector
                // rules as binary minus; for example, -v negates each element of a vector, and a
                // string operand raises the "takes numbers or vectors" error.
                return Apply('-', new NumericType(0.0), operand.Evaluate(context));
            }
        }

        private class BinaryNode : Node
        {
            private readonly char op;
            private readonly Node left;
            private readonly Node right;

            internal BinaryNode(char op, Node left, Node right)
            {
                this.op = op;
                this.left = left;
                this.right = right;
            }

            internal override object Evaluate(ScriptContext context)
            {
                // Both sides are evaluated, left first, before Apply checks their types.
                return Apply(op, left.Evaluate(context), right.Evaluate(context));
            }
        }

        // --- PRIVATE METHODS ---

        private static object Apply(char op, object left, object right)
        {
            // Two numbers take the scalar path; otherwise each side must be a number or a vector.
            NumericType ln = left as NumericType;
            NumericType rn = right as NumericType;
            if (ln != null && rn != null)
            {
                return new NumericType(Apply(op, ln.Value, rn.Value));
            }

            VectorDataType lv = left as VectorDataType;
            VectorDataType rv = right as VectorDataType;
            // This rejects strings, descriptors or null on either side; for example, "A" + 1 ends
            // here.
            if ((ln == null && lv == null) || (rn == null && rv == null))
            {
                throw new ScriptException("The operator " + op + " takes numbers or vectors.");
            }

            // The result takes its layout and its ConstantInVector and CommonToVectors flags from
            // the left vector if there is one, otherwise from the right: 2 * v uses the flags of
            // v, and v1 + v2 uses those of v1.
            VectorDataType shape = lv ?? rv;
            QualifiedDoubleVectorCollection vectors = shape.Vectors;
            // Only the number and lengths of the vectors are compared; differing flags do not
            // cause an error.
            if (lv != null && rv != null && !SameShape(lv.Vectors, rv.Vectors))
            {
                throw new ScriptException("The operator " + op + " takes vectors of the same size.");
            }

            IQualifiedDouble[][] result = new IQualifiedDouble[vectors.Count][];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = new IQualifiedDouble[vectors[i].Length];
                for (int j = 0; j < result[i].Length; ++j)
                {
                    // A number operand is spread over every element: 2 - [1, 3] gives [1, -1].
                    IQualifiedDouble a = (ln != null) ? ln.Value : lv.Vectors[i][j];
                    IQualifiedDouble b = (rn != null) ? rn.Value : rv.Vectors[i][j];
                    result[i][j] = Apply(op, a, b);
                }
            }
            return new VectorDataType(new QualifiedDoubleVectorCollection(result),
                                      shape.ConstantInVector, shape.CommonToVectors);
        }

        /// <summary>
        /// This uses plain double arithmetic, so 1 / 0 gives infinity and 0 / 0 gives NaN instead
        /// of an error. The default branch handles '^', the only other operator the parser
        /// produces: 2 ^ 3 gives Math.Pow(2, 3) = 8.
        /// </summary>
        private static IQualifiedDouble Apply(char op, IQualifiedDouble a, IQualifiedDouble b)
        {
            double x = a.Value;
            double y = b.Value;
            double value;
            switch (op)
            {
                case '+': value = x + y; break;
                case '-': value = x - y; break;
                case '*': value = x * y; break;
                case '/': value = x / y; break;
                default: value = Math.Pow(x, y); break;
            }
            // The value is computed even when an operand is invalid; only the validity is marked
            // on the result.
            if (a.IsValid && b.IsValid)
            {
                // Apart from validity, no qualifier of the operands is carried over; the result is
                // always a new FullScaleQualifiedDouble.
                return new FullScaleQualifiedDouble(value);
            }
            return new FullScaleQualifiedDouble(value, new InvalidValidityQualifier());
        }

        private static bool SameShape(QualifiedDoubleVectorCollection a, QualifiedDoubleVectorCollection b)
        {
            // Shapes match when both collections hold the same number of vectors and the vectors
            // at each index have equal lengths; lengths (3, 4) and (3, 3) do not match.
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; ++i)
            {
                if (a[i].Length != b[i].Length)
                {
                    return false;
                }
            }
            return true;
        }

        // --- PRIVATE PARSER ---

        private class Parser
        {
            private readonly string text;
            /// <summary>
            /// This is the index of the next unread character; each parse method leaves it just
            /// past the text it consumed.
            /// </summary>
            private int pos;

            internal Parser(string text)
            {
                this.text = text;
                pos = 0;
            }

            internal Node ParseAll()
            {
                Node node = ParseSum();
                SkipBlanks();
                // Leftover text is rejected: for "1 2", the parse stops after 1 and the error
                // reports the unexpected '2' at position 2.
                if (pos < text.Length)
                {
                    throw Error("unexpected '" + text[pos] + "'");
                }
                return node;
            }

            private Node ParseSum()
            {
                Node node = ParseProduct();
                while (true)
                {
                    SkipBlanks();
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                    {
                        char op = text[pos++];
                        // The loop builds a left-leaning tree, so 8 - 3 - 2 is (8 - 3) - 2 = 3.
                        node = new BinaryNode(op, node, ParseProduct());
                    }
                    else
                    {
                        return node;
                    }
                }
            }

            private Node ParseProduct()
            {
                Node node = ParseUnary();
                while (true)
                {
                    SkipBlanks();
                    if (pos < text.Length && (text[pos] == '*' || text[pos] == '/'))
                    {
                        char op = text[pos++];
                        // Like sums, products group to the left: 8 / 4 / 2 is (8 / 4) / 2 = 1.
                        node = new BinaryNode(op, node, ParseUnary());
                    }
                    else
                    {
                        return node;
                    }
                }
            }

            private Node ParseUnary()
            {
                SkipBlanks();
                // Leading signs are taken one at a time, so --3 is 3 and +-3 is -3; a unary plus
                // adds no node to the tree.
                if (pos < text.Length && text[pos] == '-')
                {
                    ++pos;
                    return new UnaryNode(ParseUnary());
                }
                if (pos < text.Length && text[pos] == '+')
                {
                    ++pos;
                    return ParseUnary();
                }
                return ParsePower();
            }

            private Node ParsePower()
            {
                Node node = ParsePrimary();
                SkipBlanks();
                if (pos < text.Length && text[pos] == '^')
                {
                    ++pos;
                    // The exponent is parsed by ParseUnary, so it may carry a sign and may chain:
                    // 2 ^ -1 is 0.5, and 2 ^ 3 ^ 2 is 2 ^ (3 ^ 2) = 512.
                    return new BinaryNode('^', node, ParseUnary());
                }
                return node;
            }

            private Node ParsePrimary()
            {
                SkipBlanks();
                if (pos >= text.Length)
                {
                    throw Error("unexpected end");
                }
                char c = text[pos];
                if (c == '(')
                {
                    ++pos;
                    // Inside parentheses, parsing starts again at the lowest precedence level.
                    Node node = ParseSum();
                    SkipBlanks();
                    if (pos >= text.Length || text[pos] != ')')
                    {
                        throw Error("')' expected");
                    }
                    ++pos;
                    return node;
                }
                if (c == '"')
                {
                    return new ValueNode(ParseString());
                }
                // A number may start with '.', as in .5; a lone '.' passes this test and then
                // fails in ParseNumber with "bad number". A sign never belongs to the literal,
                // since ParseUnary handles it.
                if (char.IsDigit(c) || c == '.')
                {
                    return new ValueNode(new NumericType(ParseNumber()));
                }
                if (char.IsLetter(c) || c == '_')
                {
                    // A name runs over letters, digits and '_'; it is only stored here and is
                    // looked up in the context when the expression is evaluated.
                    int start = pos;
                    while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                    {
                        ++pos;
                    }
                    return new NameNode(text.Substring(start, pos - start));
                }
                throw Error("unexpected '" + c + "'");
            }

            private string ParseString()
            {
                // On entry, pos is on the opening quote, which this line skips.
                ++pos;
                System.Text.StringBuilder value = new System.Text.StringBuilder();
                while (pos < text.Length)
                {
                    char c = text[pos++];
                    if (c == '"')
                    {
                        // A doubled quote stands for one literal quote: the script text "say
                        // ""hi""" gives the string say "hi".
                        if (pos < text.Length && text[pos] == '"')
                        {
                            value.Append('"');
                            ++pos;
                        }
                        else
                        {
                            return value.ToString();
                        }
                    }
                    else
                    {
                        value.Append(c);
                    }
                }
                // The text ended before a closing quote.
                throw Error("unterminated string");
            }

            private double ParseNumber()
            {
                int start = pos;
                // This loop and the checks after it only measure the span of the number;
                // double.TryParse converts it.
                while (pos < text.Length && char.IsDigit(text[pos]))
                {
                    ++pos;
                }
                if (pos < text.Length && text[pos] == '.')
                {
                    ++pos;
                    while (pos < text.Length && char.IsDigit(text[pos]))
                    {
                        ++pos;
                    }
                }
                if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                {
                    int mark = pos++;
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                    {
                        ++pos;
                    }
                    if (pos < text.Length && char.IsDigit(text[pos]))
                    {
                        while (pos < text.Length && char.IsDigit(text[pos]))
                        {
                            ++pos;
                        }
                    }
                    else
                    {
                        // When the 'e' has no digits after it, the scan backs off so the 'e' is
                        // not part of the number: for 2e the number is 2, and ParseAll then
                        // reports the unexpected 'e'.
                        pos = mark;
                    }
                }
                double value;
                // With the invariant culture, '.' is always the decimal separator, whatever the
                // machine's locale.
                if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.Float,
                                     CultureInfo.InvariantCulture, out value))
                {
                    throw Error("bad number");
                }
                return value;
            }

            private void SkipBlanks()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                {
                    ++pos;
                }
            }

            private ScriptException Error(string what)
            {
                // The position is the zero-based index where parsing stopped: for "(1+2" it is 4,
                // with "')' expected".
                return new ScriptException("Syntax error at " + pos + " (" + what + "): " + text);
            }
        }
    }
}
