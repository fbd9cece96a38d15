namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Bias scripts of all channel units.
    /// </summary>
    public interface IMultiChannelBiasScript
    {
        // --- PUBLISHED PROPERTIES ---
        IBiasScriptSequence Sequence { get; }
    }
}
