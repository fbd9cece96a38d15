namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Auto averaging setting whose coefficient may be a script.
    /// </summary>
    public interface IHsAdcAutoAveragingScript : IHsAdcAveragingScript
    {
    }
}
