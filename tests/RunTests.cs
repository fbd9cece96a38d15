using System;
using System.Linq;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport.ServiceInterface;
using Xunit;
using EnableMode = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvtSamplingStopConditionScript.EnableMode;
using SweepFunc = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvSweepSmuChannelAssignment.OutputFunction;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Runs of both setups on a stand-in instrument: the named vectors and the I/V-t stop condition.</summary>
    public class RunTests
    {
        private static void FourSmus() { Setup.GlobalContext = new SetupContext(new InstrumentConfiguration(new MainFrame("MODEL-X", true), new ModuleMap(4, 2))); }
        private static double[] Values(IQualifiedDouble[] vector) { return vector.Select(v => v.Value).ToArray(); }
        private static IIvtSamplingStopConditionScript Stop(IvtSamplingTestSetup setup) { return ((IIvtSamplingTestSetup)setup).StopConditionScript; }

        // The instrument: writes at most `most` samples, value(sample, datum name) each, until the stream ends.
        private static Action<TestDataStream> Writing(int most, Func<int, string, double> value)
        {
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
            setup.Function.Sampling.Count = new FullScaleQualifiedDouble(10);
            setup.Evaluate(new ScriptContext());                               // assigns the channels: the names fill
            IIvtSamplingStopConditionScript stop = Stop(setup);
            stop.Enable = EnableMode.Enable;
            stop.Name = new Descriptor("I1");
            stop.Event = new Descriptor(eventName);
            stop.Threshold = new FullScaleQualifiedDouble(threshold);
            stop.EventCount = new FullScaleQualifiedDouble(count);
            return setup;
        }

        // Runs with I1 = values(sample); the number of samples the stream took.
        private static int Run(IvtSamplingTestSetup setup, Func<int, double> values) { return setup.Run(new ScriptContext(), Writing(100, (s, n) => values(s))).Count; }

        [Fact]
        public void IvSweepRun_PrimaryIsOneCurve_SecondaryOneValuePerCurve_OthersOneVectorPerCurve()
        {
            FourSmus();
            IvSweepTestSetup setup = new IvSweepTestSetup(Setup.GlobalContext);
            setup.Function.Sweep.Primary.VSweep.StepWidth = new FullScaleQualifiedDouble(0.1);   // 0..1: 11 points
            setup.Function.Sweep.Secondary.VSweep.StepCount = new FullScaleQualifiedDouble(3);
            ((IvSweepSmuChannelAssignment)((IvSweepChannelDefinition)((IIvSweepTestSetup)setup).ChannelDefinition)[1]).Function = SweepFunc.SecondarySweep;
            TestDataStream stream = setup.Run(new ScriptContext(),
                Writing(100, (s, name) => name == "V1" ? s : name == "V2" ? 100 + s : 1000 + s));
            Assert.Equal(33, stream.Count);
            VectorDataType primary = setup.GetNamedVector("V1"), secondary = setup.GetNamedVector("V2"), current = setup.GetNamedVector("I1");
            Assert.Equal(1, primary.Vectors.Count);
            Assert.Equal(Enumerable.Range(0, 11).Select(k => (double)k), Values(primary.Vectors[0]));
            Assert.Equal(3, secondary.Vectors.Count);
            Assert.Equal(3, current.Vectors.Count);
            for (int j = 0; j < 3; j++)
            {
                Assert.Equal(new[] { 100.0 + 11 * j }, Values(secondary.Vectors[j]));   // the first sample of each curve
                Assert.Equal(Enumerable.Range(0, 11).Select(k => 1000.0 + 11 * j + k), Values(current.Vectors[j]));
            }
        }

        [Fact]
        public void IvtSamplingRun_PadsMissingSamplesWithInvalidNaN()
        {
            FourSmus();
            IvtSamplingTestSetup setup = new IvtSamplingTestSetup(Setup.GlobalContext);
            setup.Function.Sampling.Count = new FullScaleQualifiedDouble(5);
            Assert.False(setup.Run(new ScriptContext(), Writing(3, (s, n) => s + 0.5)).Ended);
            IQualifiedDouble[] vector = setup.GetNamedVector("I1").Vectors[0];
            Assert.Equal(new[] { 0.5, 1.5, 2.5, double.NaN, double.NaN }, Values(vector));
            Assert.Equal(new[] { true, true, true, false, false }, vector.Select(v => v.IsValid));
        }

        [Fact]
        public void StopCondition_EndsRunAtFirstHit_OrRunsOutWhenDisabled()
        {
            IvtSamplingTestSetup setup = Sampling("Val > Th", 2.5);
            TestDataStream stream = setup.Run(new ScriptContext(), Writing(100, (s, n) => s));
            Assert.True(stream.Stopped);
            Assert.Equal(new[] { 0.0, 1, 2, 3, double.NaN }, Values(setup.GetNamedVector("I1").Vectors[0]).Take(5));   // 3 > 2.5

            Stop(setup).Enable = EnableMode.Disable;
            Assert.Equal(10, Run(setup, s => s));
        }

        [Fact]
        public void StopCondition_EachEventKindComparesAsNamed()
        {
            Assert.Equal(4, Run(Sampling("Val < Th", -2.5), s => -s));           // -3 < -2.5
            Assert.Equal(4, Run(Sampling("|Val| > |Th|", 2.5), s => -s));        // |-3| > 2.5, though -3 < 2.5
            Assert.Equal(5, Run(Sampling("|Val| < |Th|", -1.5), s => 5 - s));    // |1| < 1.5, though 1 > -1.5
        }

        [Fact]
        public void StopCondition_EventCountNeedsThatManyHits_ButNaNEndsAtOnce()
        {
            Func<int, double> everyOther = s => s % 2 == 1 ? 3.0 : 0.0;        // hits at 1, 3, 5 ...
            Assert.Equal(2, Run(Sampling("Val > Th", 2.5), everyOther));
            Assert.Equal(4, Run(Sampling("Val > Th", 2.5, 2), everyOther));
            Assert.Equal(3, Run(Sampling("Val > Th", 2.5, 2), s => s == 2 ? double.NaN : 0.0));
        }

        [Fact]
        public void StopCondition_EnableDelaySkipsTheSamplesBeforeIt()
        {
            IvtSamplingTestSetup setup = Sampling("Val > Th", 2.5);
            Stop(setup).EnableDelay = new FullScaleQualifiedDouble(0.005);     // the samples at 0, 2 and 4 ms are skipped
            Assert.Equal(4, Run(setup, s => 10.0));                              // the hit at 6 ms
        }

        [Fact]
        public void StopCondition_UnknownNameEventOrEnable_RaiseOutOfOptions()
        {
            IvtSamplingTestSetup setup = Sampling("Val > Th", 0.0);
            IIvtSamplingStopConditionScript stop = Stop(setup);
            Assert.Throws<IvtSamplingStopConditionNameOutOfOptionsException>(() => stop.Name = new Descriptor("I9"));
            Assert.Throws<IvtSamplingStopConditionEventOutOfOptionsException>(() => stop.Event = new Descriptor("Val = Th"));
            Assert.Throws<IvtSamplingStopConditionEnableModeOutOfOptionsException>(() => stop.Enable = new Descriptor("ON"));

            stop.NameScript = "\"I9\"";
            Assert.Throws<IvtSamplingStopConditionNameOutOfOptionsException>(() => setup.Evaluate(new ScriptContext()));
            stop.Name = new Descriptor("I1");
            stop.EventScript = "\"Val = Th\"";
            Assert.Throws<IvtSamplingStopConditionEventOutOfOptionsException>(() => setup.Evaluate(new ScriptContext()));
        }
    }
}
