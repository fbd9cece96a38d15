namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The secondary sweep of an I/V sweep: a current and a voltage sweep, one in use.
    /// </summary>
    public interface ISecondaryIvSweepScript
    {
        ISmuSecondaryISweepScript ISweep { get; }
        ISmuSecondaryVSweepScript VSweep { get; }
    }
}
