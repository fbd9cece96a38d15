using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse of an SMU: period 10 ms, width (duration) 1 ms and base 0 by default. The
    /// period lies in 5 ms..5 s, the width in 0.5 ms..2 s and never beyond the period; a value
    /// out of range raises SetupException.
    /// </summary>
    public abstract class SmuPulseSetup : SmuSetup
    {
        // --- CONSTANTS ---

        public const double MinPeriod = 5e-3;
        public const double MaxPeriod = 5.0;
        public const double MinDuration = 0.5e-3;
        public const double MaxDuration = 2.0;

        // --- PRIVATE FIELDS ---

        private IQualifiedDouble period;
        private IQualifiedDouble duration;
        private IQualifiedDouble pulseBase;
        private bool enabled;

        // --- CONSTRUCTORS ---

        protected SmuPulseSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
            period = new FullScaleQualifiedDouble(10e-3);
            duration = new FullScaleQualifiedDouble(1e-3);
            pulseBase = new FullScaleQualifiedDouble(0.0);
        }

        protected SmuPulseSetup(SmuPulseSetup x)
            : base(x)
        {
            period = x.period;
            duration = x.duration;
            pulseBase = x.pulseBase;
            enabled = x.enabled;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The pulse period; 5 ms..5 s and not shorter than the duration.
        /// </summary>
        public virtual IQualifiedDouble Period
        {
            get { return period; }
            set
            {
                Check(value, System.Math.Max(MinPeriod, duration.Value), MaxPeriod, "Period");
                period = value;
            }
        }

        /// <summary>
        /// The pulse width; 0.5 ms..2 s and not longer than the period.
        /// </summary>
        public virtual IQualifiedDouble Duration
        {
            get { return duration; }
            set
            {
                Check(value, MinDuration, System.Math.Min(MaxDuration, period.Value), "Duration");
                duration = value;
            }
        }

        /// <summary>
        /// The value output between pulses; within the source limit.
        /// </summary>
        public virtual IQualifiedDouble PulseBase
        {
            get { return pulseBase; }
            set { pulseBase = Check(value, -SourceLimit, SourceLimit, "Pulse base"); }
        }

        /// <summary>
        /// Whether a channel outputs this pulse; false by default.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}
