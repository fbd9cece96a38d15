namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A current bias of an SMU whose values may be scripts.
    /// </summary>
    public interface ISmuIBiasScript : IScript
    {
    }
}
