namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The ALWG output of the SPGUs (not supported).
    /// </summary>
    public interface IMultiChannelSpguAlwgScript
    {
    }
}
