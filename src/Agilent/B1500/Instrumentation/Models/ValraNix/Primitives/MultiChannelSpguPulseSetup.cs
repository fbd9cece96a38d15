using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse output of all SPGU channels: the pulse period they share (1 us by default) and the
    /// pulse setup of each channel.
    /// </summary>
    public class MultiChannelSpguPulseSetup : Setup
    {
        // --- CONSTANTS ---

        public const double MinPeriod = 20e-9;
        public const double MaxPeriod = 10.0;

        // --- FIELDS ---

        private SpguPulseSetupSequence sequence;
        private IQualifiedDouble period;

        // --- CONSTRUCTORS ---

        public MultiChannelSpguPulseSetup(ISetupContext context)
            : this(context, new SpguPulseSetupSequence())
        {
        }

        public MultiChannelSpguPulseSetup(ISetupContext context, SpguPulseSetupSequence sequence)
            : base(context)
        {
            Throw.ForNull(sequence);
            this.sequence = sequence;
            period = new FullScaleQualifiedDouble(1e-6);
        }

        protected MultiChannelSpguPulseSetup(MultiChannelSpguPulseSetup x)
            : base(x)
        {
            sequence = (SpguPulseSetupSequence)x.sequence.Clone();
            period = x.period;
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguPulseSetupSequence Sequence
        {
            get { return sequence; }
        }

        public virtual IQualifiedDouble Period
        {
            get { return period; }
            set { SetPeriod(value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new MultiChannelSpguPulseSetup(this);
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Sets the period, 20 ns to 10 s; SetupException otherwise.
        /// </summary>
        protected void SetPeriod(IQualifiedDouble value)
        {
            Throw.ForNull(value);
            if (!(value.Value >= MinPeriod && value.Value <= MaxPeriod))
            {
                throw new SetupException(string.Format("SPGU pulse period {0} is out of the range {1} to {2}.",
                    value.Value, MinPeriod, MaxPeriod));
            }
            period = value;
        }
    }
}
