namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Averaging of the high-speed converter in PLC mode.
    /// </summary>
    public class HsAdcPlcAveragingSetupStub : HsAdcAveragingSetupStub
    {
        // --- CONSTRUCTORS ---
        public HsAdcPlcAveragingSetupStub() { }
        protected HsAdcPlcAveragingSetupStub(HsAdcPlcAveragingSetupStub x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HsAdcPlcAveragingSetupStub(this); }
    }
}
