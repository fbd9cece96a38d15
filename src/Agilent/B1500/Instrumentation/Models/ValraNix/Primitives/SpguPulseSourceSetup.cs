using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse output of one SPGU channel: base and peak voltages, delay, width, leading and
    /// trailing times. Each value is checked against the SPGU's range when it is set.
    /// </summary>
    public class SpguPulseSourceSetup : Setup
    {
        // --- CONSTANTS ---

        public const double MinVoltage = -40.0;
        public const double MaxVoltage = 40.0;
        public const double MaxDelay = 10.0;
        public const double MinWidth = 10e-9;
        public const double MaxWidth = 10.0;
        public const double MinTransition = 8e-9;
        public const double MaxTransition = 400e-3;

        // --- FIELDS ---

        private SpguDescriptor spguDscr;
        private bool enabled;
        private IQualifiedDouble baseValue;
        private IQualifiedDouble peak;
        private IQualifiedDouble delay;
        private IQualifiedDouble width;
        private IQualifiedDouble leading;
        private IQualifiedDouble trailing;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// An enabled 0 V to 1 V pulse, no delay, 500 ns wide, with 20 ns edges.
        /// </summary>
        public SpguPulseSourceSetup(ISetupContext context, SpguDescriptor spguDscr)
            : base(context)
        {
            Throw.ForNull(spguDscr);
            this.spguDscr = spguDscr;
            enabled = true;
            baseValue = new FullScaleQualifiedDouble(0.0);
            peak = new FullScaleQualifiedDouble(1.0);
            delay = new FullScaleQualifiedDouble(0.0);
            width = new FullScaleQualifiedDouble(500e-9);
            leading = new FullScaleQualifiedDouble(20e-9);
            trailing = new FullScaleQualifiedDouble(20e-9);
        }

        protected SpguPulseSourceSetup(SpguPulseSourceSetup x)
            : base(x)
        {
            spguDscr = x.spguDscr;
            enabled = x.enabled;
            baseValue = x.baseValue;
            peak = x.peak;
            delay = x.delay;
            width = x.width;
            leading = x.leading;
            trailing = x.trailing;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual SpguDescriptor SpguDscr
        {
            get { return spguDscr; }
            set { Throw.ForNull(value); spguDscr = value; }
        }

        /// <summary>
        /// A disabled source outputs nothing, and its scripts are not evaluated.
        /// </summary>
        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public virtual IQualifiedDouble Base
        {
            get { return baseValue; }
            set { SetBase(value); }
        }

        public virtual IQualifiedDouble Peak
        {
            get { return peak; }
            set { SetPeak(value); }
        }

        public virtual IQualifiedDouble Delay
        {
            get { return delay; }
            set { SetDelay(value); }
        }

        public virtual IQualifiedDouble Width
        {
            get { return width; }
            set { SetWidth(value); }
        }

        public virtual IQualifiedDouble Leading
        {
            get { return leading; }
            set { SetLeading(value); }
        }

        public virtual IQualifiedDouble Trailing
        {
            get { return trailing; }
            set { SetTrailing(value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguPulseSourceSetup(this);
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Sets the base voltage, -40 V to 40 V; SetupException otherwise.
        /// </summary>
        protected void SetBase(IQualifiedDouble value)
        {
            baseValue = Check(value, MinVoltage, MaxVoltage, "Base");
        }

        /// <summary>
        /// Sets the peak voltage, -40 V to 40 V; SetupException otherwise.
        /// </summary>
        protected void SetPeak(IQualifiedDouble value)
        {
            peak = Check(value, MinVoltage, MaxVoltage, "Peak");
        }

        /// <summary>
        /// Sets the delay, 0 s to 10 s; SetupException otherwise.
        /// </summary>
        protected void SetDelay(IQualifiedDouble value)
        {
            delay = Check(value, 0.0, MaxDelay, "Delay");
        }

        /// <summary>
        /// Sets the width, 10 ns to 10 s; SetupException otherwise.
        /// </summary>
        protected void SetWidth(IQualifiedDouble value)
        {
            width = Check(value, MinWidth, MaxWidth, "Width");
        }

        /// <summary>
        /// Sets the leading time, 8 ns to 400 ms; SetupException otherwise.
        /// </summary>
        protected void SetLeading(IQualifiedDouble value)
        {
            leading = Check(value, MinTransition, MaxTransition, "Leading");
        }

        /// <summary>
        /// Sets the trailing time, 8 ns to 400 ms; SetupException otherwise.
        /// </summary>
        protected void SetTrailing(IQualifiedDouble value)
        {
            trailing = Check(value, MinTransition, MaxTransition, "Trailing");
        }

        // --- PRIVATE METHODS ---

        private IQualifiedDouble Check(IQualifiedDouble value, double min, double max, string name)
        {
            return SmuSetup.CheckRange(value, min, max, name, spguDscr.VName);
        }
    }
}
