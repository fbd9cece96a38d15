namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The names of the optional data (sample index and time stamp) of a test setup.
    /// </summary>
    public interface IOptionalDataSymbolDefinition
    {
    }
}
