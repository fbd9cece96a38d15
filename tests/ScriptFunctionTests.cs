/*
 * Tests the two measurement functions built from scripts: I/V sweep and I/V-t sampling.
 * CreateMinimum lays out their default ports, sweep and biases from a four-SMU context, or a
 * virtual SMU1 when the context is null. Each test sets scripts, evaluates them against a context
 * of variables, and checks the evaluated values. Pack then writes the function into a parameter
 * pack, and Unpack reads it back into a fresh function, which must evaluate to the same results.
 * The SPGU pulse, output impedance, run-control and selector relay scripts are tested on their
 * own, including how they reject unknown options.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport;
using Xunit;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Tests of the two measurement functions and their SPGU and selector relay scripts.</summary>
    public class ScriptFunctionTests
    {
        /// <summary>
        /// Returns a new context rather than setting the global one, so each function gets its own.
        /// </summary>
        private static ISetupContext FourSmus()
        {
            return new SetupContext(new InstrumentConfiguration(new MainFrame("MODEL-X", true), new ModuleMap(4, 2)));
        }

        /// <summary>
        /// Vd = 1.5, Vg = 2 and State = "close". The traced values below follow from these.
        /// </summary>
        private static ScriptContext Variables()
        {
            ScriptContext context = new ScriptContext();
            context.Add(new Constant("Vd", 1.5));
            context.Add(new Constant("Vg", 2.0));
            context.Add(new Constant("State", "close"));
            return context;
        }

        private static void AssertVirtualSmu1(object unit)
        {
            SmuDescriptor smu = Assert.IsType<SmuDescriptor>(unit);
            Assert.Equal("SMU1", smu.Name);
            // With no instrument, the functions still use a unit named SMU1, marked by a virtual
            // qualifier.
            Assert.IsAssignableFrom<IVirtualSmuQualifier>(smu.Qualifier);
        }

        [Fact]
        public void IvSweepCreateMinimum_SweepsSmu1_BiasesSmu2And3_CommonSmu4_OrVirtualSmu1()
        {
            IvSweepScriptFunction f = IvSweepScriptFunction.CreateMinimum(FourSmus());

            // One port per SMU, SMU1 to SMU4 in order.
            Assert.Equal(4, f.Port.Sequence.Count);
            for (int i = 0; i < 4; i++)
                Assert.Equal("SMU" + (i + 1), f.Port.Sequence[i].ResDscr.Name);
            // The voltage sweep is the sweep in effect.
            Assert.Same(f.Sweep.Primary.VSweep, f.Sweep.Primary.Sweep);
            Assert.Equal("SMU1", f.Sweep.Primary.VSweep.SmuDscr.Name);
            // The biases are added from the fourth SMU down: SMU4 common, SMU3 and SMU2 voltage.
            Assert.Equal(3, f.Bias.Sequence.Count);
            // Index 0 is SMU4 in common mode. The loop below then expects SMU3 for i = 1 and SMU2
            // for i = 2.
            SmuIvBiasSetup common = (SmuIvBiasSetup)f.Bias.Sequence[0];
            Assert.Equal("SMU4", common.SmuDscr.Name);
            Assert.True(common.InCommonMode);
            for (int i = 1; i < 3; i++)
            {
                SmuIvBiasSetup bias = (SmuIvBiasSetup)f.Bias.Sequence[i];
                Assert.Equal("SMU" + (4 - i), bias.SmuDscr.Name);
                Assert.Same(bias.VBias, bias.Bias);
                Assert.False(bias.InCommonMode);
            }

            // With a null context there is a single virtual-SMU1 port, the sweep runs on it, and
            // there are no biases.
            IvSweepScriptFunction none = IvSweepScriptFunction.CreateMinimum(new NullSetupContext());
            Assert.Equal(1, none.Port.Sequence.Count);
            AssertVirtualSmu1(none.Port.Sequence[0].ResDscr);
            AssertVirtualSmu1(none.Sweep.Primary.VSweep.SmuDscr);
            Assert.Same(none.Sweep.Primary.VSweep, none.Sweep.Primary.Sweep);
            Assert.Equal(0, none.Bias.Sequence.Count);
        }

        [Fact]
        public void IvtSamplingCreateMinimum_SamplesVoltageBiasOnFirstSmu_OrVirtualSmu1()
        {
            // Sampling uses one port and one bias, both on SMU1. The voltage bias is active and
            // marked as sampling.
            IvtSamplingScriptFunction f = IvtSamplingScriptFunction.CreateMinimum(FourSmus());
            Assert.Equal(1, f.Port.Sequence.Count);
            Assert.Equal("SMU1", f.Port.Sequence[0].ResDscr.Name);
            Assert.Equal(1, f.Bias.Sequence.Count);
            SmuIvBiasSetup bias = (SmuIvBiasSetup)f.Bias.Sequence[0];
            Assert.Equal("SMU1", bias.SmuDscr.Name);
            Assert.Same(bias.VBias, bias.Bias);
            Assert.True(bias.VBias.Sampling);

            // A null context gives the same shape of function on a virtual SMU1.
            IvtSamplingScriptFunction none = IvtSamplingScriptFunction.CreateMinimum(new NullSetupContext());
            Assert.Equal(1, none.Port.Sequence.Count);
            AssertVirtualSmu1(none.Port.Sequence[0].ResDscr);
            SmuIvBiasSetup virtualBias = (SmuIvBiasSetup)none.Bias.Sequence[0];
            AssertVirtualSmu1(virtualBias.SmuDscr);
            Assert.True(virtualBias.VBias.Sampling);
        }

        [Fact]
        public void IvSweepFunction_EvaluatesScripts_AndUnpacksIntoNewFunctionWithSameSettings()
        {
            ISetupContext setup = FourSmus();
            IvSweepScriptFunction f = IvSweepScriptFunction.CreateMinimum(setup);
            f.Sweep.Primary.VSweep.StartScript = "-Vd";
            f.Sweep.Primary.VSweep.StopScript = "Vd*2";
            f.Sweep.Primary.VSweep.Compliance = new FullScaleQualifiedDouble(0.05);
            f.Sweep.Primary.VSweep.Locus = SweepMode.Double;
            // Bias index 2 is SMU2, following the SMU4, SMU3, SMU2 order.
            SmuVBiasScript gate = ((SmuIvBiasScript)f.Bias.Sequence[2]).VBias;
            gate.SourceScript = "Vg+0.5";
            ((SmuIvBiasScript)f.Bias.Sequence[1]).VBias.Source = new FullScaleQualifiedDouble(0.7);
            f.SelectorRelay.Enabled = true;
            f.SelectorRelay.Channel1Script = "State";
            // AddSpgu1 adds the SPGU1 channel and returns its pulse. Its peak script is Vg × 3 =
            // 6.
            AddSpgu1(f.Bias, f.Spgu).Primary.PeakScript = "Vg*3";
            // Burst is made the run mode in effect. Its count script gives Vg × 5 = 10.
            f.Spgu.RunControl.Effective = f.Spgu.RunControl.Burst;
            f.Spgu.RunControl.Burst.CountScript = "Vg*5";
            ScriptContext context = Variables();

            f.Evaluate(context);
            // -Vd = -1.5 and Vd × 2 = 3. The gate voltage is Vg + 0.5 = 2.5.
            Assert.Equal(-1.5, f.Sweep.Primary.VSweep.Start.Value);
            Assert.Equal(3.0, f.Sweep.Primary.VSweep.Stop.Value);
            Assert.Equal(2.5, gate.Source.Value);
            // The string "close" resolves to Close. This happens only because the relay is
            // enabled.
            Assert.Equal(SemiconductorRelayState.Close, f.SelectorRelay.Channel1);
            Assert.Equal(6.0, ((SpguPulseScript)f.Spgu.Pulse.Sequence[0]).Primary.Peak.Value);
            Assert.Equal(10.0, f.Spgu.RunControl.Burst.Count.Value);

            ParameterPack pack = new ParameterPack();
            f.Pack(pack);
            // g receives the same SPGU1 channel as f before unpacking. The pulse asserted
            // afterwards is this instance.
            IvSweepScriptFunction g = IvSweepScriptFunction.CreateMinimum(setup);
            SpguPulseScript pulse = AddSpgu1(g.Bias, g.Spgu);
            g.Unpack(pack, new TranslationSet(), Setup.GetTranslatorSetFrom("MODEL-X"));

            // The scripts come back as text, and the fixed values come back as numbers.
            Assert.Equal("-Vd", g.Sweep.Primary.VSweep.StartScript);
            Assert.Equal("Vd*2", g.Sweep.Primary.VSweep.StopScript);
            Assert.Equal(0.05, g.Sweep.Primary.VSweep.Compliance.Value);
            Assert.Same(SweepMode.Double, g.Sweep.Primary.VSweep.Locus);
            Assert.Equal("Vg+0.5", ((SmuIvBiasScript)g.Bias.Sequence[2]).VBias.SourceScript);
            Assert.Equal(0.7, ((SmuIvBiasScript)g.Bias.Sequence[1]).VBias.Source.Value);
            Assert.Equal("State", g.SelectorRelay.Channel1Script);
            Assert.Equal("Vg*3", pulse.Primary.PeakScript);
            Assert.Same(g.Spgu.RunControl.Burst, g.Spgu.RunControl.Effective);
            Assert.Equal("Vg*5", g.Spgu.RunControl.Burst.CountScript);
            // The ports still follow SMU1 to SMU4 after unpacking.
            for (int i = 0; i < 4; i++)
                Assert.Equal("SMU" + (i + 1), g.Port.Sequence[i].ResDscr.Name);
            // The relay is enabled on g as it was on f. A disabled relay would leave Channel1
            // Open, as the selector relay test shows.
            g.SelectorRelay.Enabled = true;
            g.Evaluate(context);
            Assert.Equal(3.0, g.Sweep.Primary.VSweep.Stop.Value);
            Assert.Equal(2.5, ((SmuIvBiasScript)g.Bias.Sequence[2]).VBias.Source.Value);
            Assert.Equal(SemiconductorRelayState.Close, g.SelectorRelay.Channel1);
            Assert.Equal(6.0, pulse.Primary.Peak.Value);
            Assert.Equal(10.0, g.Spgu.RunControl.Burst.Count.Value);
        }

        [Fact]
        public void IvtSamplingFunction_EvaluatesScripts_AndUnpacksIntoNewFunctionWithSameSettings()
        {
            ISetupContext setup = FourSmus();
            IvtSamplingScriptFunction f = IvtSamplingScriptFunction.CreateMinimum(setup);
            // Bias index 0 is the SMU1 voltage bias.
            SmuVBiasScript drain = ((SmuIvBiasScript)f.Bias.Sequence[0]).VBias;
            drain.SourceScript = "Vd";
            drain.BaseScript = "Vd-1";
            f.Sampling.IntervalScript = "Vg/100";
            ScriptContext context = Variables();

            f.Evaluate(context);
            Assert.Equal(1.5, drain.Source.Value);
            Assert.Equal(0.5, drain.Base.Value);
            // Base is Vd - 1 = 0.5. Interval is Vg / 100 = 0.02, compared to 12 decimal places
            // because the division may not be exact.
            Assert.Equal(0.02, f.Sampling.Interval.Value, 12);

            ParameterPack pack = new ParameterPack();
            f.Pack(pack);
            IvtSamplingScriptFunction g = IvtSamplingScriptFunction.CreateMinimum(setup);
            g.Unpack(pack, new TranslationSet(), Setup.GetTranslatorSetFrom("MODEL-X"));
            SmuVBiasScript copy = ((SmuIvBiasScript)g.Bias.Sequence[0]).VBias;
            Assert.Equal("Vd", copy.SourceScript);
            Assert.Equal("Vd-1", copy.BaseScript);
            Assert.Equal("Vg/100", g.Sampling.IntervalScript);
            // Evaluating the unpacked copy reproduces the same numbers from its scripts.
            g.Evaluate(context);
            Assert.Equal(0.5, copy.Base.Value);
            Assert.Equal(0.02, g.Sampling.Interval.Value, 12);
        }

        [Fact]
        public void SpguPulseScript_EvaluatesPulseTypePeakBaseAndWidthScripts()
        {
            ScriptContext context = Variables();
            // The pulse type is given as the string "3level", which resolves to ThreeLevel.
            context.Add(new Constant("Kind", "3level"));
            SpguPulseScript pulse = new SpguPulseScript(FourSmus(), SpguDescriptor.Parse("SPGU1"));
            pulse.PulseTypeScript = "Kind";
            pulse.Primary.PeakScript = "Vd*2";
            pulse.Primary.BaseScript = "-Vd/3";
            pulse.Primary.WidthScript = "Vg*1e-6";

            pulse.Evaluate(context);

            Assert.Equal(SpguPulseSetup.SpguPulseType.ThreeLevel, pulse.PulseType);
            // Vd × 2 = 3, -Vd / 3 = -0.5 and Vg × 1e-6 = 2e-6.
            Assert.Equal(3.0, pulse.Primary.Peak.Value);
            Assert.Equal(-0.5, pulse.Primary.Base.Value);
            Assert.Equal(2e-6, pulse.Primary.Width.Value, 15);
            // The scripts stay, so the next evaluation follows changed variables.
            Assert.Equal("Vd*2", pulse.Primary.PeakScript);
            Assert.Equal("Kind", pulse.PulseTypeScript);
        }

        [Fact]
        public void SpguScripts_RejectUnknownPulseTypeImpedanceAndRunMode()
        {
            ScriptContext context = new ScriptContext();
            SpguDescriptor spgu1 = SpguDescriptor.Parse("SPGU1");
            SpguPulseScript pulse = new SpguPulseScript(FourSmus(), spgu1);
            pulse.PulseTypeScript = "\"4LEVEL\"";
            SpguPulseTypeOutOfOptionsException type =
                Assert.Throws<SpguPulseTypeOutOfOptionsException>(() => pulse.Evaluate(context));
            // The message names both the rejected script text, in quotes, and the SPGU channel.
            Assert.Contains("\"4LEVEL\"", type.Message);
            Assert.Contains(spgu1.VName, type.Message);
            // The failed evaluation leaves the pulse type at TwoLevel.
            Assert.Equal(SpguPulseSetup.SpguPulseType.TwoLevel, pulse.PulseType);

            SpguOutputImpedanceScript impedance = new SpguOutputImpedanceScript(FourSmus(), spgu1);
            impedance.ImpedanceScript = "\"1MOHM\"";
            SpguOutputImpedanceModeOutOfOptionsException mode =
                Assert.Throws<SpguOutputImpedanceModeOutOfOptionsException>(() => impedance.Evaluate(context));
            Assert.Contains("\"1MOHM\"", mode.Message);
            // The impedance likewise stays Low after the failed evaluation.
            Assert.Equal(SpguOutputImpedanceSetup.OutputImpedanceMode.Low, impedance.Impedance);

            // The run type is not a script: a known name switches the mode, an unknown one keeps it.
            SpguRunControlScript run = new SpguRunControlScript();
            ParameterPack pack = new ParameterPack();
            pack.AddParameter("Measurement.Spgu.RunControl.Type", 0, "BURST");
            // Unpack reads the run type from the pack and makes Burst the mode in effect.
            run.Unpack(pack);
            Assert.Same(run.Burst, run.Effective);
            // Adding at index 0 again replaces the BURST entry with SINGLE.
            pack.AddParameter("Measurement.Spgu.RunControl.Type", 0, "SINGLE");
            run.Unpack(pack);
            Assert.Same(run.Burst, run.Effective);
        }

        [Fact]
        public void SelectorRelayScript_UnknownStateRaisesOutOfOptions_OnlyWhenEnabled()
        {
            ScriptContext context = Variables();
            context.Add(new Constant("Half", "HALF"));
            SelectorSemiconductorRelayScript relay = new SelectorSemiconductorRelayScript();
            relay.Channel1Script = "State";
            relay.Channel3Script = "Half";
            // The relay is not enabled here, so Channel1 stays Open even though State is "close",
            // and the unknown HALF on channel 3 raises nothing.
            relay.Evaluate(context);
            Assert.Equal(SemiconductorRelayState.Open, relay.Channel1);

            relay.Enabled = true;
            SelectorSemiconductorRelayOutOfOptionsException e =
                Assert.Throws<SelectorSemiconductorRelayOutOfOptionsException>(() => relay.Evaluate(context));
            // The message names the failing channel and its value in quotes.
            Assert.Contains("CH 3", e.Message);
            Assert.Contains("\"HALF\"", e.Message);
            // Channel 1 is resolved before channel 3 fails.
            Assert.Equal(SemiconductorRelayState.Close, relay.Channel1);
            // Channel 3 keeps its previous Open state.
            Assert.Equal(SemiconductorRelayState.Open, relay.Channel3);
        }

        /// <summary>
        /// Align brings the SPGU pulse list into line with the bias channels. SPGU1 is the only
        /// SPGU channel added, so its pulse is read at index 0.
        /// </summary>
        private static SpguPulseScript AddSpgu1(MultiChannelBiasScript bias, MultiChannelSpguScript spgu)
        {
            bias.Sequence.Add(SpguDescriptor.Parse("SPGU1"));
            spgu.Align(bias);
            return (SpguPulseScript)spgu.Pulse.Sequence[0];
        }
    }
}
