using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The SPGU outputs a given count of pulses, 1 to 1,000,000 (default 1).
    /// </summary>
    public class SpguBurstRunModeSetup : SpguRunModeSetup
    {
        // --- CONSTANTS ---

        public const double MinCount = 1;
        public const double MaxCount = 1000000;

        // --- FIELDS ---

        private IQualifiedDouble count;

        // --- CONSTRUCTORS ---

        public SpguBurstRunModeSetup(ISetupContext context)
            : base(context)
        {
            count = new FullScaleQualifiedDouble(1.0);
        }

        protected SpguBurstRunModeSetup(SpguBurstRunModeSetup x)
            : base(x)
        {
            count = x.count;
        }

        // --- PUBLISHED PROPERTIES ---

        public override IDescriptor Type
        {
            get { return SpguRunControlSetup.RunType.Burst; }
        }

        public virtual IQualifiedDouble Count
        {
            get { return count; }
            set { SetCount(value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguBurstRunModeSetup(this);
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Sets the pulse count; a count that is not a whole number from 1 to 1,000,000 raises
        /// SetupException.
        /// </summary>
        protected void SetCount(IQualifiedDouble value)
        {
            Throw.ForNull(value);
            double d = value.Value;
            if (!(d >= MinCount && d <= MaxCount) || d != System.Math.Floor(d))
            {
                throw new SetupException(string.Format("SPGU burst count {0} is not a whole number from {1} to {2}.",
                    d, MinCount, MaxCount));
            }
            count = value;
        }
    }
}
