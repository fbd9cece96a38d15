namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Ordered bias scripts, one per channel unit.
    /// </summary>
    public interface IBiasScriptSequence
    {
        // --- PUBLISHED PROPERTIES ---
        IChannelUnitBiasScript this[int index] { get; }
    }
}
