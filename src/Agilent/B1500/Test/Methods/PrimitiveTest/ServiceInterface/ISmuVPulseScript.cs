namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A voltage pulse of an SMU whose values may be scripts.
    /// </summary>
    public interface ISmuVPulseScript : ISmuPulseScript
    {
    }
}
