namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The pulse output scripts of all SPGU channels.
    /// </summary>
    public interface IMultiChannelSpguPulseScript
    {
        ISpguPulseScriptSequence Sequence { get; }
    }
}
