namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Ordered monitor scripts, one per channel unit.
    /// </summary>
    public interface IMonitorScriptSequence
    {
        // --- PUBLISHED PROPERTIES ---
        IChannelUnitMonitorScript this[int index] { get; }
    }
}
