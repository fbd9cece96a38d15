namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A primary sweep of an SMU whose values may be scripts, with its synchronous sweep.
    /// </summary>
    public interface ISmuPrimarySweepScript : IScript
    {
        ISmuSynchronousSweepScript Synchronous { get; }
    }
}
