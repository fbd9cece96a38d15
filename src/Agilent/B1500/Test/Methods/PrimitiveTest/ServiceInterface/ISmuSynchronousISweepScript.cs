namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A synchronous current sweep whose values may be scripts.
    /// </summary>
    public interface ISmuSynchronousISweepScript : ISmuSynchronousSweepScript
    {
    }
}
