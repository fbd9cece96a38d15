namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Integration time of the high-resolution converter in manual mode.
    /// </summary>
    public class HrAdcManualIntegTimeSetup : HrAdcIntegTimeSetup
    {
        // --- CONSTRUCTORS ---
        public HrAdcManualIntegTimeSetup() { }
        protected HrAdcManualIntegTimeSetup(HrAdcManualIntegTimeSetup x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HrAdcManualIntegTimeSetup(this); }
    }
}
