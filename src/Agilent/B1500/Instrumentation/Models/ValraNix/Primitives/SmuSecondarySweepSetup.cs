using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The secondary sweep of an SMU: a linear staircase of StepCount steps (1..128) from the
    /// start by the step width; the stop follows from them. Disabled until a channel takes it.
    /// </summary>
    public abstract class SmuSecondarySweepSetup : SmuSweepSetup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The most steps of a secondary sweep.
        /// </summary>
        public const int MaxStepCount = 128;

        // --- PRIVATE FIELDS ---

        private IQualifiedDouble start;
        private IQualifiedDouble stepWidth;
        private IQualifiedDouble stepCount;
        private bool enabled;
        private bool pulsed;

        // --- CONSTRUCTORS ---

        protected SmuSecondarySweepSetup(ISetupContext context, SmuDescriptor smuDscr, double stepWidth)
            : base(context, smuDscr)
        {
            start = new FullScaleQualifiedDouble(0.0);
            this.stepWidth = new FullScaleQualifiedDouble(stepWidth);
            stepCount = new IntegralQualifiedDouble(1.0);
        }

        protected SmuSecondarySweepSetup(SmuSecondarySweepSetup x)
            : base(x)
        {
            start = x.start;
            stepWidth = x.stepWidth;
            stepCount = x.stepCount;
            enabled = x.enabled;
            pulsed = x.pulsed;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual IQualifiedDouble Start
        {
            get { return start; }
            set
            {
                start = Check(value, -SourceLimit, SourceLimit, "Start");
                UpdateBias();
            }
        }

        /// <summary>
        /// The last value, start + step width * (step count - 1); SetupException on the setters
        /// that would take it beyond the source limit.
        /// </summary>
        public virtual IQualifiedDouble Stop
        {
            get { return new FullScaleQualifiedDouble(StopOf(start.Value, stepWidth.Value, stepCount.Value)); }
        }

        public virtual IQualifiedDouble StepWidth
        {
            get { return stepWidth; }
            set { SetStep(value, stepCount); }
        }

        /// <summary>
        /// The number of steps, a whole number 1..128; a fraction is rounded.
        /// </summary>
        public virtual IQualifiedDouble StepCount
        {
            get { return stepCount; }
            set { SetStep(stepWidth, value); }
        }

        /// <summary>
        /// The step count as an integer.
        /// </summary>
        public int Count
        {
            get { return (int)stepCount.Value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Whether the sweep is output as pulses.
        /// </summary>
        public bool Pulsed
        {
            get { return pulsed; }
            set { pulsed = value; }
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Sets the step width and count together, so that a pair whose stop is in range is
        /// taken whatever the order. SetupException for a count out of 1..128 or a stop beyond
        /// the source limit.
        /// </summary>
        protected void SetStep(IQualifiedDouble width, IQualifiedDouble count)
        {
            Check(count, 1.0, MaxStepCount, "Step count");
            IQualifiedDouble whole = new IntegralQualifiedDouble(Math.Round(count.Value));
            Check(width, -2.0 * SourceLimit, 2.0 * SourceLimit, "Step");
            Check(new FullScaleQualifiedDouble(StopOf(start.Value, width.Value, whole.Value)),
                -SourceLimit, SourceLimit, "Stop");
            stepWidth = width;
            stepCount = whole;
        }

        protected override IQualifiedDouble FirstValue
        {
            get { return start; }
        }

        // --- PRIVATE METHODS ---

        private static double StopOf(double start, double width, double count)
        {
            return start + width * (count - 1.0);
        }
    }
}
