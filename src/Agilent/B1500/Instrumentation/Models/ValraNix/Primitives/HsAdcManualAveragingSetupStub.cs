namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Averaging of the high-speed converter in manual mode.
    /// </summary>
    public class HsAdcManualAveragingSetupStub : HsAdcAveragingSetupStub
    {
        // --- CONSTRUCTORS ---
        public HsAdcManualAveragingSetupStub() { }
        protected HsAdcManualAveragingSetupStub(HsAdcManualAveragingSetupStub x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HsAdcManualAveragingSetupStub(this); }
    }
}
