/*
 * Exercises the script classes for SMU bias, sweep, monitor, sampling, pulse and ADC settings by
 * setting script text, evaluating it against a ScriptContext of named constants, and checking the
 * values that result. Each test builds its own script objects and context through two small
 * helpers, so no state is shared between tests. The checks cover which values stay scripted and
 * which get derived, how step and sample counts follow from start, stop and width, and the limits
 * that raise SetupException. They also cover how unknown mode names raise their own out-of-options
 * exceptions and how packed numbers beyond a limit come back as script text.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport;
using Xunit;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Tests of the SMU, sampling and ADC script classes: evaluation, packing and the rules they rest on.</summary>
    public class SmuScriptTests
    {
        /// <summary>
        /// Builds a fresh context holding the given constants, so a script such as "Vd * 2" can
        /// resolve its names; with no arguments the context has no constants.
        /// </summary>
        private static ScriptContext Context(params Constant[] constants)
        {
            ScriptContext context = new ScriptContext();
            foreach (Constant constant in constants)
                context.Add(constant);
            return context;
        }

        /// <summary>
        /// Wraps a plain number as a fixed sweep value, which replaces any script set before for
        /// that setting.
        /// </summary>
        private static FullScaleQualifiedDouble Q(double value)
        {
            return new FullScaleQualifiedDouble(value);
        }

        [Fact]
        public void BiasSourceScript_EvaluatesToVariable_AndIsLeftAloneInCommonMode()
        {
            SmuIvBiasScript bias = new SmuIvBiasScript();
            // Selects the voltage bias as the active one, so evaluation fills VBias rather than
            // the current bias.
            bias.Bias = bias.VBias;
            bias.VBias.SourceScript = "Vd * 2";
            bias.VBias.ComplianceScript = "Ic";

            // With Vd = 1.5 the source evaluates to 3.0 and the compliance takes Ic directly,
            // while the script text itself is kept.
            bias.Evaluate(Context(new Constant("Vd", 1.5), new Constant("Ic", 0.02)));
            Assert.Equal(3.0, bias.VBias.Source.Value);
            Assert.Equal(0.02, bias.VBias.Compliance.Value);
            Assert.Equal("Vd * 2", bias.VBias.SourceScript);

            // The common-mode SMU is the ground: its scripts are not evaluated, even bad ones.
            bias.InCommonMode = true;
            // Ic is not a number here, so evaluating it would fail; passing shows the scripts were
            // skipped and the earlier values 3.0 and 0.02 remain.
            bias.Evaluate(Context(new Constant("Vd", 7.0), new Constant("Ic", "not a number")));
            Assert.True(bias.VBias.InCommonMode);
            Assert.Equal(3.0, bias.VBias.Source.Value);
            Assert.Equal(0.02, bias.VBias.Compliance.Value);
        }

        [Fact]
        public void UnknownModeScripts_RaiseTheirOutOfOptionsExceptions()
        {
            SmuIMonitorScript monitor = new SmuIMonitorScript();
            monitor.RangingModeScript = "R";
            // The ranging mode stays Auto after the throw, so a failed evaluation does not replace
            // the mode held before.
            Assert.Throws<SmuImRangingModeOutOfOptionsException>(() => monitor.Evaluate(Context(new Constant("R", "SOMETIMES"))));
            Assert.Same(SmuRanging.Mode.Auto, monitor.RangingMode);

            SmuSamplingScript sampling = new SmuSamplingScript();
            // A quoted literal is a string constant, so no context entry is needed for the unknown
            // scale name to reach the mode check.
            sampling.ScaleScript = "\"LOG7\"";
            Assert.Throws<SmuSamplingModeOutOfOptionsException>(() => sampling.Evaluate(Context()));

            AdcScript adc = new AdcScript();
            adc.HrAdc.ModeScript = "\"FAST\"";
            Assert.Throws<HrAdcIntegModeOutOfOptionsException>(() => adc.Evaluate(Context()));
        }

        [Fact]
        public void PrimarySweep_DerivesStepCountAndSampleCountFromEvaluatedScripts()
        {
            PrimaryIvSweepScript primary = new PrimaryIvSweepScript();
            SmuPrimaryVSweepScript sweep = primary.VSweep;
            sweep.StartScript = "-Vmax";
            sweep.StopScript = "Vmax";
            sweep.StepWidthScript = "Vmax / 4";

            // With Vmax = 2 the sweep runs from -2 to 2 in steps of 0.5; StepCount is not set from
            // these and stays invalid.
            primary.Evaluate(Context(new Constant("Vmax", 2.0)));
            Assert.Equal(0.5, sweep.StepWidth.Value);
            Assert.Equal("Vmax / 4", sweep.StepWidthScript);
            Assert.False(sweep.StepCount.IsValid); // still scripted
            Assert.Equal(9, sweep.SampleCount);    // |2 - (-2)| / 0.5 + 1

            sweep.Locus = SweepMode.Double;
            // A double sweep runs out and back, so the 9 points become 18 samples.
            Assert.Equal(18, sweep.SampleCount);

            // In a 25-per-decade log sweep the step count follows from the decades between start
            // and stop, not from the step width of 0.5.
            sweep.Scale = SweepScale.Log25;
            sweep.Start = Q(1.0);
            sweep.Stop = Q(100.0);
            sweep.StepWidth = Q(0.5);
            Assert.Equal(51.0, sweep.StepCount.Value); // 2 decades * 25 + 1
            // The double locus set above still applies, so 51 steps give 102 samples.
            Assert.Equal(102, sweep.SampleCount);
        }

        [Fact]
        public void EvaluatedValuesBeyondTheirLimits_RaiseSetupException()
        {
            // One constant of 250 drives every case below; each script scales it past a different
            // limit.
            ScriptContext context = Context(new Constant("X", 250.0));

            SmuVBiasScript bias = new SmuVBiasScript();
            bias.SourceScript = "X"; // beyond +-200 V
            Assert.Throws<SetupException>(() => bias.Evaluate(context));

            SmuPrimaryVSweepScript primary = new SmuPrimaryVSweepScript();
            primary.StepWidthScript = "X * 2"; // beyond +-400 V
            Assert.Throws<SetupException>(() => primary.Evaluate(context));
            // Clearing the step-width script first keeps its error out of the way, so the next
            // throw comes from the power compliance alone.
            primary.StepWidthScript = null;
            primary.PowerComplianceScript = "X / 10"; // beyond 20 W
            Assert.Throws<SetupException>(() => primary.Evaluate(context));

            SmuSecondaryVSweepScript secondary = new SmuSecondaryVSweepScript();
            secondary.StepCountScript = "X"; // beyond 128 steps
            Assert.Throws<SetupException>(() => secondary.Evaluate(context));

            SmuSamplingScript sampling = new SmuSamplingScript();
            sampling.IntervalScript = "X / 1e7"; // 25 us, under 0.1 ms
            Assert.Throws<SetupException>(() => sampling.Evaluate(context));
        }

        [Fact]
        public void PowerComplianceNumberText_ClearsTheScript_AndPackedNumbersBeyondTheLimitsLoadAsScripts()
        {
            // Text that is a number, or OFF, is a fixed value and replaces the script set before.
            SmuPrimaryVSweepScript primary = new SmuPrimaryVSweepScript();
            primary.PowerComplianceScript = "P";
            // Numeric text replaces the script "P" and turns power compliance on, as
            // PowerCompliant shows.
            primary.PowerComplianceScript = "2";
            Assert.Null(primary.PowerComplianceScript);
            Assert.True(primary.PowerCompliant);
            SmuSecondaryISweepScript secondary = new SmuSecondaryISweepScript();
            secondary.PowerComplianceScript = "P";
            secondary.PowerComplianceScript = "OFF";
            Assert.Null(secondary.PowerComplianceScript);

            // A packed number that the setup refuses loads as a script and fails when evaluated.
            IParameterPack pack = new Agilent.B1500.Transport.PrimitiveTestSetup("I/V Sweep").CreateTestParameterPack();
            pack.AddParameter("Measurement.Primary.PowerCompliance", 0, 25.0);   // beyond 20 W
            pack.AddParameter("Measurement.Secondary.PowerCompliance", 0, 25.0);
            pack.AddParameter("Measurement.Pulse.Base", 0, 1000.0);              // beyond 200 V
            SmuPrimaryISweepScript primaryI = new SmuPrimaryISweepScript();
            primaryI.Unpack(pack);
            // 25 W is over the 20 W limit, so it comes back as the script "25" rather than failing
            // at unpack.
            Assert.Equal("25", primaryI.PowerComplianceScript);
            SmuSecondaryVSweepScript secondaryV = new SmuSecondaryVSweepScript();
            secondaryV.Unpack(pack);
            Assert.Equal("25", secondaryV.PowerComplianceScript);
            SmuVPulseScript pulse = new SmuVPulseScript();
            pulse.Unpack(pack);
            Assert.Equal("1000", pulse.PulseBaseScript);
            // The 1000 V base is only checked when the script is evaluated, where it exceeds 200
            // V.
            Assert.Throws<SetupException>(() => pulse.Evaluate(Context()));
        }

        [Fact]
        public void SecondarySweep_StopFollowsStartWidthAndCount_AndRefusesAStopBeyondTheLimit()
        {
            SecondaryIvSweepScript secondary = new SecondaryIvSweepScript();
            secondary.Sweep.Enabled = true;
            SmuSecondaryVSweepScript sweep = secondary.VSweep;
            sweep.StartScript = "V0";
            sweep.StepWidthScript = "dV";
            sweep.StepCountScript = "N";

            // The step count script gives 4.6; Count holds 5, so the evaluated count is rounded to
            // the nearest whole number.
            secondary.Evaluate(Context(new Constant("V0", 1.0), new Constant("dV", 0.5), new Constant("N", 4.6)));
            Assert.Equal(1.0, sweep.Start.Value);
            Assert.Equal(0.5, sweep.StepWidth.Value);
            Assert.Equal(5, sweep.Count);         // 4.6 rounded
            Assert.False(sweep.Stop.IsValid);     // still scripted

            // With start, count and width fixed, the stop value is derived instead of scripted.
            sweep.Start = Q(1.0);
            sweep.StepCount = Q(5.0);
            sweep.StepWidth = Q(0.5);
            Assert.Equal(3.0, sweep.Stop.Value);  // 1 + 0.5 * (5 - 1)

            // 150 + 20 * 4 = 230 V is beyond 200 V; the old step stays.
            sweep.Start = Q(150.0);
            // The step width is checked against the derived stop as it is set; the throw leaves
            // width 0.5, so the stop becomes 150 + 0.5 * 4 = 152.
            Assert.Throws<SetupException>(() => sweep.StepWidth = Q(20.0));
            Assert.Equal(0.5, sweep.StepWidth.Value);
            Assert.Equal(152.0, sweep.Stop.Value);
        }

        [Fact]
        public void AdcModeScript_SelectsTheModeAndCarriesTheCoefficientScriptOver()
        {
            AdcScript adc = new AdcScript();
            adc.HrAdc.ModeScript = "M";
            adc.HrAdc.Auto.CoeffScript = "K";

            // The lower-case "plc" still selects the PLC mode, and K = 5 fills that mode's
            // coefficient.
            adc.Evaluate(Context(new Constant("M", "plc"), new Constant("K", 5.0)));
            Assert.Same(HrAdcIntegTimeSetup.IntegrationMode.Plc, adc.HrAdc.Mode);
            // The coefficient script set on the Auto mode is now found on the Plc mode, so
            // switching mode keeps the coefficient script.
            Assert.Equal("K", adc.HrAdc.Plc.CoeffScript);
            Assert.Equal(5.0, adc.HrAdc.Plc.Coeff.Value);
            Assert.Equal("M", adc.HrAdc.ModeScript);
        }

    }
}
