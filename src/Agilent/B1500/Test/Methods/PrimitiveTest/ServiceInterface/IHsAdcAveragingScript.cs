namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Averaging setting whose coefficient may be a script.
    /// </summary>
    public interface IHsAdcAveragingScript
    {
    }
}
