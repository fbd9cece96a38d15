// STAND-IN for the host application (the analyzer's measurement software, not available here).
// It does the host's part and no more: sets the instrument configuration, creates the test
// providers, writes a new setup's package file, or imports a package file, evaluates it with
// NAME=VALUE variables, runs it on the instrument stand-in (Instrument.cs) and prints the vectors.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;

namespace Stubs
{
    public static class Host
    {
        const string Usage =
            "usage: Host.exe [--model NAME] [--smus N] [--spgus N] new sweep|sampling FILE\n" +
            "       Host.exe [--model NAME] [--smus N] [--spgus N] run FILE [NAME=VALUE ...]\n" +
            "  VALUE: a number, or a \"quoted string\" (a string constant)";

        public static int Main(string[] args)
        {
            string model = "B1500A";
            int smus = 4, spgus = 1, at = 0;
            try
            {
                for (; at + 1 < args.Length && args[at].StartsWith("--"); at += 2)
                {
                    if (args[at] == "--model") model = args[at + 1];
                    else if (args[at] == "--smus") smus = int.Parse(args[at + 1]);
                    else if (args[at] == "--spgus") spgus = int.Parse(args[at + 1]);
                    else return Fail();
                }
            }
            catch (FormatException) { return Fail(); }
            int rest = args.Length - at;
            bool isNew = rest == 3 && args[at] == "new" && (args[at + 1] == "sweep" || args[at + 1] == "sampling");
            bool isRun = rest >= 2 && args[at] == "run";
            if (!isNew && !isRun) return Fail();

            try
            {
                InstrumentConfiguration configuration = new InstrumentConfiguration(
                    new MainFrame(model, true), new ModuleMap(smus, spgus));
                Setup.GlobalContext = new SetupContext(configuration);
                PrimitiveTestProvider[] providers = { new IvSweepTestProvider(), new IvtSamplingTestProvider() };

                if (isNew)
                {
                    PrimitiveTestProvider provider = providers[args[at + 1] == "sweep" ? 0 : 1];
                    PrimitiveTestSetup setup = provider.CreateSetup();
                    using (FileStream stream = File.Create(args[at + 2]))
                        setup.Save(stream);
                    Console.WriteLine("{0}: new {1} setup written", args[at + 2], provider.Profile.Name);
                    return 0;
                }

                ScriptContext context = new ScriptContext();
                ResourceDescriptorSet units = configuration.Map.GetResourceDescriptors();
                for (int i = 0; i < units.Count; i++)
                    context.Add(new Constant(units[i].ToString(), units[i]));
                for (int i = at + 2; i < args.Length; i++)
                    context.Add(ParseVariable(args[i]));

                Agilent.B1500.Transport.PrimitiveTestSetup package;
                using (FileStream stream = File.OpenRead(args[at + 1]))
                    package = Agilent.B1500.Transport.PrimitiveTestSetup.ReadXml(stream);
                PrimitiveTestSetup imported = null;
                foreach (PrimitiveTestProvider provider in providers)
                    if (imported == null)
                        imported = provider.CreateSetup(package);
                if (imported == null)
                    throw new InvalidDataException("No test type accepts the package \"" + package.Name + "\".");

                Instrument instrument = new Instrument(imported);
                imported.Run(context, instrument.Fill);
                Console.WriteLine("{0}: {1} samples", package.Name, instrument.Written);
                foreach (KeyValuePair<DatumDescriptor, VectorDataType> pair in imported.NamedVectors)
                    for (int v = 0; v < pair.Value.Vectors.Count; v++)
                        Console.WriteLine("{0}{1}: {2}", pair.Key.Name,
                            pair.Value.Vectors.Count > 1 ? "[" + v + "]" : "", Format(pair.Value.Vectors[v]));
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: {0}: {1}", e.GetType().Name, e.Message);
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                    Console.Error.WriteLine("  caused by {0}: {1}", inner.GetType().Name, inner.Message);
                return 1;
            }
        }

        static Constant ParseVariable(string text)
        {
            int eq = text.IndexOf('=');
            if (eq <= 0)
                throw new ArgumentException("Not a NAME=VALUE variable: " + text);
            string name = text.Substring(0, eq), value = text.Substring(eq + 1);
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                return new Constant(name, value.Substring(1, value.Length - 2));
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new ArgumentException("Not a number or a \"quoted string\": " + text);
            return new Constant(name, number);
        }

        static string Format(IQualifiedDouble[] vector)
        {
            string[] texts = new string[vector.Length];
            for (int i = 0; i < vector.Length; i++)
                texts[i] = vector[i] == null || !vector[i].IsValid ? "invalid"
                    : vector[i].Value.ToString("G6", CultureInfo.InvariantCulture);
            return string.Join(" ", texts);
        }

        static int Fail()
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
    }
}
