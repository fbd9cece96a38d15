namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Ordered port scripts, one per channel unit.
    /// </summary>
    public interface IPortScriptSequence
    {
        // --- PUBLISHED PROPERTIES ---
        IChannelUnitPortScript this[int index] { get; }
    }
}
