namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A current monitor of an SMU whose ranging and rating may be scripts.
    /// </summary>
    public interface ISmuIMonitorScript : IScript
    {
    }
}
