using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// One run mode of the SPGU run control; Type names it among SpguRunControlSetup.RunType.
    /// </summary>
    public abstract class SpguRunModeSetup : Setup
    {
        // --- CONSTRUCTORS ---

        protected SpguRunModeSetup(ISetupContext context)
            : base(context)
        {
        }

        protected SpguRunModeSetup(SpguRunModeSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        public abstract IDescriptor Type { get; }
    }
}
