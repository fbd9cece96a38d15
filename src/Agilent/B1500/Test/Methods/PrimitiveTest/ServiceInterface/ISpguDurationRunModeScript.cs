namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SPGU duration run mode (not offered by the script setups).
    /// </summary>
    public interface ISpguDurationRunModeScript
    {
    }
}
