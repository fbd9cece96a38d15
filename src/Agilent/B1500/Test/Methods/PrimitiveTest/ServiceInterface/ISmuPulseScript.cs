namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A pulse of an SMU whose timing and base may be scripts.
    /// </summary>
    public interface ISmuPulseScript : IScript
    {
    }
}
