namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The sampling timing of an I/V-t measurement, whose values may be scripts.
    /// </summary>
    public interface ISmuSamplingScript
    {
    }
}
