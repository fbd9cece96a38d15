using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Integration-time setting of the high-resolution converter for one mode.
    /// </summary>
    public interface IHrAdcIntegTimeSetup
    {
        // --- PUBLISHED PROPERTIES ---
        IQualifiedDouble Coeff { get; set; }
    }
}
