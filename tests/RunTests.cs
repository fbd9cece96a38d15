/*
 * Runs both primitive setups against synthetic samples and checks what they record: an I/V sweep
 * rebuilt from an exported and edited package, and I/V-t sampling with its stop condition.
 * FourSmus sets the static Setup.GlobalContext, which each setup reads when it is created, so it
 * has to be called before any constructor. Writing turns a function of sample index and datum name
 * into the stream's samples, and Sampling builds a ten-sample setup whose stop condition watches
 * I1. The assertions read back either the named vectors or how many samples the stream accepted
 * before it ended the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport.ServiceInterface;
using Xunit;
using EnableMode = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvtSamplingStopConditionScript.EnableMode;
using Package = Agilent.B1500.Transport.PrimitiveTestSetup;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Runs of both setups on a stand-in instrument: the named vectors and the I/V-t stop condition.</summary>
    public class RunTests
    {
        /// <summary>
        /// Replaces the shared static context. Setups created after this call see a configuration
        /// that the tests treat as SMU1 to SMU4.
        /// </summary>
        private static void FourSmus() { Setup.GlobalContext = new SetupContext(new InstrumentConfiguration(new MainFrame("MODEL-X", true), new ModuleMap(4, 2))); }
        /// <summary>
        /// Keeps only the numbers so that arrays can be compared with Assert.Equal. Validity is
        /// checked on its own where it matters.
        /// </summary>
        private static double[] Values(IQualifiedDouble[] vector) { return vector.Select(v => v.Value).ToArray(); }
        /// <summary>
        /// StopConditionScript is reached through the IIvtSamplingTestSetup interface, so the setup
        /// is cast to it.
        /// </summary>
        private static IIvtSamplingStopConditionScript Stop(IvtSamplingTestSetup setup) { return ((IIvtSamplingTestSetup)setup).StopConditionScript; }
        /// <summary>
        /// Single throws when no vector or more than one vector has the name, so a datum that was
        /// not recorded fails the test right here.
        /// </summary>
        private static VectorDataType Named(PrimitiveTestSetup setup, string name) { return setup.NamedVectors.Single(pair => pair.Key.Name == name).Value; }

        // The instrument: writes `most` samples, value(sample, datum name) each, unless the stream stops first.
        private static Action<TestDataStream> Writing(int most, Func<int, string, double> value)
        {
            // The for loop has an empty body; all the work is in its condition. Because &&
            // short-circuits, Write is called only while s < most, and a false return from Write
            // ends the loop early. Each sample holds one value per datum, in the order of
            // stream.Data. For example, most = 3 writes samples 0, 1 and 2 unless the stream
            // refuses one of them first.
            return stream =>
            {
                for (int s = 0; s < most && stream.Write(Enumerable.Range(0, stream.Data.Count)
                         .Select(c => (IQualifiedDouble)new FullScaleQualifiedDouble(value(s, stream.Data[c].Name))).ToArray()); s++) { }
            };
        }

        // A 10-sample I/V-t setup (SMU1 forces V and measures I1, a sample each 2 ms) stopping on an I1 event.
        private static IvtSamplingTestSetup Sampling(string eventName, double threshold, int count = 1)
        {
            FourSmus();
            IvtSamplingTestSetup setup = new IvtSamplingTestSetup(Setup.GlobalContext);
            // Ten samples, one every 2 ms, which gives the stop-condition traces their times of 0,
            // 2, 4 ... 18 ms.
            setup.Function.Sampling.Count = new FullScaleQualifiedDouble(10);
            setup.Evaluate(new ScriptContext());                               // assigns the channels: the names fill
            // The stop condition is configured only after Evaluate. Its setters check their values
            // against the available options and throw on an unknown one, as the out-of-options
            // test shows.
            IIvtSamplingStopConditionScript stop = Stop(setup);
            stop.Enable = EnableMode.Enable;
            stop.Name = new Descriptor("I1");
            stop.Event = new Descriptor(eventName);
            stop.Threshold = new FullScaleQualifiedDouble(threshold);
            // The number of hits needed to end the run. Callers leave it at 1 unless they are
            // testing repeated hits.
            stop.EventCount = new FullScaleQualifiedDouble(count);
            return setup;
        }

        // Runs the 10 samples with I1 = values(sample); the number of samples the stream took.
        private static int Run(IvtSamplingTestSetup setup, Func<int, double> values) { return setup.Run(new ScriptContext(), Writing(10, (s, n) => values(s))).CreateChunk().DataSamples.Length; }

        /// <summary>
        /// The default sweep is exported, its package is edited, and a new setup is built from it.
        /// SMU2 becomes the secondary sweep, the primary step of 0.1 gives 11 points, and the
        /// secondary count comes from the variable N.
        /// </summary>
        [Fact]
        public void IvSweepRun_OfImportedPackage_PrimaryIsOneCurve_SecondaryOneValuePerCurve_OthersOneVectorPerCurve()
        {
            FourSmus();
            IvSweepTestProvider provider = new IvSweepTestProvider();
            Package package;
            // Export fills the package that the parameter edits below modify before
            // CreateSetup(package) reads it back.
            provider.CreateSetup().Export(out package);
            package.CreateTestParameterPack().AddParameter("Channel.Func", 1, "VAR2");            // SMU2 steps
            package.CreateTestParameterPack().AddParameter("Measurement.Primary.Step", 0, 0.1);  // 0..1: 11 points
            package.CreateTestParameterPack().AddParameter("Measurement.Secondary.Count", 0, "N");
            PrimitiveTestSetup setup = provider.CreateSetup(package);
            ScriptContext variables = new ScriptContext();
            // N = 3 curves of 11 points each, which is why 33 samples are written.
            variables.Add(new Constant("N", 3.0));
            // V1 = s, V2 = 100 + s and I1 = 1000 + s for samples 0 to 32. SampleCount is asserted
            // to be 11, one curve's length, even though 33 samples are written.
            Assert.Equal(11, setup.Run(variables, Writing(33, (s, name) => name == "V1" ? s : name == "V2" ? 100 + s : 1000 + s)).SampleCount);
            VectorDataType primary = Named(setup, "V1"), secondary = Named(setup, "V2"), current = Named(setup, "I1");
            Assert.Equal(1, primary.Vectors.Count);
            // The primary sweep is stored once, taken from the first curve: V1 over samples 0 to
            // 10.
            Assert.Equal(Enumerable.Range(0, 11).Select(k => (double)k), Values(primary.Vectors[0]));
            Assert.Equal(3, secondary.Vectors.Count);
            Assert.Equal(3, current.Vectors.Count);
            for (int j = 0; j < 3; j++)
            {
                // Curve j begins at sample 11j, so for j = 2 the secondary value is 100 + 22 =
                // 122.
                Assert.Equal(new[] { 100.0 + 11 * j }, Values(secondary.Vectors[j]));   // the first sample of each curve
                // Curve j spans samples 11j to 11j + 10. For j = 1 that gives I1 = 1011 through
                // 1021.
                Assert.Equal(Enumerable.Range(0, 11).Select(k => 1000.0 + 11 * j + k), Values(current.Vectors[j]));
            }
        }

        /// <summary>
        /// Five samples are asked for but only three are written, so the I1 vector still has five
        /// entries.
        /// </summary>
        [Fact]
        public void IvtSamplingRun_PadsMissingSamplesWithInvalidNaN()
        {
            FourSmus();
            IvtSamplingTestSetup setup = new IvtSamplingTestSetup(Setup.GlobalContext);
            setup.Function.Sampling.Count = new FullScaleQualifiedDouble(5);
            setup.Run(new ScriptContext(), Writing(3, (s, n) => s + 0.5));
            IQualifiedDouble[] vector = Named(setup, "I1").Vectors[0];
            // Samples 0, 1 and 2 carry s + 0.5. The two missing samples are filled with NaN and
            // marked invalid.
            Assert.Equal(new[] { 0.5, 1.5, 2.5, double.NaN, double.NaN }, Values(vector));
            Assert.Equal(new[] { true, true, true, false, false }, vector.Select(v => v.IsValid));
        }

        [Fact]
        public void StopCondition_EndsRunAtTheEventCountsHit_OrAtOnceOnNaN_OrRunsOutWhenDisabled()
        {
            Func<int, double> everyOther = s => s % 2 == 1 ? 3.0 : 0.0;        // hits at 1, 3, 5 ...
            // The threshold is 2.5 and two hits are needed. Hits fall on samples 1 and 3, so the
            // stream takes samples 0 to 3, which is 4 samples.
            IvtSamplingTestSetup setup = Sampling("Val > Th", 2.5, 2);
            Assert.Equal(4, Run(setup, everyOther));
            // After the stop, the remaining entries are padded with NaN, as in the padding test.
            Assert.Equal(new[] { 0.0, 3, 0, 3, double.NaN }, Values(Named(setup, "I1").Vectors[0]).Take(5));
            // No value exceeds 2.5, yet the NaN at sample 2 ends the run after samples 0, 1 and 2.
            // The NaN sample itself is counted.
            Assert.Equal(3, Run(setup, s => s == 2 ? double.NaN : 0.0));

            Stop(setup).Enable = EnableMode.Disable;
            // With the stop condition disabled, the same hits no longer end the run, and all 10
            // samples are taken.
            Assert.Equal(10, Run(setup, everyOther));
        }

        /// <summary>
        /// Each case stops at its first hit: -s first goes below -2.5 at sample 3, |-s| first
        /// exceeds 2.5 at sample 3, and 5 - s first has an absolute value below 1.5 at sample 4.
        /// The counts are therefore 4, 4 and 5.
        /// </summary>
        [Fact]
        public void StopCondition_EachEventKindComparesAsNamed()
        {
            Assert.Equal(4, Run(Sampling("Val < Th", -2.5), s => -s));           // -3 < -2.5
            Assert.Equal(4, Run(Sampling("|Val| > |Th|", 2.5), s => -s));        // |-3| > 2.5, though -3 < 2.5
            Assert.Equal(5, Run(Sampling("|Val| < |Th|", -1.5), s => 5 - s));    // |1| < 1.5, though 1 > -1.5
        }

        [Fact]
        public void StopCondition_EnableDelaySkipsTheSamplesBeforeIt()
        {
            // Every sample is 10, so every sample past the delay is a hit. Sample k falls at 2k
            // ms: a 5 ms delay first counts sample 3 (6 ms), a 4 ms delay counts sample 2, a delay
            // of 0 or NaN counts sample 0, and a 1 s delay falls after the last sample at 18 ms,
            // so all 10 run.
            IvtSamplingTestSetup setup = Sampling("Val > Th", 2.5);
            // Samples each 2 ms: the first hit counted is the first sample at or after the delay.
            foreach (KeyValuePair<double, int> delay in new Dictionary<double, int> { { 0.005, 4 }, { 0.004, 3 }, { 0.0, 1 }, { double.NaN, 1 }, { 1.0, 10 } })
            {
                Stop(setup).EnableDelay = new FullScaleQualifiedDouble(delay.Key);
                Assert.Equal(delay.Value, Run(setup, s => 10.0));
            }
        }

        /// <summary>
        /// EnableScript and NameScript are evaluated from the context rather than set as
        /// descriptors.
        /// </summary>
        [Fact]
        public void StopCondition_ScriptsDecideEnableAndMonitoredDatum()
        {
            FourSmus();
            IvtSamplingTestSetup setup = new IvtSamplingTestSetup(Setup.GlobalContext);
            IvtSamplingStopConditionScript stop = (IvtSamplingStopConditionScript)Stop(setup);
            ScriptContext context = new ScriptContext();
            // E evaluates to the string DISABLE and M to the name I1.
            context.Add(new Constant("E", "DISABLE"));
            context.Add(new Constant("M", "I1"));
            stop.EnableScript = "E";
            setup.Evaluate(context);                       // disabled: no monitored name is asked for

            // A quoted literal evaluates to ENABLE without needing a variable.
            stop.EnableScript = "\"ENABLE\"";
            stop.NameScript = "M";
            setup.Evaluate(context);
            DatumDescriptorSet data = new DatumDescriptorSet();
            // CollectData adds the datum being monitored. Single confirms that exactly one datum,
            // I1, is added.
            stop.CollectData(data);
            Assert.Equal("I1", data.Single().Name);
        }

        [Fact]
        public void StopCondition_UnknownNameEventOrEnable_RaiseOutOfOptions()
        {
            IvtSamplingTestSetup setup = Sampling("Val > Th", 0.0);
            IIvtSamplingStopConditionScript stop = Stop(setup);
            // The setters reject these values immediately, before any evaluation happens.
            Assert.Throws<IvtSamplingStopConditionNameOutOfOptionsException>(() => stop.Name = new Descriptor("I9"));
            Assert.Throws<IvtSamplingStopConditionEventOutOfOptionsException>(() => stop.Event = new Descriptor("Val = Th"));
            Assert.Throws<IvtSamplingStopConditionEnableModeOutOfOptionsException>(() => stop.Enable = new Descriptor("ON"));

            // The script versions of the same values fail only when Evaluate runs them.
            stop.NameScript = "\"I9\"";
            Assert.Throws<IvtSamplingStopConditionNameOutOfOptionsException>(() => setup.Evaluate(new ScriptContext()));
            // The name is reset to a valid one so that the next Evaluate fails on the event script
            // rather than on the name.
            stop.Name = new Descriptor("I1");
            stop.EventScript = "\"Val = Th\"";
            Assert.Throws<IvtSamplingStopConditionEventOutOfOptionsException>(() => setup.Evaluate(new ScriptContext()));
        }
    }
}
