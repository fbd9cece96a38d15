namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A secondary voltage sweep whose values may be scripts.
    /// </summary>
    public interface ISmuSecondaryVSweepScript : IScript
    {
    }
}
