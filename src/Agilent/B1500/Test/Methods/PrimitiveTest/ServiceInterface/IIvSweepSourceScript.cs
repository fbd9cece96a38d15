namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The sweep sources of an I/V sweep: primary and secondary.
    /// </summary>
    public interface IIvSweepSourceScript
    {
        IPrimaryIvSweepScript Primary { get; }
        ISecondaryIvSweepScript Secondary { get; }
    }
}
