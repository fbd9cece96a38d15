namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Averaging of the high-speed converter in auto mode.
    /// </summary>
    public class HsAdcAutoAveragingSetupStub : HsAdcAveragingSetupStub
    {
        // --- CONSTRUCTORS ---
        public HsAdcAutoAveragingSetupStub() { }
        protected HsAdcAutoAveragingSetupStub(HsAdcAutoAveragingSetupStub x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HsAdcAutoAveragingSetupStub(this); }
    }
}
