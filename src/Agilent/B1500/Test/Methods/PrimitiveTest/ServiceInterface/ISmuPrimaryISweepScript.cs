namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A primary current sweep whose values may be scripts.
    /// </summary>
    public interface ISmuPrimaryISweepScript : ISmuPrimarySweepScript
    {
        new ISmuSynchronousISweepScript Synchronous { get; }
    }
}
