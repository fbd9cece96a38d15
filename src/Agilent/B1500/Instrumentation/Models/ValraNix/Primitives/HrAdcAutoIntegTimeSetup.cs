namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Integration time of the high-resolution converter in auto mode.
    /// </summary>
    public class HrAdcAutoIntegTimeSetup : HrAdcIntegTimeSetup
    {
        // --- CONSTRUCTORS ---
        public HrAdcAutoIntegTimeSetup() { }
        protected HrAdcAutoIntegTimeSetup(HrAdcAutoIntegTimeSetup x) : base(x) { }

        // --- PUBLISHED METHODS ---
        public override object Clone() { return new HrAdcAutoIntegTimeSetup(this); }
    }
}
