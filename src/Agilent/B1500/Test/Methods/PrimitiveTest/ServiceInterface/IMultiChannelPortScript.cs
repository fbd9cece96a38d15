namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Port scripts of all channel units.
    /// </summary>
    public interface IMultiChannelPortScript
    {
        // --- PUBLISHED PROPERTIES ---
        IPortScriptSequence Sequence { get; }
    }
}
