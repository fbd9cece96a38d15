namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Integration time of the high-resolution converter in PLC mode.
    /// </summary>
    public class HrAdcPlcIntegTimeSetup : HrAdcIntegTimeSetup
    {
        // --- CONSTRUCTORS ---
        public HrAdcPlcIntegTimeSetup() { }
        protected HrAdcPlcIntegTimeSetup(HrAdcPlcIntegTimeSetup x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HrAdcPlcIntegTimeSetup(this); }
    }
}
