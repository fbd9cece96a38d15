namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Time averaging setting whose coefficient may be a script.
    /// </summary>
    public interface IHsAdcTimeAveragingScript : IHsAdcAveragingScript
    {
    }
}
