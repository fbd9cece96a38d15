namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A synchronous voltage sweep whose values may be scripts.
    /// </summary>
    public interface ISmuSynchronousVSweepScript : ISmuSynchronousSweepScript
    {
    }
}
