namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The SMU monitors of an I/V sweep.
    /// </summary>
    public class IvSweepMonitorSetup : MultiChannelSmuMonitorSetup
    {
        // --- CONSTRUCTORS ---

        public IvSweepMonitorSetup(ISetupContext context, MonitorSetupSequence sequence)
            : base(context, sequence)
        {
        }

        protected IvSweepMonitorSetup(IvSweepMonitorSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new IvSweepMonitorSetup(this);
        }
    }
}
