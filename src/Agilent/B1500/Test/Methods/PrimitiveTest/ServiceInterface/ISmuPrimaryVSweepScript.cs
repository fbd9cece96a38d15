namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A primary voltage sweep whose values may be scripts.
    /// </summary>
    public interface ISmuPrimaryVSweepScript : ISmuPrimarySweepScript
    {
        new ISmuSynchronousVSweepScript Synchronous { get; }
    }
}
