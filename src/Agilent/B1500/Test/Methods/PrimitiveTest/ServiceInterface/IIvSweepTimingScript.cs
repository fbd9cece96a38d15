namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The hold and delay times of an I/V sweep, which may be scripts.
    /// </summary>
    public interface IIvSweepTimingScript
    {
    }
}
