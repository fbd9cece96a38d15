using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The timing of an I/V sweep: the hold time before the first step (0..655.35 s) and the
    /// delay before each measurement (0..65.535 s), both 0 by default.
    /// </summary>
    public class IvSweepTimingSetup : Setup
    {
        // --- CONSTANTS ---

        public const double MaxHoldTime = 655.35;
        public const double MaxDelayTime = 65.535;

        // --- PRIVATE FIELDS ---

        private IQualifiedDouble holdTime;
        private IQualifiedDouble delayTime;

        // --- CONSTRUCTORS ---

        public IvSweepTimingSetup(ISetupContext context)
            : base(context)
        {
            holdTime = new FullScaleQualifiedDouble(0.0);
            delayTime = new FullScaleQualifiedDouble(0.0);
        }

        protected IvSweepTimingSetup(IvSweepTimingSetup x)
            : base(x)
        {
            holdTime = x.holdTime;
            delayTime = x.delayTime;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual IQualifiedDouble HoldTime
        {
            get { return holdTime; }
            set { holdTime = SmuSetup.CheckRange(value, 0.0, MaxHoldTime, "Hold time", "Timing"); }
        }

        public virtual IQualifiedDouble DelayTime
        {
            get { return delayTime; }
            set { delayTime = SmuSetup.CheckRange(value, 0.0, MaxDelayTime, "Delay time", "Timing"); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new IvSweepTimingSetup(this);
        }
    }
}
