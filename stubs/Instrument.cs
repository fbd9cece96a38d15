// STAND-IN for the instrument (the parameter analyzer, not available here). It fills the run's
// data stream with samples computed from the evaluated setup: the forced values of the sweep,
// bias or sampled-bias settings, and the measured ones of a fixed resistor R from each channel to
// ground as the device under test (I = V/R of a forced V, V = I*R of a forced I), one curve of
// the stream's sample count per secondary step (one curve for I/V-t), until the curves are done
// or the stream's stop condition fires.
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport.ServiceInterface;

namespace Stubs
{
    public class Instrument
    {
        public const double R = 1e3;    // the resistor under test, in ohms

        struct Force { public bool IsV; public double Value; }

        readonly IvSweepTestSetup sweep;
        readonly IvtSamplingTestSetup sampling;
        // The sample being made: what each unit forces, and every SMU descriptor that names data.
        readonly Dictionary<string, Force> forces = new Dictionary<string, Force>();
        readonly List<SmuDescriptor> units = new List<SmuDescriptor>();

        public Instrument(PrimitiveTestSetup setup)
        {
            sweep = setup as IvSweepTestSetup;
            sampling = setup as IvtSamplingTestSetup;
            if (sweep == null && sampling == null)
                throw new ArgumentException("Not a setup that this instrument runs: " + setup.GetType().Name);
        }

        /// <summary>The number of samples written by the last Fill.</summary>
        public int Written { get; private set; }

        /// <summary>Writes the curves' samples (one value per datum, in the stream's order) until they are done or the stream stops.</summary>
        public void Fill(TestDataStream stream)
        {
            MultiChannelSmuMonitorSetup monitor = sweep != null ? (MultiChannelSmuMonitorSetup)sweep.Function.Monitor
                                                                : sampling.Function.Monitor;
            string indexName = sweep != null ? sweep.Function.Sweep.IndexName : sampling.Function.Sampling.IndexName;
            SmuSecondarySweepSetup secondary = sweep != null ? sweep.Function.Sweep.Secondary.Sweep : null;
            int samples = stream.SampleCount * (secondary != null && secondary.Enabled ? secondary.Count : 1);
            bool more = true;
            for (Written = 0; more && Written < samples; Written++)
            {
                int n = Written;
                forces.Clear();
                units.Clear();
                double time = sweep != null ? ForceSweep(n) : ForceSampling(n);
                for (int i = 0; i < monitor.Sequence.Count; i++)
                {
                    SmuIvMonitorSetup m = monitor.Sequence[i] as SmuIvMonitorSetup;
                    if (m != null) units.Add(m.SmuDscr);
                }

                IQualifiedDouble[] sample = new IQualifiedDouble[stream.Data.Count];
                for (int d = 0; d < sample.Length; d++)
                {
                    string name = stream.Data[d].Name;
                    double value = name == monitor.TimeStampName ? time : name == indexName ? n + 1 : double.NaN;
                    SmuDescriptor unit = units.FirstOrDefault(u => u.VName == name || u.IName == name);
                    if (unit != null && double.IsNaN(value))
                    {
                        Force force;
                        if (!forces.TryGetValue(unit.Name, out force))
                            force = new Force { IsV = true, Value = 0.0 };    // an unforced channel stays at 0 V
                        bool wantV = unit.VName == name;
                        value = force.IsV == wantV ? force.Value : wantV ? force.Value * R : force.Value / R;
                    }
                    sample[d] = double.IsNaN(value)     // a datum of no SMU (e.g. an SPGU's) is not measured
                        ? new FullScaleQualifiedDouble(value, new InvalidValidityQualifier())
                        : new FullScaleQualifiedDouble(value);
                }
                more = stream.Write(sample);
            }
        }

        /// <summary>Sample n of an I/V sweep: primary point n % points on secondary step n / points; returns its time.</summary>
        double ForceSweep(int n)
        {
            IvSweepScriptFunction f = sweep.Function;
            SmuPrimarySweepSetup primary = f.Sweep.Primary.Sweep;
            SmuSecondarySweepSetup secondary = f.Sweep.Secondary.Sweep;
            AddBiases(f.Bias.Sequence);    // first: the sweeps override them
            // StepCount is NaN while a script is set; SampleCount holds the evaluated count.
            int points = primary.SampleCount, k = n % points;
            int count = primary.Locus.ToString() == "DOUBLE" ? points / 2 : points;
            double v = Step(primary.Start.Value, primary.StepWidth.Value, primary.Stop.Value,
                primary.Scale.ToString(), k < count ? k : 2 * count - 1 - k);
            Put(primary.SmuDscr, primary is SmuPrimaryVSweepSetup, v);
            if (primary.Synchronous.Enabled)
                Put(primary.Synchronous.SmuDscr, primary.Synchronous is SmuSynchronousVSweepSetup,
                    primary.Synchronous.Offset.Value + primary.Synchronous.Ratio.Value * v);
            if (secondary.Enabled)
                Put(secondary.SmuDscr, secondary is SmuSecondaryVSweepSetup,
                    secondary.Start.Value + (n / points) * secondary.StepWidth.Value);
            return f.Timing.HoldTime.Value + n * Math.Max(f.Timing.DelayTime.Value, 1e-3);
        }

        /// <summary>Sample n of an I/V-t sampling: the biases at their source values; returns its time.</summary>
        double ForceSampling(int n)
        {
            IvtSamplingScriptFunction f = sampling.Function;
            AddBiases(f.Bias.Sequence);
            double interval = f.Sampling.Interval.Value;
            int perDecade = StepsPerDecade(f.Sampling.Scale.ToString());
            return perDecade == 0 ? n * interval : interval * Math.Pow(10.0, n / (double)perDecade);
        }

        /// <summary>Point k of a sweep from start towards stop: linear steps, or a log scale's steps per decade.</summary>
        static double Step(double start, double width, double stop, string scale, int k)
        {
            int perDecade = StepsPerDecade(scale);
            if (perDecade == 0)
                return start + k * Math.Sign(stop - start) * Math.Abs(width);
            return start * Math.Pow(10.0, Math.Sign(Math.Abs(stop) - Math.Abs(start)) * k / (double)perDecade);
        }

        /// <summary>The steps per decade of a log scale (its digits, e.g. LOG25), or 0 for a linear one.</summary>
        static int StepsPerDecade(string scale)
        {
            string digits = new string(scale.Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }

        void AddBiases(BiasSetupSequence biases)
        {
            for (int i = 0; i < biases.Count; i++)
            {
                SmuIvBiasSetup b = biases[i] as SmuIvBiasSetup;
                if (b != null && !b.Dependent)    // a dependent bias follows a sweep of its SMU
                    Put(b.SmuDscr, b.InCommonMode || b.Bias is SmuVBiasSetup, b.InCommonMode ? 0.0 : b.Bias.Source.Value);
            }
        }

        void Put(SmuDescriptor unit, bool isV, double value)
        {
            forces[unit.Name] = new Force { IsV = isV, Value = value };
            units.Add(unit);
        }
    }
}
