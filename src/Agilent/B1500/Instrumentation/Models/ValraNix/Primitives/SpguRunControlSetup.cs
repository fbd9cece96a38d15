using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// How the SPGUs run: continuously (the default) or for a burst of pulses. Both modes are kept;
    /// Effective is the one in use.
    /// </summary>
    public class SpguRunControlSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// The run types, named CONTINUOUS and BURST.
        /// </summary>
        public static class RunType
        {
            public static readonly IDescriptor Continuous = new Descriptor("CONTINUOUS");
            public static readonly IDescriptor Burst = new Descriptor("BURST");

            public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { Continuous, Burst });

            /// <summary>
            /// The run type whose name is the given text, or null.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        // --- FIELDS ---

        private SpguContinuousRunModeSetup continuous;
        private SpguBurstRunModeSetup burst;
        private SpguRunModeSetup effective;

        // --- CONSTRUCTORS ---

        public SpguRunControlSetup(ISetupContext context)
            : this(context, new SpguContinuousRunModeSetup(context), new SpguBurstRunModeSetup(context))
        {
        }

        /// <summary>
        /// Takes the two modes to hold; continuous is effective.
        /// </summary>
        public SpguRunControlSetup(ISetupContext context, SpguContinuousRunModeSetup continuous, SpguBurstRunModeSetup burst)
            : base(context)
        {
            Throw.ForNull(continuous);
            Throw.ForNull(burst);
            this.continuous = continuous;
            this.burst = burst;
            effective = continuous;
        }

        protected SpguRunControlSetup(SpguRunControlSetup x)
            : base(x)
        {
            continuous = (SpguContinuousRunModeSetup)x.continuous.Clone();
            burst = (SpguBurstRunModeSetup)x.burst.Clone();
            effective = ReferenceEquals(x.effective, x.burst) ? (SpguRunModeSetup)burst : continuous;
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguContinuousRunModeSetup Continuous
        {
            get { return continuous; }
        }

        public SpguBurstRunModeSetup Burst
        {
            get { return burst; }
        }

        /// <summary>
        /// The mode in use: Continuous or Burst; any other object raises ArgumentException.
        /// </summary>
        public SpguRunModeSetup Effective
        {
            get { return effective; }
            set
            {
                Throw.ForNull(value);
                if (!ReferenceEquals(value, continuous) && !ReferenceEquals(value, burst))
                {
                    throw new System.ArgumentException();
                }
                effective = value;
            }
        }

        /// <summary>
        /// The run type of the effective mode.
        /// </summary>
        public IDescriptor Type
        {
            get { return effective.Type; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguRunControlSetup(this);
        }
    }
}
