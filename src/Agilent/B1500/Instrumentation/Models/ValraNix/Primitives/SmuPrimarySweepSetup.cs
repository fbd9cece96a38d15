using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The primary sweep of an SMU: single or double locus, linear or log scale, from start to
    /// stop by the step width; the step count follows from them. It carries the synchronous
    /// sweep, which follows it by offset and ratio.
    /// </summary>
    public abstract class SmuPrimarySweepSetup : SmuSweepSetup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The most steps of a primary sweep.
        /// </summary>
        public const int MaxStepCount = 10001;

        // --- PRIVATE FIELDS ---

        private IDescriptor locus;
        private IDescriptor scale;
        private IQualifiedDouble start;
        private IQualifiedDouble stop;
        private IQualifiedDouble stepWidth;
        private bool primaryPulsed;
        private bool synchronousPulsed;
        private readonly SmuSynchronousSweepSetup synchronous;

        // --- CONSTRUCTORS ---

        protected SmuPrimarySweepSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuSynchronousSweepSetup synchronous, double stop, double stepWidth)
            : base(context, smuDscr)
        {
            Throw.ForNull(synchronous);
            locus = SweepMode.Single;
            scale = SweepScale.Linear;
            start = new FullScaleQualifiedDouble(0.0);
            this.stop = new FullScaleQualifiedDouble(stop);
            this.stepWidth = new FullScaleQualifiedDouble(stepWidth);
            this.synchronous = synchronous;
            synchronous.Primary = this;
        }

        /// <summary>
        /// The copy holds a copy of the synchronous sweep.
        /// </summary>
        protected SmuPrimarySweepSetup(SmuPrimarySweepSetup x)
            : base(x)
        {
            locus = x.locus;
            scale = x.scale;
            start = x.start;
            stop = x.stop;
            stepWidth = x.stepWidth;
            primaryPulsed = x.primaryPulsed;
            synchronousPulsed = x.synchronousPulsed;
            synchronous = (SmuSynchronousSweepSetup)x.synchronous.Clone();
            synchronous.Primary = this;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// Single (start to stop) or double (start to stop and back).
        /// </summary>
        public virtual IDescriptor Locus
        {
            get { return locus; }
            set
            {
                Throw.ForNull(value);
                locus = value;
            }
        }

        /// <summary>
        /// Linear, or log with a number of steps per decade.
        /// </summary>
        public virtual IDescriptor Scale
        {
            get { return scale; }
            set
            {
                Throw.ForNull(value);
                scale = value;
            }
        }

        public virtual IQualifiedDouble Start
        {
            get { return start; }
            set
            {
                start = Check(value, -SourceLimit, SourceLimit, "Start");
                UpdateBias();
                synchronous.UpdateBias();
            }
        }

        public virtual IQualifiedDouble Stop
        {
            get { return stop; }
            set { stop = Check(value, -SourceLimit, SourceLimit, "Stop"); }
        }

        /// <summary>
        /// The step of a linear sweep; its magnitude is at most twice the source limit.
        /// </summary>
        public virtual IQualifiedDouble StepWidth
        {
            get { return stepWidth; }
            set { FixStepWidth(value); }
        }

        /// <summary>
        /// The number of sweep points from start to stop: |stop - start| / |step width| + 1 on
        /// a linear scale (1 for a zero width), decades times steps per decade + 1 on a log scale.
        /// </summary>
        public virtual IQualifiedDouble StepCount
        {
            get { return new IntegralQualifiedDouble(CountSteps()); }
        }

        /// <summary>
        /// The number of samples of one sweep: the step count, twice it for a double locus.
        /// </summary>
        public int SampleCount
        {
            get
            {
                int count = CountSteps();
                return locus.Equals(SweepMode.Double) ? 2 * count : count;
            }
        }

        /// <summary>
        /// Whether the primary sweep is output as pulses.
        /// </summary>
        public bool PrimaryPulsed
        {
            get { return primaryPulsed; }
            set { primaryPulsed = value; }
        }

        /// <summary>
        /// Whether the synchronous sweep is output as pulses.
        /// </summary>
        public bool SynchronousPulsed
        {
            get { return synchronousPulsed; }
            set { synchronousPulsed = value; }
        }

        /// <summary>
        /// The synchronous sweep; disabled by default.
        /// </summary>
        public SmuSynchronousSweepSetup Synchronous
        {
            get { return synchronous; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Disables the synchronous sweep.
        /// </summary>
        public void ClearSynchronous()
        {
            synchronous.Enabled = false;
            synchronousPulsed = false;
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Sets the step width without touching a script of the derived class; SetupException
        /// when its magnitude exceeds twice the source limit.
        /// </summary>
        protected void FixStepWidth(IQualifiedDouble value)
        {
            stepWidth = Check(value, -2.0 * SourceLimit, 2.0 * SourceLimit, "Step");
        }

        protected override IQualifiedDouble FirstValue
        {
            get { return start; }
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// The steps per decade of a log scale (of a sweep or a sampling), the number in its name
        /// (e.g. 25 for "LOG25"), 10 when it has none.
        /// </summary>
        internal static int StepsPerDecade(IDescriptor scale)
        {
            string digits = string.Empty;
            foreach (char c in scale.ToString())
            {
                if (char.IsDigit(c))
                {
                    digits += c;
                }
            }
            int steps;
            return int.TryParse(digits, out steps) && steps > 0 ? steps : 10;
        }

        // --- PRIVATE METHODS ---

        private int CountSteps()
        {
            double span = stop.Value - start.Value;
            if (!scale.Equals(SweepScale.Linear))
            {
                if (start.Value == 0.0 || stop.Value / start.Value <= 0.0)
                {
                    return 1;
                }
                double decades = Math.Abs(Math.Log10(stop.Value / start.Value));
                return (int)Math.Floor(decades * StepsPerDecade(scale) + 1e-9) + 1;
            }
            if (stepWidth.Value == 0.0)
            {
                return 1;
            }
            return (int)Math.Floor(Math.Abs(span / stepWidth.Value) + 1e-9) + 1;
        }
    }
}
