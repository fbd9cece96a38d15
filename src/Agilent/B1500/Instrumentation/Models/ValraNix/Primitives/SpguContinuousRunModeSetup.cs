using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The SPGU outputs its pulses until the measurement ends.
    /// </summary>
    public class SpguContinuousRunModeSetup : SpguRunModeSetup
    {
        // --- CONSTRUCTORS ---

        public SpguContinuousRunModeSetup(ISetupContext context)
            : base(context)
        {
        }

        protected SpguContinuousRunModeSetup(SpguContinuousRunModeSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        public override IDescriptor Type
        {
            get { return SpguRunControlSetup.RunType.Continuous; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SpguContinuousRunModeSetup(this);
        }
    }
}
