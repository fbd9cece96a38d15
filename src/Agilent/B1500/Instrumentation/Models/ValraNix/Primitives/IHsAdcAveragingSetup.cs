using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Averaging setting of the high-speed converter for one mode.
    /// </summary>
    public interface IHsAdcAveragingSetup
    {
        // --- PUBLISHED PROPERTIES ---
        IQualifiedDouble Coeff { get; set; }
    }
}
