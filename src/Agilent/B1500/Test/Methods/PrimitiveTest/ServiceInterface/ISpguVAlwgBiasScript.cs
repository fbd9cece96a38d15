namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The ALWG bias of an SPGU channel (not supported).
    /// </summary>
    public interface ISpguVAlwgBiasScript
    {
    }
}
