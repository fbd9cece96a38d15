namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SPGU part of a script measurement function.
    /// </summary>
    public interface IMultiChannelSpguScript
    {
        ISpguRunControlScript RunControl { get; }
        IMultiChannelSpguLoadScript Load { get; }
        IMultiChannelSpguPulseScript Pulse { get; }
        IMultiChannelSpguAlwgScript Alwg { get; }
        IMultiChannelSpguOutputImpedanceScript OutputImpedance { get; }
    }
}
