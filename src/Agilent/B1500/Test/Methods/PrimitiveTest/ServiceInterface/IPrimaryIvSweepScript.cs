namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The primary sweep of an I/V sweep: a current and a voltage sweep, one in use.
    /// </summary>
    public interface IPrimaryIvSweepScript
    {
        ISmuPrimaryISweepScript ISweep { get; }
        ISmuPrimaryVSweepScript VSweep { get; }
    }
}
