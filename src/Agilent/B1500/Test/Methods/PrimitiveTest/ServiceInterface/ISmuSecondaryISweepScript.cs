namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A secondary current sweep whose values may be scripts.
    /// </summary>
    public interface ISmuSecondaryISweepScript : IScript
    {
    }
}
