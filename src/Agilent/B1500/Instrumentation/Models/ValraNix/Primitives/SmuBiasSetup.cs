using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The constant output of an SMU: the source value, the compliance and, while sampling, the
    /// base value output before sampling starts. In common mode the SMU is the ground and the
    /// values are not used. A pulsed bias takes its timing from the associated pulse.
    /// </summary>
    public abstract class SmuBiasSetup : SmuSetup
    {
        // --- PRIVATE FIELDS ---

        private IQualifiedDouble baseValue;
        private IQualifiedDouble source;
        private IQualifiedDouble compliance;
        private bool sampling;
        private bool inCommonMode;
        private bool pulsed;
        private SmuPulseSetup pulse;

        // --- CONSTRUCTORS ---

        protected SmuBiasSetup(ISetupContext context, SmuDescriptor smuDscr, double compliance)
            : base(context, smuDscr)
        {
            baseValue = new FullScaleQualifiedDouble(0.0);
            source = new FullScaleQualifiedDouble(0.0);
            this.compliance = new FullScaleQualifiedDouble(compliance);
        }

        protected SmuBiasSetup(SmuBiasSetup x)
            : base(x)
        {
            baseValue = x.baseValue;
            source = x.source;
            compliance = x.compliance;
            sampling = x.sampling;
            inCommonMode = x.inCommonMode;
            pulsed = x.pulsed;
            pulse = null;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The value output before sampling starts; within the source limit.
        /// </summary>
        public virtual IQualifiedDouble Base
        {
            get { return baseValue; }
            set { baseValue = Check(value, -SourceLimit, SourceLimit, "Base"); }
        }

        /// <summary>
        /// The forced value; within the source limit.
        /// </summary>
        public virtual IQualifiedDouble Source
        {
            get { return source; }
            set { source = Check(value, -SourceLimit, SourceLimit, "Source"); }
        }

        /// <summary>
        /// The compliance; within the compliance limit.
        /// </summary>
        public virtual IQualifiedDouble Compliance
        {
            get { return compliance; }
            set { compliance = Check(value, -ComplianceLimit, ComplianceLimit, "Compliance"); }
        }

        /// <summary>
        /// Whether the bias belongs to a sampling measurement, which gives it a base value.
        /// </summary>
        public bool Sampling
        {
            get { return sampling; }
            set { sampling = value; }
        }

        /// <summary>
        /// Whether the SMU is the common (ground) of the measurement.
        /// </summary>
        public bool InCommonMode
        {
            get { return inCommonMode; }
            set { inCommonMode = value; }
        }

        /// <summary>
        /// Whether the source is output as pulses.
        /// </summary>
        public bool Pulsed
        {
            get { return pulsed; }
            set { pulsed = value; }
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// Takes the source and compliance of the sweep this bias follows, without the checks
        /// and overrides of the setters.
        /// </summary>
        internal void Follow(IQualifiedDouble source, IQualifiedDouble compliance)
        {
            this.source = source;
            this.compliance = compliance;
        }

        // --- PROTECTED PROPERTIES ---

        /// <summary>
        /// The pulse last associated, null if none (a copy has none).
        /// </summary>
        protected SmuPulseSetup AssociatedPulse
        {
            get { return pulse; }
        }

        // --- PROTECTED METHODS ---

        protected void AssociatePulse(SmuPulseSetup value)
        {
            pulse = value;
        }
    }
}
