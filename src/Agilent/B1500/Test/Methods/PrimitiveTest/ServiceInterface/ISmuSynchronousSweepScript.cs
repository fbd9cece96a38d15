namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A sweep that follows the primary sweep, whose values may be scripts.
    /// </summary>
    public interface ISmuSynchronousSweepScript : IScript
    {
    }
}
