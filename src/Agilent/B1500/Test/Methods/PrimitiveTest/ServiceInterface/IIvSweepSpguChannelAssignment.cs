namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// An SPGU channel of an I/V sweep channel definition.
    /// </summary>
    public interface IIvSweepSpguChannelAssignment : IIvSweepChannelAssignment
    {
    }
}
