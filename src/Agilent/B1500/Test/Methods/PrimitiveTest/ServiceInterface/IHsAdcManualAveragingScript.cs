namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Manual averaging setting whose coefficient may be a script.
    /// </summary>
    public interface IHsAdcManualAveragingScript : IHsAdcAveragingScript
    {
    }
}
