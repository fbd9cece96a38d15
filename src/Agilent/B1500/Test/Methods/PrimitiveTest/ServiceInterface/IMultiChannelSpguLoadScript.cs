namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The load setting of the SPGUs (not supported).
    /// </summary>
    public interface IMultiChannelSpguLoadScript
    {
    }
}
