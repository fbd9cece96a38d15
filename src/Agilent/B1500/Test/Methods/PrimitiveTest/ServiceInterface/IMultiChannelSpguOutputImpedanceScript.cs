namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The output impedance scripts of all SPGU channels.
    /// </summary>
    public interface IMultiChannelSpguOutputImpedanceScript
    {
        ISpguOutputImpedanceScriptSequence Sequence { get; }
    }
}
