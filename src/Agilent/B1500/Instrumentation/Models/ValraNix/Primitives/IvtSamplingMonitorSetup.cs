/*
 * A subclass with no state of its own: every member passes through to MultiChannelSmuMonitorSetup,
 * so the I/V-t monitors behave as the base class does.
 */
namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The SMU monitors of an I/V-t sampling.
    /// </summary>
    public class IvtSamplingMonitorSetup : MultiChannelSmuMonitorSetup
    {
        // --- CONSTRUCTORS ---

        public IvtSamplingMonitorSetup(ISetupContext context, MonitorSetupSequence sequence)
            : base(context, sequence)
        {
        }

        protected IvtSamplingMonitorSetup(IvtSamplingMonitorSetup x)
            : base(x)
        {
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            // Building through the copy constructor keeps the clone of this type rather than of
            // the base type.
            return new IvtSamplingMonitorSetup(this);
        }
    }
}
