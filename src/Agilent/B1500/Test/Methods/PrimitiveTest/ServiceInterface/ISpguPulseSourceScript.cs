namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A pulse source whose base, peak, delay, width and edges may be scripts.
    /// </summary>
    public interface ISpguPulseSourceScript
    {
    }
}
