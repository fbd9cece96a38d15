namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A voltage monitor of an SMU whose ranging may be scripts.
    /// </summary>
    public interface ISmuVMonitorScript
    {
    }
}
