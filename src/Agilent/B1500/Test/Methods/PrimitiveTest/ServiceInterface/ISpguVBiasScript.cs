namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The voltage bias of one SPGU channel in a script setup.
    /// </summary>
    public interface ISpguVBiasScript : IChannelUnitBiasScript, IScript, Agilent.B1500.Transport.IPackableItem
    {
        ISpguVPulseBiasScript PulseBias { get; }
        ISpguVAlwgBiasScript AlwgBias { get; }
    }
}
