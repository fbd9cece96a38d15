namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The output impedance of one SPGU channel, a mode or a script.
    /// </summary>
    public interface ISpguOutputImpedanceScript
    {
    }
}
