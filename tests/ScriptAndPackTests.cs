/*
 * Checks the scripting layer and parameter packs that the setups depend on. Scripts are evaluated
 * as numbers, strings or descriptors against constants and macros in a ScriptContext. Text is
 * resolved to members of a descriptor set. A package's parameter pack holds strings and numbers
 * under a key and an index, and survives an XML round trip. Invalid operands carry their invalid
 * state through arithmetic, including element by element over vectors.
 */
using System.IO;
using Agilent.B1500.DataModels;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;
using Xunit;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Scripts evaluated against test variables, descriptors resolved from script text, and parameter packs.</summary>
    public class ScriptAndPackTests
    {
        /// <summary>
        /// Indices 0 to 2 are AUTO, MANUAL and PLC. Resolve returns these same instances, so
        /// Assert.Same applies.
        /// </summary>
        private static readonly IDescriptorSet Modes = new DescriptorSet(new IDescriptor[]
        {
            new Descriptor("AUTO"), new Descriptor("MANUAL"), new Descriptor("PLC"),
        });

        /// <summary>
        /// Vd is numeric and Name is a string. Tests use Name to provoke a type mismatch.
        /// </summary>
        private static IScriptContext NewContext()
        {
            ScriptContext context = new ScriptContext();
            context.Add(new Constant("Vd", 1.5));
            context.Add(new Constant("Name", "MANUAL"));
            return context;
        }

        private static double Num(IScriptContext context, string script)
        {
            return context.EvaluateAsNumeric(script).Value;
        }

        // Reads one entry as the setups' Unpack does: a string becomes the script, else the number.
        private static void Read(IParameterPack pack, string key, int index, out string script, out double number)
        {
            // script starts as null and number as -1 so the test can tell which GetValue call
            // filled its argument. A string entry leaves number at -1, and a numeric entry leaves
            // script null.
            Parameter parameter = pack.Parameters[key, index];
            script = null;
            number = -1.0;
            parameter.GetValue(ref script);
            if (script == null)
            {
                parameter.GetValue(ref number);
            }
        }

        [Fact]
        public void ExpressionWithTestVariableEvaluatesAsNumber()
        {
            // 1.5 × 2 + 0.001 = 3.001. It is compared to 12 decimal places because the
            // floating-point sum may not be exact.
            IQualifiedDouble value = NewContext().EvaluateAsNumeric("Vd * 2 + 1e-3");

            Assert.Equal(3.001, value.Value, 12);
            Assert.True(value.IsValid);
        }

        [Fact]
        public void QuotedStringEvaluatesAsStringAndAsDescriptorOfSet()
        {
            IScriptContext context = NewContext();

            // A quoted literal evaluates to its text without the quotes.
            Assert.Equal("PLC", context.EvaluateAsString("\"PLC\""));
            // A doubled quote inside a literal stands for one quote character.
            Assert.Equal("say \"hi\"", context.EvaluateAsString("\"say \"\"hi\"\"\""));
            // As HrAdcScript does: the string, then resolved in the set (case and blanks ignored).
            Assert.Same(Modes[2], DescriptorResolver.Resolve(context.EvaluateAsString("\" plc \""), Modes));
        }

        [Fact]
        public void UnitNameEvaluatesAsDescriptorWithoutSet()
        {
            // As the channel assignments evaluate their unit scripts.
            ScriptContext context = new ScriptContext();
            Descriptor smu1 = new Descriptor("SMU1");
            context.Add(new Constant("SMU1", smu1));
            context.Add(new Constant("SMU2", new Descriptor("SMU2")));

            // A bare name evaluates to the descriptor held by the constant of that name, and Same
            // confirms it is the very same instance.
            Assert.Same(smu1, context.EvaluateAsDescriptor("SMU1"));
            // A quoted string is matched to a descriptor constant ignoring case, so "smu1" yields
            // the smu1 instance.
            Assert.Same(smu1, context.EvaluateAsDescriptor("\"smu1\""));
            // An unknown quoted name, an unknown bare name and a number all fail with
            // NonDescriptorScriptException.
            Assert.Throws<NonDescriptorScriptException>(() => context.EvaluateAsDescriptor("\"SMU9\""));
            Assert.Throws<NonDescriptorScriptException>(() => context.EvaluateAsDescriptor("SMU9"));
            Assert.Throws<NonDescriptorScriptException>(() => context.EvaluateAsDescriptor("1"));
        }

        [Fact]
        public void StringScriptAskedForNumberThrowsNonNumericScriptException()
        {
            IScriptContext context = NewContext();

            // A string literal, a string variable, arithmetic on a string, an unknown variable, an
            // unbalanced parenthesis and two operands without an operator all surface as
            // NonNumericScriptException.
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("\"AUTO\""));
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Name"));
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Name + 1"));
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Vx * 2"));
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("(Vd + 1"));
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Vd 2"));
            // The reverse mismatch, a number asked for as a string, raises
            // NonStringScriptException.
            Assert.Throws<NonStringScriptException>(() => context.EvaluateAsString("Vd"));
        }

        [Fact]
        public void UnknownDescriptorThrowsUnresolvedDescriptorException()
        {
            UnresolvedDescriptorException e = Assert.Throws<UnresolvedDescriptorException>(
                () => DescriptorResolver.Resolve("FAST", Modes));
            // The exception carries the text that failed to resolve.
            Assert.Equal("FAST", e.Value);
            Assert.Throws<UnresolvedDescriptorException>(() => DescriptorResolver.Resolve(null, Modes));

            // An exact name wins; a case-insensitive match must be the only one.
            IDescriptorSet twins = new DescriptorSet(new IDescriptor[] { new Descriptor("Auto"), new Descriptor("AUTO") });
            // AUTO matches index 1 exactly, so the case-insensitive match on index 0 does not
            // count.
            Assert.Same(twins[1], DescriptorResolver.Resolve("AUTO", twins));
            // auto has no exact match and matches both entries ignoring case, so it resolves to
            // nothing.
            Assert.Throws<UnresolvedDescriptorException>(() => DescriptorResolver.Resolve("auto", twins));
        }

        [Fact]
        public void PackHoldsScriptAndNumberUnderOneKeyAtTwoIndices()
        {
            // The pack comes from a package named I/V Sweep, the name the XML round trip checks.
            IParameterPack pack = new Agilent.B1500.Transport.PrimitiveTestSetup("I/V Sweep").CreateTestParameterPack();
            pack.AddParameter("Measurement.Bias.Source", 0, "Vd * 2");
            pack.AddParameter("Measurement.Bias.Source", 1, 0.5);

            string script;
            double number;
            Read(pack, "Measurement.Bias.Source", 0, out script, out number);
            Assert.Equal("Vd * 2", script);
            // The number stays at the -1 sentinel because index 0 holds a string.
            Assert.Equal(-1.0, number);
            // Vd * 2 with Vd = 1.5 gives 3.
            Assert.Equal(3.0, Num(NewContext(), script));

            Read(pack, "Measurement.Bias.Source", 1, out script, out number);
            Assert.Null(script);
            Assert.Equal(0.5, number);

            // Packing again at the same index replaces the entry in place.
            pack.AddParameter("Measurement.Bias.Source", 0, 2.0);
            // Index 0 now holds the number 2 and no longer the script.
            Read(pack, "Measurement.Bias.Source", 0, out script, out number);
            Assert.Null(script);
            Assert.Equal(2.0, number);
            // The replacement did not add an entry: the key still has exactly indices 0 and 1.
            Assert.Equal(new[] { 0, 1 }, pack.Parameters.IndicesOf("Measurement.Bias.Source"));
        }

        [Fact]
        public void OperatorPrecedenceAndAssociativity()
        {
            IScriptContext context = NewContext();

            // Multiplication binds tighter than addition: 1 + 6 = 7.
            Assert.Equal(7.0, Num(context, "1 + 2 * 3"));
            Assert.Equal(9.0, Num(context, "(1 + 2) * 3"));
            // Minus and division group from the left: (10 - 4) - 3 = 3 and (8 / 4) / 2 = 1.
            Assert.Equal(3.0, Num(context, "10 - 4 - 3"));
            Assert.Equal(1.0, Num(context, "8 / 4 / 2"));
            // ^ groups from the right: 2 ^ (3 ^ 2) = 2 ^ 9 = 512.
            Assert.Equal(512.0, Num(context, "2 ^ 3 ^ 2"));
            // Unary minus binds looser than ^, so this is -(2 ^ 2) = -4. The parentheses on the
            // next line give 4.
            Assert.Equal(-4.0, Num(context, "-2 ^ 2"));
            Assert.Equal(4.0, Num(context, "(-2) ^ 2"));
            // A unary minus is accepted after ^ and after *: 2 ^ -1 = 0.5 and 2 * -3 = -6.
            Assert.Equal(0.5, Num(context, "2 ^ -1"));
            Assert.Equal(-6.0, Num(context, "2 * -3"));
            Assert.Equal(-2.0, Num(context, "-(Vd + 0.5)"));
            // Unary minus can repeat: --2 = 2.
            Assert.Equal(2.0, Num(context, "--2"));
            Assert.Equal(18.0, Num(context, "2 * 3 ^ 2"));
            // An uppercase E also marks the exponent: 1.5 × 1000.
            Assert.Equal(1.5e3, Num(context, "Vd*1E3"));
        }

        [Fact]
        public void InvalidOperandMakesResultInvalid()
        {
            ScriptContext context = new ScriptContext();
            // Im holds the value 1e-3 with an invalid qualifier.
            context.Add(new Constant("Im", new FullScaleQualifiedDouble(1e-3, new InvalidValidityQualifier())));
            context.Add(new Constant("Vd", 1.5));
            context.Add(new Constant("Id", new VectorDataType(new QualifiedDoubleVectorCollection(new[]
            {
                new IQualifiedDouble[] { new FullScaleQualifiedDouble(1.0), new FullScaleQualifiedDouble(2.0, new InvalidValidityQualifier()) },
            }))));

            // The product 1.5e-3 is still computed, but it inherits Im's invalid state.
            IQualifiedDouble product = context.EvaluateAsNumeric("Vd * Im");
            Assert.Equal(1.5e-3, product.Value, 15);
            Assert.False(product.IsValid);
            Assert.False(context.EvaluateAsNumeric("-Im").IsValid);
            // Only valid operands give a valid result.
            Assert.True(context.EvaluateAsNumeric("Vd + 1").IsValid);

            // A vector is element by element and keeps each element's validity; it is not a number.
            VectorDataType scaled = (VectorDataType)context.Parse("Id * 10 - Vd").Evaluate();
            // 1 × 10 - 1.5 = 8.5, valid. The second element gives 2 × 10 - 1.5 = 18.5 and stays
            // invalid, like its source.
            Assert.Equal(8.5, scaled.Vectors[0][0].Value);
            Assert.True(scaled.Vectors[0][0].IsValid);
            Assert.Equal(18.5, scaled.Vectors[0][1].Value);
            Assert.False(scaled.Vectors[0][1].IsValid);
            // A vector has rank 1, and asking for it as a number throws.
            Assert.Equal(1, context.Parse("Id").Rank);
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Id"));
        }

        [Fact]
        public void MacroEvaluatesInContextAndSelfUseFails()
        {
            ScriptContext context = new ScriptContext();
            context.Add(new Constant("Vd", 1.5));
            // Macro bodies are evaluated where they are used, not where they are defined.
            context.Add(new FunctionMacro("Twice", "Vd * 2"));
            context.Add(new FunctionMacro("Loop", "Loop + 1"));

            // Vd * 2 + 1 = 1.5 × 2 + 1 = 4.
            Assert.Equal(4.0, context.EvaluateAsNumeric("Twice + 1").Value);
            // Adding Vd again replaces it, and the macro then sees 3.0: 3 × 2 = 6.
            context.Add(new Constant("Vd", 3.0));
            Assert.Equal(6.0, context.EvaluateAsNumeric("Twice").Value);
            // Loop refers to itself. Evaluating it throws NonNumericScriptException, and asking
            // for its rank throws UnknownRankException.
            Assert.Throws<NonNumericScriptException>(() => context.EvaluateAsNumeric("Loop"));
            Assert.Throws<UnknownRankException>(() => context.Parse("Loop").Rank);
        }

        [Fact]
        public void PackageXmlRoundTripKeepsStringsAndNumbers()
        {
            Agilent.B1500.Transport.PrimitiveTestSetup package = new Agilent.B1500.Transport.PrimitiveTestSetup("I/V Sweep");
            IParameterPack pack = package.CreateTestParameterPack();
            // The script contains quotes and the XML-special characters <, & and >, which must
            // come back unchanged.
            pack.AddParameter("Script", 0, "\"A<&>\" + Vd");
            // An empty string must still read back as a string rather than as a number.
            pack.AddParameter("Script", 1, string.Empty);
            pack.AddParameter("Number", 0, 1e-3);
            pack.AddParameter("Number", 1, double.NaN);
            pack.AddParameter("Number", 2, -0.1);
            pack.AddParameter("Flag", 0, true);

            MemoryStream stream = new MemoryStream();
            package.WriteXml(stream);
            // The stream is rewound so that ReadXml starts at the beginning of what WriteXml
            // wrote.
            stream.Position = 0;
            Agilent.B1500.Transport.PrimitiveTestSetup copy = Agilent.B1500.Transport.PrimitiveTestSetup.ReadXml(stream);
            ParameterCollection read = copy.CreateTestParameterPack().Parameters;

            Assert.Equal("I/V Sweep", copy.Name);
            // Six entries in all: two under Script, three under Number and one under Flag.
            Assert.Equal(6, read.Count);
            Assert.Equal("\"A<&>\" + Vd", read["Script", 0].Text);
            Assert.True(read["Script", 1].IsString);
            Assert.Equal(string.Empty, read["Script", 1].Text);
            Assert.Equal(1e-3, read["Number", 0].Number);
            // The NaN entry comes back as a number whose value is still NaN.
            Assert.False(read["Number", 1].IsString);
            Assert.True(double.IsNaN(read["Number", 1].Number));
            Assert.Equal(-0.1, read["Number", 2].Number);
            bool flag = false;
            // A boolean entry is read with its own GetValue overload.
            read["Flag", 0].GetValue(ref flag);
            Assert.True(flag);
        }
    }
}
