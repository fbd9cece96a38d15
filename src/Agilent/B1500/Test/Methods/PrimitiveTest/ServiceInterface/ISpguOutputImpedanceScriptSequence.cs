namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The output impedance scripts of the SPGU channels, in channel order.
    /// </summary>
    public interface ISpguOutputImpedanceScriptSequence
    {
        ISpguOutputImpedanceScript this[int index] { get; }
    }
}
