namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The pulse scripts of the SPGU channels, in channel order.
    /// </summary>
    public interface ISpguPulseScriptSequence
    {
        ISpguPulseScript this[int index] { get; }
    }
}
